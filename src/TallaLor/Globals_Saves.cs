using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;

namespace TallaLor
{
	/// <summary>
	/// The global state that the saves use: the game being saved, the slots, the campaign timers.
	/// </summary>
	static partial class Globals
	{
		/// <summary>
		/// Save slots of a player.
		/// </summary>
		public const int SLOT_COUNT = 3;

		/// <summary>
		/// The game as it is saved and loaded.
		/// </summary>
		public static SaveDataGame g = new SaveDataGame();

		/// <summary>
		/// Level the heroes of a new game start at.
		/// </summary>
		public static int hero_base_level = 1;

		public static int encounter_odds;
		public static int escape_odds;
		public static int victory_reward;

		/// <summary>
		/// Start of the current play session, and the last automatic save.
		/// </summary>
		public static DateTime campaign_start_time = DateTime.Now;
		public static DateTime last_autosave_time = DateTime.Now;

		/// <summary>
		/// Date of the save data that a backup was made of, if any.
		/// </summary>
		public static DateTime? backup_save_data_date;

		public static int total_botton_pushed;
		public static bool flag_save;
		/// <summary>
		/// The game is to be reloaded from its save.
		/// </summary>
		public static bool needs_reload;

		/// <summary>
		/// The pictures shown on the screen, by number.
		/// </summary>
		public static List<Game_Picture> picz = new List<Game_Picture>();

		/// <summary>
		/// A scene is shown, so messages can be put on the screen.
		/// </summary>
		public static bool FlagGUIOn
		{
			get { return scene != null; }
		}

		internal static void play_se(RPG.AudioFile se, int volume, int pitch)
		{
			se.volume = volume;
			se.pitch = pitch;
			se.play();
		}

		/// <summary>
		/// Starts counting the play time of the session.
		/// </summary>
		internal static void startPlaysessionTimer()
		{
			campaign_start_time = DateTime.Now;
			last_autosave_time = DateTime.Now;
		}

		/// <summary>
		/// Records the play time of the session into the saved data.
		/// </summary>
		internal static void updateGameTime()
		{
			Flags.data_base.set_play_time(DateTime.Now - campaign_start_time);
		}

		/// <summary>
		/// Drops the cold-reboot waits still pending, which are not to be saved.
		/// </summary>
		internal static void remove_unresolved_wait_flags()
		{
			Flags.menu_crbt_wait = null;
			Flags.event_crbt_wait = null;
		}

		/// <summary>
		/// The game as text: the header line, then the packed save in base 64.
		/// </summary>
		internal static string convert(string header)
		{
			return header + "\n" + Convert.ToBase64String(g.stored().packed());
		}

		/// <summary>
		/// Saves the game into its slot.
		/// </summary>
		internal static void autosave()
		{
			LoadSaveUtilities.save(LoadSaveUtilities.local_save_file);
			last_autosave_time = DateTime.Now;
		}

		/// <summary>
		/// Empties the game variables; the backup made at that date is then no more.
		/// </summary>
		internal static void delete_variables(DateTime? backup_date)
		{
			game_variables = new Game_Variables();
			if (backup_save_data_date == backup_date)
				backup_save_data_date = null;
		}

		/// <summary>
		/// Navigation after a reload starts again from the given helper level; -1 for none.
		/// </summary>
		internal static void navigationReloadFlags(int level)
		{
			HBTemp.flags_reinstated = false;
			Iteration.active_slot = level - 1;
		}

		/// <summary>
		/// Where the player is: map id, x, y; the map scene returns the player there.
		/// </summary>
		internal static int[] mapStartPositionBehaviour()
		{
			return new int[] { game_map._map_id, game_player.x, game_player.y };
		}

		internal static bool isSamplePlayingInSong()
		{
			return MediaPlayer.State == MediaState.Playing;
		}

		/// <summary>
		/// A cold reboot prepared with the data of the profile it starts.
		/// </summary>
		internal sealed class Impl_Cold_Reboot : Cold_Reboot
		{
			public Impl_Cold_Reboot(Scene_Base from) : base(from)
			{
			}
		}
	}
}
