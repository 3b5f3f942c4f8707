using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The final item record. Its sealed overrides extend the UsableItem layout with price,
	/// recovery and capacity-change data.
	/// </summary>
	public sealed class Item : UsableItem, IBinarizable
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Item() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_write(BinaryWriter x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_read(BinaryReader x) {
		}

		public int price;

		public bool consumable;

		public int hp_recovery_rate;

		public int hp_recovery;

		public int mp_recovery_rate;

		public int mp_recovery;

		public int parameter_type;

		public int parameter_points;

		public int unlocks;

		public bool isRation;

		public AnimationType animation_type;

		public int item_max_change_id;

		public int item_max_change_count;
	}
}
