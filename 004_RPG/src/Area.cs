using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Links a map to its encounter ids. order and expected_level are kept alongside for each area.
	/// </summary>
	public sealed class Area : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Area() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(id);
			x.Write(name ?? "");
			x.Write(map_id);
			RecordIO.WriteArray(x, encounter_list, e => x.Write(e));
			x.Write(order);
			x.Write(expected_level);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Area(BinaryReader x) {
			binary_read(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
			id = x.ReadInt32();
			name = x.ReadString();
			map_id = x.ReadInt32();
			encounter_list = RecordIO.ReadArray(x, r => r.ReadInt32());
			order = x.ReadInt32();
			expected_level = x.ReadInt32();
		}

		public int id;

		public string name;

		public int map_id;

		/// <summary>
		/// Holds encounter ids only, not the encounter objects themselves.
		/// </summary>
		public int[] encounter_list;

		public int order;

		public int expected_level;
	}
}
