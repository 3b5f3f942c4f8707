namespace TallaLor
{
	/// <summary>
	/// Holder of the achievement state kept in Globals.game_achieves.
	/// </summary>
	public sealed class Game_Achievements
	{
	}
}
