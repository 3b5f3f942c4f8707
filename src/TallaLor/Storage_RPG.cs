using System;
using System.IO;

namespace TallaLor
{
	/// <summary>
	/// The save-file storages, one folder per slot of the file screen.
	/// </summary>
	internal static class Storage_RPG
	{
		/// <summary>
		/// Folder of slot i (counted from 0), made when missing.
		/// </summary>
		public static string storage_name(int i)
		{
			string path = Path.Combine(Paths.SAVES, "File" + (i + 1));
			Directory.CreateDirectory(path);
			return path;
		}

		public static bool exists(string storage, string filename)
		{
			return File.Exists(Path.Combine(storage, filename));
		}

		public static DateTime lastModified(string storage, string filename)
		{
			return File.GetLastWriteTime(Path.Combine(storage, filename));
		}
	}

	/// <summary>
	/// The save data of the file screen.
	/// </summary>
	internal static class SaveData
	{
		/// <summary>
		/// Name of the save file in a slot's storage.
		/// </summary>
		public const string filename = "Save.sav";

		/// <summary>
		/// The system data of the game in play.
		/// </summary>
		public static RPG.System active
		{
			get
			{
				return Database.system_data.GetData();
			}
		}
	}
}
