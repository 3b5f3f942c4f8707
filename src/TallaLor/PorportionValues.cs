/*
 * Computes box positions and sizes by scaling the current viewport, which is read again from the
 * graphics device on every call.
 */
namespace TallaLor
{
	/// <summary>
	/// Places of the screen boxes as fractions of the screen, so they fit any resolution.
	/// </summary>
	internal static class PorportionValues
	{
		static float screen_width
		{
			get
			{
				// Needs Globals.Graphics.spriteBatch to be set. A change in the viewport shows up
				// at the next call.
				return Globals.Graphics.spriteBatch.GraphicsDevice.Viewport.Width;
			}
		}

		static float screen_height
		{
			get
			{
				return Globals.Graphics.spriteBatch.GraphicsDevice.Viewport.Height;
			}
		}

		#region updates news box: x, y, width, height
		/// <summary>
		/// On a 1280x720 viewport this box sits at 64,36 with a size of 1152x648, leaving a 5%
		/// margin all round.
		/// </summary>
		public static float Get_StyleUpdates_wX()
		{
			return screen_width * 0.05f;
		}

		public static float Get_StyleUpdates_hY()
		{
			return screen_height * 0.05f;
		}

		public static float Get_StyleUpdates_wW()
		{
			return screen_width * 0.9f;
		}

		public static float Get_StyleUpdates_hW()
		{
			return screen_height * 0.9f;
		}
		#endregion

		#region message box below the top band of the given height: left, top, right, bottom
		public static float get_BattleMessages_wX()
		{
			return screen_width * 0.05f;
		}

		/// <summary>
		/// The top band pushes the box down: with a 40-pixel band on a 720-high screen, the top is
		/// 40 + 36 = 76.
		/// </summary>
		public static float get_BattleMessages_hY(int top_band_height)
		{
			return top_band_height + screen_height * 0.05f;
		}

		public static float get_BattleMessages_wW()
		{
			return screen_width * 0.95f;
		}

		public static float get_BattleMessages_hH(int top_band_height)
		{
			return screen_height * 0.95f;
		}
		#endregion
	}
}
