namespace TallaLor
{
	/// <summary>
	/// What the current fight is: its level (0 is training, which gives no gold), the enemy id of
	/// the last boss, whether legendary members take part, and the enemies defeated so far.
	/// </summary>
	internal static class TroopInfo
	{
		internal static int level;
		internal static int last_boss;
		internal static bool battle_has_legendary_members;

		internal static int monsters_killed
		{
			get { return Globals.game_troop.dead_members.Count; }
		}
	}
}
