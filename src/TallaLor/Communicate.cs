namespace TallaLor
{
	/// <summary>
	/// Converts lengths of the map's 32-pixel source tiles to the size the tilemap draws its tiles at.
	/// </summary>
	internal static class Communicate
	{
		/// <summary>
		/// Unscaled until the tilemap has set its tile sizes.
		/// </summary>
		internal static int ConvertSize(int size)
		{
			if (TileMap2D.tileSize_source == 0 || TileMap2D.tileSize_destination == 0)
				return size;
			return size * TileMap2D.tileSize_destination / TileMap2D.tileSize_source;
		}
	}
}
