/*
 * Implements IStatisticSender as the first entry in StatisticSender's list, so it receives each
 * event and result before the Syranex sender.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class UnityStatisticSender : IStatisticSender
    {
        public void SendSessionInfo(SessionInfo info)
        {
        }

        public void SendGameResult(GameResult gameResult)
        {
        }

        public void SendOpenAppEvent(OpenAppEvent openAppEvent)
        {
        }

        public void SendSettingsChangeEvent(SettingsChangeEvent settingsChangeEvent)
        {
        }
    }
}
