// Stand-in for Unity Analytics: a custom event is printed on standard output instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>
    /// Custom analytics events.
    /// </summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName_, IDictionary<string, object> eventData_)
        {
            string data = eventData_ == null ? string.Empty : string.Join(", ", eventData_.Select(pair => pair.Key + "=" + pair.Value));
            Console.Out.WriteLine("Analytics: " + customEventName_ + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}
