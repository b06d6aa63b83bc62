/*
 * Base class for the game's xUnit tests. Its constructor resets the process-wide state a test can
 * leave behind: registered scenes, a fresh temporary save folder, the platform, WEB_ROOT, the
 * store's paying mode, timeScale and the tilt. It then sends the console into a buffer, which
 * Printed reads and empties. Tests drive the game through the host's text commands (Run) and
 * through whole-frame scene loads (Load and Play).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scenes with a fresh save folder and reads the console.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter console = new StringWriter();
    readonly TextWriter standardOut = Console.Out;

    protected GameTest()
    {
        Scenes.Register();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Environment.SetEnvironmentVariable("WEB_ROOT", null);
        UnityPurchasing.PayForTest(false);
        // timeScale is static and a paused test would otherwise leave it at whatever the pause
        // set.
        Time.timeScale = 1;
        Input.acceleration = default;
        Console.SetOut(console);
    }

    public void Dispose() => Console.SetOut(standardOut);

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string s = console.ToString();
        // Clearing makes each call return only what was printed after the previous call.
        console.GetStringBuilder().Clear();
        return s;
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            // The line is the failure message, so a rejected command names itself.
            Assert.True(Host.Run(line), line);
        }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only marks the scene as pending; the scene loads in this Frame.
        Engine.Frame();
    }

    /// <summary>Through the level select, which holds the save, into a level.</summary>
    protected static void Play(int level = 1)
    {
        Load("SelectLevelScene");
        Load("Level" + level);
    }

    protected static GameObject Find(string name) => Host.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// Copies made by Instantiate are named with a "(Clone)" suffix.
    /// </summary>
    protected static GameObject[] Police() => SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.name == "Police(Clone)").ToArray();

    protected static string SavePath => Application.persistentDataPath + "/gameInfo.dat";
}
