// Stand-in for Unity's UnityEngine.PlayerPrefs: the int key/value pairs that the game keeps, in
// Application.persistentDataPath/PlayerPrefs.json, read on first use (again when the data folder
// changes) and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_Ints;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, int> Ints
        {
            get
            {
                string path = FilePath;
                if (s_Ints == null || s_LoadedFrom != path)
                {
                    s_Ints = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) : new Dictionary<string, int>();
                    s_LoadedFrom = path;
                }
                return s_Ints;
            }
        }

        // Called by EngineLoop.Reset: the next call reads the file again.
        internal static void ResetCache()
        {
            s_Ints = null;
            s_LoadedFrom = null;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Ints));
        }
    }
}
