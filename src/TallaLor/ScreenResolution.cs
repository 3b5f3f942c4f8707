using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The size of the game's window: the one in use and the one picked to be used next; a change
	/// is applied by set_resolution.
	/// </summary>
	internal static class ScreenResolution
	{
		/// <summary>
		/// The sizes offered, the first the game's own.
		/// </summary>
		public static readonly Point[] sizes = { new Point(ConstMy.PIXEL_WIDTH, ConstMy.PIXEL_HEIGHT), new Point(1280, 720), new Point(1920, 1080) };

		/// <summary>
		/// Indexes in sizes of the size in use and of the one picked.
		/// </summary>
		public static int Current;
		public static int Next;

		/// <summary>
		/// Sets the window's size and whether it fills the screen.
		/// </summary>
		public static void set_resolution(int width, int height, bool fullscreen)
		{
			GraphicsDeviceManager graphics = Game1.Instance1.graphics;
			graphics.PreferredBackBufferWidth = width;
			graphics.PreferredBackBufferHeight = height;
			graphics.IsFullScreen = fullscreen;
			graphics.ApplyChanges();
		}
	}

	internal static partial class Configuration
	{
		/// <summary>
		/// The size of the screen resolution in use.
		/// </summary>
		public static int ResolutionWidth
		{
			get { return ScreenResolution.sizes[ScreenResolution.Current].X; }
		}

		public static int ResolutionHeight
		{
			get { return ScreenResolution.sizes[ScreenResolution.Current].Y; }
		}
	}
}
