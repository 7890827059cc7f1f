// Stand-in for Unity Analytics (nothing is sent): custom events are recorded in a list and printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>
        /// Always answers Ok, whereas Unity's CustomEvent can also return results such as
        /// NotInitialized or TooManyItems.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            System.Console.WriteLine("Analytics " + customEventName + string.Concat(data.Select(p => " " + p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
