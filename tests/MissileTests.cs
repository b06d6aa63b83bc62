using UnityEngine;
using Xunit;

public class MissileTests : GameTest
{
    [Fact]
    public void AMissileStartsAtTheTaxisTurnedOffsetWithTheTaxisVelocity()
    {
        Play();
        var car = Find("Car");
        car.transform.rotation = Quaternion.Euler(0, 0, 90);
        car.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 1);
        Run("tap GameControl BeginRace", "touch Car MissileGift", "tap GameControl LaunchMissile");

        var missile = Find("Missile(Clone)");
        Assert.Equal(-1, missile.transform.position.x, 3);
        Assert.Equal(3, missile.transform.position.y, 3);
        Assert.Equal(new Vector2(4, 1), missile.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0, GameControl.singleton.missileAmount);
    }
}
