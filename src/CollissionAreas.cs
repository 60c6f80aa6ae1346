using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SyviVan
{
    /// <summary>
    /// A collection of collission areas.
    /// </summary>
    public class CollissionAreas : Collection<CollissionArea>
    {
        public CollissionAreas()
        {
        }

        /// <summary>
        /// Draws each collission area in the collection.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (CollissionArea area in Items)
            {
                area.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Keeps its previous value when a check finds no hit; read it only while HasCollission is
        /// true.
        /// </summary>
        public Rectangle LastCollission;
        public bool HasCollission;

        /// <summary>
        /// Checks for a collission between any collision areas and a rectangle.
        /// Main use is for player object intersection detection.
        /// </summary>
        /// <param name="sourceRectangle">The rectangle to check against.</param>
        /// <returns>Whether the rectangle has collided.</returns>
        public bool CheckRectangleCollission(Rectangle sourceRectangle)
        {
            // Cleared on every call, so it reflects only the latest check.
            HasCollission = false;

            foreach (CollissionArea area in Items)
            {
                //Only used if a rectangle's ability to move up through it
                //is identified.
                if (!area.PassThrough)
                {
                    if (area.CollissionRectangle.Intersects(sourceRectangle))
                    {
                        LastCollission = area.CollissionRectangle;
                        HasCollission = true;
                        // Stops at the first solid hit in collection order, so LastCollission is
                        // that area and not necessarily the only overlap.
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
