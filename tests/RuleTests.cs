/*
 * Checks level rules without going through the menus: a save string round trip and what collecting
 * items does. The first test builds a random level, saves it and reloads it under a German
 * culture, then saves it again. The second loads a small level from a string and calls
 * Item.Collected directly with the game's sound bank, level and awardments.
 */
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace SyviVan.Tests
{
    [Collection("Game")]
    public class RuleTests
    {
        private readonly GameFixture fixture;

        public RuleTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SaveString_RoundTripsThroughLevelLoad()
        {
            Game1 game = fixture.Game;
            Drive.MainMenu(game);
            Level level = Program.CurrentLevel;
            level.MakeNew();
            level.MakeRandom(game.Content);
            // An enemy with fractional coordinates, 900.5 and 1100.25, shows whether decimals
            // survive a save.
            level.CurrentCharacters.Add(new Character(CharacterType.Slug, game.Content) { CurrentStatus = Status.Active, Position = new Vector2(900.5f, 1100.25f) });

            // A culture with a decimal comma must not split an enemy's fractions into fields.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes 900.5 as "900,5", and since fields are separated by commas, number
            // formatting that follows the culture would add extra fields.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string saved = level.CreateSaveString();
            level.LoadLevelString = saved;
            level.Load(game.Content);
            // The culture is put back because CurrentCulture belongs to the thread and would
            // change number formatting in later tests.
            CultureInfo.CurrentCulture = culture;

            // Saving the reloaded level must give the same text, so loading and saving agree.
            Assert.Equal(saved, level.CreateSaveString());
            Assert.Contains(level.CurrentCharacters, enemy => enemy.Position == new Vector2(900.5f, 1100.25f));
            Assert.Equal(level.CurrentItems.ListOfItems.Count(item => item.IsGem), level.TotalGems);
        }

        [Fact]
        public void ItemCollected_GemsAddHeartsHealUpToMaxAndTheLastLoadedGemEarnsCollectAllGems()
        {
            Game1 game = fixture.Game;
            // Item 10 (Gem_Big) at (100, 100) and item 6 at (200, 100), with no blocks and no
            // enemies.
            Drive.PlayLevelFile(fixture, "GEMS", "*END*\n10, 100, 100\n6, 200, 100\n*END*\n*END*\n");
            Player player = Program.CurrentPlayer;
            Level level = Program.CurrentLevel;
            Awardments awardments = game.CurrentAwardments;
            // The flag is shared with other tests, so it is cleared before the checks.
            awardments.CollectAllGems = false;
            Item big = level.CurrentItems.ListOfItems[0];
            Item purple = level.CurrentItems.ListOfItems[1];

            int gems = Program.Gems;
            big.Collected(player, game.CurrentSoundBank, level, awardments);
            Assert.False(big.Active);
            Assert.True(Program.Gems > gems);
            Assert.False(awardments.CollectAllGems);

            // A gem spawned after loading must not count toward CollectAllGems.
            Item spawned = new Item(ItemTypeEnum.Gem_Blue) { SpawnedItem = true };
            level.AddItem(spawned);
            spawned.Collected(player, game.CurrentSoundBank, level, awardments);
            Assert.False(awardments.CollectAllGems);

            // The second loaded gem is the last one left, so collecting it sets CollectAllGems.
            purple.Collected(player, game.CurrentSoundBank, level, awardments);
            Assert.True(awardments.CollectAllGems);

            // One point below the maximum plus a heart reaches the maximum, and a second heart
            // does not go past it.
            player.Health = player.MaxHealth - 1;
            new Item(ItemTypeEnum.HeartSmall).Collected(player, game.CurrentSoundBank, level, awardments);
            Assert.Equal(player.MaxHealth, player.Health);
            new Item(ItemTypeEnum.HeartSmall).Collected(player, game.CurrentSoundBank, level, awardments);
            Assert.Equal(player.MaxHealth, player.Health);
        }
    }
}
