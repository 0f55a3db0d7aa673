// Stands in for Unity's PlayerPrefs: a key/value store saved to a text file (EngineHost.PrefsFile); it is not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> data;

        // Read from the file on first access after start, Reset or a new PrefsFile.
        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (!File.Exists(EngineHost.PrefsFile)) return data;
                foreach (string line in File.ReadAllLines(EngineHost.PrefsFile))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string v = Unescape(p[2]);
                    data[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                }
                return data;
            }
        }
        internal static void Drop() { data = null; }

        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static int GetInt(string key, int defaultValue) { object v; return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return Data.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue) { object v; return Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void DeleteKey(string key) { Data.Remove(key); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Data)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(EngineHost.PrefsFile));
            Directory.CreateDirectory(dir);
            File.WriteAllText(EngineHost.PrefsFile, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
