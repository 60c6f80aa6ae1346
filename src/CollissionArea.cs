/*
 * Holds a rectangular collision region with an ID and a pass-through flag, and can paint that
 * rectangle with the "Debug\Red" texture for debugging.
 */
using System.Diagnostics;
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace SyviVan{
    public class CollissionArea{
        Texture2D debugTexture;

        public int CollissionID;

        public Rectangle CollissionRectangle;
        public bool PassThrough;

        public CollissionArea(ContentManager content){
            debugTexture = content.Load<Texture2D>("Debug\\Red");

            // PassThrough starts true; CollissionRectangle stays empty until a caller sets it.
            PassThrough = true;
        }

        public void Draw(SpriteBatch spriteBatch){
            // Multiplying White by 0.25 scales every channel including alpha, so the texture is
            // drawn at a quarter of its strength.
            spriteBatch.Draw(debugTexture, CollissionRectangle, Color.White * 0.25f);
        }

    }
}
