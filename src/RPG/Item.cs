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
		public sealed override void binary_write(BinaryWriter writer) {
			base.binary_write(writer);
			writer.Write(price);
			writer.Write(consumable);
			writer.Write(hp_recovery_rate);
			writer.Write(hp_recovery);
			writer.Write(mp_recovery_rate);
			writer.Write(mp_recovery);
			writer.Write(parameter_type);
			writer.Write(parameter_points);
			writer.Write(unlocks);
			writer.Write(isRation);
			writer.Write((int)animation_type);
			writer.Write(item_max_change_id);
			writer.Write(item_max_change_count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_read(BinaryReader reader) {
			base.binary_read(reader);
			price = reader.ReadInt32();
			consumable = reader.ReadBoolean();
			hp_recovery_rate = reader.ReadInt32();
			hp_recovery = reader.ReadInt32();
			mp_recovery_rate = reader.ReadInt32();
			mp_recovery = reader.ReadInt32();
			parameter_type = reader.ReadInt32();
			parameter_points = reader.ReadInt32();
			unlocks = reader.ReadInt32();
			isRation = reader.ReadBoolean();
			animation_type = (AnimationType)reader.ReadInt32();
			item_max_change_id = reader.ReadInt32();
			item_max_change_count = reader.ReadInt32();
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
