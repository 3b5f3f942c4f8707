using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The touch settings of the device.
	/// </summary>
	internal static class SystemConfig
	{
		public static readonly TouchSettings AdvancedTouchMode = new TouchSettings();

		internal sealed class TouchSettings
		{
			/// <summary>
			/// The area (x, y, width, height) where a touch at the end of a message leaves its
			/// pause in place; none while it is zero.
			/// </summary>
			public Vector4 MessageEnd;

			public bool HasMessageEndBounding
			{
				get { return MessageEnd != Vector4.Zero; }
			}
		}
	}

	/// <summary>
	/// Sizes of the touch controls: BoundingWidth is the width of one of the three touch columns
	/// of the 480 wide screen.
	/// </summary>
	internal enum TouchConfigureLevel
	{
		BoundingWidth = 160,
	}
}
