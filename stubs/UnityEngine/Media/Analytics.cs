// Stand-in for the engine's analytics service (UnityEngine.Analytics): nothing is sent anywhere;
// each custom event is printed through Debug.Log and kept in Sent, which a new scene clears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Every event sent, in order: its name and a copy of its data.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

        static Analytics()
        {
            Engine.ResetRequested += () => Sent.Clear();
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = new Dictionary<string, object>(eventData);
            Sent.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            var items = data.Select(pair => pair.Key + ": " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            Debug.Log("analytics: " + customEventName + " {" + string.Join(", ", items) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
