/*
 * Checks how an arrested taxi is released, by coins or by a rewarded video, and how coins are
 * bought. Arrest starts the race and waits until the arrest panel shows, and AssertReleased checks
 * that both panels are closed and time runs again. Coins come from a save file written before
 * Play, or from the test store, which fails until PayForTest(true) is called.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RescueTests : GameTest
{
    /// <summary>The nearest police car drives up to the standing taxi and the arrest bar fills; until a
    /// rescue is used, the panel offers the video.</summary>
    static void Arrest(string panel = "ArrestedWithVideoPanel")
    {
        // Six seconds is enough for the police to arrive and fill the bar, which takes about 5.5
        // s.
        Run("tap GameControl BeginRace", "wait 6");
        Assert.True(Find(panel).activeSelf);
    }

    static void AssertReleased()
    {
        Assert.False(Find("ArrestedPanel").activeSelf);
        Assert.False(Find("ArrestedWithVideoPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TwoCoinsReleaseTheCarPlaceThePoliceBehindAndResume()
    {
        // The save must be written before Play so that LevelData loads it.
        File.WriteAllText(SavePath, "{\"coinsInBag\":2,\"starsAtLevel\":[0],\"isLevelLocked\":[false]}");
        Play();
        Arrest();

        Run("tap GameControl GameRescueByMoney");

        // A rescue takes both coins.
        Assert.Equal(0, LevelData.singleton.GetCoins());
        AssertReleased();
        Engine.Frame();
        var police = Police();
        Assert.Equal(5, police.Length);
        // After one frame, each of the five police cars is at least 15 behind the car.
        Assert.All(police, p => Assert.True(p.transform.position.x <= Find("Car").transform.position.x - 15));
    }

    [Fact]
    public void ShortOfCoinsThePurchasePanelOffersCoinsAtTheirPrice()
    {
        Play();
        Arrest();
        Run("tap GameControl GameRescueByMoney");
        Assert.True(Find("PurchasePanel").activeSelf);
        Assert.Equal("Buy 24 coins.($0.99)", Get<Text>("PurchasePanel").text);
        // Without coins the purchase panel opens at its price, and the arrest panel stays open.
        Assert.True(Find("ArrestedWithVideoPanel").activeSelf);
    }

    [Fact]
    public void ARewardedVideoReleasesTheCarOnceEachTime()
    {
        Play();
        Load("Level1");
        foreach (string panel in new[] { "ArrestedWithVideoPanel", "ArrestedPanel" })
        {
            // The first arrest offers the video. After one video rescue the next arrest shows the
            // panel without it.
            Arrest(panel);
            Run("tap GameControl GameRescueByWatchMovie");
            Assert.Contains("ad shown: reward video", Printed());
            AssertReleased();
            // One release places five police cars behind; the five it replaces go at the frame's end.
            Assert.Equal(10, Police().Length);
            Engine.Frame();
        }
    }

    [Fact]
    public void BoughtCoinsArriveOnlyWhenTheStorePays()
    {
        Play();
        Run("wait 0.04", "tap PurchasePanel SetActive true", "tap GameControl PurchaseStart");
        // The store fails until it is told to pay, so no coins arrive and the panel stays open.
        Assert.Contains("OnPurchaseFailed", Printed());
        Assert.Equal(0, LevelData.singleton.GetCoins());
        Assert.True(Find("PurchasePanel").activeSelf);

        UnityPurchasing.PayForTest(true);
        Run("tap GameControl PurchaseStart");
        // A paid purchase adds 24 coins, updates the coin text and closes the panel.
        Assert.Equal(24, LevelData.singleton.GetCoins());
        Assert.Equal("x24", Get<Text>("CoinText").text);
        Assert.False(Find("PurchasePanel").activeSelf);
    }
}
