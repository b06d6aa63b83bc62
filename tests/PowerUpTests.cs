/*
 * Runs the game through scripted steps and checks the power-ups: missile and jump gifts, how the
 * missile button looks, jumps, where a missile is launched, explosions and the speed-up energy
 * bar. Each test calls Play, then drives the scene with Run commands. It then checks the singleton
 * GameControl counters, the UI images and texts, and the output collected by Printed. Spawned
 * objects are counted by their exact root name, so copies are looked up with their "(Clone)"
 * suffix.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PowerUpTests : GameTest
{
    /// <summary>
    /// Matches only root objects of the active scene with exactly this name, so a spawned prefab
    /// must be asked for as "Name(Clone)"; zero means none is left.
    /// </summary>
    static int Count(string name) => SceneManager.GetActiveScene().GetRootGameObjects().Count(o => o.name == name);

    [Fact]
    public void GiftsAddAMissileOrAJumpWithTheGiftSound()
    {
        Play();
        // Both wheels touch a jump gift but upAmount must end at 1, so one gift counts once even
        // when two parts of the car reach it.
        Run("touch Car MissileGift", "touch FrontWheel JumpGift", "touch BackWheel JumpGift", "wait 0.02");
        Assert.Equal(1, GameControl.singleton.missileAmount);
        Assert.Equal(1, GameControl.singleton.upAmount);
        // There are two gift sounds: one for the missile gift and one for the single jump pickup.
        Assert.Equal(2, Regex.Matches(Printed(), "sound: GiftSound").Count);
        Assert.Null(Find("MissileGift"));
    }

    [Fact]
    public void AButtonShowsEmptyAtNoneFullAtOneAndTheCountFromTwo()
    {
        Play();
        var game = GameControl.singleton;
        // Joins fill and label as "fill text"; for example "1 2" is a full button labelled with a
        // count of two.
        string Button() => Get<Image>("MissileButton").fillAmount + " " + Get<TMP_Text>("MissileButton").text;
        Assert.Equal("0 ", Button());
        game.MissileAmountAdd();
        Assert.Equal("1 ", Button());
        game.MissileAmountAdd();
        // A label appears only from two missiles up. With one missile the button is full and has
        // no text.
        Assert.Equal("1 2", Button());
        game.MissileAmountUsed();
        Assert.Equal("1 ", Button());
        game.MissileAmountUsed();
        Assert.Equal("0 ", Button());
    }

    [Fact]
    public void AJumpLiftsTheCarAndWithNoneLeftNothingHappens()
    {
        Play();
        var car = Find("Car").transform;
        // The race must begin before Up can lift the car above 1 within 0.2 s.
        Run("tap GameControl BeginRace", "touch Car JumpGift", "tap GameControl Up", "wait 0.2");
        Assert.True(car.position.y > 1);
        Assert.Equal(0, GameControl.singleton.upAmount);
        // The two seconds let the car land back at y 0, so an Up with no jumps left must leave it
        // there.
        Run("wait 2", "tap GameControl Up", "wait 0.2");
        Assert.Equal(0, car.position.y);
    }

    [Fact]
    public void AMissileStartsAtTheTaxisTurnedOffsetWithTheTaxisVelocity()
    {
        Play();
        var car = Find("Car");
        // The car starts at the origin. Turned by 90 degrees, the missile's offset of (3, 1)
        // becomes (-1, 3), which is where the missile is expected.
        car.transform.rotation = Quaternion.Euler(0, 0, 90);
        car.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 1);
        Run("tap GameControl BeginRace", "touch Car MissileGift", "tap GameControl LaunchMissile");

        var missile = Find("Missile(Clone)");
        Assert.Equal(-1, missile.transform.position.x, 3);
        Assert.Equal(3, missile.transform.position.y, 3);
        // The car's velocity is carried over as it is; it is not rotated.
        Assert.Equal(new Vector2(4, 1), missile.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0, GameControl.singleton.missileAmount);
    }

    [Fact]
    public void AMissileOnATargetBlowsBothUpAndTheEffectRemovesItself()
    {
        Play();
        Run("tap GameControl BeginRace", "touch Car MissileGift", "tap GameControl LaunchMissile", "touch Missile(Clone) Obstacle", "wait 0.02");
        // The sum is zero only when both the missile and the obstacle are gone.
        Assert.Equal(0, Count("Missile(Clone)") + Count("Obstacle"));
        Assert.Equal(2, Count("Explosion(Clone)"));
        Run("wait 1");
        Assert.Equal(0, Count("Explosion(Clone)"));
    }

    [Fact]
    public void WaterDoesNotSetAMissileOffButFlyingAbove20Does()
    {
        Play();
        // Touching water must leave the missile in place.
        Run("tap GameControl BeginRace", "touch Car MissileGift", "tap GameControl LaunchMissile", "touch Missile(Clone) Water", "wait 0.02");
        Assert.Equal(1, Count("Missile(Clone)"));
        // Lifting the missile above 20 by hand must destroy it on the next frames and leave one
        // explosion.
        Find("Missile(Clone)").transform.position = new Vector3(0, 21, 0);
        Run("wait 0.02");
        Assert.Equal(0, Count("Missile(Clone)"));
        Assert.Equal(1, Count("Explosion(Clone)"));
    }

    [Fact]
    public void AFullSpeedUpPushesTheCarAndSpendsAllTheEnergy()
    {
        Play();
        var body = Get<Rigidbody2D>("Car");
        Run("tap GameControl BeginRace", "tap GameControl SpeedUp");
        // A full bar sets the car's x speed to 10 and empties the bar, so a second SpeedUp changes
        // nothing.
        Assert.Equal(10, body.velocity.x);
        Assert.Equal(0, Get<Image>("SpeedUpButton").fillAmount);
        Run("tap GameControl SpeedUp");
        Assert.Equal(10, body.velocity.x);
    }

    [Fact]
    public void OnlyTwoHardWheelLandingsWithinATenthOfASecondGiveALittleSpeedUpAndEnergy()
    {
        Play();
        var body = Get<Rigidbody2D>("Car");
        // The front landing at 6 comes 0.2 s before the back one, which is too late to pair. The
        // next front landing at 5.9 is too soft, so the bar stays empty.
        Run("tap GameControl BeginRace", "tap GameControl SpeedUp", "touch FrontWheel Ground 6", "wait 0.2", "touch BackWheel Ground 6", "touch FrontWheel Ground 5.9");
        Assert.Equal(0, Get<Image>("SpeedUpButton").fillAmount);

        float speed = body.velocity.x;
        // This landing at 6 comes right after the back landing at 6, so the pair counts: speed
        // rises by 2 and the bar refills to 0.2.
        Run("touch FrontWheel Ground 6");
        Assert.Equal(speed + 2, body.velocity.x, 3);
        Assert.Equal(0.2f, Get<Image>("SpeedUpButton").fillAmount);
    }
}
