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

		/// <summary>
		/// The smart windows: their height, the height of a text row, the pictures of their
		/// arrows and faces, and the colours of the equipment kinds and of an equipment change.
		/// </summary>
		public static int DefaultWindowHeight = 96;
		public static int SmartWindowTextHeight = 24;
		public static string ExtendedArrow = "Graphics/System/ExtendedArrow";
		public static string boy_portrait_faces_dir = "Graphics/Faces";
		public static Microsoft.Xna.Framework.Color EquipChangeColor = Microsoft.Xna.Framework.Color.LightGoldenrodYellow;
		public static Microsoft.Xna.Framework.Color weapon_color = Microsoft.Xna.Framework.Color.IndianRed;
		public static Microsoft.Xna.Framework.Color shield_color = Microsoft.Xna.Framework.Color.SteelBlue;
		public static Microsoft.Xna.Framework.Color head_color = Microsoft.Xna.Framework.Color.Goldenrod;
		public static Microsoft.Xna.Framework.Color chest_color = Microsoft.Xna.Framework.Color.SeaGreen;
		public static Microsoft.Xna.Framework.Color accessory_color = Microsoft.Xna.Framework.Color.MediumPurple;
	}
}
