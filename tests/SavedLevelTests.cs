/*
 * Tests the saved-level screens: listing, selecting, loading and deleting level files in the
 * fixture's levels folder. Each test writes the files it needs, often after EmptyLevelsFolder. It
 * then opens Load Level from the main menu through Drive and checks the game state, the listed
 * names and the files on disk.
 */
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SyviVan.Tests
{
    [Collection("Game")]
    public class SavedLevelTests
    {
        private readonly GameFixture fixture;

        public SavedLevelTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        private void EmptyLevelsFolder()
        {
            // Directory.Delete throws when the folder is missing, so the check comes first, and
            // true removes the files inside as well.
            if (Directory.Exists(fixture.LevelsFolder))
                Directory.Delete(fixture.LevelsFolder, true);
        }

        [Fact]
        public void LevelSelect_ListsTheSavedLevelsAndBGoesBack()
        {
            Game1 game = fixture.Game;
            EmptyLevelsFolder();
            Directory.CreateDirectory(fixture.LevelsFolder);
            // DEED is written before ACE, yet the list is expected in alphabetical order.
            File.WriteAllText(Path.Combine(fixture.LevelsFolder, "DEED"), "*END*\n*END*\n*END*\n");
            File.WriteAllText(Path.Combine(fixture.LevelsFolder, "ACE"), "*END*\n*END*\n*END*\n");

            Drive.Choose(game, Menu.MainMenuOption.LoadLevel);

            Assert.Equal(GameState.LevelSelect, Drive.State);
            Assert.Equal(new[] { "ACE", "DEED" }, game.LevelFileNames);
            Drive.Press(game, Keys.Up);
            // With two levels, Up is expected to select index 1, the last entry.
            Assert.Equal(1, game.SelectedLevel);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.MainMenu, Drive.State);
        }

        [Fact]
        public void LevelSelect_WithNoLevelsSaysSoAndLoadsNothing()
        {
            Game1 game = fixture.Game;
            EmptyLevelsFolder();

            Drive.Choose(game, Menu.MainMenuOption.LoadLevel);
            Assert.Empty(game.LevelFileNames);
            game.RunOneFrame();

            // With no levels listed, Space and X are expected to do nothing: no level loads and no
            // delete confirmation opens.
            Drive.Press(game, Keys.Space, Keys.X);
            Assert.Equal(GameState.LevelSelect, Drive.State);
        }

        [Fact]
        public void LoadLevel_PlaysTheLevelAsItWasSaved()
        {
            Game1 game = fixture.Game;
            // Block 5 at [10, 20], block 1 at [10, 21], item 10 at (700, 1200) and enemy 8 at
            // (900.5, 1100) with direction (-1, 0); the asserts below map these to Gold01, Dirt01,
            // Gem_Big and Slug.
            string level = "- Background Objects (Type, ArrayX, ArrayY)\n5, 10, 20\n1, 10, 21\n*END*\n\n- Items (Type, X, Y)\n10, 700, 1200\n*END*\n\n- Enemy (Type, X, Y, DirectionX, DirectionY)\n8, 900.5, 1100, -1, 0\n*END*\n";

            Drive.PlayLevelFile(fixture, "FADED", level);

            Assert.Equal(GameState.NormalGame, Drive.State);
            Assert.Equal("FADED", Program.CurrentLevel.FileName);
            Assert.Equal(BackgroundObjectType.Gold01, Program.CurrentLevel.LevelBlocks[10, 20].CurrentBackgroundObjectType);
            Assert.Equal(BackgroundObjectType.Dirt01, Program.CurrentLevel.LevelBlocks[10, 21].CurrentBackgroundObjectType);
            Assert.Equal(ItemTypeEnum.Gem_Big, Program.CurrentLevel.CurrentItems.ListOfItems[0].CurrentItemType);
            // The one gem item gives TotalGems 1.
            Assert.Equal(1, Program.CurrentLevel.TotalGems);
            Assert.Equal(CharacterType.Slug, Program.CurrentLevel.CurrentCharacters[0].CurrentCharacterType);
            Assert.Equal(900.5f, Program.CurrentLevel.CurrentCharacters[0].Position.X);
            Assert.True(Program.CurrentGameStateObject.InGame);
        }

        [Fact]
        public void DeleteConfirmation_BKeepsTheLevelAndADeletesIt()
        {
            Game1 game = fixture.Game;
            EmptyLevelsFolder();
            Directory.CreateDirectory(fixture.LevelsFolder);
            string file = Path.Combine(fixture.LevelsFolder, "ABBA");
            File.WriteAllText(file, "*END*\n*END*\n*END*\n");
            Drive.Choose(game, Menu.MainMenuOption.LoadLevel);

            // X on the highlighted level asks for confirmation before deleting it.
            Drive.Press(game, Keys.X);
            Assert.Equal(GameState.DeleteConfirmation, Drive.State);
            game.RunOneFrame();
            Drive.Press(game, Keys.Escape);
            Assert.Equal(GameState.LevelSelect, Drive.State);
            // After Escape the file must still be on disk.
            Assert.True(File.Exists(file));

            // X then Space confirms the deletion, and the list is rebuilt empty.
            Drive.Press(game, Keys.X, Keys.Space);
            Assert.Equal(GameState.LevelSelect, Drive.State);
            Assert.False(File.Exists(file));
            Assert.Empty(game.LevelFileNames);
        }
    }
}
