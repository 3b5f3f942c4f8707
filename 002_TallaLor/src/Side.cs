namespace TallaLor
{
	/// <summary>
	/// Horizontal alignment choice.
	/// </summary>
	public enum Side
	{
		Left,
		Center,
		Right
	}
}
