using Microsoft.Xna.Framework;

namespace TallaLor
{
	public static class Ext_Vector
	{
		/// <summary>
		/// The coordinates as whole pixels, cut towards zero.
		/// </summary>
		public static int Xi(this Vector2 v)
		{
			return (int)v.X;
		}

		public static int Yi(this Vector2 v)
		{
			return (int)v.Y;
		}
	}
}
