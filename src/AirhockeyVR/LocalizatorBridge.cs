/*
 * Keeps the assigned Localizator's language equal to Settings.CurrentLanguage: Start copies the
 * current value once, and the OnLanguageChange listener copies every later change.
 */
using AdvancedUI.Localization;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    /// <summary>
    /// Connects Localizator form advanced UI pug-in with game's language settings
    /// </summary>
    public class LocalizatorBridge : MonoBehaviour
    {
        public Localizator Localizator;

        // Use this for initialization
        void Start()
        {
            Settings.OnLanguageChange.AddListener(OnLanguageChange);
            Localizator.Language = Settings.CurrentLanguage;
        }

        private void OnDestroy()
        {
            Settings.OnLanguageChange.RemoveListener(OnLanguageChange);
        }

        private void OnLanguageChange(string language)
        {
            Localizator.Language = language;
        }
    }
}
