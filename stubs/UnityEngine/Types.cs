// Stand-in for the Unity engine, not Unity's code: the values, assets, input, logging, PlayerPrefs
// (in memory), UI components and scene loading that the scripts in src/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled time since the start.</summary>
        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new(1, 1, 1, 1);
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    /// <summary>Plays by printing "[audio] clip", and not at all while muted.</summary>
    public class AudioSource : Component
    {
        public bool mute { get; set; }
        public AudioClip clip { get; set; }

        public void Play() => PlayOneShot(clip, 1);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!mute) Console.WriteLine($"[audio] {clip.name}");
        }
    }

    /// <summary>Remembers the state it was told to play.</summary>
    public class Animator : Component
    {
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public static class Debug
    {
#if DEBUG
        public static bool isDebugBuild => true;
#else
        public static bool isDebugBuild => false;
#endif
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode
    {
        None,
        K
    }

    public static class Input
    {
        /// <summary>True in the frame a host ran with that key pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == Engine.key;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var value) && value is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var value) && value is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Image : Component
    {
        public float fillAmount { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly record struct Scene(string name);

    /// <summary>LoadScene takes effect at the end of the frame: every object not kept is destroyed, then sceneLoaded fires.</summary>
    public static class SceneManager
    {
        private static Scene active;
        private static string pending;

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static bool LoadPending()
        {
            if (pending == null) return false;
            foreach (var go in Engine.objects.FindAll(o => o.transform.parent == null && !o.kept)) Engine.Kill(go);
            active = new Scene(pending);
            pending = null;
            sceneLoaded?.Invoke(active);
            return true;
        }

        internal static void Reset()
        {
            active = default;
            pending = null;
        }
    }
}
