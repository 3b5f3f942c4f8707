namespace RPG
{
	/// <summary>
	/// The title and description of each achievement in the current language; Vocab fills them from its
	/// lists. No achievement is defined in the game's data yet, so both start empty.
	/// </summary>
	public static class Achievements
	{
		public static string[] message = new string[0];
		public static string[] description = new string[0];
	}
}
