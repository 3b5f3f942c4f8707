using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// A restart of the game into a new profile, with the data that the profile starts with.
	/// </summary>
	internal class Cold_Reboot
	{
		/// <summary>
		/// Scene the reboot comes from, if any.
		/// </summary>
		public Scene_Base from;

		public int type_of_scene;
		public string for_example_player_name;
		public int for_example_player_lv;
		public int for_example_player_earning;
		public int for_example_world_depth;
		public int for_example_element_id;
		public RPG.InputMode for_example_controls_type;
		public string for_example_controls_lang;
		/// <summary>
		/// Length of the header of the data table, and where the player's level and the current
		/// data start in it.
		/// </summary>
		public int header_header_length;
		public int bytesafter_player_level;
		public int bytesafter_current;

		/// <summary>
		/// The menu is skipped: the reboot started a new game.
		/// </summary>
		public bool skipping_menu;

		public Cold_Reboot(Scene_Base from)
		{
			this.from = from;
		}

		/// <summary>
		/// Starts the new game at once, without going through the menu.
		/// </summary>
		internal void beginToSkipMenu()
		{
			skipping_menu = true;
			LoadSaveUtilities.start_new_game();
		}
	}

	/// <summary>
	/// Entry point that the next boot of the game takes.
	/// </summary>
	internal static class Cold_Boot
	{
		public static int some_entry_point;
	}

	/// <summary>
	/// Writes the data of a reboot's profile into the data table.
	/// </summary>
	internal static class hbDataTemp
	{
		internal static void store_player_level(Cold_Reboot hb)
		{
			DataManagement.t.StoreInt32(hb.for_example_player_lv);
		}
	}

	/// <summary>
	/// The data table of the session: a header "HB" followed by the values stored in it.
	/// </summary>
	internal static class DataManagement
	{
		internal static readonly Table t = new Table();

		internal sealed class Table
		{
			readonly List<byte> bytes = new List<byte>() { (byte)'H', (byte)'B' };
			int current;

			/// <summary>
			/// The table has a byte at the index.
			/// </summary>
			internal bool Has(int index)
			{
				return index >= 0 && index < bytes.Count;
			}

			/// <summary>
			/// The save file data is a packed save: it starts with the bzip2 signature "BZh".
			/// </summary>
			internal bool available(byte[] data)
			{
				return data != null && data.Length >= 3 && data[0] == 'B' && data[1] == 'Z' && data[2] == 'h';
			}

			internal int length()
			{
				return bytes.Count;
			}

			/// <summary>
			/// Where the last stored value starts.
			/// </summary>
			internal int currentIndex()
			{
				return current;
			}

			internal void StoreInt32(int value)
			{
				current = bytes.Count;
				bytes.AddRange(System.BitConverter.GetBytes(value));
			}
		}
	}
}
