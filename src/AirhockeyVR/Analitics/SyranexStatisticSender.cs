/*
 * Implements IStatisticSender as the second entry in StatisticSender's list, receiving each object
 * passed to the matching static StatisticSender method.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class SyranexStatisticSender : IStatisticSender
    {
        public void SendSessionInfo(SessionInfo info)
        {
        }

        public void SendGameResult(GameResult result)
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
