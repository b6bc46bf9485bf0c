// Stand-in for the Unity engine's PlayerPrefs: kept in memory and written to prefs.json in the data
// folder on each change, so values survive a restart.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static string s_file;

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (s_values == null || s_file != file)
                {
                    s_file = file;
                    s_values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                        : new Dictionary<string, object>();
                }
                return s_values;
            }
        }

        private static void Set(string p_key, object p_value)
        {
            Values[p_key] = p_value;
            Save();
        }

        private static bool TryGet(string p_key, out object p_value) { return Values.TryGetValue(p_key, out p_value); }

        public static void SetInt(string p_key, int p_value) { Set(p_key, (long)p_value); }
        public static void SetFloat(string p_key, float p_value) { Set(p_key, (double)p_value); }
        public static void SetString(string p_key, string p_value) { Set(p_key, p_value); }

        public static int GetInt(string p_key) { return GetInt(p_key, 0); }
        public static int GetInt(string p_key, int p_default) { return TryGet(p_key, out object v) && v is long l ? (int)l : p_default; }
        public static float GetFloat(string p_key) { return GetFloat(p_key, 0f); }
        public static float GetFloat(string p_key, float p_default) { return TryGet(p_key, out object v) && v is double d ? (float)d : p_default; }
        public static string GetString(string p_key) { return GetString(p_key, ""); }
        public static string GetString(string p_key, string p_default) { return TryGet(p_key, out object v) && v is string s ? s : p_default; }

        public static bool HasKey(string p_key) { return Values.ContainsKey(p_key); }

        public static void DeleteKey(string p_key)
        {
            if (Values.Remove(p_key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() { File.WriteAllText(s_file ?? Path.Combine(Application.persistentDataPath, "prefs.json"), JsonConvert.SerializeObject(Values)); }
    }
}
