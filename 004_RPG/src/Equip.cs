using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The shared base for Armor and Weapon. Both binary methods are overridden here and remain
	/// virtual for subclasses.
	/// </summary>
	public class Equip : BaseItem, IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Equip() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_write(BinaryWriter x) {
			base.binary_write(x);
			x.Write(price);
			x.Write(enchant_slots);
			x.Write(param_index);
			x.Write(param_change);
			RecordIO.WriteArray(x, element_set, v => x.Write(v));
			RecordIO.WriteArray(x, state_set, v => x.Write(v));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_read(BinaryReader x) {
			base.binary_read(x);
			price = x.ReadInt32();
			enchant_slots = x.ReadInt32();
			param_index = x.ReadInt32();
			param_change = x.ReadInt32();
			element_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			state_set = RecordIO.ReadArray(x, r => r.ReadInt32());
		}

		public int price;

		public int enchant_slots;

		public int param_index;

		public int param_change;

		/// <summary>
		/// The element and state lists are held as plain id arrays.
		/// </summary>
		public int[] element_set;

		public int[] state_set;
	}
}
