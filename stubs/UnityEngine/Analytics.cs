// Part of the stand-in for Unity's engine: UnityEngine.Analytics (events become log lines).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var values = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + customEventName + " {" + values + "}");
            return AnalyticsResult.Ok;
        }
    }
}
