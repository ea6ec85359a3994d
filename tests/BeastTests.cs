/*
 * Checks the beast encounter and the ending by driving the level with the same text commands the
 * console host accepts, then inspecting the beast's position, its eye colour, particle and
 * collider states, printed sound lines, the text box and the fade image. Each frame is 0.02 s of
 * game time, so wait 140 covers 2.8 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BeastTests : LevelTest
{
    static float Beast => Find("Beast").transform.position.x;
    static Color Eyes => Find<Renderer>("Eye 1").material.color;
    /// <summary>
    /// Must match the stunned colour the scene gives the beast, or the equality checks below never
    /// hold.
    /// </summary>
    static readonly Color stunned = new Color(0, 0.6f, 1);

    [Fact]
    public void BeastWakesChargesAfterItsDelayAndWarpsThePlayerItTouches()
    {
        Assert.Contains("sound wary growl on Beast", Output("left 30"));
        Assert.Equal(new Color(1, 0, 0), Eyes);
        Assert.True(Find<ParticleSystem>("Smoke").isPlaying);
        Program.Run("wait 140");
        // The scene builds the beast between x -15 and -13, so -14 is its resting centre.
        Assert.Equal(-14, Beast);
        Assert.Contains("sound charge on Beast", Output("wait 15"));
        Program.Run("wait 5");
        Assert.True(Beast > -14);
        Program.Run("wait 30");
        // The point (3, 1) is the warp point the scene hands the beast. Comparing strings lets the
        // two-decimal rounding in Vector3.ToString absorb small float error.
        Assert.Equal(new Vector3(3, 1, 0).ToString(), At.ToString());
        Assert.Equal(-14, Beast);
    }

    [Fact]
    public void PoweredPlayerStaringInTheLastHalfSecondStunsItAndPassesThrough()
    {
        Player.playerPower = 1;
        Program.Run("left 30");
        Program.Run("wait 130");
        Assert.Equal(stunned, Eyes);
        Assert.False(Find<Collider>("Beast").enabled);
        Assert.True(Find<ParticleSystem>("Smoke").isPaused);
        Program.Run("left 140");
        // Ending left of -16 means the player got past the beast, whose box reaches only to -15.
        Assert.True(At.x < -16);
        Program.Run("wait 200");
        Assert.True(Find<Collider>("Beast").enabled);
        Assert.Equal(new Color(1, 0, 0), Eyes);
    }

    [Fact]
    public void StaringTooEarlyOrWalkingAwayDoesNotStun()
    {
        Player.playerPower = 1;
        Place("Player", -10, 1);
        Program.Run("wait 110");
        Assert.Contains("sound charge on Beast", Output("right 50"));
        Assert.NotEqual(stunned, Eyes);
    }

    [Fact]
    public void StunDuringAChargeEndsThatCharge()
    {
        Player.playerPower = 1;
        Place("Player", -11, 1);
        Program.Run("wait 120");
        Assert.Contains("sound charge on Beast", Output("right 35"));
        Program.Run("wait 3");
        Assert.Equal(stunned, Eyes);
        Program.Run("left 15");
        Program.Run("wait 355");
        Assert.Contains("sound charge on Beast", Output("right 35"));
    }

    [Fact]
    public void LeavingItsSightSendsItHomeAndRestartsItsDelay()
    {
        Program.Run("left 30");
        Program.Run("wait 100");
        Program.Run("right 10");
        Program.Run("left 10");
        Assert.DoesNotContain("sound charge", Output("wait 100"));
        Assert.Equal(-14, Beast);
    }

    [Fact]
    public void EndingShowsTheLastLineFadesToBlackAndQuits()
    {
        // Starting at -20 and walking left reaches the End trigger, which spans -24 to -22.
        Place("Player", -20, 1);
        Program.Run("left 20");
        Assert.Equal("...Maybe here will do just fine after all...", Player.textBox.text);
        Assert.False(Player.canMove);
        Image black = Find<Image>("Black");
        Program.Run("wait 250");
        // After 5 s the fade is expected to be only partway, and the run must not have quit yet.
        Assert.InRange(black.color.a, 0.4f, 0.8f);
        Assert.False(Engine.quit);
        Program.Run("wait 200");
        Assert.True(black.color.a >= 1);
        Assert.True(Engine.quit);
    }
}
