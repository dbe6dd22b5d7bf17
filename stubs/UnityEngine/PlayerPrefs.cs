// Stand-in for UnityEngine.PlayerPrefs: saved key/value pairs, kept in the JSON file named by the
// PLAYERPREFS_FILE environment variable, or in memory when it is unset.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                values = !string.IsNullOrEmpty(file) && File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                    : new Dictionary<string, object>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// Each set and delete writes the file at once, while Unity holds changes until Save is
        /// called or the player quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (!string.IsNullOrEmpty(file)) File.WriteAllText(file, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        internal static void Reset() { values = null; }
    }
}
