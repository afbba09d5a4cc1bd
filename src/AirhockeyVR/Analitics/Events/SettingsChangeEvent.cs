/*
 * Builds analytics events for setting changes. The event name says which setting changed, and
 * newValue holds its current value as a string. Only the static factories can create one.
 */
namespace Ru.Mirefen.AirhockeyVR.Analitics.Events
{
    public class SettingsChangeEvent : BaseEvent
    {
        private SettingsChangeEvent(string settingsName, string settingsValue)
        {
            EventName = settingsName;
            EventData.Add("newValue", settingsValue);
        }

        public static SettingsChangeEvent ChangeLanguageEvent()
        {
            // Reads Settings at creation time, so when called from a Settings event it sees the
            // value the setter has just stored.
            return new SettingsChangeEvent("onChangeLanguge", Settings.CurrentLanguage);
        }

        public static SettingsChangeEvent ChangeGameTypeEvent()
        {
            // Enum and bool values use ToString, giving text such as "MultiPlayer" or "True".
            return new SettingsChangeEvent("onChangeGameType", Settings.CurrentGameType.ToString());
        }

        public static SettingsChangeEvent ChangeEffectLevelEvent()
        {
            return new SettingsChangeEvent("onEffectLevelChange", Settings.CurrentEffectLevel.ToString());
        }

        public static SettingsChangeEvent ChangeDifficultyEvent()
        {
            return new SettingsChangeEvent("onDifficultyLevelChange", Settings.CurrentBotLevel.ToString());
        }

        public static SettingsChangeEvent ChangeSoundOnEvent()
        {
            return new SettingsChangeEvent("onSoundOnChange", Settings.SoundOn.ToString());
        }

        public static SettingsChangeEvent ChangeMusicOnEvent()
        {
            return new SettingsChangeEvent("onMusicOnChange", Settings.MusicOn.ToString());
        }
    }
}
