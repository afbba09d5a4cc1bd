// Stand-in for the engine's PlayerPrefs: int, float and string values kept in a file, one
// "key<TAB>type<TAB>value" line each, whose path the host sets (PlayerPrefs.FilePath).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string filePath;
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>The file the values live in; setting it reads what is there. Null keeps them in memory only.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = new Dictionary<string, string>();
                if (value != null && File.Exists(value))
                {
                    foreach (var line in File.ReadAllLines(value).Select(l => l.Split(new[] { '\t' }, 2)).Where(p => p.Length == 2))
                    {
                        values[line[0]] = line[1];
                    }
                }
            }
        }

        private static void Set(string key, string value)
        {
            values[key] = value;
            if (filePath != null)
            {
                File.WriteAllLines(filePath, values.Select(p => p.Key + "\t" + p.Value));
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return values.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value.Replace("\n", " "));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
