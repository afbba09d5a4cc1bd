/*
 * Holds a localization table of key to language to text, and derives the lists of keys and
 * languages from it whenever the table is assigned. Get checks the key first and then the
 * language; if either is absent it logs an error and gives an empty string. The lists and the
 * table are created empty on first read when unset.
 */
using System.Collections.Generic;

using UnityEngine;
namespace AdvancedUI.Localization
{
    public class LocalizationInfo
    {
        List<string> languages;
        List<string> keys;
        Dictionary<string, Dictionary<string, string>> values; 

        public List<string> Keys
        {
            get { return keys ?? (keys = new List<string>()); }
            set { keys = value; }
        }

        public List<string> Languages
        {
            get { return languages ?? (languages = new List<string>()); }
            set { languages = value; }
        }

        public Dictionary<string, Dictionary<string, string>> Values
        {
            get { return values ?? (values = new Dictionary<string, Dictionary<string, string>>()); }
            set
            {
                values = value;
                // Example: {"hello": {en, de}, "bye": {en}} gives Keys [hello, bye] and Languages
                // [en, de], in first-seen order.
                InitKeysAndLanguagesFromValues();
            }
        }

        public bool Get(string key, string language, out string result)
        {
            // Key presence is checked against Keys, and the text is then read from the backing
            // table.
            if (Keys.Contains(key))
            {
                if (values[key].ContainsKey(language))
                {
                    result = values[key][language];
                    return true;
                }
                Debug.LogError(string.Format("Language {0} doesn't exist!", language));
                result = string.Empty;
                return false;
            }
            Debug.LogError(string.Format("Key {0} doesn't exist!", key));
            result = string.Empty;
            return false;
        }

        void InitKeysAndLanguagesFromValues()
        {
            keys = new List<string>();
            foreach (var key in values.Keys)
            {
                if(!keys.Contains(key))
                    keys.Add(key);
            }
            languages = new List<string>();
            // Languages is the union of the inner language keys across all entries, without
            // duplicates.
            foreach (var key in keys)
            {
                foreach (var lang in values[key].Keys)
                {
                    if (!languages.Contains(lang))
                        languages.Add(lang);
                }
            }
        }
    }
}
