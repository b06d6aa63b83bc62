using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RescueTests : GameTest
{
    /// <summary>The nearest police car drives up to the standing taxi and the arrest bar fills.</summary>
    static void Arrest()
    {
        Run("tap GameControl BeginRace", "wait 6");
        Assert.True(Find("ArrestedPanel").activeSelf);
    }

    [Fact]
    public void TwoCoinsReleaseTheCarPlaceThePoliceBehindAndResume()
    {
        File.WriteAllText(SavePath, "{\"coinsInBag\":2,\"starsAtLevel\":[0],\"isLevelLocked\":[false]}");
        Play();
        Arrest();

        Run("tap GameControl GameRescueByMoney");

        Assert.Equal(0, LevelData.singleton.GetCoins());
        Assert.False(Find("ArrestedPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        var police = SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.name == "Police(Clone)");
        Assert.Equal(5, police.Count());
        Assert.All(police, p => Assert.True(p.transform.position.x <= Find("Car").transform.position.x - 15));
    }
}
