/*
 * Tests entry from the menu and the player's basic behaviour: walking, facing, footsteps, jumping,
 * and the wind gusts on the ambient source. Output captures the printed sound lines, which the
 * tests parse with regexes. The tests expect AnimState to be 0 when standing, 1 after walking and
 * 2 while high in a jump.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : LevelTest
{
    [Fact]
    public void PlayButtonLoadsTheLevel()
    {
        // Loading the menu replaces the level that the constructor opened, so there is no Player
        // until play loads the level.
        SceneManager.LoadScene("Main Menu");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Player");
        Program.Run("play");
        Assert.NotNull(Player);
    }

    [Fact]
    public void WalkingMovesFacesAndPlaysFootstepsAtTheStepRate()
    {
        string walked = Output("right 30");
        Assert.InRange(At.x, 2.8f, 3.0f);
        Assert.Equal(90, Find("Mesh").transform.eulerAngles.y);
        Assert.Equal(1, AnimState);
        // The group captures a footstep index from 0 to 4 and the pitch, and right 30 must give
        // two steps, each pitched between 0.8 and 1.2.
        MatchCollection steps = Regex.Matches(walked, @"sound footstep ([0-4]) on Player pitch (\S+)");
        Assert.Equal(2, steps.Count);
        Assert.All(steps, s => Assert.InRange(float.Parse(s.Groups[2].Value), 0.8f, 1.2f));

        Program.Run("left 10");
        Assert.InRange(At.x, 2.0f, 2.2f);
        Assert.Equal(-90, Find("Mesh").transform.eulerAngles.y);
        // Once the player stops, the animation returns to 0 while the facing stays at -90.
        Program.Run("wait 2");
        Assert.Equal(0, AnimState);
        Assert.Equal(-90, Find("Mesh").transform.eulerAngles.y);
    }

    [Fact]
    public void JumpPlaysItsClipRisesAndFallsBackToTheGround()
    {
        Assert.Contains("sound jump on Player", Output("up 3"));
        float top = 0;
        for (int i = 0; i < 60; i++)
        {
            Program.Run("wait 1");
            // Any height above 1.2 must report the jump state, the peak must pass 1.5, and the
            // player must land back at y 1.
            top = System.Math.Max(top, At.y);
            if (At.y > 1.2f)
            {
                Assert.Equal(2, AnimState);
            }
        }
        Assert.True(top > 1.5f, $"top {top}");
        Assert.Equal(1, At.y, 2);
        Assert.Equal(0, AnimState);
    }

    [Fact]
    public void WindGustsFirstWithinSevenSecondsThenEveryFifteenToTwentyFive()
    {
        AudioSource wind = Find<AudioSource>("Ambient Sound");
        var gusts = new List<(float time, float pitch, float pan)>();
        // was holds the previous step's isPlaying, so a gust counts only on a rise from silent to
        // playing, and the loop ends after two gusts or 35 seconds from load.
        for (bool was = false; gusts.Count < 2 && Time.time < loadedAt + 35; was = wind.isPlaying)
        {
            Program.Run("wait 1");
            if (wind.isPlaying && !was)
            {
                gusts.Add((Time.time, wind.pitch, wind.panStereo));
            }
        }
        Assert.Equal(2, gusts.Count);
        // The extra 0.05 on each bound allows for the overshoot of one wait step.
        Assert.InRange(gusts[0].time - loadedAt, 0, 7.05f);
        Assert.InRange(gusts[1].time - gusts[0].time, 15, 25.05f);
        Assert.All(gusts, g => Assert.InRange(g.pitch, 0.8f, 1.2f));
        Assert.All(gusts, g => Assert.InRange(g.pan, -0.2f, 0.2f));
        // Different pitches show that each gust draws its own value.
        Assert.NotEqual(gusts[0].pitch, gusts[1].pitch);
        Assert.Equal("wind", wind.clip.name);
    }
}
