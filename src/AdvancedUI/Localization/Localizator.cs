/*
 * Loads a localization XML asset in Awake, keeps the current language and raises OnLanguageChange
 * whenever that language actually changes. Get and SaveGet read texts through the parsed
 * LocalizationInfo. Info parses on demand if it is read before Awake has run. Setting Language
 * accepts only languages found in the parsed table.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

namespace AdvancedUI.Localization
{
    public class Localizator : MonoBehaviour
    {
        [Serializable]
        public class LanguageChangeEvent : UnityEvent<string>
        {
        }


        public TextAsset XmlTextAsset;
        public string DefaultLanguage;

        public LanguageChangeEvent OnLanguageChange;

        /// <summary>
        /// True when the last parse collected at least one word; false also when no asset is
        /// assigned.
        /// </summary>
        public bool IsOK { get; set; }

        LocalizationInfo localizationInfo;
        public LocalizationInfo Info
        {
            get{return GetLocalizationInfo();}
            set{localizationInfo = value;}
        }

        string language;
        public string Language
        {
            get { return language; }
            set { CheckAndSetLanguage(value); }
        }

        /// <summary>
        /// Unlike Info, these read the parsed table directly and never trigger parsing.
        /// </summary>
        public List<string> Languages { get { return localizationInfo.Languages; } }

        public List<string> Keys { get { return localizationInfo.Keys; } }

        public bool Get(string key, string lang, out string result)
        {
            var info = Info;
            result = string.Empty;
            return info != null && info.Get(key, lang, out result);
        }

        /// <summary>
        /// Returns the text, or an empty string when the key or language is missing.
        /// </summary>
        public string SaveGet(string key, string lang)
        {
            string temp;
            Get(key, lang, out temp);
            return temp;
        }

        public void Init()
        {
            ParseInfo();
        }

        void Awake()
        {
            Init();
        }

        void Start()
        {
        }

        void Update()
        {
        }

        void ParseInfo()
        {
            if (XmlTextAsset == null)
            {
                IsOK = false;
                return;
            }

            LocalizationInfo localizationInfo;
            IsOK = LocalizationParser.Parse(XmlTextAsset.text, out localizationInfo);
            // After a failed parse this is an empty LocalizationInfo, not null, so later Info
            // reads do not parse again.
            this.localizationInfo = localizationInfo;

            // Selecting the default language fires OnLanguageChange for listeners already
            // registered, such as those set in the Inspector. If the default is not in the table,
            // an error is logged and Language stays unset.
            CheckAndSetLanguage(DefaultLanguage);
        }

        LocalizationInfo GetLocalizationInfo()
        {
            if(localizationInfo != null)
                return localizationInfo;
            if (XmlTextAsset == null)
            {
                Debug.LogError("XmlTextAsset should be asign!");
            }
            else
            {
                ParseInfo();
            }
            return localizationInfo;
        }

        void CheckAndSetLanguage(string value)
        {
            // Setting the current language again does nothing and raises no event.
            if (language != value)
            {
                if (Languages.Contains(value))
                {
                    language = value;
                    OnLanguageChange.Invoke(language);
                }
                else 
                    Debug.LogError("Wrong language!");
            }
        }
    }
}
