namespace TallaLor
{
	/// <summary>
	/// Chance picks over map areas.
	/// </summary>
	internal static class DoomAndDestiny
	{
		/// <summary>
		/// One cell of the area, picked at random.
		/// </summary>
		internal static Rect rng(Rect area)
		{
			return new Rect(area.x + Globals.rangen.Next(System.Math.Max(area.width, 1)), area.y + Globals.rangen.Next(System.Math.Max(area.height, 1)), 1, 1);
		}
	}
}
