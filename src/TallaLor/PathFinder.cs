using System;

namespace TallaLor
{
	internal static class PathFinder
	{
		/// <summary>
		/// A value that swings between 0 and 255 and back over 64 frames, starting at 255.
		/// </summary>
		public static int cos_wave(int t)
		{
			return (int)Math.Round(127.5 + 127.5 * Math.Cos(t * Math.PI / 32));
		}
	}
}
