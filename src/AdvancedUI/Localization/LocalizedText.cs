/*
 * Keeps a UI Text showing the localized string for Key. Init, run from Start, finds every
 * Localizator in the scene, subscribes to their language change events and fills the text using
 * the first localizator's current language. Later language changes refill the text. Subscriptions
 * are removed before resubscribing and again on destroy.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

namespace AdvancedUI.Localization
{
    public class LocalizedText : MonoBehaviour
    {
        public string Key;
      
        Localizator[] localizators;
        Text targetText;

        public void Revalidate(string language)
        {
            UpdateText(language);
        }

        public void Init(string key = null)
        {
            if(key != null)
                Key = key;
            targetText = GetComponent<Text>();
            if (!targetText)
            {
                Debug.LogError("There is no Text component on the gameObject!");
                return;
            }
            
            // Dropping the listeners on previously found localizators stops repeated Init calls
            // from subscribing twice.
            RemoveLanguageListeners();

            localizators = FindObjectsOfType<Localizator>();
            if (localizators != null && localizators.Length > 0)
            {
                localizators.ToList().ForEach(x=>x.OnLanguageChange.AddListener(OnLanguageChange));
                // The first localizator found decides the initial language.
                UpdateText(localizators[0].Language);
            }
            else 
                Debug.LogError("There is no Localizator in the scene!");
        }

        void Start()
        {
            Init(null);
        }

        void Update()
        {
        }

        void OnLanguageChange(string language)
        {
            if (targetText)
            {
                UpdateText(language);
            }
            else
                Debug.LogError("There is no Text component on the gameObject!");
        }

        void Awake()
        {
        }

        void OnDestroy()
        {
            RemoveLanguageListeners();
        }

        void RemoveLanguageListeners()
        {
            if (localizators != null && localizators.Length > 0)
            {
                localizators.ToList().ForEach(x=>x.OnLanguageChange.RemoveListener(OnLanguageChange));
            }
        }

        void UpdateText(string language)
        {
            if (localizators == null)
                localizators = FindObjectsOfType<Localizator>();
            if (localizators == null) 
                return;

            if (targetText == null)
                targetText = GetComponent<Text>();
            if (targetText == null) 
                return;

            // Localizators are tried in order. The first that has the key in that language sets
            // the text and stops the loop; each failure clears the text, so it ends empty if none
            // match. An empty array leaves the text unchanged.
            foreach (var l in localizators)
            {
                string result;
                if (l.Get(Key, language, out result))
                {
                    targetText.text = result;
                    return;
                }
                targetText.text = string.Empty;
            }
            return;
        }
    }
}
