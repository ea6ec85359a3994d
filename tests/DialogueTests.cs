/*
 * Tests the dialogue with the NPC near the level start and the two powers it can grant. The player
 * walks to the NPC, which opens the first line and freezes movement. Interacts then step through
 * the lines, and a timed cutscene leads to the last line. The Courage test arrives from the
 * default spawn, while the Desperation test starts at x 18 with Glow already playing, and each
 * test asserts the power, movement values and scene surfaces that result. Every test starts from
 * the level that the base constructor has freshly loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DialogueTests : LevelTest
{
    /// <summary>
    /// Before any dialogue the box holds "", and after the dialogue closes it holds " ".
    /// </summary>
    static string Text => Player.textBox.text;
    static Collider Box(string name) => Find<Collider>(name);
    static MeshRenderer Look(string name) => Find<MeshRenderer>(name);
    /// <summary>
    /// Tests expect 0 on a fully shown surface and 1 on a fully dissolved one.
    /// </summary>
    static float Dissolve(string name) => Look(name).material.GetFloat("_DissolveAmount");

    /// <summary>From line 0 on to the second-to-last line, which starts the cutscene.</summary>
    static void StartCutscene()
    {
        for (int i = 0; i < 6; i++)
        {
            Program.Run("interact");
        }
    }

    /// <summary>From line 0: through the cutscene to the last line, then past it.</summary>
    static void FinishDialogue()
    {
        StartCutscene();
        // The wait lets the cutscene run until the last line shows, and the interact then moves
        // past it.
        Program.Run("wait 300");
        Program.Run("interact");
    }

    [Fact]
    public void NpcShowsItsLinesWhileThePlayerIsFrozenThenNeverTalksAgain()
    {
        // Interacting before reaching the NPC shows nothing and leaves the player free.
        Program.Run("interact");
        Assert.Equal("", Text);
        Assert.True(Player.canMove);

        // Walking right 70 from the spawn reaches the NPC and freezes the player, so a further
        // right 10 must leave x unchanged.
        Program.Run("right 70");
        Assert.False(Player.canMove);
        float x = At.x;
        Program.Run("right 10");
        Assert.Equal(x, At.x);

        var lines = new List<string> { Text };
        for (int i = 0; i < 6; i++)
        {
            Program.Run("interact");
            lines.Add(Text);
        }
        Program.Run("wait 20");
        Program.Run("interact");
        Assert.Equal(" ", Text);
        Program.Run("wait 300");
        lines.Add(Text);
        // Eight distinct strings show that no step repeated a line or left the text unchanged.
        Assert.Equal(8, new HashSet<string>(lines).Count);
        Assert.StartsWith("Intimidated?", lines[0]);
        Assert.StartsWith("(You see the world with Courage.", lines[7]);
        Assert.False(Player.canMove);

        // Moving past the last line unfreezes the player, and walking away and back must not
        // reopen the dialogue.
        Program.Run("interact");
        Assert.Equal(" ", Text);
        Assert.True(Player.canMove);
        Program.Run("left 20");
        Program.Run("right 20");
        Assert.Equal(" ", Text);
        Assert.True(Player.canMove);
    }

    [Fact]
    public void CourageGivesPowerOneGlowAndShiftZero()
    {
        Camera cam = Player.cam;
        Program.Run("right 70");
        StartCutscene();
        // Polling one wait at a time stops at the first step with a nonzero power, so the camera z
        // of -42 is checked at that moment.
        while (Player.playerPower == 0)
        {
            Program.Run("wait 1");
        }
        Assert.Equal(-42, cam.transform.localPosition.z, 2);
        Assert.True(Find<ParticleSystem>("Glow").isPlaying);
        Assert.Equal("shift", Find<AudioSource>("Ambient Sound").clip.name);
        Assert.True(Find<AudioSource>("Ambient Sound").isPlaying);
        Assert.True(Box("Courage Bridge").enabled && Look("Courage Bridge").enabled);
        Assert.True(Box("Wall").enabled && Look("Wall").enabled);

        // Midway through, the Wall is mostly dissolved but still solid while Courage Bridge is
        // appearing, and 20 waits later both have finished.
        Program.Run("wait 90");
        Assert.True(Box("Wall").enabled);
        Assert.InRange(Dissolve("Wall"), 0.8f, 0.99f);
        Assert.InRange(Dissolve("Courage Bridge"), 0.01f, 0.2f);
        Program.Run("wait 20");
        Assert.False(Box("Wall").enabled || Look("Wall").enabled);
        Assert.Equal(1, Dissolve("Wall"));
        Assert.Equal(0, Dissolve("Courage Bridge"));
        Assert.False(Box("Desperation Bridge").enabled || Look("Desperation Bridge").enabled);
        Assert.Equal(1, Dissolve("Desperation Bridge"));
        Assert.True(Box("Snowfield").enabled && Look("Snowfield").enabled);
        Assert.Equal(0, Dissolve("Snowfield"));

        // After the transition the camera has come back to local z -10.
        Program.Run("wait 200");
        Assert.Equal(-10, cam.transform.localPosition.z, 2);
        Assert.Equal(1, Player.playerPower);
    }

    [Fact]
    public void DesperationGivesPowerTwoDoubleSpeedHigherJumpAndShiftOne()
    {
        // From x 18, right 40 reaches the NPC, and Glow is started by hand so the test can see the
        // Desperation result stop it.
        Place("Player", 18, 1);
        // These values are captured first so the doubling and the 1.25 factor are measured against
        // the level's own settings.
        float moveSpeed = Player.moveSpeed, jumpVel = Player.jumpVel;
        Program.Run("right 40");
        Find<ParticleSystem>("Glow").Play();
        FinishDialogue();
        Assert.Equal(2, Player.playerPower);
        Assert.Equal(2 * moveSpeed, Player.moveSpeed);
        Assert.Equal(1.25f * jumpVel, Player.jumpVel);
        Assert.False(Find<ParticleSystem>("Glow").isPlaying);
        Assert.True(Box("Desperation Bridge").enabled && Look("Desperation Bridge").enabled);
        Assert.Equal(0, Dissolve("Desperation Bridge"));
        Assert.Equal(1, Dissolve("Courage Bridge"));

        float x = At.x;
        Program.Run("right 11");
        // At the doubled speed, right 11 is expected to cover 2 units.
        Assert.Equal(x + 2, At.x, 2);
    }
}
