using System.IO;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// Names of the pictures and texts of the screens.
	/// </summary>
	internal static class Sprites
	{
		internal static class Title
		{
			/// <summary>
			/// The title picture, in Configuration.title_dir.
			/// </summary>
			public const string title = "Title";

			/// <summary>
			/// The credits text of the current language, read from Paths.Credits.
			/// </summary>
			public static string credits
			{
				get
				{
					using (BinaryReader r = new BinaryReader(FileTools.Content.OpenStreamRead(Paths.Credits)))
						return r.ReadString();
				}
			}
		}
	}
}
