// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in PlayerPrefs.json under Engine.DataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which keeps prefs in platform storage, this stub holds them in a dictionary
    /// read lazily from a JSON file and writes them only through Save or Reset; Save does nothing
    /// before the first read or write.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_File;

        // Loaded on first use from the file of the current data path.
        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_File = Path.Combine(Engine.DataPath, "PlayerPrefs.json");
                    s_Values = File.Exists(s_File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(s_File))
                        : new Dictionary<string, object>();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = (long)value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            if (s_Values == null)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values, Formatting.Indented));
        }

        // Like quitting the player: what was set is written, then the cache is dropped.
        internal static void Reset()
        {
            Save();
            s_Values = null;
        }
    }
}
