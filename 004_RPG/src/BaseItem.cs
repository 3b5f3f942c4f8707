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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void binary_write(BinaryWriter x) {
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
