/*
 * Checks the road: which pieces are laid, how passed pieces are moved ahead, and which kinds may
 * follow each other. Roads sorts the spawned road pieces by x. The second test reads RoadPool's
 * private roadIndexes array by reflection and checks each planned step against beginHigh and
 * endHigh.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoadTests : GameTest
{
    static GameObject[] Roads() => SceneManager.GetActiveScene().GetRootGameObjects()
        .Where(o => o.name.StartsWith("Road") && o.name.EndsWith("(Clone)")).OrderBy(o => o.transform.position.x).ToArray();

    [Fact]
    public void RoadIsLaidAheadFromTheFirstKindsAndPassedPiecesAreReplacedAhead()
    {
        Play();
        // Pieces are 37.2 apart, and five are laid from 0.
        Assert.Equal(new[] { 0, 37.2, 74.4, 111.6, 148.8 }, Roads().Select(o => Math.Round(o.transform.position.x, 1)));
        Assert.Equal("Road0(Clone)", Roads()[0].name);
        // The fifth character of the name is the kind digit; the first pieces use only kinds 0 to
        // 2.
        Assert.All(Roads(), o => Assert.Contains(o.name[4], "012"));

        Find("Car").transform.position = new Vector3(300, 0, 0);
        Engine.Frame();
        Engine.Frame();

        // With the car at 300, pieces 5 to 9 are laid: 5 × 37.2 = 186 up to 334.8.
        Assert.Equal(new[] { 186, 223.2, 260.4, 297.6, 334.8 }, Roads().Select(o => Math.Round(o.transform.position.x, 1)));

        // Past the 200th piece nothing is laid and the last pieces stay.
        Find("Car").transform.position = new Vector3(10000, 0, 0);
        Engine.Wait(1);
        Assert.Equal(5, Roads().Length);
    }

    [Fact]
    public void AHigherPieceFollowsALowerOneOnlyBetweenSlopes()
    {
        Play();
        var pool = RoadPool.singleton;
        var indexes = (int[])typeof(RoadPool).GetField("roadIndexes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pool);
        // The array plans 200 pieces.
        Assert.Equal(200, indexes.Length);
        for (int i = pool.roadPoolSize; i < indexes.Length; i++)
        {
            int last = indexes[i - 1], next = indexes[i];
            // After the first roadPoolSize pieces, each step must not begin higher than the
            // previous piece ends, unless both kinds are 1 or 2.
            Assert.True(pool.beginHigh[next] <= pool.endHigh[last] || last is 1 or 2 && next is 1 or 2, last + " then " + next);
        }
    }
}
