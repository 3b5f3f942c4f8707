using System.IO;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The root of the item hierarchy; subclasses override binary_read and binary_write.
	/// </summary>
	public class BaseItem : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BaseItem() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			loc_name = reader.ReadString();
			icon_index = reader.ReadInt32();
			description = reader.ReadString();
			note = reader.ReadString();
			kind = reader.ReadInt32();
			priority = reader.ReadInt32();
			tokens = reader.ReadInt32();
			loc_name_short = reader.ReadString();
			category = reader.ReadString();
			condition = reader.ReadInt32();
			features = RecordIO.ReadArray(reader, r => new int[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(loc_name ?? "");
			writer.Write(icon_index);
			writer.Write(description ?? "");
			writer.Write(note ?? "");
			writer.Write(kind);
			writer.Write(priority);
			writer.Write(tokens);
			writer.Write(loc_name_short ?? "");
			writer.Write(category ?? "");
			writer.Write(condition);
			RecordIO.WriteArray(writer, features, e => { writer.Write(e[0]); writer.Write(e[1]); writer.Write(e[2]); });
		}

		/// <summary>
		/// When the item works (Constants_Item.Condition).
		/// </summary>
		public int condition;

		/// <summary>
		/// Features of the item: a code (Constants_Item.Feature_Code) and two values.
		/// </summary>
		public int[][] features;

		/// <summary>
		/// The values of the item's features with the given code, in a new list; null when it has none.
		/// </summary>
		public global::System.Collections.Generic.List<int[]> feature(int code) {
			if (features == null)
				return null;
			var list = new global::System.Collections.Generic.List<int[]>();
			foreach (int[] f in features)
				if (f[0] == code)
					list.Add(new int[] { f[1], f[2] });
			return list.Count == 0 ? null : list;
		}

		/// <summary>
		/// The kind of equipment the item is: a weapon, or the armour of its kind (kind + 1).
		/// </summary>
		public EquipType Type {
			get { return this is Weapon ? EquipType.WEAPON : (EquipType)(kind + 1); }
		}

		public int id;

		public string name;

		public string loc_name;

		public int icon_index;

		public string description;

		public string note;

		public int kind;

		/// <summary>
		/// The item's name, as the windows write it (draw_item_name).
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Equipment with enchant slots, drawn by its rank instead of an icon.
		/// </summary>
		public bool IsRankEquipment()
		{
			return this is Equip && ((Equip)this).enchant_slots > 0;
		}

		public int priority;

		public int tokens;

		public string loc_name_short;

		public string category;

		/// <summary>
		/// What holds for every item: at most MAX_AMOUNT of one item are held.
		/// </summary>
		public static class Example
		{
			public const int MAX_AMOUNT = 99;
		}
	}
}
