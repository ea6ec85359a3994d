using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in runs one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads "Main Level" as the menu's Play button does and plays it with the example's commands.</summary>
public abstract class LevelTest
{
    protected readonly float loadedAt;

    protected LevelTest()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main Level");
        loadedAt = Time.time;
        Program.Run("wait 1");
    }

    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    protected static T Find<T>(string name) => Find(name).GetComponent<T>();
    protected static CharacterScript Player => Find<CharacterScript>("Player");
    protected static Vector3 At => Player.transform.position;
    protected static int AnimState => Find<Animator>("Mesh").GetInteger("AnimState");

    protected static void Place(string name, float x, float y) => Find(name).transform.position = new Vector3(x, y, 0);

    /// <summary>Runs the command and returns what it printed, the sounds among it.</summary>
    protected static string Output(string command)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Program.Run(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
