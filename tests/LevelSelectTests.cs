/*
 * Tests the level select scene. They cover how buttons show locks and stars from a save file, the
 * descriptions that carry store prices, and the sounds and loads that follow picking an unlocked
 * or a locked level. They check that an unpaid store refuses every product, while a paying one
 * applies each product, saves it and hides its panel and button. They also check that restoring
 * purchases begins only when the platform is iPhone.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : GameTest
{
    [Fact]
    public void EachButtonShowsItsLockOrStarsAndTheDescriptionsTheirPrices()
    {
        // The save is written before the load so the scene reads it: level 1 has two stars and
        // level 3 is locked.
        File.WriteAllText(SavePath, "{\"starsAtLevel\":[2,0,0],\"isLevelLocked\":[false,false,true]}");
        Load("SelectLevelScene");
        // Wait rounds 0.04 / 0.02 to two frames before the images are read.
        Run("wait 0.04");

        // Level1Button's four Image components, in order, read 1, 1, 1 and 0.
        Assert.Equal(new[] { 1f, 1f, 1f, 0f }, Find("Level1Button").GetComponents<Image>().Select(i => i.fillAmount));
        Assert.True(Get<Image>("Level2Button").enabled);
        Assert.False(Get<Image>("Level2Lock").enabled);
        // Locked level 3 hides its button image and shows its lock image, the reverse of level 2.
        Assert.False(Get<Image>("Level3Button").enabled);
        Assert.True(Get<Image>("Level3Lock").enabled);
        Assert.Equal("Remove all ads.($1.99)", Get<Text>("RemoveAdPanel").text);
        Assert.Equal("Unlock this level.($1.99)", Get<Text>("UnlockLevelPanel").text);
        Assert.Equal("Unlock all levels.($1.99)", Get<Text>("UnlockAllLevelPanel").text);
    }

    [Fact]
    public void AnUnlockedLevelPlaysTheOkSoundAndLoads()
    {
        Load("SelectLevelScene");
        // The extra frame lets the pending load of Level1 happen.
        Run("tap Level1Button transitToLevel 0", "wait 0.02");
        Assert.Contains("sound: OkSound", Printed());
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ALockedLevelPlaysTheDenySoundKeepsTheSelectionAndLoadsNothing()
    {
        Load("SelectLevelScene");
        // The selection is still recorded as 4 even though the locked level does not load.
        Run("tap Level5Button transitToLevel 4", "wait 0.02");
        Assert.Contains("sound: DenySound", Printed());
        Assert.Equal(4, SelectLevelController.singleton.selectedLevel);
        Assert.Equal("SelectLevelScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnUnpaidStoreRefusesEveryProduct()
    {
        Load("SelectLevelScene");
        Run("wait 0.04", "tap Purchaser BuyRemoveAd", "tap Level5Button transitToLevel 4", "tap SelectLevelController BuyUnlockLevel", "tap Purchaser BuyUnlockAllLevel");
        Assert.Contains("OnPurchaseFailed", Printed());
        Assert.False(LevelData.singleton.isAdRemoved);
        // With no save, 17 levels start locked, and the failed purchases must leave that count
        // unchanged.
        Assert.Equal(17, LevelData.singleton.isLevelLocked.Count(locked => locked));
    }

    [Fact]
    public void APayingStoreAppliesEachProductSavesItAndHidesItsPanelAndButton()
    {
        Load("SelectLevelScene");
        UnityPurchasing.PayForTest(true);
        // Each panel is opened first so the test can see the purchase close it.
        Run("wait 0.04", "tap RemoveAdPanel SetActive true", "tap Purchaser BuyRemoveAd");
        Assert.True(LevelData.singleton.isAdRemoved);
        Assert.False(Find("RemoveAdPanel").activeSelf);
        Assert.False(Find("RemoveAdButton").activeSelf);

        Run("tap Level5Button transitToLevel 4", "tap UnlockLevelPanel SetActive true", "tap SelectLevelController BuyUnlockLevel");
        // Only the selected index 4 is unlocked: in the first six, level 1 stays open, levels 2 to
        // 4 and 6 stay locked.
        Assert.Equal(new[] { false, true, true, true, false, true }, LevelData.singleton.isLevelLocked.Take(6));
        Assert.False(Get<Image>("Level5Lock").enabled);
        Assert.False(Find("UnlockLevelPanel").activeSelf);

        Run("tap UnlockAllLevelPanel SetActive true", "tap Purchaser BuyUnlockAllLevel");
        Assert.False(Find("UnlockAllLevelPanel").activeSelf);
        Assert.False(Find("UnlockAllButton").activeSelf);

        // Reloading the scene reads the purchases back from the save file.
        Load("SelectLevelScene");
        Assert.True(LevelData.singleton.isAdRemoved);
        Assert.DoesNotContain(true, LevelData.singleton.isLevelLocked);
        Assert.False(Find("RemoveAdButton").activeSelf);
        Assert.False(Find("UnlockAllButton").activeSelf);
    }

    [Fact]
    public void RestoringBeginsOnAppleOnlyAndSaysSoElsewhere()
    {
        Load("SelectLevelScene");
        Run("wait 0.04", "tap Purchaser RestorePurchases");
        Assert.Contains("Not supported on this platform", Printed());
        Assert.Equal(string.Empty, Get<Text>("RestorePurchaseTips").text);

        // Only after switching to IPhonePlayer does restoring set the tip text.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Run("tap Purchaser RestorePurchases");
        Assert.Equal("Restoring purchases.", Get<Text>("RestorePurchaseTips").text);
    }
}
