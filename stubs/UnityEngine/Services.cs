// Stand-in for the Unity engine: time, input, logging, PlayerPrefs, Application, Resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)Engine.time; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
    }

    public static class Input
    {
        /// <summary>
        /// True during the one frame after the key was released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.keysUp.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output, where Unity's Debug.Log goes to the Unity console and log
            // file. GameTest.Logged reads it by redirecting Console.Out.
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json under Application.persistentDataPath, read at first use and written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Dictionary<string, object> values;
        static bool inMemory;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (!inMemory && File.Exists(FilePath))
                    {
                        // Unity keeps PlayerPrefs in a platform store such as the registry or a
                        // plist, not in a JSON file under persistentDataPath.
                        Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
                        foreach (var p in s.Ints) values[p.Key] = p.Value;
                        foreach (var p in s.Floats) values[p.Key] = p.Value;
                        foreach (var p in s.Strings) values[p.Key] = p.Value;
                    }
                }
                return values;
            }
        }

        internal static void UseMemory()
        {
            inMemory = true;
            values = new Dictionary<string, object>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            if (inMemory) return;
            var s = new Store
            {
                Ints = Values.Where(p => p.Value is int).ToDictionary(p => p.Key, p => (int)p.Value),
                Floats = Values.Where(p => p.Value is float).ToDictionary(p => p.Key, p => (float)p.Value),
                Strings = Values.Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string)p.Value),
            };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s));
        }
    }

    public static class Application
    {
        /// <summary>
        /// GAME_DATA_PATH when set, else ~/.sniper-game.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sniper-game");
            }
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        /// <summary>
        /// Fixed here. In Unity it comes from the project's player settings.
        /// </summary>
        public static string productName { get { return "Sniper"; } }
        public static string loadedLevelName { get { return Engine.sceneName; } }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unity's Quit logs nothing and does nothing in the editor. Here it only logs and sets
            // Engine.QuitRequested, which the tests check.
            Engine.QuitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset of the file Resources/&lt;path&gt;.* beside the program, or null.
        /// </summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only text files come back, and always as a TextAsset. Unity's Resources.Load returns
            // whatever asset type the file was imported as.
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame, with the builder the start registered for that name.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
