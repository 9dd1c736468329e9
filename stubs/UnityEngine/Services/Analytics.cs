// Stand-in for the analytics service: a custom event is kept and written to the log.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<string> events = new List<string>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string line = customEventName;
			foreach (KeyValuePair<string, object> pair in eventData)
				line += " " + pair.Key + "=" + pair.Value;
			events.Add(line);
			Debug.Log("Analytics: " + line);
		}
	}
}
