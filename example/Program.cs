/*
 * Runs the game as a console session: Main loads the menu, then alternates between running one
 * command line through Run and printing Status, until input ends or Application.Quit sets
 * Engine.quit. Run turns commands into stub Input (an axis held for N frames or a one-frame button
 * press) and advances the game by calling Engine.Step once per frame.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine player's part: opens at the menu, turns each command read from standard input into
/// the player's keys and frames, and prints a status line after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Makes decimals print with a dot whatever the machine's locale, so status and sound lines
        // always read the same.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("Main Menu");
        Console.WriteLine(Status());
        string line;
        // The quit check comes first, so a quit raised during the last command's frames ends the
        // loop before another line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>play, right N, left N, up N (hold that key N frames), interact, wait N (frames), look.</summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word is the frame count, 1 when absent; a count that is not a number makes
        // int.Parse throw, and nothing here catches it.
        int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
        switch (words.FirstOrDefault())
        {
            case "play":
                // Once the level has replaced the menu there is no MainMenu left, so play then
                // does nothing.
                Engine.objects.Select(o => o.GetComponent<MainMenu>()).FirstOrDefault(m => m != null)?.LoadScene();
                break;
            case "right":
                Hold("Horizontal", 1, frames);
                break;
            case "left":
                Hold("Horizontal", -1, frames);
                break;
            case "up":
                Hold("Vertical", 1, frames);
                break;
            case "interact":
                // Input.EndFrame clears the press at the end of the next Engine.Step, so it is
                // seen for exactly one frame.
                Input.Press("Interact");
                Frames(1);
                break;
            case "wait":
                Frames(frames);
                break;
            case "look":
                Engine.objects.Where(o => o.activeInHierarchy).ToList().ForEach(Console.WriteLine);
                break;
            default:
                Console.WriteLine("commands: play, right N, left N, up N, interact, wait N, look");
                break;
        }
    }

    static void Hold(string axis, float value, int frames)
    {
        Input.SetAxis(axis, value);
        Frames(frames);
        // Setting the axis back to 0 releases the key, so the next command starts with no
        // movement.
        Input.SetAxis(axis, 0);
    }

    static void Frames(int count)
    {
        // Stops early once a frame sets quit, so a long wait cannot run past the ending.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Step();
        }
    }

    static string Status()
    {
        CharacterScript player = Engine.objects.Select(o => o.GetComponent<CharacterScript>()).FirstOrDefault(c => c != null);
        if (player == null)
        {
            // Time.time is the frame count times 0.02, so after 50 frames this shows t 1.00.
            return $"t {Time.time:F2} at the menu";
        }
        return $"t {Time.time:F2} player {player.transform.position} facing {player.characterMesh.transform.eulerAngles.y} "
            + $"power {player.playerPower} anim {player.characterMesh.GetComponent<Animator>().GetInteger("AnimState")} "
            + $"text \"{player.textBox.text}\"";
    }
}
