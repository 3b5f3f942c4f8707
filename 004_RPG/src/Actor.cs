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
		/// <summary>
		/// Message state shared by the message windows: frames to wait after each letter, whether
		/// the window clears once the pause is answered, whether pauses are skipped, the window
		/// that drew the last letter, and the lookup row that an empty value resets.
		/// </summary>
		public static int text_speed = 1;
		public static bool clearWindow;
		public static bool isSkipping;
		public static object this_window;
		public static int[] lut_but_50;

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
			skills_set = new global::System.Collections.Generic.List<int>(RecordIO.ReadArray(x, r => r.ReadInt32()) ?? new int[0]);
			rest = x.ReadBoolean() ? new Rest(x) : null;
			races = RecordIO.ReadArray(x, r => r.ReadInt32());
			exp_accel_a = x.ReadSingle();
			exp_accel_b = x.ReadSingle();
			exp_base = x.ReadSingle();
			names = RecordIO.ReadArray(x, r => r.ReadString()) ?? new string[0];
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
			RecordIO.WriteArray(x, skills_set == null ? new int[0] : skills_set.ToArray(), e => x.Write(e));
			x.Write(rest != null);
			if (rest != null)
				rest.binary_write(x);
			RecordIO.WriteArray(x, races, e => x.Write(e));
			x.Write(exp_accel_a);
			x.Write(exp_accel_b);
			x.Write(exp_base);
			RecordIO.WriteArray(x, names, e => x.Write(e ?? ""));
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

		/// <summary>
		/// Ids of the actor's parameters, as a Game_Actor hands them out: the HP and MP growth rows
		/// of the parameters table, the level-up points record, the races; as a mask of equipment
		/// slots, PARAMETER_STATUS_LIST names the slots kept when the equipment is set up (none).
		/// </summary>
		public const int PARAMETER_MAXHP = 0;
		public const int PARAMETER_MAXSP = 1;
		public const int PARAMETER_REST = 12;
		public const int PARAMETER_RACE = 13;
		public const int PARAMETER_STATUS_LIST = 0;

		/// <summary>
		/// The weapon slot and the first armor slot.
		/// </summary>
		public enum Slot
		{
			cWeapon = 0,
			cShield = 1,
		}

		/// <summary>
		/// Skills the actor knows from the start.
		/// </summary>
		public global::System.Collections.Generic.List<int> skills_set;

		/// <summary>
		/// Level-up points record; null for an actor that gets no points.
		/// </summary>
		public Rest rest;

		/// <summary>
		/// Ids of the actor's races.
		/// </summary>
		public int[] races;

		/// <summary>
		/// Shape of the EXP curve beside exp_basis and exp_inflation.
		/// </summary>
		public float exp_accel_a;
		public float exp_accel_b;
		public float exp_base;

		/// <summary>
		/// Names the actor goes by; an enemy that plays the actor is named with one of them.
		/// </summary>
		public string[] names = new string[0];

		/// <summary>
		/// Starting equipment ids by slot: the weapon, then the four armors.
		/// </summary>
		public int[] equipments {
			get { return new int[] { weapon_id, armor1_id, armor2_id, armor3_id, armor4_id }; }
		}
	}
}
