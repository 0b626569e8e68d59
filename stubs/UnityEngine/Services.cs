// Stand-in for the game engine's services: Time, Random, Debug, Input, Application, Screen,
// PlayerPrefs, JsonUtility and TextAsset, as the project's scripts call them. The display, the
// keyboard and the mouse are played by the host (EngineHost).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive >= maxExclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);

        public static float value => (float)_random.NextDouble();

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (point.sqrMagnitude > 1f || point.sqrMagnitude < 1e-4f);
                return point.normalized;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write(message?.ToString());
        /// <summary>
        /// The context object is ignored here; in Unity it ties the message to that object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => EngineHost.Write("Warning: " + message);
        public static void LogError(object message) => EngineHost.Write("Error: " + message);
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        E = 101
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> ActionsDown = new HashSet<string>();
        internal static readonly HashSet<string> NegativeActionsDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static bool MouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        /// <summary>
        /// Only button 0 can ever read as pressed in this stub, while Unity also reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && MouseDown;

        internal static void EndFrame()
        {
            KeysDown.Clear();
            ActionsDown.Clear();
            NegativeActionsDown.Clear();
            MouseDown = false;
        }
    }

    public static class Application
    {
        internal static string DataPath = Path.Combine(Path.GetTempPath(), "game-data");
        internal static bool QuitRequested;

        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath => DataPath;

        public static void Quit() => QuitRequested = true;

        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 }
        };

        public static Resolution currentResolution { get; private set; } = resolutions[1];
        public static bool fullScreen { get; private set; } = true;
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;

        /// <summary>
        /// The change takes effect at once and the refresh rate is fixed at 60. Unity applies a
        /// resolution change only after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = 60 };
            fullScreen = fullscreen;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        private static string Get(string key) => Values.TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        private static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static float GetFloat(string key, float defaultValue) =>
            Get(key) is string value ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static int GetInt(string key, int defaultValue) =>
            Get(key) is string value ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue) => Get(key) ?? defaultValue;

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json fills public fields and public properties. Unity's JsonUtility fills
        /// public and [SerializeField] fields only, and ignores properties.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
