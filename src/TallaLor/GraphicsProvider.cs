using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// The point of a text that is put at the given position.
	/// </summary>
	internal enum ReferencePoint
	{
		UpLeft,
		Up,
		MidUp,
		MidLeft,
		Right,
		Down,
	}

	/// <summary>
	/// Draws the menu texts with the game's first font.
	/// </summary>
	internal static partial class GraphicsProvider
	{
		static SpriteFont menu_font
		{
			get
			{
				return Globals.Fonts[0];
			}
		}

		/// <summary>
		/// Height of one line of the menu font.
		/// </summary>
		public static int GetMenuTitleSpriteBatchJustifiedHeight()
		{
			return menu_font.LineSpacing;
		}

		/// <summary>
		/// Draws text with its reference point at position, with opacity and size in percent.
		/// </summary>
		/// <summary>
		/// Draws text in a colour with its reference point at position moved by offset.
		/// </summary>
		public static void draw_xly_color(string text, Vector2 position, ReferencePoint reference, Vector2 offset, Color color)
		{
			Vector2 measure = menu_font.MeasureString(text);
			Globals.Graphics.spriteBatch.DrawString(menu_font, text, position + offset - reference_origin(reference, measure), color, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
		}

		/// <summary>
		/// The same with a shadow one pixel down and right.
		/// </summary>
		public static void draw_xly_color(string text, Vector2 position, ReferencePoint reference, Vector2 offset, Color color, Color shadow)
		{
			draw_xly_color(text, position + Vector2.One, reference, offset, shadow);
			draw_xly_color(text, position, reference, offset, color);
		}

		/// <summary>
		/// Text in a colour with its reference point at position.
		/// </summary>
		public static void DrawText(string text, Vector2 position, ReferencePoint reference, Color color)
		{
			draw_xly_color(text ?? "", position, reference, Vector2.Zero, color);
		}

		/// <summary>
		/// The menu font's small text: the text last given to it and its size in pixels.
		/// </summary>
		public sealed class PoorFont
		{
			public string PoorText = "";
			public int SizePoorText = 16;
		}

		public static readonly PoorFont DefaultFont = new PoorFont();

		/// <summary>
		/// The point of a text of that size that the reference names.
		/// </summary>
		static Vector2 reference_origin(ReferencePoint reference, Vector2 measure)
		{
			switch (reference)
			{
			case ReferencePoint.Up:
			case ReferencePoint.MidUp:
				return new Vector2(measure.X / 2, 0);
			case ReferencePoint.MidLeft:
				return new Vector2(0, measure.Y / 2);
			case ReferencePoint.Right:
				return new Vector2(measure.X, 0);
			case ReferencePoint.Down:
				return new Vector2(measure.X / 2, measure.Y);
			}
			return Vector2.Zero;
		}

		public static void draw_xly(string text, Vector2 position, ReferencePoint reference, int opacity, int size)
		{
			float scale = size / 100f;
			Vector2 measure = menu_font.MeasureString(text) * scale;
			Vector2 origin = Vector2.Zero;
			switch (reference)
			{
			case ReferencePoint.Up:
			case ReferencePoint.MidUp:
				origin = new Vector2(measure.X / 2, 0);
				break;
			case ReferencePoint.MidLeft:
				origin = new Vector2(0, measure.Y / 2);
				break;
			case ReferencePoint.Right:
				origin = new Vector2(measure.X, 0);
				break;
			case ReferencePoint.Down:
				origin = new Vector2(measure.X / 2, measure.Y);
				break;
			}
			Globals.Graphics.spriteBatch.DrawString(menu_font, text, position - origin, Color.White * (opacity / 100f), 0, Vector2.Zero, scale, SpriteEffects.None, 0);
		}
	}

	/// <summary>
	/// Size of the screen the game draws on, and sizes scaled to it.
	/// </summary>
	internal static partial class GeneralUtilities
	{
		public static int core_width
		{
			get
			{
				return Globals.Graphics.spriteBatch.GraphicsDevice.Viewport.Width;
			}
		}

		public static int core_height
		{
			get
			{
				return Globals.Graphics.spriteBatch.GraphicsDevice.Viewport.Height;
			}
		}

		/// <summary>
		/// A size given for a 480-line screen, scaled to the screen's height.
		/// </summary>
		public static int scale_integer(int size)
		{
			return size * core_height / 480;
		}

		/// <summary>
		/// How the menus are laid out: 256 for the tall layout, whose headers sit lower.
		/// </summary>
		public static int renderMenusToggle;
	}

	internal static partial class StringExtensions
	{
		/// <summary>
		/// Number of lines of the text: one more than its line breaks.
		/// </summary>
		public static string ToStringInvariant(this int value)
		{
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public static int CountLines(string text)
		{
			int lines = 1;
			foreach (char c in text)
				if (c == '\n')
					lines++;
			return lines;
		}
	}
}
