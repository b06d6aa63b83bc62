/*
 * Checks the moving scenery. It follows the ping-pong platform, the background that is moved ahead
 * of the car, the lift that starts on contact, and the basketball woken by a trigger. Y reads an
 * object's world height, compared to one decimal place.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    static float Y(string name) => Find(name).transform.position.y;

    [Fact]
    public void ThePlatformPingPongsAndTheBackgroundRepeatsAhead()
    {
        Play();
        Run("wait 1.1");
        // At 1.1 s the platform is midway at 1.5, at 2.1 s it is at the top, 3, and at 4.1 s it is
        // back at 0.
        Assert.Equal(1.5f, Y("MovingPlatform"), 1);
        Run("wait 1");
        Assert.Equal(3, Y("MovingPlatform"), 1);
        Run("wait 2");
        Assert.Equal(0, Y("MovingPlatform"), 1);

        Find("Car").transform.position = new Vector3(40, 0, 0);
        Engine.Frame();
        Assert.Equal(72.8f, Find("Background1").transform.position.x, 3);
        // With the car at 40, the backgrounds sit 36.4 apart: Background2 at 36.4 and Background1
        // moved ahead to 72.8.
        Assert.Equal(36.4f, Find("Background2").transform.position.x, 3);
    }

    [Fact]
    public void TheLiftStartsOnItsFirstCollisionAndTheTriggerWakesTheBallThatSounds()
    {
        Play();
        Run("wait 1");
        // The lift stays at 0 until it is first touched.
        Assert.Equal(0, Y("LiftPlatform"));
        Run("touch Car LiftPlatform", "wait 1.1");
        Assert.Equal(1.5f, Y("LiftPlatform"), 1);

        // A second touch must not restart the lift; it goes on to the top at 3.
        Run("touch Car LiftPlatform", "wait 1");
        Assert.Equal(3, Y("LiftPlatform"), 1);
        Assert.Equal(5, Y("Basketball"));
        Run("touch Car WakeUpTrigger", "wait 2");
        // The ball waits at 5 until the trigger wakes it, then falls to 0 within 2 s.
        Assert.Equal(0, Y("Basketball"));
        Run("touch Basketball Ground 0.5");
        Assert.Contains("sound: Basketball", Printed());
    }
}
