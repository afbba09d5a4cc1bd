/*
 * Shows the current game type and how many free games it has left, localized, and keeps the whole
 * object active only while the app is not purchased. It refreshes whenever the purchase flag,
 * either free-game count, the game type or the language changes.
 */
using AdvancedUI.Localization;
using Ru.Mirefen.AirhockeyVR;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.IAP.UI
{
    public class GameAvailabilityInformation : MonoBehaviour
    {
        public string TypeGameKey = "type_of_game";
        public string AvailableFreeGameKey = "available_free_games";
        public string SinglePlayerKey = "singleplayer";
        public string MultiPlayerKey = "multiplayer";

        public Text FirstLine;
        public Text SecondLine;

        Localizator localizator;

        private void Awake()
        {
            // Init must come first, because it finds the Localizator that ApplyMessage reads.
            Init();
            Setup();
        }

        private void Setup()
        {
            ApplyChanges();
        }

        private void Init()
        {
            localizator = FindObjectOfType<Localizator>();

            PurchasesStorage.OnAppPurchasedChange.AddListener(ApplyChanges);
            FreeGameInfo.OnMultiplayerCountChange.AddListener(ApplyChanges);
            FreeGameInfo.OnSinglePlayerCountChange.AddListener(ApplyChanges);

            Settings.OnLanguageChange.AddListener(OnLanguageChange);
            Settings.OnGameTypeChange.AddListener(ApplyChanges);
        }

        private void OnDestroy()
        {
            PurchasesStorage.OnAppPurchasedChange.RemoveListener(ApplyChanges);
            FreeGameInfo.OnMultiplayerCountChange.RemoveListener(ApplyChanges);
            FreeGameInfo.OnSinglePlayerCountChange.RemoveListener(ApplyChanges);

            Settings.OnLanguageChange.RemoveListener(OnLanguageChange);
            Settings.OnGameTypeChange.RemoveListener(ApplyChanges);
        }

        /// <summary>
        /// A language change only rewrites the text and leaves the active state as it was.
        /// </summary>
        private void OnLanguageChange(string language)
        {
            ApplyMessage();
        }

        private void ApplyChanges()
        {
            ApplyAppPurchaseChanges();
            ApplyMessage();
        }

        private void ApplyAppPurchaseChanges()
        {
            gameObject.SetActive(!PurchasesStorage.IsAppPurchased);
        }


        private void ApplyMessage()
        {
            string language = Settings.CurrentLanguage;

            string first = localizator.SaveGet(TypeGameKey, language) + " : " +
                localizator.SaveGet(Settings.CurrentGameType.ToString().ToLower(), language);
            FirstLine.text = first;

            int availableGamesCount = FreeGameInfo.CountAvailableGamesForCurrentGameType();

            // The count is wrapped in a rich-text tag, so 3 free games shows the localized label,
            // a colon and a red 3.
            string second = localizator.SaveGet(AvailableFreeGameKey, language) + " : <color=red>" +
                 availableGamesCount + "</color>";
            SecondLine.text = second;
        }


    }
}
