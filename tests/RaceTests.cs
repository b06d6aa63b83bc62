/*
 * Checks the race loop: driving, tilting, scoring new ground, the countdown, the police chase and
 * arrest, pausing, and the engine and crash sounds. Every test starts the level with Play and
 * drives it by Run steps or by setting positions and velocities directly. The results are read
 * from scene objects, UI texts, Time.timeScale and audio sources. Police returns the chasing cars
 * that the assertions inspect.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest
{
    /// <summary>
    /// The score text must hold a plain integer, or int.Parse throws.
    /// </summary>
    static int Score() => int.Parse(Get<TMP_Text>("ScoreText").text);

    [Fact]
    public void PedalsDriveOnceTheRaceBeginsTiltTurnsNewGroundScoresAndTheSignMoves()
    {
        Play();
        var car = Find("Car").transform;
        // Before BeginRace the pedal must not move the car, so x stays 0.
        Run("tap Car SetCarDirection 1", "wait 0.5");
        Assert.Equal(0, car.position.x);

        Run("tap GameControl BeginRace", "tap Car SetCarDirection 1", "tilt 0.5", "wait 1");
        // One second of driving with a tilt of 0.5 should cover 8 to 9 units and score 85 to 100.
        // The countdown then shows 29, and the tilt leaves the car rotated clockwise, with euler z
        // between 180 and 359.
        Assert.InRange(car.position.x, 8, 9);
        Assert.InRange(Score(), 85, 100);
        Assert.Equal("29", Get<TMP_Text>("CountDownText").text);
        Assert.InRange(Get<Image>("TaxiSign").transform.localPosition.x, -212, -208);
        Assert.InRange(car.rotation.eulerAngles.z, 180, 359);
    }

    [Fact]
    public void GroundDrivenAgainAfterBackingUpScoresNothing()
    {
        Play();
        Run("tap GameControl BeginRace", "tap Car SetCarDirection 1", "wait 1", "tap Car SetCarDirection -1", "wait 0.5");
        // The score is taken once the car has backed up for half a second. It backs up half a
        // second more and then drives forward 0.4 s over ground that was already scored, so the
        // score must not change.
        int score = Score();
        Run("wait 0.5", "tap Car SetCarDirection 1", "wait 0.4");
        Assert.Equal(score, Score());
    }

    [Fact]
    public void WhenTheCountdownRunsOutTheGamePausesOnTheTimeoutPanel()
    {
        Play();
        // A countdown of half a second runs out within the one-second wait.
        GameControl.singleton.countDown = 0.5f;
        Run("tap GameControl BeginRace", "wait 1");
        Assert.True(Find("TimeoutPanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("0", Get<TMP_Text>("CountDownText").text);
    }

    [Fact]
    public void PoliceSpawnBehindChaseAndArrestAStandingTaxiAfterArrestedTime()
    {
        Play();
        Assert.Equal(5, Police().Length);
        Assert.All(Police(), p => Assert.True(p.transform.position.x < 0));
        // After 2.5 s the nearest police car has reached the standing taxi and the arrest bar
        // shows, but the panel does not yet. Three seconds later the arrest is complete and time
        // stops.
        Run("tap GameControl BeginRace", "wait 2.5");
        Assert.True(Find("ProcessBar").activeSelf);
        Assert.False(Find("ArrestedWithVideoPanel").activeSelf);
        Run("wait 3");
        Assert.True(Find("ArrestedWithVideoPanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void MovingAwayCancelsTheArrest()
    {
        Play();
        Run("tap GameControl BeginRace", "wait 2.5");
        // Jumping the car to x 40 must hide the bar and reset its fill to 0.
        Find("Car").transform.position = new Vector3(40, 0, 0);
        Run("wait 0.1");
        Assert.False(Find("ProcessBar").activeSelf);
        Assert.Equal(0, Get<Image>("ProcessBar").fillAmount);
    }

    [Fact]
    public void PoliceTooFarBehindArePlacedBehindTheTaxi()
    {
        Play();
        Find("Car").transform.position = new Vector3(300, 0, 0);
        Engine.Frame();
        // With the car at 300, the three police cars within reach sit 15 apart, at 300 minus 45,
        // 30 and 15.
        Assert.Equal(new[] { 255, 270, 285 }, Police().Select(p => Mathf.RoundToInt(p.transform.position.x)).Where(x => x > 200).OrderBy(x => x));
    }

    [Fact]
    public void PauseStopsTimeSirensAndEngineAndAsksForAnAdAndContinueResumes()
    {
        Play();
        Run("tap GameControl BeginRace", "wait 0.5", "tap GameControl GamePause");
        // While paused, the last police car must keep the same x through a one-second wait.
        float x = Police()[4].transform.position.x;
        Run("wait 1");
        Assert.Equal(x, Police()[4].transform.position.x);
        Assert.True(Find("GamePausePanel").activeSelf);
        Assert.False(Get<AudioSource>("EngineSound").isPlaying);
        Assert.DoesNotContain(Police(), p => p.GetComponent<AudioSource>().isPlaying);
        Assert.True(Admob.singleton.isInterstitialLoaded());

        Run("tap GameControl GameContinue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("GamePausePanel").activeSelf);
        Assert.True(Get<AudioSource>("EngineSound").isPlaying);
        Assert.All(Police(), p => Assert.True(p.GetComponent<AudioSource>().isPlaying));
    }

    [Fact]
    public void EnginePitchFollowsTheSpeedAndCrashVolumeTheImpact()
    {
        Play();
        var body = Get<Rigidbody2D>("Car");
        var engine = Get<AudioSource>("EngineSound");
        body.velocity = new Vector2(5, 0);
        Engine.Frame();
        // The engine pitch is 1 at speed 5. Reversing at 20 gives 2.3, so the pitch follows the
        // absolute speed, and a standstill gives 0.1.
        Assert.Equal(1, engine.pitch, 3);
        body.velocity = new Vector2(-20, 0);
        Engine.Frame();
        Assert.Equal(2.3f, engine.pitch, 3);
        body.velocity = default;
        Engine.Frame();
        Assert.Equal(0.1f, engine.pitch, 3);

        Run("touch Car Obstacle 5.8");
        // An impact of 5.8 plays the crash at volume 0.5. An impact of 2 plays no crash sound.
        Assert.Equal(0.5f, Get<AudioSource>("CrashSound").volume, 3);
        Assert.Contains("sound: CrashSound", Printed());
        Run("touch Car Obstacle 2");
        Assert.DoesNotContain("sound: CrashSound", Printed());
    }
}
