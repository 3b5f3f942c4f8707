using Common;

namespace TallaLor
{
	/// <summary>
	/// Looks a game text up in the loaded dictionaries of the current language.
	/// </summary>
	internal static class Localization
	{
		/// <summary>
		/// The first text kept under the key in the item, event or quest dictionary, or the key
		/// itself when none holds it.
		/// </summary>
		internal static string localize(string key)
		{
			if (string.IsNullOrEmpty(key))
				return key ?? "";
			foreach (LocalDictionary dictionary in new LocalDictionary[] { Globals.item_dictionary, Globals.event_dictionary, Globals.quest_dictionary })
			{
				string[] texts;
				if (dictionary != null && dictionary.TryGetValue(key, out texts) && texts != null && texts.Length > 0)
					return texts[0];
			}
			return key;
		}
	}
}
