namespace TallaLor
{
	/// <summary>
	/// Puts a new game on its start map.
	/// </summary>
	internal static class Start_Map_Controller
	{
		/// <summary>
		/// Sets up the start map of the system data and moves the player to the start position, in
		/// the look of the party's leader.
		/// </summary>
		internal static void autoSetMap()
		{
			RPG.System system = Database.system_data.GetData();
			Globals.game_map.setup(system.start_map_id);
			Globals.game_player.moveto(system.start_x, system.start_y);
			Globals.game_player.refresh();
		}
	}
}
