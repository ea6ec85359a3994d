// Stands in for the Unity engine: the frame loop that the engine's player runs, coroutines, time,
// input, random numbers, logging, quitting and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The loaded scene's objects and the frame loop that the host drives.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int frame;
        public static bool quit;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake, int frame)> routines =
            new List<(MonoBehaviour, IEnumerator, float, int)>();

        /// <summary>One frame: Start where due, FixedUpdate, the physics step, Update, then coroutines.</summary>
        public static void Step()
        {
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            Behaviours().ForEach(b => Call(b, "FixedUpdate", null));
            Physics.Step();
            Behaviours().ForEach(b => Call(b, "Update", null));
            foreach (var entry in routines.ToList())
            {
                if (entry.frame < frame && Time.time >= entry.wake - 0.001f && entry.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(entry);
                    Resume(entry.owner, entry.routine);
                }
            }
            Input.EndFrame();
        }

        internal static void Clear()
        {
            objects.Clear();
            routines.Clear();
            Physics.Clear();
            quit = false;
        }

        /// <summary>Runs a coroutine to its next yield and waits as it asks: WaitForSeconds, else the next frame.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
            }
        }

        /// <summary>Calls the named message on every MonoBehaviour of the object, as the physics does.</summary>
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, argument);
            }
        }

        private static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        private static void Call(MonoBehaviour behaviour, string message, object argument)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        /// <summary>The host holds an axis at a value until it sets it again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>The host presses a button for the next frame.</summary>
        public static void Press(string buttonName) => pressed.Add(buttonName);

        internal static void EndFrame() => pressed.Clear();
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>Both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + generator.Next(int.MaxValue) / (float)(int.MaxValue - 1) * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
    }

    public static class Mathf
    {
        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The host ends the run after the frame.</summary>
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build settings: each scene's name and the code that builds it.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            }
            Engine.Clear();
            build();
        }
    }
}
