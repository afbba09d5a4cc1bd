/*
 * Turns Settings change notifications into analytics. Start subscribes to six Settings events, and
 * each handler builds the matching SettingsChangeEvent and hands it to StatisticSender.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class ChangeSettingsWatcher : MonoBehaviour
    {
        void Start()
        {
            Settings.OnCurrentLevelBotChange.AddListener(OnDifficultyChange);
            Settings.OnEffectLevelChange.AddListener(OnEffectLevelChange);
            Settings.OnGameTypeChange.AddListener(OnGameTypeChange);
            Settings.OnLanguageChange.AddListener(OnLanguageChange);
            Settings.OnMusicMuteChange.AddListener(OnMusicMute);
            Settings.OnSoundMuteChange.AddListener(OnSoundMute);
        }

        /// <summary>
        /// The sound and music setters notify on every assignment, so these handlers can report the
        /// same value more than once.
        /// </summary>
        void OnSoundMute()
        {
            Send(SettingsChangeEvent.ChangeSoundOnEvent());
        }

        void OnMusicMute()
        {
            Send(SettingsChangeEvent.ChangeMusicOnEvent());
        }

        /// <summary>
        /// The passed language is ignored; the factory reads Settings.CurrentLanguage, which
        /// already holds the same value.
        /// </summary>
        void OnLanguageChange(string languge)
        {
            Send(SettingsChangeEvent.ChangeLanguageEvent());
        }

        void OnGameTypeChange()
        {
            Send(SettingsChangeEvent.ChangeGameTypeEvent());
        }

        void OnEffectLevelChange()
        {
            Send(SettingsChangeEvent.ChangeEffectLevelEvent());
        }

        void OnDifficultyChange()
        {
            Send(SettingsChangeEvent.ChangeDifficultyEvent());
        }

        void Send(SettingsChangeEvent settingsEvent)
        {
            StatisticSender.SendSettingsChangeEvent(settingsEvent);
        }
    }
}
