/*
 * Tracks menu selections and page numbers, and draws and updates the help and other-games screens.
 * The constructor loads every texture from the given ContentManager and sets each selection and
 * page to its first value, and the draw methods only read that state. Each frame, the caller
 * passes button flags and the shared GameStateObject to an Update method. That method plays a cue
 * from the SoundBank and either advances OtherGamesPage or changes CurrentGameState to leave the
 * screen.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace SyviVan
{
    public class Menu
    {
        #region fields
        public int HelpPage;
        /// <summary>
        /// The page of the other-games screen. UpdateOtherGames cycles it from 1 to 5, and
        /// DrawOtherGames maps each value to one texture.
        /// </summary>
        public int OtherGamesPage;
        public enum MainMenuOption
        {
            NewLevel = 1,
            LoadLevel,
            Store,
            Options,
            Help,
            Credits,
            Exit,
        }
        public enum InGameMenuOption
        {
            Resume = 1,
            Save,
            Options,
            Quit,
        }
        public enum GameOverOption
        {
            TryAgain = 1,
            Quit
        }
        #endregion
        #region properties
        private Texture2D helpBackground1;
        private Texture2D helpBackground2;
        private Texture2D helpBackground3;

        /// <summary>
        /// There is one image per other-games page, and otherGames2D is drawn for any page outside
        /// 1 to 5.
        /// </summary>
        private Texture2D otherGamesAbductionAction;
        private Texture2D otherGamesNasty;
        private Texture2D otherGamesHypership;
        private Texture2D otherGamesTriviaOrDie;
        private Texture2D otherGamesVolchaos;
        private Texture2D otherGames2D;

        public MainMenuOption CurrentMainMenuOption { get; set; }
        public InGameMenuOption CurrentInGameOption { get; set; }
        public GameOverOption CurrentGameOverOption { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Loads every texture up front, so a missing asset throws here rather than during drawing.
        /// </summary>
        public Menu(ContentManager content)
        {
            CurrentMainMenuOption = MainMenuOption.NewLevel;
            CurrentInGameOption = InGameMenuOption.Resume;
            CurrentGameOverOption = GameOverOption.TryAgain;
            helpBackground1 = content.Load<Texture2D>("UI\\HelpBackground1");
            helpBackground2 = content.Load<Texture2D>("UI\\HelpBackground2");
            helpBackground3 = content.Load<Texture2D>("UI\\HelpBackground3");

            otherGamesAbductionAction = content.Load<Texture2D>("UI\\otherGamesAbductionAction");
            otherGamesNasty = content.Load<Texture2D>("UI\\otherGamesNasty");
            otherGamesHypership = content.Load<Texture2D>("UI\\otherGamesHypership");
            otherGamesTriviaOrDie = content.Load<Texture2D>("UI\\otherGamesTriviaOrDie");
            otherGamesVolchaos = content.Load<Texture2D>("UI\\OtherGamesVolchaos");
            otherGames2D = content.Load<Texture2D>("UI\\OtherGames2D");

            HelpPage = 1;
            OtherGamesPage = 1;
        }
        #endregion
        #region methods
        /// <summary>
        /// Draws helpBackground2 at the top-left, untinted; call it between the SpriteBatch's Begin
        /// and End.
        /// </summary>
        public void DrawHelp(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(helpBackground2, Vector2.Zero, Color.White);
        }
        public void DrawOtherGames(SpriteBatch spriteBatch)
        {
            Vector2 pos = new Vector2(128, 40);
            // Pages 1 to 5 draw Volchaos, Hypership, TriviaOrDie, AbductionAction and Nasty in
            // that order; any other value, such as 0, draws otherGames2D.
            if (OtherGamesPage == 1)
                spriteBatch.Draw(otherGamesVolchaos, pos, Color.White);
            else if (OtherGamesPage == 2)
                spriteBatch.Draw(otherGamesHypership, pos, Color.White);
            else if (OtherGamesPage == 3)
                spriteBatch.Draw(otherGamesTriviaOrDie, pos, Color.White);
            else if (OtherGamesPage == 4)
                spriteBatch.Draw(otherGamesAbductionAction, pos, Color.White);
            else if (OtherGamesPage == 5)
                spriteBatch.Draw(otherGamesNasty, pos, Color.White);
            else
                spriteBatch.Draw(otherGames2D, pos, Color.White);
        }
        
        public void UpdateHelp(bool allAButtonPressed, bool allBButtonPressed, GameStateObject currentGameState, SoundBank soundBank)
        {
            // Only B is acted on: it goes to NormalGame when InGame is true and to MainMenu
            // otherwise, after playing the Back cue.
            if (allBButtonPressed)
            {
                soundBank.PlayCue("Back");
                if (currentGameState.InGame)
                    currentGameState.CurrentGameState = GameState.NormalGame;
                else
                    currentGameState.CurrentGameState = GameState.MainMenu;
            }
        }
        public void UpdateOtherGames(bool allAButtonPressed, bool allBButtonPressed, GameStateObject currentGameState, SoundBank soundBank)
        {
            // A and B are checked separately, so with both set in one call the page still advances
            // before the state switches to MainMenu.
            if (allAButtonPressed)
            {
                soundBank.PlayCue("Select");
                OtherGamesPage++;
                // Wraps after 5: from page 5 the increment gives 6, and this resets it to 1.
                if (OtherGamesPage > 5)
                    OtherGamesPage = 1;
            }
            if (allBButtonPressed)
            {
                soundBank.PlayCue("Back");
                currentGameState.CurrentGameState = GameState.MainMenu;
            }
        }
        #endregion
    }
}
