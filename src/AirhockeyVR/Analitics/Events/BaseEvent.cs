/*
 * Base for analytics events, which carry a name plus a key-value payload. Subclasses add entries
 * and replace the default name in their own constructors, which run after this one.
 */
using System.Collections.Generic;

namespace Ru.Mirefen.AirhockeyVR.Analitics.Events
{
    public abstract class BaseEvent : IEvent
    {
        protected BaseEvent()
        {
            EventData = new Dictionary<string, object>();
            EventName = "baseEvent";
        }

        public Dictionary<string, object> EventData
        {
            get;
            set;
        }

        public string EventName
        {
            get;
            set;
        }
    }
}
