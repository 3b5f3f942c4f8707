using System.Reflection;

namespace TallaLor
{
	/// <summary>
	/// Texts of the save screens, by group. Each field is the text of the localisation key of its
	/// own name; until a dictionary is loaded it holds the key.
	/// </summary>
	internal static class Strings
	{
		internal static class UI
		{
			public static string overwrite_with_local_saves_confirmation_message;
			public static string instruction_overwrite_with_local_saves;
			public static string overwrite_with_cloud_saves_confirmation_message;
			public static string instruction_overwrite_with_cloud_saves;
			public static string cloud_saves_time;
			public static string local_saves_time;
			public static string save_file_not_exists;
			public static string create_a_new_save_file;
			public static string text_sheet_will_not_be_updated_automatically;
			public static string upload_bad_data;
			public static string previous_slots_may_have_suffered_from_the_same_episode;
		}

		internal static class UI_49
		{
			public static string I_Is_John_Or_Jane_;
			public static string Im_John_;
			public static string Im_Jane_;
			public static string I_See;
		}

		internal static class Menu_Commands
		{
			public static string Cancel;
			public static string Yes;
			public static string No;
			public static string Saved;
		}

		static readonly System.Type[] groups = { typeof(UI), typeof(UI_49), typeof(Menu_Commands) };

		static Strings()
		{
			foreach (System.Type group in groups)
				foreach (FieldInfo f in group.GetFields(BindingFlags.Public | BindingFlags.Static))
					f.SetValue(null, f.Name);
		}

		/// <summary>
		/// Takes the texts of the keys that the dictionary has.
		/// </summary>
		internal static void Update(Common.LocalDictionary dictionary)
		{
			foreach (System.Type group in groups)
				foreach (FieldInfo f in group.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					string[] values;
					if (dictionary.TryGetValue(f.Name, out values) && values != null && values.Length > 0)
						f.SetValue(null, values[0]);
				}
		}
	}
}
