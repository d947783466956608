// Stands in for UnityEngine.PlayerPrefs: ints, floats and strings kept in <Engine.PersistentPath>/playerprefs.json.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, double> floats = new Dictionary<string, double>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        static PlayerPrefs() { Load(); }

        static string FilePath { get { return Path.Combine(Engine.PersistentPath, "playerprefs.json"); } }

        internal static void Load()
        {
            prefs.Clear();
            if (!File.Exists(FilePath)) return;
            Store s = JsonMapper.ToObject<Store>(File.ReadAllText(FilePath));
            if (s.ints != null) foreach (KeyValuePair<string, int> p in s.ints) prefs[p.Key] = p.Value;
            if (s.floats != null) foreach (KeyValuePair<string, double> p in s.floats) prefs[p.Key] = (float)p.Value;
            if (s.strings != null) foreach (KeyValuePair<string, string> p in s.strings) prefs[p.Key] = p.Value;
        }

        public static void Save()
        {
            Store s = new Store();
            foreach (KeyValuePair<string, object> p in prefs)
            {
                if (p.Value is int) s.ints[p.Key] = (int)p.Value;
                else if (p.Value is float) s.floats[p.Key] = (float)p.Value;
                else s.strings[p.Key] = (string)p.Value;
            }
            Directory.CreateDirectory(Engine.PersistentPath);
            File.WriteAllText(FilePath, JsonMapper.ToJson(s));
        }

        static void Set(string key, object value) { prefs[key] = value; Save(); }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }

        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }

        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void DeleteAll() { prefs.Clear(); Save(); }
    }
}
