/*
 * Runs the store screen: Update turns one frame's button presses into moving the cursor, buying,
 * or going back to the main menu, and Draw paints that same state. A purchase takes its price from
 * the shared Program.Gems and sets the item's flag in StoreItemsSold, which nothing in this class
 * clears.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace SyviVan
{
    /// <summary>
    /// Sells the fish (item 5) and the hammer (item 6) for gems. Player's weapon cycle only
    /// reaches a weapon once StoreItemsSold holds true at its index.
    /// </summary>
    public class Store
    {
        /// <summary>
        /// These ids also serve as indices into storeItemPrices and StoreItemsSold, so both arrays
        /// are sized from the larger one.
        /// </summary>
        private const int FISH = 5;
        private const int HAMMER = 6;

        private SpriteFont storeFont;
        private Texture2D black;
        private Texture2D fishIcon;
        private Texture2D hammerIcon;
        /// <summary>
        /// Always FISH or HAMMER: it starts at FISH and Update only ever swaps between the two.
        /// </summary>
        private int selectedItem;
        private int[] storeItemPrices;

        public bool[] StoreItemsSold;

        public Store(ContentManager content)
        {
            storeFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");
            black = content.Load<Texture2D>("Debug\\Black");
            fishIcon = content.Load<Texture2D>("Characters\\FishRight_p0000");
            hammerIcon = content.Load<Texture2D>("Characters\\HammerRight_p0000");

            StoreItemsSold = new bool[HAMMER + 1];
            storeItemPrices = new int[HAMMER + 1];
            storeItemPrices[FISH] = 500;
            storeItemPrices[HAMMER] = 1000;
            selectedItem = FISH;
        }

        /// <summary>
        /// Up and down choose between the two items. A buys the chosen item when it is not sold
        /// yet and Program.Gems covers its price; otherwise the buzzer sounds and nothing changes.
        /// </summary>
        public void Update(bool aButtonPressed, bool bButtonPressed, bool upPressed, bool downPressed, GameStateObject currentGameState, SoundBank soundBank)
        {
            // With two items, up and down both just swap the selection, and pressing both in one
            // frame swaps once.
            if (upPressed || downPressed)
            {
                soundBank.PlayCue("MenuClick");
                selectedItem = (selectedItem == FISH) ? HAMMER : FISH;
            }

            if (aButtonPressed)
            {
                // The sold check keeps an item from being bought twice. With 999 gems the hammer
                // at 1000 is refused and the gems stay 999; with 1500 the purchase leaves 500.
                if (!StoreItemsSold[selectedItem] && Program.Gems >= storeItemPrices[selectedItem])
                {
                    soundBank.PlayCue("Select");
                    Program.Gems -= storeItemPrices[selectedItem];
                    StoreItemsSold[selectedItem] = true;
                }
                else
                {
                    soundBank.PlayCue("Buzzer");
                }
            }

            // Always returns to the main menu, whatever InGame says.
            if (bButtonPressed)
            {
                soundBank.PlayCue("Back");
                currentGameState.CurrentGameState = GameState.MainMenu;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(black, new Rectangle(0, 0, 1280, 720), Color.White);
            GameObject.DrawCentered(storeFont, "Store", 100, Color.Orange, spriteBatch);
            GameObject.DrawCentered(storeFont, "Gems: " + Program.Gems.ToString(), 160, Color.White, spriteBatch);

            DrawItem(spriteBatch, FISH, "Fish", fishIcon, 260);
            DrawItem(spriteBatch, HAMMER, "Hammer", hammerIcon, 420);

            GameObject.DrawCentered(storeFont, "A - Buy   B - Back", 620, Color.White, spriteBatch);
        }

        private void DrawItem(SpriteBatch spriteBatch, int item, string itemName, Texture2D icon, int yPosition)
        {
            // The selected row is orange and the other is gray, and a sold item shows "Sold" in
            // place of its price.
            Color drawColor = (selectedItem == item) ? Color.Orange : Color.Gray;
            string price = StoreItemsSold[item] ? "Sold" : storeItemPrices[item].ToString() + " gems";

            // Icons are stretched to 120 pixel squares, and the text sits 30 pixels below each
            // row's top.
            spriteBatch.Draw(icon, new Rectangle(380, yPosition, 120, 120), Color.White);
            GameObject.DrawFontWithShadow(storeFont, itemName, new Vector2(540, yPosition + 30), drawColor, spriteBatch, Color.Black);
            GameObject.DrawFontWithShadow(storeFont, price, new Vector2(740, yPosition + 30), drawColor, spriteBatch, Color.Black);
        }
    }
}
