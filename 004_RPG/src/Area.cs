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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Area(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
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
