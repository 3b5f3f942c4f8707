using System;
using System.Collections.Generic;
using System.IO;

namespace TallaLor
{
	/// <summary>
	/// The saved data of the player (data_base) and of the session (data_system), and the waits of
	/// a cold reboot.
	/// </summary>
	internal static partial class Flags
	{
		/// <summary>
		/// Version of the save data that this build writes; a save of another version is kept
		/// apart as "_old".
		/// </summary>
		internal const int cur_game_version = 1;

		internal static Data_Base data_base = new Data_Base();
		internal static Data_System data_system = new Data_System();

		/// <summary>
		/// Ranges of self-switch ids of the events met, the last one the newest.
		/// </summary>
		internal static List<Event_Range> event_data = new List<Event_Range>();
		internal static World world;
		internal static object world_event_data;
		internal static object small_gui;
		internal static int bgm_skip_play;
		internal static bool flagErasedSaveStartNewGame;

		/// <summary>
		/// Cold reboots waiting for a game loaded from the menu or from an event.
		/// </summary>
		internal static Cold_Reboot menu_crbt_wait;
		internal static Cold_Reboot event_crbt_wait;
		/// <summary>
		/// The cold reboot that the map resumes.
		/// </summary>
		internal static Cold_Reboot pending_crbt_wait;

		/// <summary>
		/// Forgets every named flag.
		/// </summary>
		internal static void clear_flags()
		{
			values.Clear();
		}

		/// <summary>
		/// Resets the flags of the session that no save keeps.
		/// </summary>
		internal static void reset()
		{
			bgm_skip_play = 0;
			small_gui = null;
			flagErasedSaveStartNewGame = false;
		}

		internal static void pending_cold_reboot_wait(Cold_Reboot crbt)
		{
			pending_crbt_wait = crbt;
		}

		internal static Cold_Reboot menuLoadGameWaitdataInFlags()
		{
			return menu_crbt_wait;
		}

		internal static Cold_Reboot eventLoadGameWaitdataInFlags()
		{
			return event_crbt_wait;
		}

		internal sealed class Event_Range
		{
			public int min;
			public int max;
		}

		internal sealed class World
		{
			/// <summary>
			/// Element of the world.
			/// </summary>
			public int sst;
		}
	}

	/// <summary>
	/// The player's data that the save keeps.
	/// </summary>
	public sealed class Data_Base : IBinarizable
	{
		public string player_id = "";
		public int player_age;
		public int main_actor_id;
		public int data_version = Flags.cur_game_version;
		public int hero_level;
		public int collection_file_version;
		public bool listOfferVisible;
		public TimeSpan play_time;

		internal void set_play_time(TimeSpan time)
		{
			play_time = time;
		}

		public void binary_write(BinaryWriter b)
		{
			b.Write(player_id ?? "");
			b.Write(player_age);
			b.Write(main_actor_id);
			b.Write(data_version);
			b.Write(hero_level);
			b.Write(collection_file_version);
			b.Write(listOfferVisible);
			b.Write(play_time.Ticks);
		}

		public void binary_read(BinaryReader b)
		{
			player_id = b.ReadString();
			player_age = b.ReadInt32();
			main_actor_id = b.ReadInt32();
			data_version = b.ReadInt32();
			hero_level = b.ReadInt32();
			collection_file_version = b.ReadInt32();
			listOfferVisible = b.ReadBoolean();
			play_time = new TimeSpan(b.ReadInt64());
		}
	}

	/// <summary>
	/// State of the session: the world shown, fading, tileset reload, autosave page.
	/// </summary>
	internal sealed class Data_System
	{
		public int main_atlas_id;
		public int current_world_depth;
		public bool fading_out;
		public bool romu_finished;
		public bool reload_tileset_id;
		public int autosave_page;

		/// <summary>
		/// 1 while the profile's setup is not done (no main actor chosen), else 0.
		/// </summary>
		internal int setupIncompleteAtFirstByte()
		{
			return Flags.data_base.main_actor_id <= 0 ? 1 : 0;
		}
	}
}
