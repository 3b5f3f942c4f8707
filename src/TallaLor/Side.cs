namespace TallaLor
{
	/// <summary>
	/// Horizontal alignment choice, or the side a unit fights on (PLAYER, Enemy).
	/// </summary>
	public enum Side
	{
		Left,
		Center,
		Right,
		PLAYER,
		Enemy
	}
}
