// Stand-in for UnityEngine.PlayerPrefs: int/float/string settings kept in memory and written to
// <Application.persistentDataPath>/PlayerPrefs.json by Save (and on Application.Quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, string[]> s_Values;   // key -> [kind "i"/"f"/"s", value]

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, string[]>();
                string path = FilePath;
                if (File.Exists(path))
                {
                    try { s_Values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? s_Values; }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message); }
                }
                return s_Values;
            }
        }

        static void Set(string key, string kind, string value)
        {
            lock (s_Lock) Values[key] = new[] { kind, value };
        }

        static string Get(string key, string kind)
        {
            lock (s_Lock)
            {
                string[] v;
                return Values.TryGetValue(key, out v) && v.Length == 2 && v[0] == kind ? v[1] : null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "s") ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock) Values.Remove(key);
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null) return;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
            }
        }

        // Drops what is in memory; the next access reads the file again.
        internal static void Reset()
        {
            lock (s_Lock) s_Values = null;
        }
    }
}
