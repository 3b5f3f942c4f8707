using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// The actors of an online opponent, made from the opponent's public data.
	/// </summary>
	internal sealed class Actors
	{
		public readonly List<Game_Actor> list = new List<Game_Actor>();

		/// <summary>
		/// Reads the opponent's ';'-separated public data: [5] is the id of the actor that represents
		/// the opponent.
		/// </summary>
		public void convert_from_string_data(string data)
		{
			string[] fields = data.Split(';');
			list.Clear();
			list.Add(new Game_Actor(fields[5].ToInt32()));
		}
	}

	/// <summary>
	/// The opponent of the next online battle: its actors and what its public data says of the
	/// actor that leads it (representative, spin-up id, costume).
	/// </summary>
	internal static class NetRival
	{
		public static readonly List<Game_Actor> members = new List<Game_Actor>();
		public static int FirstPlayerRepresentative;
		public static string FirstPlayerSpinupID;
		public static int FirstPlayerCostumeID;
		/// <summary>
		/// The opponent's rank, as his public data tells it.
		/// </summary>
		public static int FirstPlayerRank;

		/// <summary>
		/// The opponent's actors become the actors given; with an index, only that one of them.
		/// </summary>
		public static void set_from_actors(Actors actors, int index)
		{
			members.Clear();
			if (index < 0)
				members.AddRange(actors.list);
			else
				members.Add(actors.list[index]);
		}

		/// <summary>
		/// Equips each of the opponent's actors, in order, with the item of the comma list in the
		/// equipment slot.
		/// </summary>
		public static void SetEquipment(int slot, string equipment)
		{
			if (string.IsNullOrEmpty(equipment))
				return;
			string[] ids = equipment.Split(',');
			for (int i = 0; i < members.Count && i < ids.Length; i++)
				members[i].change_equip_by_id(slot, ids[i].ToInt32());
		}
	}
}
