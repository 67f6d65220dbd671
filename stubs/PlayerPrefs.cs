// Stand-in for the Unity engine's saved settings (UnityEngine.PlayerPrefs), kept in a plain text file:
// PLAYERPREFS_PATH (default ./PlayerPrefs.txt), one `key=type:value` line each, written on every Set.
// Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }


        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }


        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        /// <summary>
        /// Only drops the in-memory copy, so the next read reloads whatever the file holds. Unity
        /// has no public call like this one.
        /// </summary>
        internal static void Reset()
        {
            values = null;
        }

        private static string FilePath
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) values = Load();
                return values;
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quitting. This stub rewrites the
        /// whole file on each Set instead.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return loaded;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                string key = Unescape(line.Substring(0, eq));
                string rest = line.Substring(eq + 1);
                int colon = rest.IndexOf(':');
                if (colon < 0) continue;
                string type = rest.Substring(0, colon), text = rest.Substring(colon + 1);
                int i;
                float f;
                if (type == "int" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) loaded[key] = i;
                else if (type == "float" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) loaded[key] = f;
                else if (type == "string") loaded[key] = Unescape(text);
            }
            return loaded;
        }

        private static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                text.Append(Escape(pair.Key, true)).Append('=');
                if (pair.Value is int) text.Append("int:").Append(((int)pair.Value).ToString(CultureInfo.InvariantCulture));
                else if (pair.Value is float) text.Append("float:").Append(((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                else text.Append("string:").Append(Escape((string)pair.Value, false));
                text.Append('\n');
            }
            string directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
            File.WriteAllText(FilePath, text.ToString());
        }

        // Backslash, line breaks (and '=' in keys) are written as escapes so each entry stays on one line.
        private static string Escape(string text, bool isKey)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\') result.Append("\\\\");
                else if (c == '\n') result.Append("\\n");
                else if (c == '\r') result.Append("\\r");
                else if (c == '=' && isKey) result.Append("\\e");
                else result.Append(c);
            }
            return result.ToString();
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next == 'e' ? '=' : next);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }
    }
}
