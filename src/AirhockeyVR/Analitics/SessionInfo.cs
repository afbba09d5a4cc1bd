/*
 * Describes one app session for the statistics senders; the payload and the text form are built
 * from the properties on each call.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;
using System.Collections.Generic;

namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class SessionInfo : IEvent
    {
        public long StartTime { get; set; }
        public long EndTime { get; set; }
        public string DeviceInfo { get; set; }
        public string SessionGUID { get; set; }
        public string Platform { get; set; }

        /// <summary>
        /// Difference of the two stamps; 300 and 420 give 120, sent as "120 s".
        /// </summary>
        public float Duration
        {
            get
            {
                return EndTime - StartTime;
            }
        }

        /// <summary>
        /// Rebuilt on every read, and assignments are discarded. Start and end times are left out
        /// here and appear only in ToString.
        /// </summary>
        public Dictionary<string, object> EventData
        {
            get
            {
                var data = new Dictionary<string, object>();
                data.Add("guid", SessionGUID);
                data.Add("platform", Platform);
                data.Add("deviceInfo", DeviceInfo);
                data.Add("duration", Duration + " s");
                return data;
            }
            set { }
        }

        public string EventName
        {
            get
            {
                return "session";
            }
            set { }
        }

        /// <summary>
        /// Unlike EventData, includes the raw stamps but not the duration.
        /// </summary>
        public override string ToString()
        {
            return string.Format("session guid {0} ; start time : {1} ; end time : {2} ; device info : {3} ; platform {4}",
                SessionGUID, StartTime, EndTime, DeviceInfo, Platform);
        }
    }
}
