// Stand-in for Unity's platform services: Debug, Application, PlayerPrefs (kept in a file under
// persistentDataPath), JsonUtility (System.Text.Json), SystemInfo, Screen, SleepTimeout, Caching,
// NetworkReachability, LogType and the script attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            Application.RaiseLog(text, "", LogType.Log);
        }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(text);
            Application.RaiseLog(text, new StackTrace(1, true).ToString(), LogType.Error);
        }

        /// <summary>How the engine reports an exception thrown by a script (from a message or a coroutine).</summary>
        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine(exception);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ForgetLogHandlers() { logMessageReceived = null; }

        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// <summary>The folder the game keeps its files in; the host sets it, and it exists once read.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>On the local network unless the host sets otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set once a script has asked the application to quit; the host reads it.</summary>
        public static bool quitRequested { get; private set; }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        /// <summary>There is no browser or mailer: the URL is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>Kept in playerprefs.json under persistentDataPath: read when first used, written by Save and when the application quits.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;

        static Store Current
        {
            get
            {
                // A host that points persistentDataPath elsewhere gets the prefs kept there.
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static bool HasKey(string key) => Current.ints.ContainsKey(key) || Current.strings.ContainsKey(key);

        public static int GetInt(string key) => Current.ints.TryGetValue(key, out int value) ? value : 0;

        public static string GetString(string key, string defaultValue) => Current.strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Current.strings.Remove(key);
            Current.ints[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Current.ints.Remove(key);
            Current.strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Current.ints.Remove(key);
            Current.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            Current.ints.Clear();
            Current.strings.Clear();
        }

        public static void Save()
        {
            Store current = Current;
            File.WriteAllText(storePath, JsonSerializer.Serialize(current));
        }

        internal static void Forget() { store = null; }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Fills the public fields of a new T from the JSON; fields it lacks keep their initial values.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Desktop (" + RuntimeInformation.ProcessArchitecture + ")";
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Asset bundles are not cached by the stand-in: the cache is always empty.</summary>
    public static class Caching
    {
        public static long spaceOccupied => 0;
        public static bool ClearCache() => true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }
}
