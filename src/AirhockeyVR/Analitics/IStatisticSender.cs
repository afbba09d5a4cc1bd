/*
 * Contract for an analytics sink that accepts session info, game results, app-open events and
 * settings-change events.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public interface IStatisticSender
    {
        void SendSessionInfo(SessionInfo info);
        void SendGameResult(GameResult result);
        void SendOpenAppEvent(OpenAppEvent openAppEvent);
        void SendSettingsChangeEvent(SettingsChangeEvent settingsChangeEvent);
    }
}
