// Stand-in for Unity's device and app services: Debug, Application, SystemInfo, Screen, PlayerPrefs
// (one JSON file in the data folder), JsonUtility (handing on to System.Text.Json) and touch Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Services read environment variables or return fixed values, log lines go to the console and
    /// to Application.logMessageReceived, and PlayerPrefs loads its file once on first use and
    /// writes it back on every change.
    /// </summary>
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception ex)
        {
            string[] stack = (ex.StackTrace ?? string.Empty).Split('\n');
            Write(LogType.Exception, ex.GetType().Name + ": " + ex.Message + (stack.Length > 0 ? " " + stack[0].Trim() : string.Empty));
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            if (Application.logMessageReceived != null)
            {
                // The stack trace passed on is always empty, where Unity passes the real one.
                Application.logMessageReceived(text, string.Empty, type);
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        tvOS = 31
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static LogCallback logMessageReceived;

        /// <summary>
        /// Fixed values, where Unity reads the build's settings and the device.
        /// </summary>
        public static string identifier { get { return "com.example.mazegame"; } }
        public static string version { get { return "1.0.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>
        /// The data folder: PERSISTENT_DATA_PATH, or a folder beside the build output.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// From LANG, as a phone's system language.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLowerInvariant();
                if (lang.StartsWith("zh"))
                {
                    return lang.Contains("tw") || lang.Contains("hk") || lang.Contains("hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                string[] codes = { "ja", "ko", "fr", "de", "it", "pt", "es", "nl", "ru", "en" };
                SystemLanguage[] languages = { SystemLanguage.Japanese, SystemLanguage.Korean, SystemLanguage.French, SystemLanguage.German, SystemLanguage.Italian, SystemLanguage.Portuguese, SystemLanguage.Spanish, SystemLanguage.Dutch, SystemLanguage.Russian, SystemLanguage.English };
                for (int i = 0; i < codes.Length; i++)
                {
                    if (lang.StartsWith(codes[i]))
                    {
                        return languages[i];
                    }
                }
                return lang.Length == 0 || lang == "c" || lang.StartsWith("c.") || lang == "posix" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the link; nothing is opened.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0 (stand-in)"; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 whatever the display, where Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Data;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (s_Data == null)
                {
                    s_Data = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        {
                            JsonElement e = pair.Value;
                            int i;
                            s_Data[pair.Key] = e.ValueKind == JsonValueKind.String ? e.GetString() : (e.TryGetInt32(out i) ? (object)i : e.GetSingle());
                        }
                    }
                }
                return s_Data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            // Writes the file on every change, where Unity writes only on Save or on quit.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Data.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>
        /// As in Unity, a top-level list or array is not serialized and gives an empty object.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj is System.Collections.ICollection)
            {
                return "{}";
            }
            // System.Text.Json also writes public properties and skips private fields, where Unity
            // writes only public and [SerializeField] fields.
            return obj == null ? string.Empty : JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        /// <summary>
        /// Reads the JSON into a new object of the same type and copies its public fields over.
        /// </summary>
        public static void FromJsonOverwrite(string json, object target)
        {
            // Fields missing from the JSON take the new object's defaults, whereas Unity leaves
            // them unchanged.
            object read = JsonSerializer.Deserialize(json, target.GetType(), s_Options);
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                f.SetValue(target, f.GetValue(read));
            }
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static Queue<Touch[]> s_Frames = new Queue<Touch[]>();
        internal static Touch[] s_Current = new Touch[0];

        public static int touchCount { get { return s_Current.Length; } }
        public static Touch GetTouch(int index) { return s_Current[index]; }

        internal static void NextFrame()
        {
            s_Current = s_Frames.Count > 0 ? s_Frames.Dequeue() : new Touch[0];
        }

        /// <summary>
        /// Queues a one-finger swipe from the screen's centre: down, three moves of 100 px, up.
        /// </summary>
        public static void QueueSwipe(Vector2 direction)
        {
            Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
            s_Frames.Enqueue(new[] { new Touch { phase = TouchPhase.Began, position = start } });
            for (int i = 1; i <= 3; i++)
            {
                s_Frames.Enqueue(new[] { new Touch { phase = TouchPhase.Moved, position = start + direction * (100 * i) } });
            }
            s_Frames.Enqueue(new[] { new Touch { phase = TouchPhase.Ended, position = start + direction * 300 } });
        }
    }
}
