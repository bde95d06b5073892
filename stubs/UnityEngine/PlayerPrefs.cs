// Stand-in for the Unity engine: PlayerPrefs, kept in a text file outside persistentDataPath (env BRICKS_PREFS_FILE, else ~/.bricks/prefs.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath
        {
            get
            {
                string f = Environment.GetEnvironmentVariable("BRICKS_PREFS_FILE");
                return string.IsNullOrEmpty(f) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bricks", "prefs.txt") : f;
            }
        }

        // One line per key: type letter, key and value separated by tabs (escaped).
        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        data[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                                  : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        static void Set(string key, object value) { Data[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        /// <summary>
        /// Every SetInt rewrites the whole file through Set, whereas Unity keeps the change in
        /// memory until Save is called or the player quits normally.
        /// </summary>
        public static void SetInt(string key, int value) => Set(key, value);

        /// <summary>Also done after every change, so a killed player keeps what was set.</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Data.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>Engine.Reset: the next access reads the file again.</summary>
        internal static void Forget() => data = null;
    }
}
