using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// Text alignments inside a box (RGSS: 0 left, 1 centre, 2 right).
	/// </summary>
	internal static class RGSS_VAChar
	{
		public const int Left = 0;
		public const int Center = 1;
		public const int Right = 2;
	}

	/// <summary>
	/// The buttons of RGSS's Input module: B cancels, C confirms, L and R page.
	/// </summary>
	internal enum RGSS_Keys
	{
		B,
		C,
		DOWN,
		UP,
		LEFT,
		RIGHT,
		L,
		R,
		X,
	}

	/// <summary>
	/// Textures drawn in code for the windows.
	/// </summary>
	internal static class RGSSGraphicsExt
	{
		/// <summary>
		/// A top-to-bottom grey gradient through the stops, sorted by offset; a stop's value is the
		/// brightness and the alpha at its offset.
		/// </summary>
		public static Microsoft.Xna.Framework.Graphics.Texture2D DrawGradientTexture(Microsoft.Xna.Framework.Graphics.GradientStop[] stops, int width, int height)
		{
			var sorted = stops.OrderBy(s => s.Offset).ToArray();
			var data = new Color[width * height];
			for (int row = 0; row < height; row++) {
				float at = height > 1 ? row / (float)(height - 1) : 0f;
				float value = sorted[0].Value;
				for (int i = 0; i < sorted.Length; i++) {
					if (sorted[i].Offset <= at)
						value = sorted[i].Value;
					if (i + 1 < sorted.Length && sorted[i].Offset <= at && at <= sorted[i + 1].Offset) {
						float span = sorted[i + 1].Offset - sorted[i].Offset;
						float f = span > 0 ? (at - sorted[i].Offset) / span : 0f;
						value = MathHelper.Lerp(sorted[i].Value, sorted[i + 1].Value, f);
						break;
					}
				}
				var c = new Color(value, value, value, value);
				for (int col = 0; col < width; col++)
					data[row * width + col] = c;
			}
			var texture = new Microsoft.Xna.Framework.Graphics.Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, width, height);
			texture.SetData(data);
			return texture;
		}
	}
}

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One stop of a gradient: a value from 0 to 1 at an offset from 0 (top) to 1 (bottom).
	/// </summary>
	internal struct GradientStop
	{
		public float Value;
		public float Offset;

		public GradientStop(float value, float offset)
		{
			Value = value;
			Offset = offset;
		}
	}
}

namespace TallaLor
{
	/// <summary>
	/// Patterns as Ruby writes them (RGSS Regexp).
	/// </summary>
	internal static class RegExp
	{
		/// <summary>
		/// A pattern matching the literal text followed by the pattern rest.
		/// </summary>
		public static System.Text.RegularExpressions.Regex Exp(string literal, string rest)
		{
			return new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(literal) + rest);
		}
	}
}
