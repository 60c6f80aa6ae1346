/*
 * Starts the game and holds its global state: tile size, the shared managers, the current player,
 * level and camera, death and currency counters, and the input snapshots. Main runs Game1 inside a
 * using block. OpenContainer turns the asynchronous storage open into a blocking call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SyviVan
{
    static class Program
    {
        /// <summary>
        /// A tile is 64 by 64 pixels.
        /// </summary>
        public const float TILE_WIDTH = 64f;
        public const float TILE_HEIGHT = 64f;

        public static float ElapsedTime;

        /// <summary>
        /// Program-wide death counters. BackgroundObjects increments SpikeDeaths.
        /// </summary>
        public static int LavaDeaths = 0;
        public static int SpikeDeaths = 0;
        public static int EnemyDeaths = 0;
        public static Rumble RumbleObject;

        public static GameStateObject CurrentGameStateObject;
        public static int BackgroundTheme;

        public static KeyboardState CurrentKeyboardState;
        public static KeyboardState PreviousKeyboardState;

        public static TextureManager CurrentTextureManager;
        public static Random RandomNumber;
        public static Player CurrentPlayer;
        public static Level CurrentLevel;
        public static Camera CurrentCamera;
        public static ParticleManager CurrentParticleManager;

        public static StorageDevice StorageDevice;

        public static int HighestBlockCount;

        public static int Gems;
        public static int Pixels;

        public static Store Store;

        public static List<BackgroundObject> UIBackgroundObjects;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
			// The using block disposes the game once Run returns.
			using (Game1 game = new Game1())
			{
                game.Run();
			}
        }

        public static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
            // Blocks the calling thread until the container open completes.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);
            // The handle is closed only after EndOpenContainer has taken the result. The caller
            // receives the open container.
            result.AsyncWaitHandle.Close();
            return container;
        }
    }
}
