/*
 * Drives the menu screens with key and pad presses on the one Game1 shared by every test in the
 * "Game" collection, checking which GameState each press leads to. The game, Program's statics and
 * the save folder all carry over between tests, so each test first sets the values it relies on,
 * and tests that set a StoreItemsSold flag clear it at the end. On these screens Space does the
 * work of A and Escape the work of B.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace SyviVan.Tests
{
    [Collection("Game")]
    public class MenuScreenTests
    {
        private readonly GameFixture fixture;

        public MenuScreenTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Store_RefusesTooFewGemsAndSellsTheHammerIntoTheWeaponCycle()
        {
            Game1 game = fixture.Game;
            // Both flags are cleared so the hammer is not already sold by an earlier test.
            Program.Store.StoreItemsSold[5] = false;
            Program.Store.StoreItemsSold[6] = false;
            Program.Gems = 999;
            Drive.Choose(game, Menu.MainMenuOption.Store);
            Assert.Equal(GameState.Store, Drive.State);

            // Down moves to the hammer and Space tries to buy it, but 999 is one gem short of its
            // price of 1000, so nothing changes.
            Drive.Press(game, Keys.Down, Keys.Space);
            Assert.False(Program.Store.StoreItemsSold[6]);
            Assert.Equal(999, Program.Gems);

            Program.Gems = 1500;
            // 1500 minus 1000 leaves 500.
            Drive.Press(game, Keys.Space);
            Assert.True(Program.Store.StoreItemsSold[6]);
            Assert.Equal(500, Program.Gems);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);

            Drive.PlayFloorLevel(fixture, "SHOP");
            Program.CurrentPlayer.CurrentWeapon = Weapon.Pick;
            // The fish is not sold, so B skips it: the pick goes to the hammer, and a second B
            // wraps back to the pick.
            Drive.PressPad(game, Buttons.B);
            Assert.Equal(Weapon.Hammer, Program.CurrentPlayer.CurrentWeapon);
            Drive.PressPad(game, Buttons.B);
            Assert.Equal(Weapon.Pick, Program.CurrentPlayer.CurrentWeapon);
            // Cleared so that later tests on the shared game start without the hammer.
            Program.Store.StoreItemsSold[6] = false;
        }

        [Fact]
        public void WeaponCycle_ReachesABoughtFishAndWrapsBackToThePick()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "FISH");
            Program.Store.StoreItemsSold[5] = true;
            Program.Store.StoreItemsSold[6] = false;
            Program.CurrentPlayer.CurrentWeapon = Weapon.Pick;

            // With only the fish sold, the cycle runs pick, fish, pick.
            Drive.PressPad(game, Buttons.B);
            Assert.Equal(Weapon.Fish, Program.CurrentPlayer.CurrentWeapon);
            Drive.PressPad(game, Buttons.B);
            Assert.Equal(Weapon.Pick, Program.CurrentPlayer.CurrentWeapon);
            Program.Store.StoreItemsSold[5] = false;
        }

        [Fact]
        public void Options_ChangeVolumesWithinOffToFiveAndRumble()
        {
            Game1 game = fixture.Game;
            Drive.Choose(game, Menu.MainMenuOption.Options);
            Assert.Equal(GameState.Options, Drive.State);
            game.CurrentMusic.CurrentMusicVolumeLevel = Music.VolumeLevel.Two;
            game.CurrentMusic.CurrentSoundEffectVolumeLevel = Music.VolumeLevel.Three;
            game.CurrentGameObject.CurrentOptionMenuOption = GameObject.OptionsMenuOption.SoundEffectVolume;

            // Starting from Three, four steps left pass Two, One and Off, and the last step stays
            // at Off, so the level stops at the bottom.
            for (int i = 0; i < 4; i++)
                Drive.Press(game, Keys.Left);
            Assert.Equal(Music.VolumeLevel.Off, game.CurrentMusic.CurrentSoundEffectVolumeLevel);

            // Down moves to the music volume, the option after sound effects, where Two goes to
            // Three and sets MediaPlayer.Volume to 0.5.
            Drive.Press(game, Keys.Down, Keys.Right);
            Assert.Equal(Music.VolumeLevel.Three, game.CurrentMusic.CurrentMusicVolumeLevel);
            Assert.Equal(0.5f, MediaPlayer.Volume, 2);
            // Three goes to Four and then Five, and two more presses stay at Five, where the
            // volume is 1.0.
            for (int i = 0; i < 4; i++)
                Drive.Press(game, Keys.Right);
            Assert.Equal(Music.VolumeLevel.Five, game.CurrentMusic.CurrentMusicVolumeLevel);
            Assert.Equal(1.0f, MediaPlayer.Volume, 2);

            // Rumble follows music: Right turns it off and Left turns it back on.
            Drive.Press(game, Keys.Down, Keys.Right);
            Assert.False(game.CurrentGameObject.EnableRumble);
            Drive.Press(game, Keys.Left);
            Assert.True(game.CurrentGameObject.EnableRumble);
            game.RunOneFrame();

            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);
        }

        [Fact]
        public void Options_FromThePauseMenuReturnToThePausedGame()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "ADD");
            // Enter pauses the game, and two Downs and then Space choose Options on the pause
            // menu.
            Drive.Press(game, Keys.Enter, Keys.Down, Keys.Down, Keys.Space);
            Assert.Equal(GameState.Options, Drive.State);

            // Because InGame is set, backing out returns to the game, which is still paused.
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.NormalGame, Drive.State);
            Assert.True(game.CurrentGameObject.Paused);
        }

        [Fact]
        public void HelpCreditsAndOtherGames_OpenFromTheMenuAndGoBack()
        {
            Game1 game = fixture.Game;
            Drive.Choose(game, Menu.MainMenuOption.Help);
            Assert.Equal(GameState.Help, Drive.State);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);

            Drive.Choose(game, Menu.MainMenuOption.Credits);
            Assert.Equal(GameState.Credits, Drive.State);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);

            // X on the main menu opens the other games screen, and Space turns from page 1 to page
            // 2.
            game.CurrentMenu.OtherGamesPage = 1;
            Drive.Press(game, Keys.X);
            Assert.Equal(GameState.OtherGames, Drive.State);
            Drive.Press(game, Keys.Space);
            Assert.Equal(2, game.CurrentMenu.OtherGamesPage);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);
        }

        [Fact]
        public void HelpAndAwardments_WhilePausedReturnToTheGame()
        {
            Game1 game = fixture.Game;
            Drive.PlayFloorLevel(fixture, "BEAD");
            // Enter pauses and X opens Help; from the paused game, Tab opens the awardments.
            Drive.Press(game, Keys.Enter, Keys.X);
            Assert.Equal(GameState.Help, Drive.State);
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.NormalGame, Drive.State);

            Drive.Press(game, Keys.Tab);
            Assert.Equal(GameState.Awardments, Drive.State);
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.NormalGame, Drive.State);
        }

        [Fact]
        public void Awardments_AnEarnedOneIsSavedOnQuitAndLoadedAgain()
        {
            Game1 game = fixture.Game;
            Drive.MainMenu(game);
            Drive.Press(game, Keys.Tab);
            Assert.Equal(GameState.Awardments, Drive.State);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);

            Drive.PlayFloorLevel(fixture, "BEEF");
            // Collecting a fun sloth sets its awardment straight away; the item needs no place in
            // the level.
            Item sloth = new Item(ItemTypeEnum.FunSloth);
            sloth.Collected(Program.CurrentPlayer, game.CurrentSoundBank, Program.CurrentLevel, game.CurrentAwardments);
            Drive.Frame(game);
            // These presses quit the paused game to the main menu, and the earned awardment must
            // be saved along the way.
            Drive.Press(game, Keys.Enter, Keys.Up, Keys.Space, Keys.Space);
            Assert.Equal(GameState.MainMenu, Drive.State);

            // A fresh Awardments reads the file back, as a restarted game would, so the check
            // cannot see the in-memory flag.
            Awardments restarted = new Awardments(game.Content);
            Assert.True(restarted.LoadAwardments(Program.StorageDevice));
            Assert.True(restarted.First(a => a.CurrentAwardmentType == AwardmentType.FunSloth).Complete);
        }

        [Fact]
        public void ExitConfirmation_ASavesTheAwardmentsBeforeExiting()
        {
            Game1 game = fixture.Game;
            Drive.Choose(game, Menu.MainMenuOption.Exit);
            // Set by hand so that the exit path has something to save; the test then checks that
            // the flag is cleared and the file written.
            game.CurrentAwardments.NeedToSave = true;

            Drive.Press(game, Keys.Space);

            Assert.False(game.CurrentAwardments.NeedToSave);
            // The save lands under the fixture's data folder, in the container named SyviVan.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(fixture.DataFolder, "SyviVan", "Awardments.sav")));
        }

        [Fact]
        public void ExitConfirmation_BReturnsToTheMenu()
        {
            Game1 game = fixture.Game;
            Drive.Choose(game, Menu.MainMenuOption.Exit);
            Assert.Equal(GameState.ExitConfirmation, Drive.State);
            game.RunOneFrame();

            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);
        }
    }
}
