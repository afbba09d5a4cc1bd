/*
 * Counts how many free single-player and multiplayer games have been played and keeps each count
 * in PlayerPrefs, so it lasts between sessions. It answers whether the current game type still has
 * free games left out of five. Setting a count fires that type's change event, which the UI
 * listens to. PurchasesStorage likewise stores the purchase flag and fires its own change event.
 */
using System;
using Ru.Mirefen.AirhockeyVR;
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR.IAP
{
    public class FreeGameInfo
    {
        public const int MaxSinglePlayerGames = 5;
        public const int MaxMultiPlayerGames = 5;

        const string SinglePlayerGamesKey = "singleplayer_games_count";
        const string MultiplayerGamesKey = "multiplayer_games_count";

        public static int SinglePlayerCount
        {
            get
            {
                // Read from PlayerPrefs on every access, defaulting to 0 when the key has never
                // been written.
                return PlayerPrefs.GetInt(SinglePlayerGamesKey, 0);
            }
            set
            {
                PlayerPrefs.SetInt(SinglePlayerGamesKey, value);
                OnSinglePlayerCountChange.Invoke();
            }
        }
        public static int MultiPlayerCount
        {
            get
            {
                return PlayerPrefs.GetInt(MultiplayerGamesKey, 0);
            }
            set
            {
                PlayerPrefs.SetInt(MultiplayerGamesKey, value);
                OnMultiplayerCountChange.Invoke();
            }
        }


        public static bool IsSinglePlayerGamesAvailable
        {
            get
            {
                // Available while the count is below the limit: 4 games played gives true, 5 gives
                // false.
                return SinglePlayerCount < MaxSinglePlayerGames;
            }
        }

        public static bool IsMultiPlayerGamesAvailable
        {
            get
            {
                return MultiPlayerCount < MaxMultiPlayerGames;
            }
        }

        public static int AvailableSinglePlayerGamesCount
        {
            get
            {
                // Nothing caps the counters, so this can go negative: 7 games played gives 5 - 7 =
                // -2.
                return MaxSinglePlayerGames - SinglePlayerCount;
            }
        }

        public static int AvailableMultiPlayerGamesCount
        {
            get
            {
                return MaxMultiPlayerGames - MultiPlayerCount;
            }
        }

        public static UnityEvent OnSinglePlayerCountChange = new UnityEvent();
        public static UnityEvent OnMultiplayerCountChange = new UnityEvent();

        public static void IncrementSinglePlayerGamesCount()
        {
            // The ++ goes through the setter, so each increment writes PlayerPrefs and fires the
            // change event.
            SinglePlayerCount++;
        }
        public static void IncrementMultiplayerGamesCount()
        {
            MultiPlayerCount++;
        }

        public static bool AvailableForCurrentGameType()
        {
            return IsCurrentGameTypeSinglePlayer() ? IsSinglePlayerGamesAvailable : IsMultiPlayerGamesAvailable;
        }

        public static int CountAvailableGamesForCurrentGameType()
        {
            return IsCurrentGameTypeSinglePlayer() ? AvailableSinglePlayerGamesCount : AvailableMultiPlayerGamesCount;
        }

        private static bool IsCurrentGameTypeSinglePlayer()
        {
            // Any game type other than SinglePlayer is treated as multiplayer by the two methods
            // above.
            return Settings.CurrentGameType == Settings.GameType.SinglePlayer;
        }
    }

    public class PurchasesStorage
    {
        private const string AppBuyedKey = "is_app_buyed_key";

        static public bool IsAppPurchased
        {
            get
            {
                return Convert.ToBoolean(PlayerPrefs.GetInt(AppBuyedKey, Convert.ToInt16(false)));
            }
            set
            {
                // Stored as 1 for true and 0 for false before listeners are notified.
                PlayerPrefs.SetInt(AppBuyedKey, Convert.ToInt16(value));
                OnAppPurchasedChange.Invoke();
            }
        }

        public static UnityEvent OnAppPurchasedChange = new UnityEvent();
    }
}
