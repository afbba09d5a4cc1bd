/*
 * Implements IStatisticSender as the first entry in StatisticSender's list, so it receives each
 * event and result before the Syranex sender, and reports each as an analytics custom event.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;
using UnityEngine.Analytics;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class UnityStatisticSender : IStatisticSender
    {
        public void SendSessionInfo(SessionInfo info)
        {
            Analytics.CustomEvent(info.EventName, info.EventData);
        }

        public void SendGameResult(GameResult gameResult)
        {
            Analytics.CustomEvent(gameResult.EventName, gameResult.EventData);
        }

        public void SendOpenAppEvent(OpenAppEvent openAppEvent)
        {
            Analytics.CustomEvent(openAppEvent.EventName, openAppEvent.EventData);
        }

        public void SendSettingsChangeEvent(SettingsChangeEvent settingsChangeEvent)
        {
            Analytics.CustomEvent(settingsChangeEvent.EventName, settingsChangeEvent.EventData);
        }
    }
}
