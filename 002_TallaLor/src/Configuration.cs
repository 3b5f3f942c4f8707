namespace TallaLor
{
	/// <summary>
	/// Settings of the game's look and start-up: content folders, sizes and colours.
	/// </summary>
	internal static partial class Configuration
	{
		/// <summary>
		/// Folders (under Graphics) of the title picture and of the credits pictures.
		/// </summary>
		public static string title_dir = "Titles";
		public static string credits_dir = "Credits";

		/// <summary>
		/// True on the first start after the game was installed or updated to this build; set by
		/// the start-up.
		/// </summary>
		public static bool FirstBuild5_5_0;

		/// <summary>
		/// Height of a one-line window such as the gold window: a 32 high line and 16 of padding
		/// above and below.
		/// </summary>
		public static int DefaultMessageHeight = 64;

		/// <summary>
		/// Height of one row of the ladder.
		/// </summary>
		public static int SocialWindowGridItemHeight = 40;
	}
}
