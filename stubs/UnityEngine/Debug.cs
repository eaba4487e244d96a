// Stand-in for the engine's Debug, PlayerPrefs, Application and Screen: the log goes to the console,
// preferences are kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// The context is ignored here; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                _values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Values.ContainsKey(key) && int.TryParse(Values[key], out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.ContainsKey(key) ? Values[key] : defaultValue;
        }

        /// <summary>
        /// Every SetInt rewrites the whole file, unlike Unity, which keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static string loadedLevelName { get; private set; } = "";

        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Path.GetTempPath(), "unity-player-data"); }
        }

        public static void LoadLevel(string name)
        {
            // Only the name is recorded and no scene is loaded, unlike Unity.
            loadedLevelName = name;
            Debug.Log("LoadLevel " + name);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// Logs and sets Quitting but keeps running, whereas Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            Quitting = true;
        }

        public static bool Quitting { get; private set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }
}
