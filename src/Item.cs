#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace SyviVan
{
    /// <summary>
    /// One pickup in the level: a gem, a heart, the fun sloth, a key or a lava switch. Its texture
    /// comes from Program.CurrentTextureManager, so that must be set before an item is made.
    /// </summary>
    public class Item : IComparable<Item>
    {
        // A new item waits this long before it can be picked up.
        private const float CAN_COLLECT_TIME = 0.25f;

        private int textureID;
        private int gemValue;

        public ItemTypeEnum CurrentItemType;
        public Vector2 Position;
        public Vector2 InitialPosition;
        public int Width;
        public int Height;
        public bool Active;
        public bool SpawnedItem;
        public float CanCollectTimer;

        public bool IsGem
        {
            get
            {
                return CurrentItemType == ItemTypeEnum.Gem_Blue || CurrentItemType == ItemTypeEnum.Gem_Green ||
                    CurrentItemType == ItemTypeEnum.Gem_Red || CurrentItemType == ItemTypeEnum.Gem_Purple ||
                    CurrentItemType == ItemTypeEnum.Gem_Yellow || CurrentItemType == ItemTypeEnum.Gem_Big;
            }
        }

        public Rectangle CollissionRectangle
        {
            get { return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height); }
        }

        public Item(ItemTypeEnum initialItemType)
        {
            CurrentItemType = initialItemType;
            Position = Vector2.Zero;
            InitialPosition = Vector2.Zero;
            Active = true;
            SpawnedItem = false;
            CanCollectTimer = CAN_COLLECT_TIME;
            gemValue = 0;

            // Texture ids follow the enum order from 106, as loaded by TextureManager.
            switch (CurrentItemType)
            {
                case ItemTypeEnum.Gem_Blue:
                    textureID = 106;
                    gemValue = 10;
                    break;
                case ItemTypeEnum.Gem_Green:
                    textureID = 107;
                    gemValue = 20;
                    break;
                case ItemTypeEnum.Gem_Red:
                    textureID = 108;
                    gemValue = 30;
                    break;
                case ItemTypeEnum.Key:
                    textureID = 109;
                    break;
                case ItemTypeEnum.LavaDown:
                    textureID = 110;
                    break;
                case ItemTypeEnum.Gem_Purple:
                    textureID = 111;
                    gemValue = 50;
                    break;
                case ItemTypeEnum.Gem_Yellow:
                    textureID = 112;
                    gemValue = 75;
                    break;
                case ItemTypeEnum.FunSloth:
                    textureID = 113;
                    break;
                case ItemTypeEnum.HeartSmall:
                    textureID = 114;
                    break;
                case ItemTypeEnum.Gem_Big:
                    textureID = 115;
                    gemValue = 250;
                    break;
            }

            Width = Program.CurrentTextureManager.Textures[textureID].Width;
            Height = Program.CurrentTextureManager.Textures[textureID].Height;
        }

        public void Update()
        {
            if (CanCollectTimer > 0)
            {
                CanCollectTimer -= Program.ElapsedTime;
            }
        }

        public void Draw(SpriteBatch spriteBatch, bool isEditor)
        {
            if (Active)
            {
                spriteBatch.Draw(Program.CurrentTextureManager.Textures[textureID], Position, Color.White);
            }
        }

        public void Reset()
        {
            Position = InitialPosition;
            Active = true;
            CanCollectTimer = CAN_COLLECT_TIME;
        }

        /// <summary>
        /// Gems add to Program.Gems, a heart gives back one health up to MaxHealth and the fun
        /// sloth earns its awardment. Once no gem that the level was loaded with is left, the
        /// collect all gems awardment is earned.
        /// </summary>
        public void Collected(Player currentPlayer, SoundBank soundBank, Level currentLevel, Awardments currentAwardments)
        {
            soundBank.PlayCue("Collect");
            Active = false;

            switch (CurrentItemType)
            {
                case ItemTypeEnum.HeartSmall:
                    if (currentPlayer.Health < currentPlayer.MaxHealth)
                        currentPlayer.Health++;
                    break;
                case ItemTypeEnum.FunSloth:
                    currentAwardments.FunSloth = true;
                    break;
            }

            if (IsGem)
            {
                Program.Gems += gemValue;

                if (!SpawnedItem && !currentLevel.CurrentItems.ListOfItems.Exists(item => item.IsGem && item.Active && !item.SpawnedItem))
                {
                    currentAwardments.CollectAllGems = true;
                }
            }
        }

        /// <summary>
        /// Items sort from left to right.
        /// </summary>
        public int CompareTo(Item other)
        {
            return Position.X.CompareTo(other.Position.X);
        }
    }
}
