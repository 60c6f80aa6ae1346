using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyviVan.Tests
{
    /// <summary>
    /// One running Game1 for all tests, with its saves in a fresh data folder.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly Game1 Game;
        public readonly string DataFolder;

        public GameFixture()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "SyviVanTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Game = new Game1();
            Game.RunOneFrame();
        }

        public string LevelsFolder { get { return Path.Combine(DataFolder, Game1.LEVELS_CONTAINER); } }

        public void Dispose()
        {
            Game.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// Drives Game1 a frame at a time with made-up key and pad states, as a player would.
    /// </summary>
    public static class Drive
    {
        public const double FRAME = 1.0 / 60;

        public static void Frame(Game1 game, double seconds, Buttons buttons, params Keys[] keys)
        {
            Program.PreviousKeyboardState = Program.CurrentKeyboardState;
            Program.CurrentKeyboardState = new KeyboardState(keys);
            Program.CurrentPlayer.PreviousGamePadState = Program.CurrentPlayer.CurrentGamePadState;
            Program.CurrentPlayer.CurrentGamePadState = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(buttons), new GamePadDPad());
            game.UpdateGameState(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds)));
        }

        public static void Frame(Game1 game, params Keys[] keys)
        {
            Frame(game, FRAME, 0, keys);
        }

        /// <summary>
        /// Each key pressed and let go in turn.
        /// </summary>
        public static void Press(Game1 game, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Frame(game, key);
                Frame(game);
            }
        }

        public static void PressPad(Game1 game, Buttons button)
        {
            Frame(game, FRAME, button);
            Frame(game);
        }

        public static GameState State
        {
            get { return Program.CurrentGameStateObject.CurrentGameState; }
        }

        /// <summary>
        /// Past the title once, then straight back to the main menu with no game running.
        /// </summary>
        public static void MainMenu(Game1 game)
        {
            if (Program.StorageDevice == null)
            {
                Program.CurrentGameStateObject.CurrentGameState = GameState.Title;
                Press(game, Keys.Enter);
            }
            Program.CurrentGameStateObject.CurrentGameState = GameState.MainMenu;
            Program.CurrentGameStateObject.InGame = false;
            game.CurrentGameObject.Paused = false;
            game.CurrentMenu.CurrentMainMenuOption = Menu.MainMenuOption.NewLevel;
        }

        public static void Choose(Game1 game, Menu.MainMenuOption option)
        {
            MainMenu(game);
            for (int i = 1; i < (int)option; i++)
                Press(game, Keys.Down);
            Press(game, Keys.Space);
        }

        /// <summary>
        /// Types a name of the letters A to F on the on-screen keyboard's first row.
        /// </summary>
        public static void TypeName(Game1 game, string name)
        {
            int column = 0;
            foreach (char letter in name)
            {
                for (; column != letter - 'A'; column = (column + 1) % 6)
                    Press(game, Keys.Right);
                Press(game, Keys.Space);
            }
        }

        /// <summary>
        /// Writes a level file and plays it through the Load Level screen.
        /// </summary>
        public static void PlayLevelFile(GameFixture fixture, string name, string levelString)
        {
            MainMenu(fixture.Game);
            Directory.CreateDirectory(fixture.LevelsFolder);
            File.WriteAllText(Path.Combine(fixture.LevelsFolder, name), levelString);
            Choose(fixture.Game, Menu.MainMenuOption.LoadLevel);
            while (fixture.Game.LevelFileNames[fixture.Game.SelectedLevel] != name)
                Press(fixture.Game, Keys.Down);
            Press(fixture.Game, Keys.Space);
        }

        /// <summary>
        /// A floor of dirt on row 50, columns 40 to 60, with the player standing on it at
        /// column 50, facing right, and nothing else in the level.
        /// </summary>
        public static void PlayFloorLevel(GameFixture fixture, string name)
        {
            string blocks = string.Empty;
            for (int x = 40; x <= 60; x++)
                blocks += "1, " + x + ", 50" + Environment.NewLine;
            PlayLevelFile(fixture, name, blocks + "*END*\n*END*\n*END*\n");
            Player player = Program.CurrentPlayer;
            player.Position = new Vector2(50 * 64, 50 * 64 - player.Height + 4);
            player.Speed = Vector2.Zero;
            player.Direction = new Vector2(1, 0);
            player.CurrentMode = Mode.Attack;
            Frame(fixture.Game);
        }
    }
}
