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
		public virtual void binary_read(BinaryReader x) {
			id = x.ReadInt32();
			name = x.ReadString();
			loc_name = x.ReadString();
			icon_index = x.ReadInt32();
			description = x.ReadString();
			note = x.ReadString();
			kind = x.ReadInt32();
			priority = x.ReadInt32();
			tokens = x.ReadInt32();
			loc_name_short = x.ReadString();
			category = x.ReadString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void binary_write(BinaryWriter x) {
			x.Write(id);
			x.Write(name ?? "");
			x.Write(loc_name ?? "");
			x.Write(icon_index);
			x.Write(description ?? "");
			x.Write(note ?? "");
			x.Write(kind);
			x.Write(priority);
			x.Write(tokens);
			x.Write(loc_name_short ?? "");
			x.Write(category ?? "");
		}

		public int id;

		public string name;

		public string loc_name;

		public int icon_index;

		public string description;

		public string note;

		public int kind;

		public int priority;

		public int tokens;

		public string loc_name_short;

		public string category;
	}
}
