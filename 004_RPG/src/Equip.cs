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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_read(BinaryReader x) {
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
