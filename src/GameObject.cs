/*
 * Holds shared game-wide state: the current screen as a GameState, the selected options and setup
 * entries, pause, rumble and debug flags, and a Random built from a caller-supplied seed. The
 * constructor also clears the death counters kept on Program, so creating one starts those tallies
 * at zero. Static helpers draw text with a shadow 2 pixels down and right of it, either at a given
 * point, centered on a 1280-pixel-wide screen, or centered between two x positions.
 */
using System;
using System.Diagnostics;
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SyviVan{
    public class GameObject{
        private const int SCREEN_WIDTH = 1280;
        public const int BACKGROUND_BLOCK_WIDTH = 64;
        /// <summary>
        /// Gravity is static and public, so any code can read or change it for all users at once;
        /// ParticleManager uses its own constant instead.
        /// </summary>
        public static float Gravity = 800.0f;
        // This will be used to define the current game state
        public enum GameState{
            /// <summary>
            /// Values start at 1, so a GameState holding 0, the type's default, matches no named
            /// state.
            /// </summary>
            Intro = 1,
            TitleScreen = 2,
            MainMenu = 3,
            NormalGame = 4,
            Editor = 5,
            Options = 6,
            Help = 7,
            Credits = 8,
            BuyNow = 9,
            OtherGames = 10,
            QuitConfirmation = 11,
            ExitConfirmation = 12,
            LevelSelect = 13,
            HighScores = 14,
            PreloadNormalGame = 15,
            LoadNormalGame = 16,
            PreloadGame = 17,
            LoadGame = 18,
            Join = 19,
            GameSetup = 20,
            Story = 21,
            NormalGameIntro = 22,
            Awardments = 23,
        }
        public enum OptionsMenuOption{
            SoundEffectVolume = 1,
            MusicVolume = 2,
            Rumble = 3,
        }
        public enum GameSetupOption{
            Questions = 1,
            AIPLayers = 2,
            AIDifficulty = 3,
        }
        public bool Paused;
        /// <summary>
        /// Seeded in the constructor, so the same seed yields the same sequence of values through
        /// RandomNumber.
        /// </summary>
        private System.Random randomNumber;
        public bool EnableRumble;
        public bool Debug;
        public System.Random RandomNumber{
            get { return this.randomNumber; }
        }
        public GameState CurrentGameState;
        public OptionsMenuOption CurrentOptionMenuOption;
        public GameSetupOption CurrentGameSetupOption;
        public GameObject(int seed){
            CurrentGameState = GameState.PreloadGame;
            // Create the random number from the seed that is passed in
            randomNumber = new System.Random(seed);
            Paused = false;
            CurrentOptionMenuOption = OptionsMenuOption.SoundEffectVolume;
            EnableRumble = true;
            Debug = false;
            CurrentGameSetupOption = GameSetupOption.Questions;
            Program.LavaDeaths = 0;
            Program.SpikeDeaths = 0;
            Program.EnemyDeaths = 0;
        }

        // Usage: DrawFontWithShadow( spriteFont name, “Text String”, Position, Color, SpriteBatch );
        public static void DrawFontWithShadow(SpriteFont spriteFont, string myText, Vector2 position, Color drawColor, SpriteBatch spriteBatch)
        {
            // Draw the shadow text
            spriteBatch.DrawString(spriteFont, myText, new Vector2(position.X + 2, position.Y + 2), Color.Black);
            // Draw the main text
            spriteBatch.DrawString(spriteFont, myText, position, drawColor);
        }

        /// <summary>
        /// Same as the overload above but with a caller-chosen shadow color; the shadow is drawn
        /// first so the main text covers it.
        /// </summary>
        public static void DrawFontWithShadow(SpriteFont spriteFont, string myText, Vector2 position, Color drawColor, SpriteBatch spriteBatch, Color shadowColor)
        {
            // Draw the shadow text
            spriteBatch.DrawString(spriteFont, myText, new Vector2(position.X + 2, position.Y + 2), shadowColor);
            // Draw the main text
            spriteBatch.DrawString(spriteFont, myText, position, drawColor);
        }

        public static void DrawCentered(SpriteFont spriteFont, string myText, int yPosition, Color drawColor, SpriteBatch spriteBatch){
            Vector2 textMeasurement = spriteFont.MeasureString(myText);
            // The width is cast to int before halving, so the division is on integers: a 201-pixel
            // text on the 1280-pixel screen gives 640 - 100 = 540.
            int xPosition = SCREEN_WIDTH / 2 - (int)textMeasurement.X / 2;

            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPosition + 2, yPosition + 2), Color.Black);
            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPosition, yPosition), drawColor);
        }

        public static void DrawCenteredBetweenPoints(SpriteFont spriteFont, string myText, int yPosition, Color drawColor, SpriteBatch spriteBatch, int xPosition1, int xPosition2){
            int totalWidth = xPosition2 - xPosition1;
            Vector2 textMeasurement = spriteFont.MeasureString(myText);
            // Centers the text in the span from xPosition1 to xPosition2: for 100 and 500 with a
            // 100-pixel text, 400 / 2 - 50 + 100 = 250.
            int xPos = totalWidth / 2 - (int)textMeasurement.X / 2 + xPosition1;

            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPos + 2, yPosition + 2), Color.Black);
            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPos, yPosition), drawColor);

        }
    }
}
