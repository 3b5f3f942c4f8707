using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// Reading pixels out of textures.
	/// </summary>
	internal static class TextureExtensions
	{
		/// <summary>
		/// The pixels of area.height full-width rows of the texture from y, x pixels into the
		/// first row; with wrap the rows go on from the top when they run past the bottom,
		/// without it they end there.
		/// </summary>
		public static Color[] save(this Texture2D texture, int x, int y, FormulaManager.Area area, bool wrap)
		{
			Color[] all = new Color[texture.Width * texture.Height];
			texture.GetData(all);
			int rows = System.Math.Max(0, area.height);
			Color[] part = new Color[texture.Width * rows];
			for (int i = 0; i < part.Length; i++)
			{
				int at = y * texture.Width + x + i;
				if (wrap)
					at %= all.Length;
				else if (at >= all.Length)
					break;
				part[i] = all[at];
			}
			return part;
		}
	}
}
