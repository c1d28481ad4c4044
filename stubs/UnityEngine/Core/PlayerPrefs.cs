// Stand-in for UnityEngine.PlayerPrefs: key/value preferences kept in <EngineHost.DataFolder>/PlayerPrefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static readonly object gate = new object();

        static string FilePath => Path.Combine(EngineHost.DataFolder, "PlayerPrefs.txt");

        // One entry a line: kind (i/f/s), tab, escaped key, tab, escaped value.
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), val = Unescape(p[2]);
                    if (p[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
                    else if (p[0] == "f" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
                    else if (p[0] == "s") prefs[key] = val;
                }
                return prefs;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Every change rewrites the whole file at once here; Unity keeps changes in memory until
        /// Save or application quit.
        /// </summary>
        static void Set(string key, object value)
        {
            lock (gate)
            {
                Prefs[key] = value;
                Write();
            }
        }
        static T Get<T>(string key, T defaultValue)
        {
            lock (gate) return Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }
        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in prefs)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(EngineHost.DataFolder);
                File.WriteAllText(FilePath, sb.ToString());
            }
            catch (IOException e)
            {
                Debug.LogWarning("PlayerPrefs: " + e.Message);
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key)
        {
            lock (gate) return Prefs.ContainsKey(key);
        }
        public static void DeleteKey(string key)
        {
            lock (gate)
                if (Prefs.Remove(key)) Write();
        }
        public static void DeleteAll()
        {
            lock (gate)
            {
                Prefs.Clear();
                Write();
            }
        }
        public static void Save()
        {
            lock (gate)
            {
                if (prefs != null) Write();
            }
        }
        internal static void Reset()
        {
            lock (gate) prefs = null;
        }
    }
}
