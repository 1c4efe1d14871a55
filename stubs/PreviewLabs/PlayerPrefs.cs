// Stand-in for the PreviewLabs.PlayerPrefs save store: not the real library, a replacement. Values
// live in memory; Flush writes them all to one text file under Application.persistentDataPath, and
// the first call for that folder reads the file back, so a save outlives the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        /// <summary>One line a key: its type (i, f or s), the key and the value, escaped and separated by spaces.</summary>
        static Dictionary<string, object> Store
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path == file) return values;
                file = path;
                values = new Dictionary<string, object>();
                if (!File.Exists(path)) return values;
                foreach (var line in File.ReadAllLines(path).Where(l => l.Length > 0))
                {
                    var part = line.Split(' ');
                    var text = Uri.UnescapeDataString(part[2]);
                    values[Uri.UnescapeDataString(part[1])] = part[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                        : part[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : text;
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void SetInt(string key, int value) => Store[key] = value;
        public static void SetFloat(string key, float value) => Store[key] = value;
        public static void SetString(string key, string value) => Store[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out var v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Store.TryGetValue(key, out var v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void DeleteAll() => Store.Clear();

        public static void Flush()
        {
            var lines = Store.Select(p => (p.Value is int ? "i " : p.Value is float ? "f " : "s ") + Uri.EscapeDataString(p.Key) + " "
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, lines);
        }
    }
}
