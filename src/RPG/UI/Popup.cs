using System.Collections.Generic;
using TallaLor;

namespace RPG.UI
{
	/// <summary>
	/// The queue of popup texts shown over the menus, with the count of popups not shown yet.
	/// </summary>
	public static class Popup
	{
		public static int currentPopups;
		public static List<string> list_with_priority = new List<string>();

		/// <summary>
		/// Keys of the popup texts in the event dictionary; each key holds several variants.
		/// </summary>
		public static class messages
		{
			public const string Miss_skill = "Popup.Miss_skill";
			public const string Miss_qliphoth = "Popup.Miss_qliphoth";
			public const string Hit_skill = "Popup.Hit_skill";
		}

		public static string random_miss_message(string key)
		{
			return random_message(key);
		}

		public static string random_hit_message(string key)
		{
			return random_message(key);
		}

		/// <summary>
		/// One of the variants of the text under key, picked at random; the key itself when the
		/// dictionary has none.
		/// </summary>
		static string random_message(string key)
		{
			string[] variants;
			if (Globals.event_dictionary == null || !Globals.event_dictionary.TryGetValue(key, out variants) || variants.Length == 0)
				return key;
			return variants[Globals.rangen.Next(variants.Length)];
		}
	}

	/// <summary>
	/// The log of what happens to the actors outside battle (levels, learned skills), one line
	/// each; special tags the lines written while it is set.
	/// </summary>
	public static class OtherLog
	{
		public static string special = "";
		public static List<string> lines = new List<string>();

		public static void input(Game_Actor actor, string kind, int code, KeyValuePair<int, int>[] data)
		{
			string line = actor.actor_id + " " + kind + (string.IsNullOrEmpty(special) ? "" : "/" + special) + " " + code;
			if (data != null)
				foreach (KeyValuePair<int, int> d in data)
					line += " " + d.Key + ":" + d.Value;
			lines.Add(line);
		}
	}
}
