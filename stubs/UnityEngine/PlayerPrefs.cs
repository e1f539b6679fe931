// Stand-in of Unity's engine: PlayerPrefs, typed values kept in memory and saved to EngineHost.PrefsFile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value ?? "";

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key) => values.Remove(key);

        public static void DeleteAll() => values.Clear();

        // One key a line: "int|float|string <TAB> key <TAB> value", with \ tab and newlines escaped.
        public static void Save()
        {
            // With no file set, Save writes nothing and values live only in memory, unlike Unity,
            // which writes them to the platform's storage.
            if (file == null)
            {
                return;
            }
            File.WriteAllLines(file, values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
                (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Escape(p.Key) + "\t" + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Load(string path)
        {
            values.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                if (parts[0] == "int")
                {
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "float")
                {
                    values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[key] = text;
                }
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        static string Escape(string text) => text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string text) => Regex.Replace(text, @"\\(.)", m => m.Value == "\\t" ? "\t" : m.Value == "\\n" ? "\n" : m.Value == "\\r" ? "\r" : m.Groups[1].Value);
    }
}
