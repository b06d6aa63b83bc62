/*
 * Checks how LevelData saves and loads. It loads SelectLevelScene twice to simulate a restart, and
 * it writes full, empty and cut-off save files to SavePath before loading. It expects every load
 * to give 18 levels, with level 0 unlocked.
 */
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ProgressCoinsAndAdRemovalSurviveARestart()
    {
        Load("SelectLevelScene");
        LevelData.singleton.CompleteLevel(0, 2);
        LevelData.singleton.CoinsPurchaseCompleted();
        LevelData.singleton.RemoveAd();

        Load("SelectLevelScene");

        // Completing level 0 with 2 stars stores them and unlocks level 1.
        Assert.Equal(new[] { 2, 0 }, LevelData.singleton.starsAtLevel.Take(2));
        Assert.False(LevelData.singleton.isLevelLocked[1]);
        Assert.Equal(24, LevelData.singleton.GetCoins());
        Assert.True(LevelData.singleton.isAdRemoved);
        // With two stars, the first three of the level button's four images are full and the last
        // is empty.
        Assert.Equal(new[] { 1f, 1f, 1f, 0f }, Find("Level1Button").GetComponents<Image>().Select(i => i.fillAmount));
    }

    [Theory]
    [InlineData("{\"coinsInBag\":5,\"starsAtLevel\":[3,1],\"isLevelLocked\":[false,false]}", 5)]
    [InlineData("", 0)]
    [InlineData("{\"coinsInBag\":5,", 0)]
    public void AShortSaveIsPaddedAndAnEmptyOrBrokenOneStartsFresh(string save, int coins)
    {
        File.WriteAllText(SavePath, save);

        Load("SelectLevelScene");

        Assert.Equal(coins, LevelData.singleton.GetCoins());
        Assert.False(LevelData.singleton.isLevelLocked[0]);
        // Zero coins marks the fresh-start cases, in which level 1 stays locked; in the full save
        // it was unlocked.
        Assert.Equal(coins == 0, LevelData.singleton.isLevelLocked[1]);
        Assert.All(LevelData.singleton.isLevelLocked.Skip(2), Assert.True);
        Assert.All(LevelData.singleton.starsAtLevel.Skip(2), s => Assert.Equal(0, s));
        // A two-level save is padded to 18 levels, with 0 stars and locked levels.
        Assert.Equal(18, LevelData.singleton.starsAtLevel.Length);
    }
}
