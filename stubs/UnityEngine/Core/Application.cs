// Stands in for the engine's Time, Application, Resources, TextAsset, PlayerPrefs and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Time advances only when Engine calls BeginFrame with the frame's unscaled length. Resources,
    /// prefs and logs live in memory, in files beside the program, on the console and in the host.
    /// </summary>
    public static class Time
    {
        private static float s_deltaTime, s_fixedDeltaTime = 0.02f, s_timeScale = 1f;

        /// <summary>
        /// Inside FixedUpdate this stays the frame's time, unlike Unity, where time returns
        /// fixedTime there.
        /// </summary>
        public static float time { get; private set; }
        public static float deltaTime { get { return Engine.InFixedStep ? s_fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = Mathf.Max(0f, value); } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = Mathf.Max(0.0001f, value); } }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            realtimeSinceStartup += unscaled;
            s_deltaTime = unscaled * s_timeScale;
            time += s_deltaTime;
        }

        internal static void Reset()
        {
            time = realtimeSinceStartup = unscaledDeltaTime = s_deltaTime = 0f;
            frameCount = 0;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static int s_loadedLevel = -1;
        internal static LogCallback s_logCallback;
        internal static string s_dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Game");
        internal static SystemLanguage s_language = SystemLanguage.English;

        public static int loadedLevel { get { return s_loadedLevel; } }
        public static string loadedLevelName { get { return s_loadedLevel < 0 ? "" : Engine.Scenes[s_loadedLevel].Key; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(s_dataPath); return s_dataPath; } }
        public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(s_dataPath, "Cache")).FullName; } }
        public static SystemLanguage systemLanguage { get { return s_language; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void LoadLevel(int index) { Engine.QueueLoad(index); }
        public static void LoadLevel(string name) { Engine.QueueLoad(Engine.SceneIndex(name)); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(Engine.SceneIndex(name)); }
        public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public class TextAsset : Object
    {
        internal string m_text = "";
        public string text { get { return m_text; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!s_assets.TryGetValue(path, out asset)) asset = LoadFile(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Any match becomes a TextAsset holding the file's text, read from a Resources folder
        /// beside the program, unlike Unity, which loads built-in assets of their own types.
        /// </summary>
        private static TextAsset LoadFile(string path)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(file) };
        }

        /// <summary>
        /// Finishes before returning, unlike Unity, where the request completes over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { m_asset = Load<T>(path), m_progress = 1f, m_done = true };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_progress = 1f, m_done = true }; }
    }

    /// <summary>
    /// Keeps values in memory and writes them to prefs.txt only on Save, as escaped key, tab, value
    /// lines, unlike Unity's own platform storage.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_values;
        private static string s_loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null && s_loadedFrom == Application.s_dataPath) return s_values;
                s_loadedFrom = Application.s_dataPath;
                s_values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return s_values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value ?? "")));
        }

        internal static void Forget() { s_values = null; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        internal static bool s_toConsole = true;

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        internal static void Exception(Exception e, Object context) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, context, e.StackTrace); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }

        internal static void Write(LogType type, object message, Object context, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (s_toConsole)
            {
                var writer = type == LogType.Log ? Console.Out : Console.Error;
                writer.WriteLine(type == LogType.Log ? text : type + ": " + text);
            }
            Host.Log(type, text);
            if (Application.s_logCallback != null) Application.s_logCallback(text, stackTrace ?? "", type);
        }
    }
}
