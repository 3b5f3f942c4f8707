using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A character class with allowed weapon and armor ids, per-element and per-state ranks, and
	/// learnable skills.
	/// </summary>
	public sealed class Class : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Class() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Class(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
		}

		public int id;

		public string name;

		public int position;

		public int[] weapon_set;

		public int[] armor_set;

		public Table element_ranks;

		public Table state_ranks;

		public Learning[] learnings;

		/// <summary>
		/// A flag stored alongside skill_name.
		/// </summary>
		public bool skill_name_valid;

		public string skill_name;
	}
}
