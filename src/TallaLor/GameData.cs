namespace TallaLor
{
	internal sealed partial class GameData
	{
		/// <summary>
		/// The summary of one save that the save lists show, read from the SaveDataBase kept
		/// beside the save (its file name + ".base"): the lead's name, the party (indexes into
		/// actors_lvl_name), each member's level, character index and name, the save's picture
		/// and the play time in seconds.
		/// </summary>
		public string charname = "";
		public System.Collections.Generic.List<int> party = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.Dictionary<int, System.Tuple<int, int, string>> actors_lvl_name = new System.Collections.Generic.Dictionary<int, System.Tuple<int, int, string>>();
		public string pic_path = "";
		public long total_sec;
		SaveDataBase header;

		/// <summary>
		/// The summary of the save in the file; an empty one when it has none.
		/// </summary>
		public static GameData load_savefile(string filename)
		{
			GameData data = new GameData();
			string base_file = filename + ".base";
			if (!System.IO.File.Exists(base_file))
				return data;
			using (var reader = new System.IO.BinaryReader(System.IO.File.OpenRead(base_file)))
			{
				data.header = new SaveDataBase();
				data.header.binary_read(reader);
			}
			if (data.header.names != null && data.header.names.Count > 0)
				data.charname = data.header.names[0];
			data.total_sec = data.header.timeplayed;
			return data;
		}

		/// <summary>
		/// The summary of the save in a slot of the file screen, or null when it holds none.
		/// The texts of a summary are kept as written, whatever the language asked for.
		/// </summary>
		public static GameData get_data(int slot, string format)
		{
			string filename = System.IO.Path.Combine(Storage_RPG.storage_name(slot), SaveData.filename);
			if (!System.IO.File.Exists(filename))
				return null;
			return load_savefile(filename);
		}

		/// <summary>
		/// Writes the summary of the game being played beside its save file: the first four
		/// party members' names, character indexes and levels, and the play time.
		/// </summary>
		public static void write_savefile(string filename)
		{
			SaveDataBase summary = new SaveDataBase();
			summary.names = new System.Collections.Generic.List<string>();
			summary.indxs = new System.Collections.Generic.List<int>();
			summary.lvls = new System.Collections.Generic.List<int>();
			foreach (int actor_id in Globals.game_party.actors)
			{
				Game_Actor actor = Globals.game_actors[actor_id];
				if (actor == null || summary.names.Count == 4)
					continue;
				summary.names.Add(actor.name);
				summary.indxs.Add(actor.character_index);
				summary.lvls.Add(actor.level);
			}
			summary.ticks = System.DateTime.Now.Ticks;
			summary.timeplayed = (long)(System.DateTime.Now - Globals.campaign_start_time).TotalSeconds;
			summary.last_BGS = LoadSaveUtilities.last_bgs ?? new RPG.BGS();
			summary.last_BGM = LoadSaveUtilities.last_bgm ?? new RPG.BGM();
			summary.episode = Globals.game_temp.episode;
			using (var writer = new System.IO.BinaryWriter(System.IO.File.Create(filename + ".base")))
				summary.binary_write(writer);
		}

		/// <summary>
		/// Lays the header's party out: member i is party[i], with its (level, character index,
		/// name) under actors_lvl_name[i].
		/// </summary>
		public void load_party_descs()
		{
			party.Clear();
			actors_lvl_name.Clear();
			if (header == null || header.names == null)
				return;
			for (int i = 0; i < header.names.Count; i++)
			{
				party.Add(i);
				actors_lvl_name[i] = System.Tuple.Create(i < header.lvls.Count ? header.lvls[i] : 0, i < header.indxs.Count ? header.indxs[i] : 0, header.names[i]);
			}
		}

		/// <summary>
		/// Folder of the game data downloaded from the content server.
		/// </summary>
		public static string game_data_dir
		{
			get
			{
				return FileManager.DocumentsPath + "GameData" + System.IO.Path.DirectorySeparatorChar;
			}
		}
	}
}
