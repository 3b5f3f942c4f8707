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
			base.binary_write(x);
			x.Write(price);
			x.Write(consumable);
			x.Write(hp_recovery_rate);
			x.Write(hp_recovery);
			x.Write(mp_recovery_rate);
			x.Write(mp_recovery);
			x.Write(parameter_type);
			x.Write(parameter_points);
			x.Write(unlocks);
			x.Write(isRation);
			x.Write((int)animation_type);
			x.Write(item_max_change_id);
			x.Write(item_max_change_count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_read(BinaryReader x) {
			base.binary_read(x);
			price = x.ReadInt32();
			consumable = x.ReadBoolean();
			hp_recovery_rate = x.ReadInt32();
			hp_recovery = x.ReadInt32();
			mp_recovery_rate = x.ReadInt32();
			mp_recovery = x.ReadInt32();
			parameter_type = x.ReadInt32();
			parameter_points = x.ReadInt32();
			unlocks = x.ReadInt32();
			isRation = x.ReadBoolean();
			animation_type = (AnimationType)x.ReadInt32();
			item_max_change_id = x.ReadInt32();
			item_max_change_count = x.ReadInt32();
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

		/// <summary>
		/// The values of category.
		/// </summary>
		/// <summary>
		/// The items the party holds, by group.
		/// </summary>
		public static class Container
		{
			/// <summary>
			/// Ids of the key items held, in the order they were had.
			/// </summary>
			public static readonly global::System.Collections.Generic.List<int> only_key = new global::System.Collections.Generic.List<int>();
		}

		/// <summary>
		/// A device is used without being used up.
		/// </summary>
		public bool device
		{
			get { return !consumable; }
		}

		/// <summary>
		/// Usable both in battle and on the map (occasion 0).
		/// </summary>
		public bool both
		{
			get { return occasion == 0; }
		}

		public static class Categories
		{
			public const string Curative = "Curative";
		}
	}
}
