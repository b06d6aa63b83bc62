/*
 * Checks finishing a level. The race stops, the win board turns the seconds left into points and
 * stars, and the best stars and unlocked levels are saved. The countdown is set by hand so that
 * the seconds left are known. The board's results are then compared with LevelData and with the
 * save file.
 */
using System.IO;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WinTests : GameTest
{
    static float Fill(string name) => Get<Image>(name).fillAmount;

    [Fact]
    public void TheFinishStopsTheRaceAndTheBoardTurnsSecondsIntoPointsAndStars()
    {
        // Play(3) stores its stars at index 2 and unlocks index 3.
        Play(3);
        GameControl.singleton.countDown = 20.5f;
        Run("tap GameControl BeginRace", "tap Car SetCarDirection 1", "wait 1", "touch Car Finish");
        string score = Get<TMP_Text>("ScoreText").text;
        Assert.Contains("sound: WinSound", Printed());
        Assert.False(Get<CinemachineVirtualCamera>("VirtualCamera").enabled);
        Run("wait 2.9");
        Assert.False(Find("GameWinPanel").activeSelf);
        // For 2.9 s after the finish the board stays hidden and the score stays as it was.
        Assert.Equal(score, Get<TMP_Text>("ScoreText").text);

        Run("wait 7");
        var board = Find("GameWinPanel").GetComponents<TMP_Text>();
        Assert.Equal("0", board[0].text);
        // The board counts the seconds down to 0 and ends 2000 above the race score, which earns
        // two stars.
        Assert.Equal((int.Parse(score) + 2000).ToString(), board[1].text);
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Fill("Star1"), Fill("Star2"), Fill("Star3") });
        Assert.Equal(2, LevelData.singleton.starsAtLevel[2]);
        Assert.False(LevelData.singleton.isLevelLocked[3]);
        // The saved stars array holds the 2 at index 2.
        Assert.Contains("[0,0,2,0,", File.ReadAllText(SavePath));
    }

    [Fact]
    public void AScoreExactlyAtAThresholdEarnsThatStar()
    {
        Play();
        GameControl.singleton.countDown = 10;
        // Without driving, the score from 10 seconds lands exactly on the one-star threshold.
        Run("touch Car Finish", "wait 7");
        Assert.Equal(1, LevelData.singleton.starsAtLevel[0]);
        Assert.Equal(new[] { 1f, 0f }, new[] { Fill("Star1"), Fill("Star2") });
    }

    [Fact]
    public void StarsAreKeptAtBestAndTheLastLevelUnlocksNothing()
    {
        Load("SelectLevelScene");
        LevelData.singleton.CompleteLevel(17, 3);
        LevelData.singleton.CompleteLevel(17, 1);
        Assert.Equal(3, LevelData.singleton.starsAtLevel[17]);
        // Of the 18 levels, 17 start locked; finishing the last level leaves 17 locked.
        Assert.Equal(17, LevelData.singleton.isLevelLocked.Count(locked => locked));
    }

    [Fact]
    public void PoliceStopChasingAtTheFinish()
    {
        Play();
        Run("touch Car Finish");
        // The car is moved back among the police at x below 0, and still no arrest starts.
        Find("Car").transform.position = new Vector3(-40, 0, 0);
        Run("wait 0.1");
        Assert.False(Find("ArrestedPanel").activeSelf);
        Assert.False(Find("ProcessBar").activeSelf);
    }
}
