/*
 * Lists the twenty-eight screens or phases the game can be in, valued 1 to 28. Zero, the default
 * of an unset GameState, names none of them.
 */
#region Using Statements
#endregion
namespace SyviVan
{
   public enum GameState
   {
       LoadGameScreen = 1,
       FunInfusedIntro,
       Intro,
       Title,
       /// <summary>
       /// Menu.UpdateHelp switches here when InGame is false.
       /// </summary>
       MainMenu,
       NormalGame,
       Editor,
       QuitConfirmation,
       ExitConfirmation,
       LevelIntro,
       Help,
       Options,
       Credits,
       GameOver,
       LevelSelect,
       Warning,
       DisposeGame,
       Ending,
       OtherGames,
       Awardments,
       Upsell,
       StartGame,
       SaveStats,
       LoadLevel,
       Keyboard,
       LoadNewLevel,
       DeleteConfirmation,
       Store,
   }
}
