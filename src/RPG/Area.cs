/*
 * Holds an area record: an id, a name, a map id, a list of encounter ids, an order and an expected
 * level. binary_write and binary_read use the same field order, and a null name is written as "".
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Area : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Area() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(map_id);
			RecordIO.WriteArray(writer, encounter_list, e => writer.Write(e));
			writer.Write(order);
			writer.Write(expected_level);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Area(BinaryReader reader) {
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			map_id = reader.ReadInt32();
			encounter_list = RecordIO.ReadArray(reader, r => r.ReadInt32());
			order = reader.ReadInt32();
			expected_level = reader.ReadInt32();
		}

		public int id;

		public string name;

		public int map_id;

		public int[] encounter_list;

		public int order;

		public int expected_level;
	}
}
