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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter x) {
		}

		public int level;

		public int skill_id;
	}
}
