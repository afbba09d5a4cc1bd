/*
 * Forwards every statistics item to each registered IStatisticSender in turn. The single hidden
 * instance is created on first use, and its constructor fixes the list of senders. Callers
 * therefore use only the static methods, and each item reaches the Unity sender first and the
 * Syranex sender second.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;
using System.Collections.Generic;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class StatisticSender
    {
        static StatisticSender instance;

        private List<IStatisticSender> senders = new List<IStatisticSender>();

        private StatisticSender()
        {            
            senders.Add(new UnityStatisticSender());
            senders.Add(new SyranexStatisticSender());

        }

        private static StatisticSender Instance
        {
            get
            {
                // Creates the instance lazily on first access and reuses it afterwards.
                return instance ?? (instance = new StatisticSender());
            }
        }

        public static void SendGameResult(GameResult gameResult)
        {
            Instance.senders.ForEach(x => x.SendGameResult(gameResult));
        }

        public static void SendSessionInfo(SessionInfo info)
        {                       
            Instance.senders.ForEach(x => x.SendSessionInfo(info));
        }

        public static void SendOpenAppEvent(OpenAppEvent openAppEvent)
        {
            Instance.senders.ForEach(x => x.SendOpenAppEvent(openAppEvent));
        }

        public static void SendSettingsChangeEvent(SettingsChangeEvent settingsChangeEvent)
        {
            Instance.senders.ForEach(x => x.SendSettingsChangeEvent(settingsChangeEvent));
        }
    }
}
