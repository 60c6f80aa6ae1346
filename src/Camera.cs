using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SyviVan
{
    /// <summary>
    /// Follows the player and keeps the view inside the level. It also builds the main and parallax
    /// transforms and the visible block range used for culling.
    /// </summary>
    public class Camera
    {
        //Camera Setup
        public Matrix TransformMatrix;
        public float Rotation;
        public float Zoom;
        public Vector2 Position;
        public float ShakeTimer;

        //Screen Vars
        const int ViewportWidth = 1280;
        const int ViewportHeight = 720;

        public Camera()
        {
            Rotation = 0;
            // The camera begins at 0.75 scale.
            Zoom = 0.75f;
            ShakeTimer = 0;

            randomNumber = new Random();

            Position = new Vector2(ViewportWidth / 2, ViewportHeight / 2);
        }

        /// <summary>
        /// Resets the camera to the opening level shot.
        /// </summary>
        public void ResetCamera()
        {
            Position = new Vector2(ViewportWidth / 2, ViewportHeight / 2);
        }

        /// <summary>
        /// Grabs the transformation matrix for the main camera.
        /// </summary>
        /// <param name="graphicsDevice">Graphics device.</param>
        /// <returns></returns>
        public Matrix GetTransformation(GraphicsDevice graphicsDevice)
        {
            // Order matters: move the world so Position sits at the origin, then rotate and zoom
            // about it, then shift the origin to screen centre.
            TransformMatrix =
                Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0)) *
                Matrix.CreateRotationZ(Rotation) *
                Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
                Matrix.CreateTranslation(new Vector3(ViewportWidth / 2, ViewportHeight / 2, 0));

            return TransformMatrix;
        }

        /// <summary>
        /// Far transform. Meant to move 0.5 on the x axis but 1 on the y to help emulate side scrolling.
        /// </summary>
        public Matrix GetFarTransformation(GraphicsDevice graphicsDevice)
        {
            // Rounding the scaled offset to whole pixels keeps the slower background layer from
            // shimmering at subpixel positions.
            TransformMatrix =
                Matrix.CreateTranslation(new Vector3(Convert.ToInt32((-Position.X * FAR_PARALLAX_X)), Convert.ToInt32((-Position.Y * FAR_PARALLAX_Y)), 0)) *
                Matrix.CreateRotationZ(Rotation) *
                Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
                Matrix.CreateTranslation(new Vector3(ViewportWidth / 2, ViewportHeight / 2, 0));
            return TransformMatrix;
        }

        /// <summary>
        /// Medium transform. Meant to move 0.75 on the x axis but 1 on the y to emulate
        /// side scrolling. Adding this to GetFarTransformation on the 0.5, 1 configuration
        /// will act as another depth.
        /// </summary>
        public Matrix GetMediumTransformation(GraphicsDevice graphicsDevice)
        {
            TransformMatrix =
                Matrix.CreateTranslation(new Vector3(Convert.ToInt32((-Position.X * MEDIUM_PARALLAX_X)), Convert.ToInt32((-Position.Y * MEDIUM_PARALLAX_Y)), 0)) *
                Matrix.CreateRotationZ(Rotation) *
                Matrix.CreateScale(new Vector3(Zoom, Zoom, 0)) *
                Matrix.CreateTranslation(new Vector3(ViewportWidth / 2, ViewportHeight / 2, 0));
            return TransformMatrix;
        }

        /// <summary>
        /// Updates the camera based on the players movement and the level size.
        /// </summary>
        /// <param name="currentPlayer">Current player to target.</param>
        /// <param name="currentLevel">Current level, used for level size.</param>
        public void Update(Player currentPlayer, Level currentLevel)
        {
            int offset = -128;
            // Subtracting the negative offset puts the camera 128 units below the player, so the
            // player is drawn above centre.
            Position = new Vector2(currentPlayer.Position.X, currentPlayer.Position.Y - offset);

            //Clamping distance created to avoid letting user see past edges of screen
            //Constants are combination of blocks on either side and half screen size

            //Left Right Clamp
            if (Position.X < currentLevel.MinXPosition + 800 + Program.TILE_WIDTH)
            {
                Position = new Vector2(currentLevel.MinXPosition + 800 + Program.TILE_WIDTH, Position.Y);
            }

            if (Position.X > currentLevel.MaxXPosition - 800 - Program.TILE_WIDTH)
            {
                Position = new Vector2(currentLevel.MaxXPosition - 800 - Program.TILE_WIDTH, Position.Y);
            }

            //Up Down Clamp
            if (Position.Y < currentLevel.MaxYPosition + 450 + Program.TILE_HEIGHT)
            {
                Position = new Vector2(Position.X, currentLevel.MaxYPosition + 450 + Program.TILE_HEIGHT);
            }

            if (Position.Y > currentLevel.MinYPosition - 450 - Program.TILE_HEIGHT)
            {
                Position = new Vector2(Position.X, currentLevel.MinYPosition - 450 - Program.TILE_HEIGHT);
            }


            //Camera Shake
            if (ShakeTimer > 0)
            {
                ShakeTimer = ShakeTimer - Program.ElapsedTime;
                // Random.Next's upper bound is exclusive, so the jitter is -10 to 9 on each axis.
                // It is added after clamping, so a shake can briefly show past the edges.
                Position = new Vector2(Position.X + randomNumber.Next(-10, 10), Position.Y + randomNumber.Next(-10, 10));
            }

            //Camera culling. Creates do not draw zone
            MinXBlock = Convert.ToInt32((Position.X - ViewportWidth / Zoom / 2) / Program.TILE_WIDTH) - 1;
            MaxXBlock = Convert.ToInt32((Position.X + ViewportWidth / Zoom / 2) / Program.TILE_WIDTH) + 1;
            MinYBlock = Convert.ToInt32((Position.Y - ViewportHeight / Zoom / 2) / Program.TILE_HEIGHT) - 1;
            MaxYBlock = Convert.ToInt32((Position.Y + ViewportHeight / Zoom / 2) / Program.TILE_HEIGHT) + 1;

            //Prevent minimum going offscreen
            if (MinXBlock < 0)
            {
                MinXBlock = 0;
            }

            if (MinYBlock < 0)
            {
                MinYBlock = 0;
            }

            //Prevent maximums from going outside pregenerated borders
            if (MaxXBlock > Program.CurrentLevel.LevelBlocks.GetLength(0))
            {
                MaxXBlock = Program.CurrentLevel.LevelBlocks.GetLength(0);
            }

            if (MaxYBlock > Program.CurrentLevel.LevelBlocks.GetLength(1))
            {
                MaxYBlock = Program.CurrentLevel.LevelBlocks.GetLength(1);
            }
        }

        #region Camera Constants

        public const float MEDIUM_PARALLAX_X = 0.75f;
        public const float MEDIUM_PARALLAX_Y = 1f;
        public const float FAR_PARALLAX_X = 0.5f;
        public const float FAR_PARALLAX_Y = 1f;

        //Culling
        public int MinXBlock;
        public int MaxXBlock;
        public int MinYBlock;
        public int MaxYBlock;

        //Camera Shake
        private Random randomNumber;
        #endregion
    }
}
