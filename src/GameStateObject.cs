#region Using Statements
#endregion
namespace SyviVan
{
    /// <summary>
    /// The screen the game is on. InGame is set while a level is being played, so screens opened
    /// from the pause menu return to the game rather than to the main menu.
    /// </summary>
    public class GameStateObject
    {
        public GameState CurrentGameState;
        public bool InGame;

        public GameStateObject()
        {
            CurrentGameState = GameState.LoadGameScreen;
            InGame = false;
        }
    }
}
