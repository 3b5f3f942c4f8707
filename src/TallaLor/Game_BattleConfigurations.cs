namespace TallaLor
{
	/// <summary>
	/// Holder of the battle settings kept in Globals.game_battleConfig.
	/// </summary>
	public sealed class Game_BattleConfigurations
	{
	}
}
