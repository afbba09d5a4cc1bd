// Stand-in for the engine's analytics service (UnityEngine.Analytics): nothing is sent anywhere;
// each custom event is printed through Debug.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var items = eventData.Select(pair => pair.Key + ": " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            Debug.Log("analytics: " + customEventName + " {" + string.Join(", ", items) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
