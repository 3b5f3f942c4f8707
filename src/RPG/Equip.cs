/*
 * Extends BaseItem with a price, enchant slot count, parameter change, and element and state
 * lists.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public class Equip : BaseItem, IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Equip() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_write(BinaryWriter writer) {
			// The BaseItem fields always come first in the stream. Weapon writes its own fields
			// after these, so a weapon is laid out as BaseItem, then Equip, then Weapon.
			base.binary_write(writer);
			writer.Write(price);
			writer.Write(enchant_slots);
			writer.Write(param_index);
			writer.Write(param_change);
			RecordIO.WriteArray(writer, element_set, v => writer.Write(v));
			RecordIO.WriteArray(writer, state_set, v => writer.Write(v));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_read(BinaryReader reader) {
			// Must read the base fields first, to match binary_write.
			base.binary_read(reader);
			price = reader.ReadInt32();
			enchant_slots = reader.ReadInt32();
			param_index = reader.ReadInt32();
			param_change = reader.ReadInt32();
			element_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			state_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
		}

		public int price;

		public int enchant_slots;

		public int param_index;

		public int param_change;

		public int[] element_set;

		public int[] state_set;
	}
}
