// Stand-in for the Unity player's services: Time, Input, Screen, Application, Debug,
// PlayerPrefs (kept in a file in the persistent-data folder) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            timeSinceLevelLoad += dt;
            // Real time only follows the stepped frame time, so it never drifts apart from time as
            // it does in Unity.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = time = timeSinceLevelLoad = realtimeSinceStartup = 0;
        }
    }

    public enum KeyCode { None, LeftArrow, RightArrow }

    public static partial class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int button) { return held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(button); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touches on this player"); }

        internal static void Move(Vector2 p)
        {
            axes["Mouse X"] = GetAxis("Mouse X") + (p.x - mousePosition.x) * 0.1f;
            axes["Mouse Y"] = GetAxis("Mouse Y") + (p.y - mousePosition.y) * 0.1f;
            mousePosition = p;
        }

        internal static void Button(int button, bool pressed)
        {
            if (pressed && held.Add(button)) down.Add(button);
            if (!pressed && held.Remove(button)) up.Add(button);
        }

        internal static void Key(KeyCode key, bool pressed)
        {
            if (pressed) keys.Add(key);
            else keys.Remove(key);
        }

        internal static void Axis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            axes.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static partial class Host
    {
        public static void MoveMouse(Vector2 position) { Input.Move(position); }
        public static void Press(int button = 0) { Input.Button(button, true); }
        public static void Release(int button = 0) { Input.Button(button, false); }
        /// <summary>Sets an axis (e.g. "Mouse ScrollWheel") for the next frame.</summary>
        public static void SetAxis(string name, float value) { Input.Axis(name, value); }
        public static void SetKey(KeyCode key, bool pressed) { Input.Key(key, pressed); }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get { return fullScreenMode != FullScreenMode.Windowed; } set { fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; } }
        public static FullScreenMode fullScreenMode { get; set; }
        public static Resolution[] resolutions
        {
            // Always the same three 60 Hz modes, whereas Unity lists what the display supports.
            get { return new[] { R(1280, 720), R(1600, 900), R(1920, 1080) }; }
        }

        static Resolution R(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

        public static void SetResolution(int w, int h, bool full) { SetResolution(w, h, full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed); }
        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            // Width and height change at once, whereas Unity applies a new resolution only when
            // the current frame ends.
            width = w;
            height = h;
            fullScreenMode = mode;
        }

        internal static void Reset() { SetResolution(1920, 1080, FullScreenMode.Windowed); }

        static Screen() { Reset(); }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.PersistentDataPath);
                return Host.PersistentDataPath;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static SystemLanguage systemLanguage { get { return Host.Language(); } }
        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            quitting?.Invoke();
            Host.QuitRequested = true;
        }

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
            // The stack trace passed on is always empty, whereas Unity can pass the trace of the
            // logging call.
            logMessageReceived?.Invoke(message, "", type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            quitting = null;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(Convert.ToString(message), LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Application.Log(Convert.ToString(message), LogType.Warning); }
        public static void LogError(object message) { Application.Log(Convert.ToString(message), LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Application.Log(e.ToString(), LogType.Exception); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) ? Convert.ToInt32(v) : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set writes the file at once, whereas Unity keeps changes in memory until Save
            // is called or the player quits.
            Save();
        }

        internal static void Reset() { values = null; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;


        public static Scene GetActiveScene()
        {
            int i = Host.ActiveScene;
            return new Scene { buildIndex = i, name = i >= 0 && i < Host.SceneNames.Length ? Host.SceneNames[i] : "" };
        }

        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Host.RequestScene(IndexOf(sceneName)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Host.LoadAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.LoadAsync(IndexOf(sceneName)); }

        static int IndexOf(string sceneName)
        {
            int i = Array.IndexOf(Host.SceneNames, sceneName);
            // An unknown name throws here, whereas Unity logs an error and loads nothing.
            if (i < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            return i;
        }
    }
}
