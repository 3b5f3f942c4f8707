using RPG;

namespace TallaLor
{
	/// <summary>
	/// Hands out the database's map records by map id.
	/// </summary>
	internal sealed class Map_Organizer
	{
		internal void LoadMap(int id, out Map map)
		{
			map = Database.maps_data.GetData()[id];
		}
	}
}
