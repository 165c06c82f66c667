// Stand-in for the Unity engine: Time (a simulated clock), Application, Debug, PlayerPrefs (a file), Screen, SleepTimeout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static partial class Time
    {
        internal const double Frame = 1.0 / 60.0;
        internal static double timeD, unscaledD, fixedD, levelLoadD;
        internal static int frames;
        internal static bool inFixed;
        static float scale = 1f;
        public static float time => (float)(inFixed ? fixedD : timeD);
        public static float deltaTime => inFixed ? fixedDeltaTime : (float)(Frame * scale);
        public static float unscaledTime => (float)unscaledD;
        public static float unscaledDeltaTime => (float)Frame;
        /// <summary>
        /// Moves only by the simulated step in Advance, so it always equals unscaledTime; Unity's
        /// follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadD);
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => frames;
        public static float timeScale { get => scale; set { if (value < 0) throw new ArgumentException("timeScale must be >= 0"); scale = value; } }
        internal static void Reset() { timeD = unscaledD = fixedD = levelLoadD = 0; frames = 0; scale = 1f; fixedDeltaTime = 0.02f; inFixed = false; }
        internal static void Advance() { frames++; timeD += Frame * scale; unscaledD += Frame; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType t) => logMessageReceived?.Invoke(msg, stack, t);

        public static string persistentDataPath { get { var p = StandIn.Engine.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
        public static string temporaryCachePath { get { var p = Path.Combine(StandIn.Engine.PersistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>
        /// Fixed at Android, where Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This and CaptureScreenshot only log a line; Unity opens the address or saves an image.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application.OpenURL] " + url);
        public static void CaptureScreenshot(string filename) => Debug.Log("[Application.CaptureScreenshot] " + filename);
    }

    public static partial class Debug
    {
        public static bool isDebugBuild => false;
        static string Str(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(Str(message), LogType.Log);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(Str(message), LogType.Warning);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(Str(message), LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(exception.ToString(), LogType.Exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        static void Write(string msg, LogType type)
        {
            string line = type == LogType.Log ? msg : "[" + type + "] " + msg;
            Console.Out.WriteLine(line);
            StandIn.Engine.Log?.Invoke(line);
            // Listeners always get an empty stack trace, where Unity passes the captured one.
            Application.RaiseLog(msg, "", type);
        }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string loadedFrom;
        static string FilePath => Path.Combine(StandIn.Engine.PersistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> D
        {
            get
            {
                if (data != null && loadedFrom == FilePath) return data;
                data = new Dictionary<string, string>(); loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) data[Unesc(line.Substring(0, i))] = Unesc(line.Substring(i + 1));
                    }
                return data;
            }
        }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
                char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        internal static void Reload() { data = null; }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, D.Select(p => Esc(p.Key) + "\t" + Esc(p.Value)), new UTF8Encoding(false));
        }
        /// <summary>
        /// Each change rewrites the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Put(string k, string v) { D[k] = v; Save(); }
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static void SetInt(string key, int value) => Put(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Put(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Values are untyped text, so SetString("k", "5") then GetInt("k") gives 5 here; Unity
        /// keeps each key's type and gives 0.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => D.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
    }

    public static partial class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334 until SetResolution, which ignores fullscreen; Unity reports the
        /// real display.
        /// </summary>
        public static int width { get; internal set; } = 750;
        public static int height { get; internal set; } = 1334;
        public static float dpi => 326f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }
    public sealed partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}
