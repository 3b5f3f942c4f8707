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
		public Actor(BinaryReader reader) {
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			class_id = reader.ReadInt32();
			initial_level = reader.ReadInt32();
			exp_basis = reader.ReadInt32();
			exp_inflation = reader.ReadInt32();
			character_name = reader.ReadString();
			character_index = reader.ReadInt32();
			face_name = reader.ReadString();
			face_index = reader.ReadInt32();
			parameters = new Table(reader);
			weapon_id = reader.ReadInt32();
			armor1_id = reader.ReadInt32();
			armor2_id = reader.ReadInt32();
			armor3_id = reader.ReadInt32();
			armor4_id = reader.ReadInt32();
			two_swords_style = reader.ReadBoolean();
			fix_equipment = reader.ReadBoolean();
			auto_battle = reader.ReadBoolean();
			super_guard = reader.ReadBoolean();
			pharmacology = reader.ReadBoolean();
			critical_bonus = reader.ReadBoolean();
			skills_set = new global::System.Collections.Generic.List<int>(RecordIO.ReadArray(reader, r => r.ReadInt32()) ?? new int[0]);
			rest = reader.ReadBoolean() ? new Rest(reader) : null;
			races = RecordIO.ReadArray(reader, r => r.ReadInt32());
			exp_accel_a = reader.ReadSingle();
			exp_accel_b = reader.ReadSingle();
			exp_base = reader.ReadSingle();
			names = RecordIO.ReadArray(reader, r => r.ReadString()) ?? new string[0];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(class_id);
			writer.Write(initial_level);
			writer.Write(exp_basis);
			writer.Write(exp_inflation);
			writer.Write(character_name ?? "");
			writer.Write(character_index);
			writer.Write(face_name ?? "");
			writer.Write(face_index);
			parameters.binary_write(writer);
			writer.Write(weapon_id);
			writer.Write(armor1_id);
			writer.Write(armor2_id);
			writer.Write(armor3_id);
			writer.Write(armor4_id);
			writer.Write(two_swords_style);
			writer.Write(fix_equipment);
			writer.Write(auto_battle);
			writer.Write(super_guard);
			writer.Write(pharmacology);
			writer.Write(critical_bonus);
			RecordIO.WriteArray(writer, skills_set == null ? new int[0] : skills_set.ToArray(), e => writer.Write(e));
			writer.Write(rest != null);
			if (rest != null)
				rest.binary_write(writer);
			RecordIO.WriteArray(writer, races, e => writer.Write(e));
			writer.Write(exp_accel_a);
			writer.Write(exp_accel_b);
			writer.Write(exp_base);
			RecordIO.WriteArray(writer, names, e => writer.Write(e ?? ""));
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
