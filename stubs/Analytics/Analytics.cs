// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): a custom event is written to the log.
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
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log("Analytics: custom event " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}
	}
}
