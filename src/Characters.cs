/*
 * Forwards Update, Draw and Reset to every Character it holds, in insertion order, passing the
 * level, player, sound bank and camera straight through on Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Audio;

namespace SyviVan
{
    public class Characters : Collection<Character>
    {
        public Characters()
            : base()
        {
        }

        /// <summary>
        /// Items must not be added or removed while this loop runs, or the enumerator throws.
        /// </summary>
        public void Update(GameTime gameTime, Level currentLevel, Player currentPlayer, SoundBank soundBank, Camera currentCamera)
        {
            foreach (Character character in this)
                character.Update(gameTime, currentLevel, currentPlayer, soundBank, currentCamera);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Character character in this)
                character.Draw(spriteBatch);
        }

        public void Reset()
        {
            foreach (Character character in this)
                character.Reset();
        }
    }
}
