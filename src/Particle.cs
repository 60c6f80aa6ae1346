/*
 * A single particle plus its kind list. It is drawn as a solid texture rectangle at a rounded
 * position, tinted by DrawColor and faded by ParticleTimer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SyviVan
{
    public class Particle
    {
        public enum ParticleType
        {
            Grass,
            Dirt,
            Black,
            White,
            Gray,
            Gold,
            Wood,
            Yellow,
            Red,
            Blue,
            Green,
            Purple,
            Orange,
            EnemyOrange,
            EnemyGreen,
            EnemyBigBlue,
        }

        public Vector2 Position;
        public Vector2 Direction;
        public Vector2 Speed;
        public int Width;
        public int Height;
        public bool Active;
        public float ParticleTimer;
        public Color DrawColor;
        public int TextureID;

        public Particle()
        {
            Position = Vector2.Zero;
            Direction = Vector2.Zero;
            Active = false;
            DrawColor = Color.White;
            // -1 is not a valid index into Textures, so the texture must be set before Draw is
            // called.
            TextureID = -1;            
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Multiplying the color by ParticleTimer scales color and alpha, so a timer of 0.5
            // draws at half strength. Convert.ToInt32 rounds halves to even, so 2.5 becomes 2.
            spriteBatch.Draw(Program.CurrentTextureManager.Textures[TextureID],
                new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), DrawColor * ParticleTimer);
        }
    }
}
