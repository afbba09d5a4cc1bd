/*
 * A global on-screen message panel. The most recently awakened instance is published through
 * Instance and starts hidden. Callers either write raw text through Message or set a localization
 * key through LocalizedKey, then toggle Visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedUI.Localization;

namespace Ru.Mirefen.AirhockeyVR
{
    public class MessagesController : MonoBehaviour
    {
        public static MessagesController Instance { get; private set; }

        public Text Text;

        public LocalizedText LocalizedText;

        public string Message
        {
            get
            {
                return Text.text;
            }
            set
            {
                Text.text = value;
            }
        }
        
        public string LocalizedKey
        {
            get
            {
                return LocalizedText.Key;
            }
            set
            {
                // Revalidating right after the key change renders the key in the current language.
                LocalizedText.Key = value;
                LocalizedText.Revalidate(Settings.CurrentLanguage);
            }
        }

        public bool Visibility
        {
            get
            {
                return this.gameObject.activeSelf;
            }
            set
            {
                this.gameObject.SetActive(value);
            }
        }

        void Awake()
        {
            Instance = this;
            Visibility = false;
        }
    }
}
