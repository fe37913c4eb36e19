// Stand-in for UnityEngine.PlayerPrefs: key/value settings kept in <persistentDataPath>/PlayerPrefs.json, written on Save and at each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no HasKey, DeleteKey or DeleteAll.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    s_Values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? s_Values;
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; }

        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is long l ? (int)l : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            if (!Values.TryGetValue(key, out v)) return defaultValue;
            return v is double d ? (float)d : v is long l ? l : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }
}
