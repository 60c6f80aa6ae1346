/*
 * Runs an on-screen letter grid for typing a level name with a gamepad-style controller, then
 * checks the name against a storage container and hands it to the current level. Reset must be
 * called before the first Update or Draw, because it is what sets the selection to the first cell
 * and inputString to an empty string. Each frame, Update reads the pressed flags in a fixed order
 * (A, B, X, Start, then the four directions), so several presses in one frame all take effect in
 * that order. Update and Draw share the selection, the typed name and the error timer and message.
 * FileExists and OpenContainer are used only from the Start branch, and the storage device is
 * opened synchronously there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SyviVan
{
    /// <summary>
    /// Represents a custom implementation of an onscreen keyboard.
    /// </summary>
    public class OnscreenKeyboard
    {
        #region Fields
        //Constants for small bit of editing
        private const int ROW_ONE = 200;
        /// <summary>
        /// Rows are 80 pixels apart, the same step as COLUMN_WIDTH, which is why Draw uses
        /// COLUMN_WIDTH for both axes of the highlight.
        /// </summary>
        private const int ROW_TWO = 280;
        private const int ROW_THREE = 360;
        private const int ROW_FOUR = 440;
        private const int ROW_FIVE = 520;
        /// <summary>
        /// X of the first column; each further column is COLUMN_WIDTH to the right, so column 6
        /// sits at 300 + 5 * 80 = 700.
        /// </summary>
        private const int COLUMN_OFFSET = 300;
        private const int COLUMN_WIDTH = 80;
        //Store our selected letter, and the string input so far
        private int selectedRow = 0, selectedColumn = 0;
        /// <summary>
        /// Null until Reset runs. Reading Length in Update or drawing it before then would fail,
        /// and the selection is also left at 0,0 until Reset.
        /// </summary>
        private string inputString;
        //Buckets of textures
        private SpriteFont keyboardLetterFont;
        /// <summary>
        /// Highlight sprite drawn over the selected cell.
        /// </summary>
        private Texture2D selectLetter;
        private Texture2D onscreenkeyboard;
        /// <summary>
        /// Drawn tinted at 75 percent opacity as the band behind error messages.
        /// </summary>
        private Texture2D black;
        //Used if the level already exists.
        private float errorDisplayTimer = 0;
        /// <summary>
        /// Counted down by Program.ElapsedTime in Update, so it is in the same units as that value.
        /// </summary>
        private const float ERROR_DISPLAY_TIME = 3f;
        private string errorMessage;
        /// <summary>
        /// Set by FileExists when opening the container throws. The Start branch reads it to tell a
        /// storage failure apart from a name that really exists.
        /// </summary>
        private bool errorCheckingForFile;
        #endregion

        #region Constructor
        /// <summary>
        /// Loads textures.
        /// </summary>
        /// <param name="content"></param>
        public OnscreenKeyboard(ContentManager content)
        {
            // All four assets are loaded once here and kept for the object's lifetime.
            keyboardLetterFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTextureHuge");
            selectLetter = content.Load<Texture2D>("UI\\SelectLetter");
            onscreenkeyboard = content.Load<Texture2D>("UI\\OnScreenKeyboard");
            black = content.Load<Texture2D>("Debug\\Black");
            errorDisplayTimer = 0f;
        }
        #endregion

        #region Input handler
        /// <summary>
        /// Default input handler.
        /// </summary>
        /// <param name="buttonAPressed">Add the letter to the current save file name.</param>
        /// <param name="buttonBPressed">Go back to the main menu.</param>
        /// <param name="buttonXPressed">Delete last character in current name.</param>
        /// <param name="buttonStartPressed">Hit the start button when ready to save!</param>
        /// <param name="leftPressed">Move left.</param>
        /// <param name="rightPressed">Move right.</param>
        /// <param name="upPressed">Move up.</param>
        /// <param name="downPressed">Move down.</param>
        /// <param name="soundBank">Sounds in case user hits invalid option with an audible buzzer.</param>
        public void Update(bool buttonAPressed, bool buttonBPressed, bool buttonXPressed,
           bool buttonStartPressed, bool leftPressed, bool rightPressed, bool upPressed,
           bool downPressed, SoundBank soundBank, StorageDevice storageDevice)
        {
            // The timer only needs to pass zero. Draw shows the banner while it is positive, so it
            // may end slightly negative.
            if (errorDisplayTimer > 0)
            {
                errorDisplayTimer -= Program.ElapsedTime;
            }
            //If A Pressed
            if (buttonAPressed)
            {
                // Names are capped at 16 characters. The check comes before appending, so the 16th
                // character is accepted and a 17th is refused.
                if (inputString.Length < 16)
                {
                    soundBank.PlayCue("Select");
                    string letter = string.Empty;
                    // Rows 1 to 4 have six columns and row 5 has three. A row or column outside
                    // these cases, such as the 0,0 selection before Reset, leaves letter empty, so
                    // the select cue plays and nothing is added.
                    switch (selectedRow)
                    {
                        case 1:
                            switch (selectedColumn)
                            {
                                case 1:
                                    letter = "A";
                                    break;
                                case 2:
                                    letter = "B";
                                    break;
                                case 3:
                                    letter = "C";
                                    break;
                                case 4:
                                    letter = "D";
                                    break;
                                case 5:
                                    letter = "E";
                                    break;
                                case 6:
                                    letter = "F";
                                    break;
                            }
                            break;
                        case 2:
                            switch (selectedColumn)
                            {
                                case 1:
                                    letter = "G";
                                    break;
                                case 2:
                                    letter = "H";
                                    break;
                                case 3:
                                    letter = "I";
                                    break;
                                case 4:
                                    letter = "J";
                                    break;
                                case 5:
                                    letter = "K";
                                    break;
                                case 6:
                                    letter = "L";
                                    break;
                            }
                            break;
                        case 3:
                            switch (selectedColumn)
                            {
                                case 1:
                                    letter = "M";
                                    break;
                                case 2:
                                    letter = "N";
                                    break;
                                case 3:
                                    letter = "O";
                                    break;
                                case 4:
                                    letter = "P";
                                    break;
                                case 5:
                                    letter = "Q";
                                    break;
                                case 6:
                                    letter = "R";
                                    break;
                            }
                            break;
                        case 4:
                            switch (selectedColumn)
                            {
                                case 1:
                                    letter = "S";
                                    break;
                                case 2:
                                    letter = "T";
                                    break;
                                case 3:
                                    letter = "U";
                                    break;
                                case 4:
                                    letter = "V";
                                    break;
                                case 5:
                                    letter = "W";
                                    break;
                                case 6:
                                    letter = "X";
                                    break;
                            }
                            break;
                        case 5:
                            switch (selectedColumn)
                            {
                                case 1:
                                    letter = "Y";
                                    break;
                                case 2:
                                    letter = "Z";
                                    break;
                                case 3:
                                    // The third cell of row 5 types a space; Draw shows it as an
                                    // underscore.
                                    letter = " ";
                                    break;
                            }
                            break;
                    }

                    inputString = inputString + letter;
                }
                else
                {
                    // Only reached when the name is already 16 characters long.
                    soundBank.PlayCue("Buzzer");
                    errorDisplayTimer = ERROR_DISPLAY_TIME;
                    errorMessage = "Level name can be no longer";
                }
            }
            //If B Pressed
            if (buttonBPressed)
            {
                // Only the game state changes. The typed name and selection stay as they are.
                soundBank.PlayCue("Back");
                Program.CurrentGameStateObject.CurrentGameState = GameState.MainMenu;
            }
            //If X Pressed
            if (buttonXPressed)
            {
                // The cue plays even when there is nothing to delete.
                soundBank.PlayCue("BlockHit");
                if (inputString.Length > 0)
                {
                    // Drops the last character; the length guard keeps Substring from getting a
                    // negative length.
                    inputString = inputString.Substring(0, inputString.Length - 1);
                }
            }
            //If Start Pressed
            if (buttonStartPressed)
            {
                // An empty name is refused outright, and a nonempty one is then checked in three
                // ways.
                if (inputString.Length > 0)
                {
                    // Cleared before FileExists runs, because FileExists may set it and the
                    // branches below read it.
                    errorCheckingForFile = false;
                    // A name made only of spaces, such as three presses of the space cell, trims
                    // to length 0 and is refused.
                    if (inputString.Trim().Length == 0)
                    {
                        soundBank.PlayCue("Buzzer");
                        errorDisplayTimer = ERROR_DISPLAY_TIME;
                        errorMessage = "File name cannot be only spaces";
                    }
                    else if (FileExists(storageDevice) && !errorCheckingForFile)
                    {
                        // Reached only when the file truly exists. If opening the container threw,
                        // FileExists returned true but also set errorCheckingForFile, so this
                        // branch is skipped and control falls to the else below.
                        soundBank.PlayCue("Buzzer");
                        errorDisplayTimer = ERROR_DISPLAY_TIME;
                        errorMessage = "File name already exists";
                    }
                    else
                    {
                        // A storage failure still shows its message, but the level is loaded
                        // anyway with the typed name.
                        if (errorCheckingForFile)
                        {
                            //Usually, this means that the user cancelled the device seletion dialog
                            soundBank.PlayCue("Buzzer");
                            errorDisplayTimer = ERROR_DISPLAY_TIME;
                            errorMessage = "Unable to open storage device" + Environment.NewLine + "Saving will not work.";
                        }
                        else
                        {
                            soundBank.PlayCue("Awardment");
                        }
                        // Both the storage failure path and the success path end here. A null
                        // storage device also arrives here, because FileExists returns false for
                        // it.
                        Program.CurrentLevel.FileName = inputString;
                        Program.CurrentGameStateObject.CurrentGameState = GameState.LoadNewLevel;
                        // Every new level begins with the player's weapon set to Pick.
                        Program.CurrentPlayer.CurrentWeapon = Weapon.Pick;
                    }
                }
                else
                {
                    // Start with an empty name only sets the message and buzzer.
                    soundBank.PlayCue("Buzzer");
                    errorDisplayTimer = ERROR_DISPLAY_TIME;
                    errorMessage = "Enter a level name";
                }
            }
            //Select letter logic
            if (leftPressed)
            {
                soundBank.PlayCue("MenuClick");
                // Moving left from column 1 wraps to the last column of the current row: column 3
                // on row 5, column 6 elsewhere.
                selectedColumn--;
                if (selectedColumn < 1)
                {
                    if (selectedRow == 5)
                    {
                        selectedColumn = 3;
                    }
                    else
                    {
                        selectedColumn = 6;
                    }
                }
            }

            if (rightPressed)
            {
                soundBank.PlayCue("MenuClick");
                selectedColumn++;

                // Row 5 wraps after column 3, the others after column 6, so pressing right at row
                // 5 column 3 goes to column 1.
                if (selectedRow == 5)
                {
                    if (selectedColumn > 3)
                    {
                        selectedColumn = 1;
                    }
                }
                else
                {
                    if (selectedColumn > 6)
                    {
                        selectedColumn = 1;
                    }
                }
            }

            if (upPressed)
            {
                soundBank.PlayCue("MenuClick");
                // Going up from row 1 wraps to the bottom cell of that column. Columns 4 to 6 have
                // no row 5, so they land on row 4.
                selectedRow--;

                if (selectedRow < 1)
                {
                    // For example, row 1 column 5 goes to row 4, and row 1 column 2 goes to row 5.
                    if (selectedColumn > 3)
                    {
                        selectedRow = 4;
                    }
                    else
                    {
                        selectedRow = 5;
                    }
                }
            }


            if (downPressed)
            {
                soundBank.PlayCue("MenuClick");
                // Columns 1 to 3 wrap after row 5 and columns 4 to 6 after row 4. Together with
                // the up and left wraps, this keeps the selection off the empty cells in row 5.
                selectedRow++;

                if (selectedColumn < 4)
                {
                    if (selectedRow > 5)
                    {
                        selectedRow = 1;
                    }
                }
                else
                {
                    if (selectedRow > 4)
                    {
                        selectedRow = 1;
                    }
                }
            }
        }
        #endregion
        #region File storage functions
        /// <summary>
        /// Checks if file exists. NOTE: May cause an error if the user presses start
        /// too quickly, not allowing time for the storage device to load.
        /// </summary>
        /// <param name="storageDevice"></param>
        /// <returns></returns>
        private bool FileExists(StorageDevice storageDevice)
        {
            // Any exception from opening or querying the container is handled by the catch below.
            try
            {
                //Opens a storage container and sees if the file exists
                if (storageDevice != null)
                {
                    // The container is disposed at the end of this block, so each check opens and
                    // closes its own container.
                    using (StorageContainer container =
                        OpenContainer(storageDevice, "SyviVanLevels"))
                    {
                        // The typed name is used as the file name exactly as entered, spaces
                        // included.
                        string file = inputString;
                        if (container.FileExists(file))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure counts as existing, and the flag lets the Start branch tell this case
                // apart from a real duplicate.
                errorCheckingForFile = true;
                return true;
            }
            // Also returned when storageDevice is null, so a missing device lets the name through
            // as new.
            return false;
        }

        /// <summary>
        /// Opens the storage container for saving.
        /// </summary>
        static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            // Open the container
            IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
            // Blocks the calling frame until the container has opened, turning the asynchronous
            // open into a synchronous call.
            result.AsyncWaitHandle.WaitOne();
            StorageContainer container = storageDevice.EndOpenContainer(result);
            // The wait handle is closed once EndOpenContainer has returned the container; the
            // caller owns the container.
            result.AsyncWaitHandle.Close();

            return container;
        }
        #endregion
        #region Drawing Functions
        /// <summary>
        /// Draws the keyboard, current level title, and words in error.
        /// </summary>
        /// <param name="spriteBatch">Draw batch to draw on.</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The background is drawn first so that the text and highlight drawn after it appear
            // on top.
            spriteBatch.Draw(onscreenkeyboard, Vector2.Zero, Color.White);

            // The name is drawn at 80 pixels down, inside the error band drawn at 70 to 150.
            Utilities.DrawFontWithShadow(keyboardLetterFont, inputString, new Vector2(COLUMN_OFFSET, 80), Color.Orange, spriteBatch, Color.Black);
            // The grid positions are COLUMN_OFFSET + COLUMN_WIDTH * (column - 1) across and
            // ROW_ONE to ROW_FIVE down. They mirror the letter mapping in Update.
            Utilities.DrawFontWithShadow(keyboardLetterFont, "A", new Vector2(COLUMN_OFFSET, ROW_ONE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "B", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH, ROW_ONE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "C", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 2, ROW_ONE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "D", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 3, ROW_ONE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "E", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 4, ROW_ONE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "F", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 5, ROW_ONE), Color.White, spriteBatch, Color.Black);

            Utilities.DrawFontWithShadow(keyboardLetterFont, "G", new Vector2(COLUMN_OFFSET, ROW_TWO), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "H", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH, ROW_TWO), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "I", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 2, ROW_TWO), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "J", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 3, ROW_TWO), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "K", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 4, ROW_TWO), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "L", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 5, ROW_TWO), Color.White, spriteBatch, Color.Black);

            Utilities.DrawFontWithShadow(keyboardLetterFont, "M", new Vector2(COLUMN_OFFSET, ROW_THREE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "N", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH, ROW_THREE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "O", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 2, ROW_THREE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "P", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 3, ROW_THREE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "Q", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 4, ROW_THREE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "R", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 5, ROW_THREE), Color.White, spriteBatch, Color.Black);

            Utilities.DrawFontWithShadow(keyboardLetterFont, "S", new Vector2(COLUMN_OFFSET, ROW_FOUR), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "T", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH, ROW_FOUR), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "U", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 2, ROW_FOUR), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "V", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 3, ROW_FOUR), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "W", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 4, ROW_FOUR), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "X", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 5, ROW_FOUR), Color.White, spriteBatch, Color.Black);

            Utilities.DrawFontWithShadow(keyboardLetterFont, "Y", new Vector2(COLUMN_OFFSET, ROW_FIVE), Color.White, spriteBatch, Color.Black);
            Utilities.DrawFontWithShadow(keyboardLetterFont, "Z", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH, ROW_FIVE), Color.White, spriteBatch, Color.Black);
            // The space cell is shown as an underscore raised 20 pixels, so it lines up with the
            // baseline of the other letters.
            Utilities.DrawFontWithShadow(keyboardLetterFont, "_", new Vector2(COLUMN_OFFSET + COLUMN_WIDTH * 2, ROW_FIVE - 20), Color.White, spriteBatch, Color.Black);

            // For row 3, column 2 the highlight is at x = 1 * 80 + 300 - 20 = 360 and y = 2 * 80 +
            // 200 - 3 = 357, that is, 20 pixels left and 3 up from the letter N.
            spriteBatch.Draw(selectLetter, new Vector2((selectedColumn - 1) * COLUMN_WIDTH + COLUMN_OFFSET - 20, (selectedRow - 1) * COLUMN_WIDTH + ROW_ONE - 3), Color.White);

            // The banner is drawn last, so while the timer runs it covers the typed name.
            if (errorDisplayTimer > 0)
            {
                // The band is a full-width strip from y 70 to 150 across the 1280-pixel screen.
                spriteBatch.Draw(black, new Rectangle(0, 70, 1280, 80), Color.Black * 0.75f);
                Utilities.DrawCentered(keyboardLetterFont, errorMessage, 80, Color.Red, spriteBatch);
            }
        }
        #endregion
        #region Reset
        /// <summary>
        /// Resets selected letter to A, and current file name to blank.
        /// </summary>
        public void Reset()
        {
            // Must run before the first Update or Draw; this is where inputString stops being null
            // and the highlight moves to the letter A.
            selectedRow = 1;
            selectedColumn = 1;
            inputString = string.Empty;
        }
        #endregion
    }
}
