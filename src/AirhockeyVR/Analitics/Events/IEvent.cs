/*
 * Contract for an analytics event: a name plus a dictionary of event data.
 */
using System.Collections.Generic;

namespace Ru.Mirefen.AirhockeyVR.Analitics.Events
{
    public interface IEvent
    {
        Dictionary<string, object> EventData { get; set; }
        string EventName { get; set; }
    }
}
