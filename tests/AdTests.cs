/*
 * Tests the ad flow: the ad SDK starting a moment after the main scene loads, a config server's
 * answer picking the preferred ad network, falling back to the other network, and scene changes
 * that go through an ad or skip it once ads are removed. Serve fakes the server by writing a body
 * into a temporary folder and pointing the WEB_ROOT environment variable at it. GameTest's
 * constructor clears WEB_ROOT before each test, so a test that never calls Serve runs without it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>The config server answers body at the address AdManager asks (none: not found).</summary>
    static void Serve(string body)
    {
        // Takes the first https address in AdManager's source, which sits four folders above the
        // test binary's folder; the match runs up to the first double quote.
        var url = new Uri(Regex.Match(File.ReadAllText(AppContext.BaseDirectory + "../../../../src/AdManager.cs"), "https://[^\"]+").Value);
        // An address with host h and path /a/b maps to root/h/a/b.
        string root = Directory.CreateTempSubdirectory().FullName, file = Path.Combine(root, url.Host, url.AbsolutePath.TrimStart('/'));
        // A null body leaves that file absent, which is the not-found case.
        if (body != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, body);
        }
        Environment.SetEnvironmentVariable("WEB_ROOT", root);
    }

    [Fact]
    public void MainSceneStartsTheAdSdkOneSecondLater()
    {
        Load("MainScene");
        Run("wait 0.9");
        Assert.DoesNotContain("MobileAds initialized", Printed());
        Run("wait 0.2");
        Assert.Contains("MobileAds initialized", Printed());
    }

    [Fact]
    public void TheConfigServerChoosesUnityAdsFirst()
    {
        // The body "2" must make the preferred type 2, and the restart must then show a video ad.
        Serve("2");
        Play();
        Assert.Equal(2, AdManager.singleton.preferedAdType);
        Run("tap GameControl GamePause", "tap GameControl GameRestart");
        Assert.Contains("ad shown: video", Printed());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("two")]
    public void AnErrorOrABodyThatIsNotANumberKeepsGoogleFirst(string body)
    {
        // Runs twice: once with no file at all and once with a body that does not parse as a
        // number; both leave type 1.
        Serve(body);
        Play();
        Assert.Equal(1, AdManager.singleton.preferedAdType);
    }

    [Fact]
    public void TheOtherNetworkShowsWhenThePreferredOneHasNothingLoaded()
    {
        Play();
        Run("tap GameControl GamePause");
        // Two calls in a row: the first must show an interstitial and the second a video ad.
        AdManager.singleton.showVideoAd("Level1");
        Assert.Contains("ad shown: interstitial", Printed());
        AdManager.singleton.showVideoAd("Level1");
        Assert.Contains("ad shown: video", Printed());
    }

    [Fact]
    public void NextLevelGoesThroughAVideoAdAndLoadsWhenItCloses()
    {
        Play(2);
        Run("tap GameControl GamePause", "tap GameControl TransitToNextLevel");
        Assert.Contains("ad shown: interstitial", Printed());
        // One more frame runs the scene load the ad's close requested, since LoadScene only takes
        // effect in the next Frame.
        Engine.Frame();
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WithAdsRemovedTheMenuLoadsStraight()
    {
        Load("SelectLevelScene");
        // Ads are removed through the level select's LevelData before the level loads.
        LevelData.singleton.RemoveAd();
        Load("Level1");
        Run("tap GameControl GamePause", "tap GameControl TransitToMenu");
        Engine.Frame();
        Assert.DoesNotContain("ad shown", Printed());
        Assert.Equal("SelectLevelScene", SceneManager.GetActiveScene().name);
    }
}
