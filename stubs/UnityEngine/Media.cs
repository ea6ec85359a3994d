// Stands in for the Unity engine's media and UI: silent audio that keeps its timing and prints each
// sound it starts, particle, renderer and animator state, the camera, and the UI Text and Image.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A silent placeholder with a name and a length in seconds.</summary>
    public class AudioClip
    {
        public readonly string name;
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public float panStereo;
        private float startedAt = float.NegativeInfinity;

        public bool isPlaying => clip != null && Time.time < startedAt + clip.length / Math.Abs(pitch);

        /// <summary>
        /// In this stub Play also prints a line to standard output, which Unity's AudioSource.Play
        /// does not do.
        /// </summary>
        public void Play()
        {
            startedAt = Time.time;
            Console.WriteLine(FormattableString.Invariant(
                $"sound {clip?.name} on {gameObject.name} pitch {pitch:F2} volume {volume:F2} pan {panStereo:F2}"));
        }

        public void Stop() => startedAt = float.NegativeInfinity;

        public override string ToString() => $"audio {clip?.name}{(isPlaying ? " playing" : "")}";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        public void Play() => (isPlaying, isPaused) = (true, false);
        public void Pause() => (isPlaying, isPaused) = (false, true);
        public void Stop() => (isPlaying, isPaused) = (false, false);

        public override string ToString() => "particles " + (isPlaying ? "playing" : isPaused ? "paused" : "stopped");
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;

        public override string ToString() =>
            $"color {color}" + string.Concat(floats.Select(f => FormattableString.Invariant($" {f.Key} {f.Value:F2}")));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        public override string ToString() => $"renderer {(enabled ? "on" : "off")} {material}";
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// This stub stores any parameter name it is given, while Unity's Animator only keeps
    /// parameters defined in its controller.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;

        public override string ToString() => "animator" + string.Concat(integers.Select(p => $" {p.Key} {p.Value}"));
    }

    public class Camera : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";

        public override string ToString() => $"text \"{text}\"";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);

        public override string ToString() => $"image {color}";
    }
}
