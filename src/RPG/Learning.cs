/*
 * A skill learned at a level. It is stored as two integers, the level first and then the skill id.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Learning
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Learning(BinaryReader reader) {
			level = reader.ReadInt32();
			skill_id = reader.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter writer) {
			writer.Write(level);
			writer.Write(skill_id);
		}

		public int level;

		public int skill_id;
	}
}
