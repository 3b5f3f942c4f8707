using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The database entry for one playable character, covering growth, appearance, starting
	/// equipment and combat flags.
	/// </summary>
	public sealed class Actor : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Actor() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Actor(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
		}

		public int id;

		public string name;

		public int class_id;

		public int initial_level;

		public int exp_basis;

		public int exp_inflation;

		public string character_name;

		public int character_index;

		public string face_name;

		public int face_index;

		/// <summary>
		/// Per-level stats are held in a Table rather than in separate fields.
		/// </summary>
		public Table parameters;

		public int weapon_id;

		/// <summary>
		/// The four armor slots are matched by armor1 to armor4 in System.Terms.
		/// </summary>
		public int armor1_id;

		public int armor2_id;

		public int armor3_id;

		public int armor4_id;

		public bool two_swords_style;

		public bool fix_equipment;

		public bool auto_battle;

		public bool super_guard;

		public bool pharmacology;

		public bool critical_bonus;
	}
}
