namespace TallaLor
{
	/// <summary>
	/// The music appointed to the current map, and the system sounds that go with it.
	/// </summary>
	internal static class Curfew
	{
		/// <summary>
		/// Takes the map's background music as the appointed one.
		/// </summary>
		internal static void reset()
		{
			Globals.game_temp.map_bgm = new RPG.BGM(Globals.game_map.BGM, 100, 100);
		}

		/// <summary>
		/// The system's decision sound (second of the system sounds).
		/// </summary>
		internal static RPG.AudioFile get_decide_sound()
		{
			return Database.system_data.GetData().sounds[1];
		}

		/// <summary>
		/// The popup message that is showing: its closing time starts with reset and it closes
		/// with close.
		/// </summary>
		static Window_InstantMessage popup;

		internal static void reset(Window_InstantMessage window)
		{
			popup = window;
			window.visible = true;
			window.open();
		}

		/// <summary>
		/// A popup that has closed is hidden.
		/// </summary>
		internal static void update(Window_InstantMessage window)
		{
			if (window.openness == 0 && !window.opening)
				window.visible = false;
		}

		internal static void close()
		{
			if (popup != null)
				popup.close();
		}

		internal static void play_appointed_bgm()
		{
			if (Globals.game_temp.map_bgm != null)
				Globals.game_temp.map_bgm.play();
		}

		internal static void play_appointted_bgs()
		{
			if (Globals.game_temp.map_bgs != null)
				Globals.game_temp.map_bgs.play();
		}
	}

	/// <summary>
	/// The music channel as a whole.
	/// </summary>
	internal static class Music
	{
		/// <summary>
		/// How long the current music is to be kept playing (ticks).
		/// </summary>
		public static long pye;

		/// <summary>
		/// Stops the music.
		/// </summary>
		internal static void reset()
		{
			if (RPG.AudioFile.Sound != null)
				RPG.AudioFile.Sound.stop_BGM();
		}

		/// <summary>
		/// Brings the music back to the volume of the options.
		/// </summary>
		internal static void bootstrap()
		{
			Globals.game_options.applyVolumes();
		}
	}

	internal static class SoundHelper
	{
		internal static void bgm_fadeout(double seconds)
		{
			RPG.BGM.fade((int)(seconds * 1000));
		}

		internal static void bgs_fadeout(int milliseconds)
		{
			RPG.BGS.fade(milliseconds);
		}
	}
}
