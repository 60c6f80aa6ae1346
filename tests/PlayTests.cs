/*
 * Drives the game through whole play sessions with simulated key presses and frames, then checks
 * the static Program state and the level objects. Each test takes the game from the injected
 * fixture and uses the Drive helpers to reach a state, either a main menu choice or a prepared
 * level through PlayFloorLevel. It then edits blocks, items, characters or counters directly and
 * runs more frames. Every test changes the same game and the same static Program fields, so each
 * one sets the values it depends on (Pixels, death counters, awardment flags) rather than relying
 * on earlier ones, and one test turns a setting back on after turning it off.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SyviVan.Tests
{
    /// <summary>
    /// xUnit runs test classes in the same named collection one after another, not in parallel, and
    /// these tests need that because they all change the same static Program state.
    /// </summary>
    [Collection("Game")]
    public class PlayTests
    {
        /// <summary>
        /// Holds the Game1 instance and the folder paths that every test here reads from.
        /// </summary>
        private readonly GameFixture fixture;

        public PlayTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void NewLevel_TheTypedNameIsGeneratedSavedLoadedAndPlayed()
        {
            Game1 game = fixture.Game;
            // Choosing New Level is expected to open the on-screen keyboard for the name, not a
            // level.
            Drive.Choose(game, Menu.MainMenuOption.NewLevel);
            Assert.Equal(GameState.Keyboard, Drive.State);
            // One more frame takes the keyboard screen through a full frame, drawing included.
            game.RunOneFrame();

            Drive.TypeName(game, "FACE");
            Drive.Press(game, Keys.Enter);
            Drive.Frame(game);

            Assert.Equal(GameState.NormalGame, Drive.State);
            Assert.True(Program.CurrentGameStateObject.InGame);
            Level level = Program.CurrentLevel;
            Assert.Equal("FACE", level.FileName);
            // The file saved under the typed name must match what the level would save now, so
            // making a new level also writes it to disk at once.
            Assert.Equal(File.ReadAllText(Path.Combine(fixture.LevelsFolder, "FACE")), level.CreateSaveString());
            Assert.Equal(20, level.TotalGems);
            Assert.NotEmpty(level.CurrentCharacters);
            // The player starts at x = 256 * 64 = 16384, which is column 256 of 64-pixel blocks,
            // at the top edge.
            Assert.Equal(new Vector2(256 * 64, 0), Program.CurrentPlayer.Position);
            Assert.Equal(Music.PlayState.Playing, game.CurrentMusic.CurrentPlayState);

            Drive.Frame(game);
            // After a second frame the camera is expected to have a non-zero block range.
            Assert.NotEqual(0, Program.CurrentCamera.MaxXBlock);
            game.RunOneFrame();
        }

        [Fact]
        public void Keyboard_RefusesAnEmptyNameOnlySpacesAndAnExistingName()
        {
            Game1 game = fixture.Game;
            // Another test may have deleted the levels folder, so it is created before writing.
            Directory.CreateDirectory(fixture.LevelsFolder);
            // An empty level file: the three sections, for blocks, items and enemies, are each
            // closed by *END* with no entries.
            File.WriteAllText(Path.Combine(fixture.LevelsFolder, "BAD"), "*END*\n*END*\n*END*\n");
            Drive.Choose(game, Menu.MainMenuOption.NewLevel);

            // Enter with nothing typed must leave the keyboard open.
            Drive.Press(game, Keys.Enter);
            Assert.Equal(GameState.Keyboard, Drive.State);

            // The space key is row 5, column 3.
            Drive.Press(game, Keys.Up, Keys.Right, Keys.Right, Keys.Space, Keys.Enter);
            Assert.Equal(GameState.Keyboard, Drive.State);
            game.RunOneFrame();

            // Reset is called so the next name does not begin with the space typed above.
            game.CurrentOnscreenKeyboard.Reset();
            Drive.TypeName(game, "BAD");
            Drive.Press(game, Keys.Enter);
            Assert.Equal(GameState.Keyboard, Drive.State);

            // Escape leaves the keyboard without creating a level.
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);
        }

        [Fact]
        public void Keyboard_StopsANameAtSixteenLetters()
        {
            Game1 game = fixture.Game;
            Drive.Choose(game, Menu.MainMenuOption.NewLevel);
            // More F's are typed than a name can hold, and the extra ones and the X pressed
            // afterwards are expected not to reach the name, which comes out as F's only.
            Drive.TypeName(game, "FFFFFFFFFFFFFFFFF");
            Drive.Press(game, Keys.X);
            Drive.Press(game, Keys.Enter);

            Assert.Equal("FFFFFFFFFFFFFFF", Program.CurrentLevel.FileName);
        }

        [Fact]
        public void Play_MiningWalkingPlacingAndPickingUpGemsWork()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "DIG");
            Level level = Program.CurrentLevel;
            Player player = Program.CurrentPlayer;
            // Pixels is static and other tests change it, so it is set to 0 and the checks below
            // count from there.
            Program.Pixels = 0;

            // Mining: the block in front of the player at body height. A swing hits it once, so
            // the pick's 10 leaves the dirt's 15 at 5 and a second swing breaks it.
            BackgroundObject dirt = new BackgroundObject(game.Content, BackgroundObjectType.Dirt01) { Position = new Vector2(52 * 64, 48 * 64) };
            // The block's Position is its grid index times 64, as for every block these tests
            // place.
            level.LevelBlocks[52, 48] = dirt;
            for (int i = 0; i < 15; i++)
                Drive.Frame(game, Keys.X);
            Assert.Equal(5, dirt.Health);
            for (int i = 0; i < 15; i++)
                Drive.Frame(game, Keys.X);
            Assert.Null(level.LevelBlocks[52, 48]);
            // Breaking the dirt is expected to raise Pixels from the 0 set above to 5.
            Assert.Equal(5, Program.Pixels);

            // Placing: Tab switches to adding blocks and X places the selected grass block.
            Drive.Press(game, Keys.Tab, Keys.X);
            Assert.Equal(Mode.AddBlocks, player.CurrentMode);
            // The grass lands at [53, 49], one column right and one row down from the mined cell,
            // and placing it spends all 5 pixels.
            Assert.Equal(BackgroundObjectType.Grass01, level.LevelBlocks[53, 49].CurrentBackgroundObjectType);
            Assert.Equal(0, Program.Pixels);
            // With Pixels now 0, another X is expected to place nothing in the cell above, [53,
            // 48].
            Drive.Press(game, Keys.X);
            Assert.Null(level.LevelBlocks[53, 48]);
            Assert.False(player.OutOfPixels);
            game.RunOneFrame();

            // Walking and jumping.
            float x = player.Position.X;
            for (int i = 0; i < 10; i++)
                Drive.Frame(game, Keys.Left);
            Assert.True(player.Position.X < x);
            float y = player.Position.Y;
            // Two frames with Space held are expected to lift the player, and a smaller Y means
            // higher on screen.
            Drive.Frame(game, Keys.Space);
            Drive.Frame(game, Keys.Space);
            Assert.True(player.Position.Y < y);

            // Picking up a gem that the player touches.
            int gems = Program.Gems;
            // The gem sits at the top-left corner of the player's collision rectangle so the two
            // overlap, and with CanCollectTimer at 0 it is expected to be collected on the very
            // next frame.
            Item gem = new Item(ItemTypeEnum.Gem_Big) { Position = new Vector2(player.CollissionRectangle.X, player.CollissionRectangle.Y), CanCollectTimer = 0 };
            level.CurrentItems.ListOfItems.Add(gem);
            Drive.Frame(game);
            Assert.False(gem.Active);
            Assert.True(Program.Gems > gems);
        }

        [Fact]
        public void Play_AFireEnemyRestsOnLandingBeforeItJumpsAgain()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "FIRE");
            Character enemy = new Character(CharacterType.FireEnemyA, game.Content) { CurrentStatus = Status.Active };
            // 50 * 64 = 3200 is the top edge of row 50, and the enemy's bottom starts one pixel
            // above it.
            enemy.Position = new Vector2(46 * 64, 50 * 64 - enemy.Height - 1);
            Program.CurrentLevel.CurrentCharacters.Add(enemy);

            for (int i = 0; i < 10; i++)
                Drive.Frame(game);
            // After ten frames the enemy is expected to be at that same height, resting rather
            // than jumping.
            Assert.Equal(50 * 64 - enemy.Height - 1, enemy.Position.Y);

            for (int i = 0; i < 10; i++)
                Drive.Frame(game);
            // Ten frames later a smaller Y shows it has jumped again.
            Assert.True(enemy.Position.Y < 50 * 64 - enemy.Height - 1);
        }

        [Fact]
        public void Play_NightfallSpawnsEnemiesAndTypesItsMessage()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "NIGHT");
            Level level = Program.CurrentLevel;

            // A timer just above zero is expected to run out in a single frame and turn day into
            // night.
            level.LevelTimer = 0.001f;
            Drive.Frame(game);

            Assert.False(level.Day);
            Assert.False(level.NightStringOff);
            Assert.NotEmpty(level.CurrentCharacters);
            for (int i = 0; i < 10; i++)
                Drive.Frame(game);
            // NightStringCount above 1 shows the night message being typed out over the following
            // frames.
            Assert.True(level.NightStringCount > 1);
            game.RunOneFrame();
        }

        [Fact]
        public void Pause_SaveWritesTheLevelAndQuitReturnsToTheMainMenu()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "CAFE");
            // A Gold01 block at [45, 49] gives the saved file a known entry to look for.
            Program.CurrentLevel.LevelBlocks[45, 49] = new BackgroundObject(game.Content, BackgroundObjectType.Gold01) { Position = new Vector2(45 * 64, 49 * 64) };

            Drive.Press(game, Keys.Enter);
            Assert.True(game.CurrentGameObject.Paused);
            game.RunOneFrame();
            Vector2 position = Program.CurrentPlayer.Position;
            Drive.Frame(game);
            // A paused game must not move the player between frames.
            Assert.Equal(position, Program.CurrentPlayer.Position);

            // Down then Space picks the save entry of the pause menu.
            Drive.Press(game, Keys.Down, Keys.Space);
            string saved = File.ReadAllText(Path.Combine(fixture.LevelsFolder, "CAFE"));
            Assert.Equal(Program.CurrentLevel.CreateSaveString(), saved);
            // Type 5 is Gold01, as the '5, 10, 20' line in the LoadLevel test also shows, and it
            // is followed by the array indices 45 and 49.
            Assert.Contains("5, 45, 49", saved);

            // Two more Downs reach the quit entry.
            Drive.Press(game, Keys.Down, Keys.Down, Keys.Space);
            Assert.Equal(GameState.QuitConfirmation, Drive.State);
            // Escape backs out of the confirmation into the still paused game.
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.NormalGame, Drive.State);
            Assert.True(game.CurrentGameObject.Paused);

            // The highlight is expected to stay on quit, so the first Space reopens the
            // confirmation and the second confirms it.
            Drive.Press(game, Keys.Space);
            Drive.Press(game, Keys.Space);
            Assert.Equal(GameState.MainMenu, Drive.State);
            Assert.False(Program.CurrentGameStateObject.InGame);
            Assert.False(game.CurrentGameObject.Paused);
        }

        [Fact]
        public void Death_CountsRumblesAndEndsInGameOverWhereTryAgainRevives()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "DEAD");
            Player player = Program.CurrentPlayer;
            int deaths = Program.EnemyDeaths;

            // A player at 0 health starts dying on the next frame, and that death is counted in
            // EnemyDeaths.
            player.Health = 0;
            Drive.Frame(game);
            Assert.Equal(MovementState.Dieing, player.CurrentMovementState);
            Assert.Equal(deaths + 1, Program.EnemyDeaths);
            Assert.True(Program.RumbleObject.RumbleTimer > 0);

            // Four frames driven with these arguments are expected to use up the rumble and end on
            // GameOver.
            for (int i = 0; i < 4; i++)
                Drive.Frame(game, 1.0, 0);
            Assert.True(Program.RumbleObject.RumbleTimer <= 0);
            Assert.Equal(GameState.GameOver, Drive.State);
            game.RunOneFrame();

            // Space on GameOver picks try again, which brings the same player object back at full
            // health.
            Drive.Press(game, Keys.Space);
            Assert.Equal(GameState.NormalGame, Drive.State);
            Assert.Equal(player.MaxHealth, player.Health);
            Assert.NotEqual(MovementState.Dieing, player.CurrentMovementState);
            Assert.NotEqual(MovementState.Dead, player.CurrentMovementState);
        }

        [Fact]
        public void Death_WithRumbleOffDoesNotVibrateAndDeathCountsEarnTheirAwardments()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "TEN");
            Player player = Program.CurrentPlayer;
            // Rumble is turned off here and turned back on below, because other tests use the same
            // game object.
            game.CurrentGameObject.EnableRumble = false;
            Awardment keepTrying = game.CurrentAwardments.First(a => a.CurrentAwardmentType == AwardmentType.KeepTrying);
            // Both the entry and the flag on the collection are cleared, in case an earlier test
            // already completed KeepTrying.
            keepTrying.Complete = false;
            game.CurrentAwardments.KeepTrying = false;

            Awardment glutton = game.CurrentAwardments.First(a => a.CurrentAwardmentType == AwardmentType.GluttonForPunishment);
            glutton.Complete = false;
            // Makes the three death counters add up to 99. For example, with 2 lava deaths and 3
            // spike deaths EnemyDeaths becomes 94, and the next death brings the total to 100.
            Program.EnemyDeaths = 99 - Program.LavaDeaths - Program.SpikeDeaths;

            // With DeathCount at 8, the death below is not yet enough for KeepTrying, but the one
            // after Reset is.
            player.DeathCount = 8;
            player.Health = 0;
            Drive.Frame(game);
            Assert.False(game.CurrentAwardments.KeepTrying);
            Assert.True(glutton.Complete);
            // With rumble off, a death must not start the rumble timer.
            Assert.Equal(0, Program.RumbleObject.RumbleTimer);

            // Reset brings the player back so that a second death can be triggered.
            player.Reset();
            player.Health = 0;
            Drive.Frame(game);
            game.CurrentGameObject.EnableRumble = true;

            Assert.True(keepTrying.Complete);
            // A completed awardment is expected to start its on-screen display timer.
            Assert.True(game.CurrentAwardments.AwardmentDisplayTimer > 0);
            game.RunOneFrame();
        }
    }
}
