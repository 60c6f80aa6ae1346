/*
 * Owns the level's item list and forwards Update, Draw and Reset to each item in list order. Reset
 * also zeroes LastInactiveItem, and SortItems reorders the list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SyviVan
{
    public class Items
    {
        private const float TIME_PER_BACKGROUND_FRAME = 0.05f;
        public List<Item> ListOfItems;
        /// <summary>
        /// Starts at 0 and goes back to 0 on Reset.
        /// </summary>
        public int LastInactiveItem;

        public Items(ContentManager content)
        {
            ListOfItems = new List<Item>();
            LastInactiveItem = 0;
        }

        public void Update()
        {
            for (int i = 0; i < ListOfItems.Count(); i++)
            {
                ListOfItems[i].Update();
            }
        }

        public void Draw(SpriteBatch spriteBatch, bool isEditor, Camera currentCamera)
        {
            for (int i = 0; i < ListOfItems.Count(); i++)
            {
                ListOfItems[i].Draw(spriteBatch, isEditor);
            }
        }

        public void Reset()
        {
            for (int i = 0; i < ListOfItems.Count(); i++)
            {
                ListOfItems[i].Reset();
            }
            LastInactiveItem = 0;
        }

        /// <summary>
        /// List.Sort uses Item's own comparison, so Item must implement IComparable. The sort is
        /// unstable, so items that compare equal may change order.
        /// </summary>
        public void SortItems()
        {
            ListOfItems.Sort();
        }
    }
}
