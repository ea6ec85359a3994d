/*
 * Exercises the level's mechanisms by placing the player or the snowball at fixed coordinates and
 * running waits. The tests then assert on objects being shown, on positions, parenting, Rigidbody
 * constraints and the sound lines that Output captures. The snowball's tag decides whether buttons
 * and the campfire react to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MechanismTests : LevelTest
{
    static GameObject Moving => Find("Moving Platform");
    static Vector3 Snowball => Find("Snowball").transform.position;

    [Fact]
    public void ButtonShowsItsPlatformWhileThePlayerOrTheSnowballIsOnIt()
    {
        Assert.False(Moving.activeSelf || Find("Elevator").activeSelf);
        // At x 40.6 the player stands on Button 1, while x 37 is off it.
        Place("Player", 40.6f, 1);
        Assert.Contains("sound button on on Button 1", Output("wait 3"));
        Assert.True(Moving.activeSelf);
        Place("Player", 37, 1);
        Assert.Contains("sound button off on Button 1", Output("wait 3"));
        Assert.False(Moving.activeSelf);

        // An untagged snowball on the button leaves the platform hidden, and restoring the tag
        // shows the platform without moving the ball, while the Elevator stays hidden.
        Find("Snowball").tag = "Untagged";
        Place("Snowball", 40.6f, 0.6f);
        Program.Run("wait 3");
        Assert.False(Moving.activeSelf);
        Find("Snowball").tag = "Snowball";
        Program.Run("wait 3");
        Assert.True(Moving.activeSelf);
        Assert.False(Find("Elevator").activeSelf);
    }

    [Fact]
    public void MovingPlatformCarriesThePlayerAndLetsGo()
    {
        // The snowball holds Button 1 down so that the platform stays shown while the player rides
        // it.
        Place("Snowball", 40.6f, 0.6f);
        Program.Run("wait 2");
        Place("Player", 47.5f, 1);
        Program.Run("wait 25");
        // While carried, the player is parented to the platform.
        Assert.Equal(Moving.transform, Player.transform.parent);
        Assert.InRange(At.x, 48, 49);
        Program.Run("wait 95");
        // Walking off beyond x 54.5 unparents the player, who then stays still on the ground at y
        // 1.
        Program.Run("right 30");
        Program.Run("wait 1");
        Assert.True(At.x > 54.5f);
        Assert.Null(Player.transform.parent);
        float x = At.x;
        Program.Run("wait 25");
        Assert.Equal(x, At.x);
        Assert.Equal(1, At.y, 2);
    }

    [Fact]
    public void ElevatorRisesMoveDistanceAndComesBack()
    {
        Place("Player", 58.2f, 1);
        Program.Run("wait 1");
        Transform elevator = Find("Elevator").transform;
        float bottom = elevator.position.y;
        var heights = new List<float>();
        for (int i = 0; i < 230; i++)
        {
            Program.Run("wait 1");
            heights.Add(elevator.position.y);
        }
        // The peak must be 4 ± 0.05 above the start, and the lowest height after the peak must be
        // back near the start.
        int peak = heights.IndexOf(heights.Max());
        Assert.InRange(heights[peak] - bottom, 3.95f, 4.05f);
        Assert.InRange(heights.Skip(peak).Min() - bottom, -0.1f, 0.05f);
    }

    [Fact]
    public void SnowballIsFreeInXOnlyWhileThePlayerTouchesIt()
    {
        Rigidbody ball = Find<Rigidbody>("Snowball");
        Place("Player", 32, 1);
        // Pushing from x 32 moves the ball to about 35 and plays the roll sound, with only Z
        // frozen while the player touches the ball.
        Assert.Contains("sound roll", Output("right 20"));
        Assert.Equal(RigidbodyConstraints.FreezePositionZ, ball.constraints);
        Assert.InRange(Snowball.x, 34.5f, 35.5f);
        // Stepping away freezes X again, so the ball holds still and its sound stops.
        Program.Run("left 10");
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, ball.constraints);
        float x = Snowball.x;
        Program.Run("wait 60");
        Assert.Equal(x, Snowball.x);
        Assert.False(Find<AudioSource>("Snowball").isPlaying);
    }

    [Fact]
    public void CampfireSendsOnlyASnowballHome()
    {
        Place("Snowball", 31.5f, 0.6f);
        Program.Run("wait 3");
        // A tagged ball in the campfire returns to x 34, the same home x that the warp test
        // expects, while an untagged one stays put.
        Assert.Equal(34, Snowball.x);
        Find("Snowball").tag = "Untagged";
        Place("Snowball", 31.5f, 0.6f);
        Program.Run("wait 3");
        Assert.Equal(31.5f, Snowball.x);
    }

    [Fact]
    public void WarpZoneSendsThePlayerToItsPointAndTheSnowballHome()
    {
        // At y -6 both fall into the warp zone.
        Place("Player", 50, -6);
        Place("Snowball", 52, -6);
        Program.Run("wait 30");
        Assert.Equal(44.5f, At.x);
        Assert.Equal(1, At.y, 1);
        Assert.Equal(34, Snowball.x);
    }
}
