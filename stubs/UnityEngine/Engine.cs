// Stand-in for the Unity engine (not Unity's code): time, input, prefs, application, screen,
// system info, quality and render settings, cursor, debug output and resources. Time and input
// are the host's; the host part (EngineHost) sets them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float deltaField, fixedDeltaField = 0.02f, scale = 1f;
        internal static bool inFixedStep;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaField : deltaField;
        public static float fixedDeltaTime { get => fixedDeltaField; set => fixedDeltaField = value; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaField = frame * scale;
            time += deltaField;
            timeSinceLevelLoad += deltaField;
        }
        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = deltaField = 0f;
            frameCount = 0; fixedDeltaField = 0.02f; scale = 1f; inFixedStep = false;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The device: the host sets what is held for the next frames; "Down" and "Up"
    /// hold only on the frame the state changed.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>(), pulses = new HashSet<string>();
        static readonly HashSet<string> frameHeld = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static bool anyKey => frameHeld.Count > 0;

        public static bool GetButtonDown(string name) => frameHeld.Contains(name) && !heldBefore.Contains(name);
        public static bool GetButtonUp(string name) => !frameHeld.Contains(name) && heldBefore.Contains(name);
        public static bool GetKey(string name) => frameHeld.Contains(name);
        public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse " + button);
        /// <summary>
        /// Unlike Unity, which throws an ArgumentException for a button, key or axis not set up in
        /// the Input Manager, any name is accepted here: a name the host never set simply reads as
        /// not held, or as 0 for an axis.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        // ---- host part ----
        /// <summary>Host: holds (or releases) a button, key ("left shift") or mouse button ("mouse 0").</summary>
        public static void SetButton(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
        /// <summary>Host: the button is held for the next frame only.</summary>
        public static void Press(string name) => pulses.Add(name);
        /// <summary>Host: sets an axis ("Horizontal", "Mouse X", ...) until it is set again.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>Host: the touches of the next frames.</summary>
        public static void SetTouches(params Touch[] list) => touchList = list;

        internal static void BeginFrame()
        {
            frameHeld.Clear();
            frameHeld.UnionWith(held);
            frameHeld.UnionWith(pulses);
            pulses.Clear();
        }
        internal static void EndFrame() { heldBefore.Clear(); heldBefore.UnionWith(frameHeld); }
        internal static void Reset()
        {
            held.Clear(); heldBefore.Clear(); pulses.Clear(); frameHeld.Clear(); axes.Clear();
            touchList = new Touch[0]; mousePosition = Vector3.zero;
        }
    }

    /// <summary>Kept in memory and written by Save() to a file under persistentDataPath, read back on start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        /// <summary>
        /// Internal here, where Unity's PlayerPrefs.DeleteAll is public.
        /// </summary>
        internal static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
        }

    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Settable by the host; by default the StreamingAssets copy beside the build output.</summary>
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>Settable by the host; by default a folder beside the build output.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = string.Empty;
        internal static void ResetPaths()
        {
            streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            platform = RuntimePlatform.LinuxPlayer;
        }

        public static void LoadLevel(int index) => EngineHost.LoadLevel(index);
        public static void LoadLevel(string name)
        {
            int index = EngineHost.SceneIndex(name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else EngineHost.LoadLevel(index);
        }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            if (!EngineHost.HasScene(index)) { EngineHost.LoadLevel(index); return null; }
            // Progress is 0.9 at once and the level loads at the end of the frame, once
            // allowSceneActivation is true, while Unity raises progress from 0 as the scene loads
            // in the background.
            AsyncOperation op = new AsyncOperation { level = index, progress = 0.9f };
            EngineHost.pendingAsync = op;
            return op;
        }
        public static void Quit() { EngineHost.QuitRequested = true; PlayerPrefs.Save(); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>The display; the host may set its size, dpi and the list of resolutions.</summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get; set; }
        /// <summary>
        /// Takes effect at once, while Unity applies a resolution switch only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset()
        {
            width = 1920; height = 1080; dpi = 96f; fullScreen = true;
            resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
        }
        static Screen() => Reset();
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Reads the .NET GC's figure for available memory rather than the device's installed RAM
        /// that Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        /// <summary>
        /// Fixed values, where Unity reports the real graphics device's memory and name.
        /// </summary>
        public static int graphicsMemorySize => 0;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static string graphicsDeviceName => "Null Device";
        public static string deviceModel => Environment.MachineName;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        internal static void Reset() { antiAliasing = 0; masterTextureLimit = 0; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(string kind, object message) => EngineHost.Logs.Add(kind + ": " + message);
        public static void Log(object message) => Write("Log", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception e) => Write("Error", e);
        /// <summary>
        /// These overloads draw nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Assets under a Resources folder beside the build output; text files load as TextAsset.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only text assets load: a matching file found under any extension becomes a TextAsset,
        /// and every other asked type gives null, while Unity also loads prefabs, textures, audio
        /// and other asset types from Resources.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }
}
