// Stand-in for UnityEngine.Analytics (engine not available here): events are kept in memory, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0
    }

    public static class Analytics
    {
        /// <summary>Every event "sent", in order, with a copy of its data (null when none).</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> SentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

        static Analytics()
        {
            EngineLoop.Resetting += SentEvents.Clear;
        }

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            IDictionary<string, object> data = eventData == null ? null : new Dictionary<string, object>(eventData);
            SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
            return AnalyticsResult.Ok;
        }
    }
}
