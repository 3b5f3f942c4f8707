using System.IO;

namespace TallaLor
{
	/// <summary>
	/// The part of a save that tells whose it is; store() also keeps the whole game, packed as a
	/// save file, for the temp save.
	/// </summary>
	public sealed class Temp_Save
	{
		/// <summary>
		/// The account the save belongs to.
		/// </summary>
		public Account account;

		/// <summary>
		/// The game packed by the last store().
		/// </summary>
		internal static byte[] stored_state;

		/// <summary>
		/// Packs the game as it is now.
		/// </summary>
		internal void store()
		{
			stored_state = Globals.g.stored().packed();
		}

		/// <summary>
		/// Drops the mark that tells the current save file is damaged.
		/// </summary>
		internal static void unmarkCurrentSaveFileAsCorrupted()
		{
			string mark = LoadSaveUtilities.local_save_file + ".corrupted";
			if (File.Exists(mark))
				File.Delete(mark);
		}

		public sealed class Account
		{
			/// <summary>
			/// Player id of the save files.
			/// </summary>
			public string pid;

			public Account()
			{
			}

			public Account(string pid)
			{
				this.pid = pid;
			}

			/// <summary>
			/// The account as the save keeps it: the player id only.
			/// </summary>
			internal Account Easy()
			{
				return new Account(pid);
			}
		}
	}
}
