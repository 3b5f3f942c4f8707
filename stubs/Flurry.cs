// Stand-in for the Flurry Analytics iOS binding: logged events are kept in memory.
using System.Collections.Generic;

namespace Flurry.Analytics.iOS
{
	public static class Flurry
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void LogEvent(string eventName)
		{
			LogEvent(eventName, null);
		}

		public static void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
		}
	}
}
