using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// Shared pieces the windows draw: the icon sheet and the up and down triangles put before a
	/// changed value.
	/// </summary>
	internal static class Resources
	{
		public const string TRIANGLE_UP = "\u25B2";
		public const string TRIANGLE_DOWN = "\u25BC";

		static Texture2D iconset;

		/// <summary>
		/// The sheet that holds the icon: one sheet, 30 icons of 19x20 a row.
		/// </summary>
		public static Texture2D IconSet(int icon_index)
		{
			if (iconset == null || iconset.IsDisposed)
				iconset = TextureLoader.LoadTexture_UI("Graphics/System/IconSet").Texture;
			return iconset;
		}

		/// <summary>
		/// The game state kept by the last Temp_Save.store(), packed as a save file.
		/// </summary>
		public static byte[] loadState()
		{
			return Temp_Save.stored_state;
		}
	}
}
