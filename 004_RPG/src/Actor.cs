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
			binary_read(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
			id = x.ReadInt32();
			name = x.ReadString();
			class_id = x.ReadInt32();
			initial_level = x.ReadInt32();
			exp_basis = x.ReadInt32();
			exp_inflation = x.ReadInt32();
			character_name = x.ReadString();
			character_index = x.ReadInt32();
			face_name = x.ReadString();
			face_index = x.ReadInt32();
			parameters = new Table(x);
			weapon_id = x.ReadInt32();
			armor1_id = x.ReadInt32();
			armor2_id = x.ReadInt32();
			armor3_id = x.ReadInt32();
			armor4_id = x.ReadInt32();
			two_swords_style = x.ReadBoolean();
			fix_equipment = x.ReadBoolean();
			auto_battle = x.ReadBoolean();
			super_guard = x.ReadBoolean();
			pharmacology = x.ReadBoolean();
			critical_bonus = x.ReadBoolean();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(id);
			x.Write(name ?? "");
			x.Write(class_id);
			x.Write(initial_level);
			x.Write(exp_basis);
			x.Write(exp_inflation);
			x.Write(character_name ?? "");
			x.Write(character_index);
			x.Write(face_name ?? "");
			x.Write(face_index);
			parameters.binary_write(x);
			x.Write(weapon_id);
			x.Write(armor1_id);
			x.Write(armor2_id);
			x.Write(armor3_id);
			x.Write(armor4_id);
			x.Write(two_swords_style);
			x.Write(fix_equipment);
			x.Write(auto_battle);
			x.Write(super_guard);
			x.Write(pharmacology);
			x.Write(critical_bonus);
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
