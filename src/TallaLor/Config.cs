using System.IO;
using System.Text.Json;
using System.Xml.Serialization;

namespace TallaLor
{
	/// <summary>
	/// The game as a save: its bytes (the packed save file), and its description sent with a save
	/// to the server.
	/// </summary>
	internal static class Config
	{
		/// <summary>
		/// The extra save slots (the plus slots) come after the player's own.
		/// </summary>
		public const int MAX_USER_SLOT = Globals.SLOT_COUNT;

		/// <summary>
		/// The account name last given to the login.
		/// </summary>
		public static string Username;

		/// <summary>
		/// The live game, packed as a save file.
		/// </summary>
		public static byte[] Save()
		{
			Globals.remove_unresolved_wait_flags();
			return Globals.g.stored().packed();
		}

		/// <summary>
		/// Reads a packed save into the live game; nothing when there is none.
		/// </summary>
		public static void Load(byte[] data)
		{
			if (data == null)
				return;
			using (MemoryStream ms = new MemoryStream(Encryption.bzip2_w_unpack_v(data)))
				new XmlSerializer(typeof(SaveDataGame)).Deserialize(ms);
		}

		/// <summary>
		/// The description of the game being saved, as JSON: the player id and slot, the gold and
		/// the party's actors.
		/// </summary>
		public static string ToNelloJSON_Complete()
		{
			System.Collections.Generic.List<int> actors = new System.Collections.Generic.List<int>();
			foreach (Game_Actor actor in Globals.game_party.members)
				actors.Add(actor.actor_id);
			return JsonSerializer.Serialize(new
			{
				player_id = HBTemp.selected_player_id,
				slot = HBTemp.selected_saveslot ?? 0,
				gold = Globals.game_party.gold,
				actors = actors,
			});
		}
	}

	/// <summary>
	/// Where the game's saves are kept, under the documents folder.
	/// </summary>
	internal static class DungeonGame
	{
		public static readonly string save_path = "Saves" + Path.DirectorySeparatorChar;
	}

	internal static partial class Utils
	{
		/// <summary>
		/// The folder the game's data files are kept in.
		/// </summary>
		internal static string azureDataFolder
		{
			get { return FileManager.DocumentsPath; }
		}

		/// <summary>
		/// Writes packed (compressed) bytes to the file, making its folder if missing.
		/// </summary>
		internal static void Save_compressed(byte[] data, string path)
		{
			Encryption.SaveFile(path, data);
		}

		/// <summary>
		/// The packed bytes of the file, null when there is no such file.
		/// </summary>
		internal static byte[] Load_compressed(string path)
		{
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/// <summary>
		/// The description kept in the JSON file, or the one given when the file is missing; the
		/// one given is then kept in the file.
		/// </summary>
		internal static string LoadJsonCompleteInterval(string path, string json)
		{
			if (File.Exists(path))
				return File.ReadAllText(path);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, json);
			return json;
		}
	}

	internal static partial class Player
	{
		/// <summary>
		/// Saves the game in its slot's file; with backup, the file before is kept as .bak.
		/// </summary>
		public static void SaveStuff(bool backup)
		{
			string file = savegameFile();
			if (backup && File.Exists(file))
				File.Copy(file, file + ".bak", true);
			LoadSaveUtilities.save(file);
		}

		/// <summary>
		/// The save file of the selected slot.
		/// </summary>
		public static string savegameFile()
		{
			return LoadSaveUtilities.local_save_file;
		}

		/// <summary>
		/// The description file of the selected slot's save, under the data folder.
		/// </summary>
		public static string savegameFile_json()
		{
			return DungeonGame.save_path + HBTemp.selected_player_id + "-" + (HBTemp.selected_saveslot ?? 0) + ".json";
		}
	}
}
