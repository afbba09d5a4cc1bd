/*
 * Holds the summary of one match for the statistics senders; its payload is rebuilt from the
 * properties on every read.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;
using Ru.Mirefen.AirhockeyVR.Analitics.Utility;
using System.Collections.Generic;
using System.Text;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class GameResult : IEvent
    {
        public string SessionGuid { get; set; }
        public string GameType { get; set; }
        public string Difficulty { get; set; }
        public int PlayerCount { get; set; }
        public int RivalCount { get; set; }

        public long StartTime { get; set; }
        public long EndTime { get; set; }

        public float AverageFPS { get; set; }
        public float MinFPS { get; set; }
        public float MaxFPS { get; set; }

        /// <summary>
        /// Seconds between the two TimeTool stamps; a match from 1000 to 1090 yields 90, reported
        /// as "90 s".
        /// </summary>
        public float Duration
        {
            get
            {
                return EndTime - StartTime;
            }
        }

        /// <summary>
        /// A new dictionary is built on each get, so changes made to it do not persist, and the
        /// setter discards anything assigned. StartTime and EndTime appear only through duration.
        /// </summary>
        public Dictionary<string, object> EventData
        {
            get
            {
                var data = new Dictionary<string, object>();
                data.Add("sessionGuid", SessionGuid);
                data.Add("gameType", GameType);
                data.Add("difficulty", Difficulty);
                // Counts and FPS figures are sent as strings, the FPS ones with a unit suffix such
                // as "72 FPS".
                data.Add("playerCount", PlayerCount.ToString());
                data.Add("rivalCount", RivalCount.ToString());

                data.Add("averageFPS", AverageFPS + " FPS");
                data.Add("minFPS", MinFPS + " FPS");
                data.Add("maxFPS", MaxFPS + " FPS");
                data.Add("duration", Duration + " s");
                return data;
            }
            set { }
        }

        public string EventName
        {
            get
            {
                return "gameResult";
            }
            set { }
        }

        /// <summary>
        /// Lists the same entries as EventData, each as "key : value ;".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var item in EventData)
            {
                sb.Append(item.Key + " : " + item.Value + " ;");
            }
            return sb.ToString();
        }
    }
}
