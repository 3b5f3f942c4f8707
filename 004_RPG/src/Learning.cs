using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A pair of level and skill id; it is serialized only through its owning Class.
	/// </summary>
	public sealed class Learning
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Learning(BinaryReader x) {
			level = x.ReadInt32();
			skill_id = x.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter x) {
			x.Write(level);
			x.Write(skill_id);
		}

		public int level;

		public int skill_id;
	}
}
