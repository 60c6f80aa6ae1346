/*
 * Tracks a fixed list of awardments, checks their unlock conditions each frame, shows a timed
 * banner when one unlocks, draws a paged menu of them, and saves which ones are complete to a
 * storage container. Game code sets the public flags or the death counters on Program. Update
 * turns any newly true condition into a completed awardment, starts the banner timer and sets
 * NeedToSave. SaveAwardments writes one 0 or 1 line per awardment in list order, and
 * LoadAwardments reads them back in that same order, so the constructor's Add order is also the
 * save file layout. Utilities holds shared drawing, timing and purchase-privilege helpers.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace SyviVan
{
    /// <summary>
    /// This class will contain all the data for the trophies or awardments.
    /// </summary>
    public class Awardments: Collection<Awardment>
    {
        #region Declarations

        /// <summary>
        /// Each listed row sits this far below the previous one, so with five rows starting at y
        /// 200 the completion count lands at y 550.
        /// </summary>
        private const int AWARDMENT_VERTICLE_DRAW_OFFSET = 70; // y pixel amount between drawing awardments
        /// <summary>
        /// Copied into AwardmentDisplayTimer when an awardment unlocks; Update counts it down by
        /// Program.ElapsedTime, so the banner shows for about five seconds of game time.
        /// </summary>
        private const float AWARDMENT_DISPLAY_TIME = 5f; // time in seconds to display award

        private SpriteFont awardmentListText; // list of awardments font
        private SpriteFont awardmentDisplayText; // displayed when awardment is won font
        private Texture2D black; // black square
        private Texture2D awardmentIcon; // icon used when awardment completed
        private Texture2D awardmentBackground; // icon background will fade from
        private Texture2D awardmentMenuBackground; // background for awardments menu

        private string awardmentDisplayMessage; // name of award to display

        /// <summary>
        /// One-based page of the menu; each page shows five awardments, and UpdateMenu cycles it 1,
        /// 2, 3, 1.
        /// </summary>
        private int page; // which awardment page
        /// <summary>
        /// Scratch result for the awardment Update is checking, reset to false before each check.
        /// </summary>
        private bool eventComplete;

        /// <summary>
        /// Set by Update when any awardment unlocks and cleared by SaveAwardments, so saves are
        /// skipped while nothing has changed.
        /// </summary>
        public bool NeedToSave;
        /// <summary>
        /// Read by Update to unlock the YouCompleteMe awardment.
        /// </summary>
        public bool CompleteAllLevels;
        public bool CompleteTwice;
        /// <summary>
        /// Positive while the in-game banner is visible; Draw shows nothing once it reaches zero or
        /// below.
        /// </summary>
        public float AwardmentDisplayTimer; // ingame awardment display timer

        // these bools need to be set in level string mechanics in game screen
        public bool CollectAllGems;
        public bool CompleteLevelWithoutDeath;
        public bool MightyQuick;
        public bool CompleteExpert;
        public bool TenSpot;
        public bool CloseCall;
        public bool FunSloth;
        public bool BatOutOfHell;
        public bool IntoTheDarkness;
        public bool KeepTrying;
        public bool FindAFasterWay;

        #endregion

        #region Initalize

        /// <summary>
        /// Loads the shared textures and fonts, then adds one Awardment per type. The Add order
        /// fixes both the menu order and the save file line each awardment uses, so inserting or
        /// reordering entries shifts which saved value each awardment receives.
        /// </summary>
        public Awardments(ContentManager content)
        {
            AwardmentDisplayTimer = 0f;
            awardmentDisplayMessage = string.Empty;

            NeedToSave = false;
            CompleteAllLevels = false;
            CompleteTwice = false;
            CollectAllGems = false;
            CompleteLevelWithoutDeath = false;
            MightyQuick = false;
            TenSpot = false;
            CloseCall = false;
            BatOutOfHell = false;
            IntoTheDarkness = false;
            KeepTrying = false;
            FindAFasterWay = false;
            page = 1;

            black = content.Load<Texture2D>("Debug\\Black");
            awardmentMenuBackground = content.Load<Texture2D>("UI\\AwardmentMenuBackground");
            awardmentIcon = content.Load<Texture2D>("UI\\AwardmentIcon");
            awardmentBackground = content.Load<Texture2D>("UI\\AwardmentBackground");
            awardmentListText = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");
            awardmentDisplayText = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");

            Awardment awardment = new Awardment(AwardmentType.LevelWithoutDeath, content);
            Add(awardment);
            Awardment awardment2 = new Awardment(AwardmentType.MightyQuick, content);
            Add(awardment2);
            Awardment awardment3 = new Awardment(AwardmentType.CollectAllGems, content);
            Add(awardment3);
            Awardment awardment4 = new Awardment(AwardmentType.OuchThatsPointy, content);
            Add(awardment4);
            Awardment awardment5 = new Awardment(AwardmentType.KeepTrying, content);
            Add(awardment5);
            Awardment awardment6 = new Awardment(AwardmentType.BatOutofHell, content);
            Add(awardment6);
            Awardment awardment7 = new Awardment(AwardmentType.GluttonForPunishment, content);
            Add(awardment7);
            Awardment awardment8 = new Awardment(AwardmentType.BurningForYou, content);
            Add(awardment8);
            Awardment awardment9 = new Awardment(AwardmentType.CloseCall, content);
            Add(awardment9);
            Awardment awardment10 = new Awardment(AwardmentType.FindAFasterWay, content);
            Add(awardment10);
            Awardment awardment11 = new Awardment(AwardmentType.TenSpot, content);
            Add(awardment11);
            Awardment awardment12 = new Awardment(AwardmentType.IntoTheDarkness, content);
            Add(awardment12);
            Awardment awardment13 = new Awardment(AwardmentType.YouCompleteMe, content);
            Add(awardment13);
            Awardment awardment14 = new Awardment(AwardmentType.CompleteExpert, content);
            Add(awardment14);
            Awardment awardment15 = new Awardment(AwardmentType.FunSloth, content);
            Add(awardment15);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Draw list of awardments
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void DrawList(SpriteBatch spriteBatch)
        {
            // draw background
            spriteBatch.Draw(awardmentMenuBackground, Vector2.Zero, Color.White);

            // Rows start at y 200, and the loop moves this down per row so the completion count
            // follows the last row drawn.
            int yPosition = 200;
            int awardmentMenuXOffset = 350;

            // Shows indices (page-1)*5 up to page*5-1, clipped to the list length; page 2 covers
            // indices 5 to 9, and the fifteen awardments fill three pages of five.
            for (int j = (((page - 1) * 5)); j < (page * 5) && j < Items.Count(); j++)
            {
                // Rows sit 40 pixels left of the count text's x of 350, at x 310.
                Items[j].Position = new Vector2(awardmentMenuXOffset - 40, yPosition);
                // Passes the one-based list number for display, so index 0 is shown as 1.
                Items[j].Draw(spriteBatch, j + 1);
                yPosition += AWARDMENT_VERTICLE_DRAW_OFFSET;
            }

            // Counts completed awardments across all pages, not just the visible one, giving text
            // such as "Completed 4 of 15".
            string countText = "Completed " + CompleteEventCount().ToString() + " of " + Items.Count.ToString();
            // Drawn with a black shadow offset 2 pixels through Utilities.
            Utilities.DrawFontWithShadow(awardmentListText, countText, new Vector2(awardmentMenuXOffset, yPosition), Color.Orange, spriteBatch, Color.Black);
        }

        /// <summary>
        /// used for ingame drawing of awards
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Update starts the timer when an awardment unlocks, so this draws only during that
            // window.
            if (AwardmentDisplayTimer > 0)
            {
                // The coordinates are fixed, so the banner appears in the same place whichever
                // awardment unlocked.
                int x = 40; // x position for text
                int y = 70; // y position for text and awardment Icon and background
                // The banner spans the full 1280-pixel screen width, 80 pixels tall.
                spriteBatch.Draw(awardmentBackground, new Rectangle(0, y, 1280, 80), Color.White);
                // The icon sits at x 40, ten pixels above the banner top at y 70, at its own
                // texture size.
                spriteBatch.Draw(awardmentIcon, new Rectangle(Convert.ToInt32(x), y - 10, awardmentIcon.Width, awardmentIcon.Height), Color.White);
                // The headline is drawn at x 140 beside the icon, and the awardment name goes 38
                // pixels below it.
                spriteBatch.DrawString(awardmentDisplayText, "Awardment Complete", new Vector2(140, y - 8), Color.White);
                spriteBatch.DrawString(awardmentDisplayText, awardmentDisplayMessage, new Vector2(140, y + 30), Color.White);
            }
        }

        /// <summary>
        /// Draw awardments menu
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void DrawMenu(SpriteBatch spriteBatch)
		{
			DrawList(spriteBatch);
		}

        /// <summary>
        /// Returns number of complete awardment events
        /// </summary>
        /// <returns></returns>
        private int CompleteEventCount() 
        {
            int eventCount = 0;

            // Scans the whole collection, so the result ranges from 0 to Items.Count.
            for (int i = 0; i < Items.Count; i++) 
            {
                if (Items[i].Complete)
                    eventCount++;
            }

            return eventCount;
        }

        public void UpdateMenu(bool aButtonPressed, bool bButtonPressed, SoundBank soundBank) 
        {
            // A advances the page and wraps from 3 back to 1, matching the three pages of five
            // that DrawList shows for fifteen awardments.
            if (aButtonPressed)
            {
                soundBank.PlayCue("Select");
                page++;
                if (page > 3)
                    page = 1;
            }

            // B leaves the menu for wherever it was opened from: the main menu outside a game, the
            // running game otherwise. The page resets so the menu reopens on page 1. A and B are
            // checked independently, so both can act in one call.
            if (bButtonPressed) {
				soundBank.PlayCue("Back");
                if (Program.CurrentGameStateObject.InGame == false)
					Program.CurrentGameStateObject.CurrentGameState = GameState.MainMenu;
				else
					Program.CurrentGameStateObject.CurrentGameState = GameState.NormalGame;
				page = 1;
			}
		}

        /// <summary>
        /// Update awardments
        /// </summary>
        /// <param name="soundBank"></param>
        public void Update(SoundBank soundBank)
        {
            // The timer is counted down before the checks, so a banner started later in this call
            // keeps its full five seconds. It can end slightly below zero, which Draw treats as
            // hidden.
            if (AwardmentDisplayTimer > 0) // check awardment display timer
               AwardmentDisplayTimer -= Program.ElapsedTime;
   
            // Uncompleted awardments are rechecked on every call, while completed ones are
            // skipped, so each unlocks at most once until its state is reset or reloaded.
            for (int i = 0; i < Items.Count; i++) // check the awardments
            {
                if (Items[i].Complete == false) // check if event has already been completed
                {
                    eventComplete = false;

                    // Most cases read a public flag set by game code; GluttonForPunishment,
                    // BurningForYou and OuchThatsPointy read the death counters on Program
                    // instead.
                    switch (Items[i].CurrentAwardmentType)  // check if an awardment event has been completed
                    {
                        case AwardmentType.YouCompleteMe:
                            if (CompleteAllLevels == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.CompleteExpert:
                            if (CompleteExpert == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.CollectAllGems:
                            if (CollectAllGems == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.GluttonForPunishment:
                            // For example, 60 enemy, 30 lava and 10 spike deaths total 100 and
                            // unlock it.
                            if ((Program.EnemyDeaths + Program.LavaDeaths + Program.SpikeDeaths) >= 100)
                                eventComplete = true;
                            break;
                        case AwardmentType.BurningForYou:
                            if (Program.LavaDeaths >= 100)
                                eventComplete = true;
                            break;
                        case AwardmentType.LevelWithoutDeath:
                            if (CompleteLevelWithoutDeath == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.OuchThatsPointy:
                            // A single spike death is enough.
                            if (Program.SpikeDeaths > 0)
                                eventComplete = true;
                            break;
                        case AwardmentType.MightyQuick:
                            if (MightyQuick == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.TenSpot:
                            if (TenSpot == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.CloseCall:
                            if (CloseCall == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.FunSloth:
                            if (FunSloth == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.BatOutofHell:
                            if (BatOutOfHell == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.IntoTheDarkness:
                            if (IntoTheDarkness == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.KeepTrying:
                            if (KeepTrying == true)
                                eventComplete = true;
                            break;
                        case AwardmentType.FindAFasterWay:
                            if (FindAFasterWay == true)
                                eventComplete = true;
                            break;
                        default:
                            break;
                    }
                    
                    // If several awardments unlock in the same call, each one plays the cue and
                    // restarts the timer, and the banner shows the name of the last one in list
                    // order.
                    if (eventComplete == true)
                    {
                        soundBank.PlayCue("Awardment");
                        Items[i].Complete = true;
                        AwardmentDisplayTimer = AWARDMENT_DISPLAY_TIME;
                        awardmentDisplayMessage = Items[i].AwardmentName;
                        NeedToSave = true;
                    }
                }
            }
        }

        #endregion

        #region Load and Save

        /// <summary>
        /// Load player awardments
        /// </summary>
        /// <param name="storageDevice"></param>
        /// <returns></returns>
        public bool LoadAwardments(StorageDevice storageDevice)
        {
            // Any exception from opening the container, reading, or converting a line makes the
            // method return false, and awardments already read before the failure keep their new
            // values.
            try
            {
                // With no storage device nothing is read, and the method still reports success.
                if (storageDevice != null)
                {
                    using (StorageContainer container = OpenContainer(storageDevice, "SyviVan"))
                    {
                        string filename = "Awardments.sav"; //Create the file path to save to.
                        // A missing save file counts as a fresh start: every awardment is marked
                        // incomplete and the load succeeds.
                        if (container.FileExists(filename) == false)
                        {
                            foreach (Awardment item in Items)
                            {
                                item.Complete = false;
                            }
                            return true;
                        }

                        using (Stream stream = container.OpenFile(filename, FileMode.Open))
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                // Each pass reads one line per awardment in list order, the same
                                // order SaveAwardments writes. A line of 0 gives false and any
                                // other integer gives true.
                                while (reader.Peek() > -1)
                                {
                                    for (int i = 0; i < Items.Count(); i++)
                                    {
                                        Items[i].Complete = Convert.ToBoolean(Convert.ToInt32(reader.ReadLine()));
                                    }
                                }
                            }
                        }                      
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Open game save container
        /// </summary>
        /// <param name="storageDevice"></param>
        /// <param name="saveGameName"></param>
        /// <returns></returns>
        private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            // Blocks the calling thread until the asynchronous open finishes, turning the
            // Begin/End pair into a synchronous call.
            IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);

            // The wait handle is closed once EndOpenContainer has returned the container. The
            // caller disposes the container through its using block.
            result.AsyncWaitHandle.Close();

            return container;
        }

        /// <summary>
        /// Save player awardments
        /// </summary>
        /// <param name="storageDevice"></param>
        /// <returns></returns>
        public bool SaveAwardments(StorageDevice storageDevice)
        {
            // Skips all storage work and reports success when Update has recorded no new unlock.
            if (NeedToSave == true)
            {
                try
                {
                    if (storageDevice != null)
                    {
                        using (StorageContainer container = OpenContainer(storageDevice, "SyviVan"))
                        {
                            string filename = "Awardments.sav"; //Create the file path to save to.

                            // convert the bools to string to write to file
                            string fileContents = string.Empty;
                            // Builds one line per awardment, 1 for complete and 0 otherwise, in
                            // the order LoadAwardments expects.
                            foreach (Awardment item in Items)
                            {
                                fileContents += Convert.ToInt32(item.Complete).ToString() + Environment.NewLine;
                            }
                            // FileMode.Create replaces any existing save, so the file holds only
                            // the lines just built.
                            using (Stream stream = container.OpenFile(filename, FileMode.Create))
                            {
                                using (StreamWriter writer = new StreamWriter(stream))
                                {
                                    writer.Write(fileContents);
                                }
                            }
                        }
                    }
                }
                catch(Exception e)
                {
					// On failure NeedToSave stays true, so the next call tries the write again.
					Console.WriteLine(e);
                    return false;
                }
                // Reached after a successful write and also when the device is null, so the flag
                // is cleared in both cases.
                NeedToSave = false;
            }

            return true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set all awards to false - used for reseting all awards.
        /// </summary>
        public void SetAllFalse()
        {
            // Only in-memory state changes here; NeedToSave is not set, so a later SaveAwardments
            // writes the reset only if that flag is set.
            foreach (Awardment item in Items)
            {
               item.Complete = false;
            }
        }

        #endregion
    }

    public class Utilities
    {
        // ===================================================
        // Constants
        // ===================================================
        private const int SCREEN_WIDTH = 1280;

        /// <summary>
        /// Draw text with a shadow behind it
        /// </summary>
        /// <param name="spriteFont"></param>
        /// <param name="myText"></param>
        /// <param name="position"></param>
        /// <param name="drawColor"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="shadowColor"></param>
        public static void DrawFontWithShadow(SpriteFont spriteFont, string myText, Vector2 position, Color drawColor, SpriteBatch spriteBatch, Color shadowColor) {
            // The shadow is drawn first, 2 pixels right and down, so the main text is drawn over
            // it.
            spriteBatch.DrawString(spriteFont, myText, new Vector2(position.X + 2, position.Y + 2), shadowColor);
            spriteBatch.DrawString(spriteFont, myText, position, drawColor);
        }

        /// <summary>
        /// Draw text centred on screen
        /// </summary>
        /// <param name="spriteFont"></param>
        /// <param name="myText"></param>
        /// <param name="yPosition"></param>
        /// <param name="drawColor"></param>
        /// <param name="spriteBatch"></param>
        public static void DrawCentered(SpriteFont spriteFont, string myText, int yPosition, Color drawColor, SpriteBatch spriteBatch) {
            Vector2 size = spriteFont.MeasureString(myText);
            // For example, text 300 pixels wide gives x = 640 - 150 = 490. The width is truncated
            // to an integer before halving, so a width of 301 also gives 150.
            int xPosition = ((SCREEN_WIDTH / 2) - ((int)size.X / 2));
            // Centred text uses a black shadow with the same 2-pixel offset as DrawFontWithShadow.
            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPosition + 2, yPosition + 2), Color.Black);
            spriteBatch.DrawString(spriteFont, myText, new Vector2(xPosition, yPosition), drawColor);
        }

        /// <summary>
        /// Ged elapsed frame time
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public static float GetElapsedTime(GameTime gameTime) {
            // Returns frame time in seconds as a float, for example about 0.0167 at 60 frames per
            // second.
            return (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Checks if a player can buy full version.
        /// </summary>
        /// <returns></returns>
        public static bool CanPlayerBuyGame(PlayerIndex player) {
            // Looks up the gamer signed in at this controller index; a null result means no gamer
            // is available for it.
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if (gamer == null)
                return false;

            // Purchases need a Live sign-in, so a local-only profile returns false.
            if (gamer.IsSignedInToLive == false)
                return false;

            // Once signed in to Live, the answer comes from the profile's purchase privilege.
            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
