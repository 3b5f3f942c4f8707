namespace TallaLor
{
	/// <summary>
	/// Helpers for the game's texts and the values shown with them.
	/// </summary>
	internal static class StringData
	{
		/// <summary>
		/// True when the game runs in another language than its own (English), so texts go through
		/// the dictionaries.
		/// </summary>
		internal static bool require_internationalization
		{
			get
			{
				string code = Common.LocalDictionary.Language_Code;
				return !string.IsNullOrEmpty(code) && !code.StartsWith("en");
			}
		}

		/// <summary>
		/// The language the texts are shown in.
		/// </summary>
		internal static string cur_lang
		{
			get { return Common.LocalDictionary.Language_Code; }
		}

		/// <summary>
		/// Who made each translation of the texts; a translation's id is its index. The loaded
		/// dictionaries of a language name its translator under "translation_author".
		/// </summary>
		internal static readonly System.Collections.Generic.List<Translation> translations = new System.Collections.Generic.List<Translation>();

		internal sealed class Translation
		{
			public string language;
			public string author;
		}

		/// <summary>
		/// The id of the translation into the language, taken from its dictionary the first time.
		/// </summary>
		internal static int translation_id(string language)
		{
			int id = translations.FindIndex(t => t.language == language);
			if (id >= 0)
				return id;
			string author = Localization.localize("translation_author");
			translations.Add(new Translation { language = language, author = author == "translation_author" ? "" : author });
			return translations.Count - 1;
		}

		/// <summary>
		/// Swaps a value with a boxed one of the same type.
		/// </summary>
		internal static void swap<T>(ref T value, ref object other)
		{
			object old = value;
			value = (T)other;
			other = old;
		}
	}
}
