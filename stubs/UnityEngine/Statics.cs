// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, PlayerPrefs, JsonUtility, Gizmos and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }
    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum ForceMode2D { Impulse }
    public enum TextureFormat { RGB24 = 3 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape = 27 }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second, with time counted from frames, whereas Unity measures
        /// how long each frame really takes.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => frameCount / 60f;
        /// <summary>
        /// Equals the frame-based time here, so it doesn't advance within a frame as Unity's
        /// wall-clock value does.
        /// </summary>
        public static float realtimeSinceStartup => time;
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal class State
        {
            internal HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
            internal int touchCount;
            internal Touch touch;
            internal Vector2 position;
            internal void SetTouch(TouchPhase phase, float x, float y) { touchCount = 1; position = new Vector2(x, y); touch = new Touch { phase = phase, position = position }; }
        }
        static State s = new State();
        static readonly Queue<Action<State>> events = new Queue<Action<State>>();

        internal static void Post(Action<State> e) { lock (events) events.Enqueue(e); }
        internal static void Clear() { s = new State(); lock (events) events.Clear(); }
        internal static Vector2 touchPosition => s.position;

        // Once a frame: last frame's presses become releases, touch phases move on, then one queued host event applies.
        internal static void Update()
        {
            s.keysUp = s.keysDown; s.keysDown = new HashSet<KeyCode>();
            if (s.touchCount > 0)
            {
                if (s.touch.phase == TouchPhase.Ended) s.touchCount = 0;
                else s.touch = new Touch { phase = TouchPhase.Stationary, position = s.position };
            }
            Action<State> e = null;
            lock (events) if (events.Count > 0) e = events.Dequeue();
            e?.Invoke(s);
        }

        public static bool GetKeyDown(KeyCode key) => s.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s.keysUp.Contains(key);
        public static int touchCount => s.touchCount;
        /// <summary>
        /// The index is ignored: there is at most one touch, and it is returned even when
        /// touchCount is 0.
        /// </summary>
        public static Touch GetTouch(int index) => s.touch;
        public static Vector3 mousePosition => s.position;
        public static bool GetMouseButton(int button) => button == 0 && s.touchCount > 0 && s.touch.phase != TouchPhase.Ended;
        public static bool GetMouseButtonDown(int button) => button == 0 && s.touchCount > 0 && s.touch.phase == TouchPhase.Began;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 540 screen at 160 dpi, unlike Unity, which reports the device's display.
        /// </summary>
        public static int width => 960;
        public static int height => 540;
        public static float dpi => 160;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static string dataPath;

        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string p && p != "" ? p : Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }
        public static void OpenURL(string url) => EngineHost.Print($"open url: {url}");
        public static void Quit()
        {
            EngineHost.Print("quit");
            EngineHost.QuitRequested = true;
            Engine.quitPending = true;
        }
        internal static void ClearHandlers() => logMessageReceived = null;
        internal static void Log(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        static void Write(object message, LogType type, string stack = "")
        {
            var text = message?.ToString() ?? "Null";
            EngineHost.Print(type == LogType.Log ? text : $"{type.ToString().ToLowerInvariant()}: {text}");
            Application.Log(text, stack, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void Log(object message, Object context) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogError(object message, Object context) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Write($"{e.GetType().Name}: {e.Message}", LogType.Exception, e.StackTrace ?? "");
        /// <summary>
        /// Does nothing here; in Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            values = System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, JsonElement>();
        }
        static Dictionary<string, JsonElement> Values { get { if (values == null) Load(); return values; } }
        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
