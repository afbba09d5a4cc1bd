/*
 * Stores the player's options in PlayerPrefs and announces changes through static UnityEvents.
 * Each getter reads PlayerPrefs anew and falls back to a default when the key is absent. A setter
 * writes the new value and then invokes the matching event, so listeners that read the setting
 * back already see it. Enum settings write and notify only when the value actually changes, while
 * the sound, music and language setters do both on every assignment.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ru.Mirefen.AirhockeyVR
{
    public class Settings
    {
        public enum GameType
        {
            SinglePlayer = 0,
            MultiPlayer = 1
        }

        public enum MultiPlayerType
        {
            LAN = 0,
            WAN = 1
        }

        public enum EffectLevel
        {
            Low = 0,
            High = 1
        }

        /// <summary>
        /// Passes the newly set language string to listeners.
        /// </summary>
        public class LanguageChangeEvent : UnityEvent<string> { }

        /// <summary>
        /// Static, so one set of listeners serves the whole application.
        /// </summary>
        public static UnityEvent OnGameTypeChange = new UnityEvent();
        public static UnityEvent OnMultiPlayerTypeChange = new UnityEvent();
        public static UnityEvent OnCurrentLevelBotChange = new UnityEvent();
        public static LanguageChangeEvent OnLanguageChange = new LanguageChangeEvent();
        public static UnityEvent OnSoundMuteChange = new UnityEvent();
        public static UnityEvent OnMusicMuteChange = new UnityEvent();
        public static UnityEvent OnEffectLevelChange = new UnityEvent();

        const string GameTypeKey = "game_type_key";
        const string MultiPlayerTypeKey = "multiplayer_type_key";
        const string SoundOnKey = "sound_on_key";
        const string MusicOnKey = "music_on_key";
        const string LanguagesKey = "languages_key";
        const string CurrentLanguageKey = "current_language_key";
        const string LanguageList = "english; russian";
        const string BotLevelKey = "bot_level_key";
        const string EffectLevelKey = "effect_level_key"; //графические эфекты, 0 - low, 1 - hight

        public static EffectLevel CurrentEffectLevel
        {
            get
            { 
                // Stored as the enum's int value, Low when no key is saved. An int outside the
                // enum casts without error and is neither Low nor High.
                return (EffectLevel)PlayerPrefs.GetInt(EffectLevelKey, 
                                                       (int)EffectLevel.Low); 
            }
            set
            {
                // Comparing against the stored value first means that assigning the current level
                // neither writes nor invokes OnEffectLevelChange.
                if (CurrentEffectLevel != value)
                {
                    PlayerPrefs.SetInt(EffectLevelKey, (int)value);
                    OnEffectLevelChange.Invoke();
                }
            }
        }

        public static GameType CurrentGameType
        {
            // Defaults to SinglePlayer, so multiplayer code paths stay off until MultiPlayer is
            // stored.
            get
            { return (GameType)PlayerPrefs.GetInt(GameTypeKey, (int)GameType.SinglePlayer); }
            set
            {
                if (CurrentGameType != value)
                {
                    PlayerPrefs.SetInt(GameTypeKey, (int)value);
                    OnGameTypeChange.Invoke();
                }
            }
        }

        public static MultiPlayerType CurrentMultiPlayerType
        {
            // Defaults to LAN when nothing is saved.
            get
            { return (MultiPlayerType)PlayerPrefs.GetInt(MultiPlayerTypeKey, (int)MultiPlayerType.LAN); }
            set
            {
                if (CurrentMultiPlayerType != value)
                {
                    PlayerPrefs.SetInt(MultiPlayerTypeKey, (int)value);
                    OnMultiPlayerTypeChange.Invoke();
                }
            }
        }

        public static BotLevelController.Level CurrentBotLevel
        {
            // Defaults to BotLevelController.Level.Begginer when nothing is saved.
            get
            { return (BotLevelController.Level)PlayerPrefs.GetInt(BotLevelKey, (int)BotLevelController.Level.Begginer); }
            set
            {
                if (CurrentBotLevel != value)
                {
                    PlayerPrefs.SetInt(BotLevelKey, (int)value);
                    OnCurrentLevelBotChange.Invoke();
                }
            }
        }

        public static bool SoundOn
        {
            // Stored as 1 or 0 through Convert.ToInt16. No saved key means on, and any nonzero
            // stored int reads as true.
            get { return System.Convert.ToBoolean(PlayerPrefs.GetInt(SoundOnKey, System.Convert.ToInt16(true))); }
            set
            { 
                // No change check here: every assignment writes and raises OnSoundMuteChange, even
                // with the same value.
                PlayerPrefs.SetInt(SoundOnKey, System.Convert.ToInt16(value));
                OnSoundMuteChange.Invoke();
            }
        }

        public static bool MusicOn
        {
            get { return System.Convert.ToBoolean(PlayerPrefs.GetInt(MusicOnKey, System.Convert.ToInt16(true))); }
            set
            {
                // Like SoundOn, every assignment writes and notifies.
                PlayerPrefs.SetInt(MusicOnKey, System.Convert.ToInt16(value));
                OnMusicMuteChange.Invoke();
            }
        }

        public static string CurrentLanguage
        {
            // Defaults to "english"; the setter stores any string without checking it.
            get { return PlayerPrefs.GetString(CurrentLanguageKey, "english"); }
            set
            {
                PlayerPrefs.SetString(CurrentLanguageKey, value);
                OnLanguageChange.Invoke(value);
            }
        }

        public static bool IsMultiPlayer
        {
            get 
            {
                return CurrentGameType == GameType.MultiPlayer;
            }
        }
    }
}
