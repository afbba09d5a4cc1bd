/*
 * Records an app opening, with openTime as whole UTC seconds since the Unix epoch from TimeTool.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Utility;

namespace Ru.Mirefen.AirhockeyVR.Analitics.Events
{
    public class OpenAppEvent : BaseEvent
    {
        public OpenAppEvent()
        {
            EventName = "openAppEvent";

            EventData.Add("openTime", TimeTool.UTCNow());
        }
    }
}
