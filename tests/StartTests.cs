/*
 * Checks startup from the load-game screen through the title into the main menu, and checks
 * movement of the main menu highlight. The start test first writes an awardments save under
 * DataFolder/SyviVan, so that loading can be checked against its values.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SyviVan.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Start_EnterAtTheTitleOpensStorageLoadsAwardmentsAndShowsTheMainMenu()
        {
            Game1 game = fixture.Game;
            string saveFolder = Path.Combine(fixture.DataFolder, "SyviVan");
            Directory.CreateDirectory(saveFolder);
            // The first line is 1 and the rest are 0, so only awardment 0 should load as complete.
            File.WriteAllText(Path.Combine(saveFolder, "Awardments.sav"), "1\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n0\n");
            Program.CurrentGameStateObject.CurrentGameState = GameState.LoadGameScreen;

            Drive.Frame(game);
            Assert.Equal(GameState.Title, Drive.State);
            Assert.Equal(Music.PlayState.Playing, game.CurrentMusic.CurrentPlayState);
            // Space must not leave the title; Enter is what moves on.
            Drive.Frame(game, Keys.Space);
            Assert.Equal(GameState.Title, Drive.State);

            Drive.Press(game, Keys.Enter);

            Assert.Equal(GameState.MainMenu, Drive.State);
            // Enter at the title is expected to pick a storage device and to make player one the
            // controlling player.
            Assert.NotNull(Program.StorageDevice);
            Assert.Equal(PlayerIndex.One, Program.CurrentPlayer.CurrentPlayerIndex);
            Assert.True(game.CurrentAwardments[0].Complete);
            Assert.False(game.CurrentAwardments[1].Complete);
            game.RunOneFrame();
        }

        [Fact]
        public void MainMenu_UpAndDownMoveTheHighlightAndWrap()
        {
            Game1 game = fixture.Game;
            Drive.MainMenu(game);

            Drive.Press(game, Keys.Up);
            // Up from where the menu opens wraps round to Exit. Two Downs then pass back through
            // the starting option to LoadLevel, which comes after it.
            Assert.Equal(Menu.MainMenuOption.Exit, game.CurrentMenu.CurrentMainMenuOption);
            Drive.Press(game, Keys.Down, Keys.Down);
            Assert.Equal(Menu.MainMenuOption.LoadLevel, game.CurrentMenu.CurrentMainMenuOption);
        }
    }
}
