/*
 * Holds an enemy record together with its nested traits, actions and drop items, and copies all of
 * them to and from a binary stream. binary_read and binary_write go through the fields in one
 * order. Any field added or moved has to be changed in both methods. Each nested record reads
 * itself from the same reader in sequence, so its own layout becomes part of the enemy's layout.
 * The modifiers property splits the note into non-empty lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Enemy : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Enemy() {
		}

		/// <summary>
		/// The stream order runs as follows: identity and graphics, then eight parameters, then
		/// rewards and drops, then flags, ranks, resists and actions, and finally the fields from
		/// note through boss.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			battler_name = reader.ReadString();
			loc_name = reader.ReadString();
			battler_hue = reader.ReadInt32();
			might = reader.ReadInt32();
			luck = reader.ReadInt32();
			charisma = reader.ReadInt32();
			skill = reader.ReadInt32();
			health = reader.ReadInt32();
			constitution = reader.ReadInt32();
			reflex = reader.ReadInt32();
			agility = reader.ReadInt32();
			exp = reader.ReadInt32();
			gold = reader.ReadInt32();
			// Each DropItem, Action and Trait takes its bytes from the reader, so their field
			// counts fix how far the read moves on.
			drop_items = RecordIO.ReadArray(reader, r => new DropItem(r));
			nomana = reader.ReadBoolean();
			levitate = reader.ReadBoolean();
			has_critical = reader.ReadBoolean();
			element_ranks = new Table(reader);
			state_resists = RecordIO.ReadArray(reader, r => r.ReadInt32());
			actions = RecordIO.ReadArray(reader, r => new Action(r));
			note = reader.ReadString();
			weapon = reader.ReadInt32();
			hiddenHp = reader.ReadBoolean();
			priority = reader.ReadInt32();
			// A tag array that comes back null becomes an empty list, so tags is never null right
			// after a read.
			tags = new List<string>(RecordIO.ReadArray(reader, r => r.ReadString()) ?? new string[0]);
			// level is read as a float, unlike the integer parameters around it.
			level = reader.ReadSingle();
			basic = reader.ReadInt32();
			ratio_no_in_party = reader.ReadSingle();
			odds = reader.ReadInt32();
			hp_mod = reader.ReadInt32();
			mp_mod = reader.ReadInt32();
			randomize_throw_over = reader.ReadBoolean();
			Traits = RecordIO.ReadArray(reader, r => new Trait(r));
			// Like tags, a null element array becomes an empty list.
			Element_set = new List<int>(RecordIO.ReadArray(reader, r => r.ReadInt32()) ?? new int[0]);
			boss = reader.ReadBoolean();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(battler_name ?? "");
			writer.Write(loc_name ?? "");
			writer.Write(battler_hue);
			writer.Write(might);
			writer.Write(luck);
			writer.Write(charisma);
			writer.Write(skill);
			writer.Write(health);
			writer.Write(constitution);
			writer.Write(reflex);
			writer.Write(agility);
			writer.Write(exp);
			writer.Write(gold);
			RecordIO.WriteArray(writer, drop_items, e => e.binary_write(writer));
			writer.Write(nomana);
			writer.Write(levitate);
			writer.Write(has_critical);
			// element_ranks writes itself, so it must not be null when the record is saved.
			element_ranks.binary_write(writer);
			RecordIO.WriteArray(writer, state_resists, e => writer.Write(e));
			RecordIO.WriteArray(writer, actions, e => e.binary_write(writer));
			writer.Write(note ?? "");
			writer.Write(weapon);
			writer.Write(hiddenHp);
			writer.Write(priority);
			// When tags is null, null is passed on to WriteArray as it is. Element_set, below, is
			// written as an empty array when it is null.
			RecordIO.WriteArray(writer, tags == null ? null : tags.ToArray(), e => writer.Write(e ?? ""));
			writer.Write(level);
			writer.Write(basic);
			writer.Write(ratio_no_in_party);
			writer.Write(odds);
			writer.Write(hp_mod);
			writer.Write(mp_mod);
			writer.Write(randomize_throw_over);
			RecordIO.WriteArray(writer, Traits, e => e.binary_write(writer));
			// A null Element_set is written as an empty array, and this is read back as an empty
			// list.
			RecordIO.WriteArray(writer, Element_set == null ? new int[0] : Element_set.ToArray(), e => writer.Write(e));
			writer.Write(boss);
		}

		public int id;

		/// <summary>
		/// A boss enemy: a troop tells fewer of the same name apart by letters.
		/// </summary>
		public bool boss;

		public string name;

		public string battler_name;

		public string loc_name;

		public int battler_hue;

		// Enemy parameters
		public int might;
		public int luck;
		public int charisma;
		public int skill;
		public int health;
		public int constitution;
		public int reflex;
		public int agility;

		public int exp;

		public int gold;

		public DropItem[] drop_items;

		public bool nomana;

		public bool levitate;

		public bool has_critical;

		public Table element_ranks;

		public int[] state_resists;

		public Action[] actions;

		public string note;

		public int weapon;

		public bool hiddenHp;

		public int priority;

		public List<string> tags;

		public float level;

		/// <summary>
		/// Base value of the HP and MP formula: (mod + 4 + 4 * level) / 4 * 2 * basic.
		/// </summary>
		public int basic;

		/// <summary>
		/// How far a randomized enemy's HP and MP stray from the base, as a fraction.
		/// </summary>
		public float ratio_no_in_party;

		/// <summary>
		/// Weight of being picked as a target, times 100.
		/// </summary>
		public int odds;

		public int hp_mod;

		public int mp_mod;

		/// <summary>
		/// When set, HP and MP are scaled by the troop event's random factor.
		/// </summary>
		public bool randomize_throw_over;

		public Trait[] Traits;

		/// <summary>
		/// Elements of the enemy's attack.
		/// </summary>
		public List<int> Element_set;

		/// <summary>
		/// Modifier commands of the enemy, one a line in its note ("level curve n",
		/// "stat_preset name", "element_list ids", "state_resistance ids", "transform id").
		/// </summary>
		public IEnumerable<string> modifiers {
			// Both \r and \n split the note, and empty pieces are dropped. For example, "level
			// curve 2\r\nboss" gives "level curve 2" and "boss", with no empty line between them.
			// A null note gives null, not an empty sequence.
			get { return note == null ? null : note.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries); }
		}

		/// <summary>
		/// A trait of the enemy: its code, the data id it names (an element, a state ...) and a value.
		/// </summary>
		public sealed class Trait
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Trait() {
			}

			/// <summary>
			/// Reads two integers followed by a float, in the same order as binary_write.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Trait(BinaryReader reader) {
				code = reader.ReadInt32();
				dataID = reader.ReadInt32();
				value = reader.ReadSingle();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter writer) {
				writer.Write(code);
				writer.Write(dataID);
				writer.Write(value);
			}

			public int code;

			public int dataID;

			public float value;
		}

		public sealed class Action : IBinarizable
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Action() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Action(BinaryReader reader) {
				binary_read(reader);
			}

			/// <summary>
			/// The record is ten integers. The three fields that describe the actor's condition
			/// come before the three that describe the target's.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void binary_read(BinaryReader reader) {
				kind = reader.ReadInt32();
				basic = reader.ReadInt32();
				skill_id = reader.ReadInt32();
				condition_type = reader.ReadInt32();
				condition_param1 = reader.ReadInt32();
				condition_param2 = reader.ReadInt32();
				condition_type_Target = reader.ReadInt32();
				condition_param1_Target = reader.ReadInt32();
				condition_param2_Target = reader.ReadInt32();
				rating = reader.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void binary_write(BinaryWriter writer) {
				writer.Write(kind);
				writer.Write(basic);
				writer.Write(skill_id);
				writer.Write(condition_type);
				writer.Write(condition_param1);
				writer.Write(condition_param2);
				writer.Write(condition_type_Target);
				writer.Write(condition_param1_Target);
				writer.Write(condition_param2_Target);
				writer.Write(rating);
			}

			/// <summary>
			/// True only when kind is 1. Any other kind counts as not a skill.
			/// </summary>
			public bool skill {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return kind == 1; }
			}

			public int kind;

			public int basic;

			public int skill_id;

			public int condition_type;

			public int condition_param1;

			public int condition_param2;

			public int condition_type_Target;

			public int condition_param1_Target;

			public int condition_param2_Target;

			public int rating;
		}

		public sealed class DropItem
		{
			/// <summary>
			/// Drop items have no parameterless constructor, so each one is built from the stream:
			/// five integers, read in the same order that binary_write writes them.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public DropItem(BinaryReader reader) {
				kind = reader.ReadInt32();
				item_id = reader.ReadInt32();
				times_item = reader.ReadInt32();
				chance = reader.ReadInt32();
				times_chance = reader.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter writer) {
				writer.Write(kind);
				writer.Write(item_id);
				writer.Write(times_item);
				writer.Write(chance);
				writer.Write(times_chance);
			}

			public int kind;

			public int item_id;

			public int times_item;

			public int chance;

			public int times_chance;
		}
	}
}
