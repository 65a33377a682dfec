// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/value pairs kept in
// Application.persistentDataPath/PlayerPrefs.json, read on first use (again when the data folder
// changes) and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Prefs
        {
            get
            {
                string path = FilePath;
                if (s_Store == null || s_LoadedFrom != path)
                {
                    s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    s_LoadedFrom = path;
                }
                return s_Store;
            }
        }

        // Called by EngineLoop.Reset: the next call reads the file again.
        internal static void ResetCache()
        {
            s_Store = null;
            s_LoadedFrom = null;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Prefs.ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Prefs.floats[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Prefs.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Prefs.strings[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Prefs.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static bool HasKey(string key)
        {
            Store prefs = Prefs;
            return prefs.ints.ContainsKey(key) || prefs.floats.ContainsKey(key) || prefs.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Store prefs = Prefs;
            prefs.ints.Remove(key);
            prefs.floats.Remove(key);
            prefs.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
            s_LoadedFrom = FilePath;
        }

        public static void Save()
        {
            Store prefs = Prefs;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }
}
