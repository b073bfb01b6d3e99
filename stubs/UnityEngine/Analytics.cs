// Stand-in for Unity Analytics (a service replacement): each CustomEvent and Transaction is logged as one line.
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
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        // One line: "Analytics: name {k=v, k2=v2}", the parameters in their order.
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null || eventData.Count == 0 ? ""
                : " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + Text(p.Value))) + "}";
            Debug.Log("Analytics: " + customEventName + data);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Debug.Log($"Analytics: transaction {productId} {Text(amount)} {currency}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult FlushEvents()
        {
            return AnalyticsResult.Ok;
        }

        static string Text(object value) => value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
