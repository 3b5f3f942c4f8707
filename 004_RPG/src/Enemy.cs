using System;
using System.Collections.Generic;
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Stats, rewards, resistances and a scripted action list for one enemy.
	/// </summary>
	public sealed class Enemy : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Enemy() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
			id = x.ReadInt32();
			name = x.ReadString();
			battler_name = x.ReadString();
			loc_name = x.ReadString();
			battler_hue = x.ReadInt32();
			might = x.ReadInt32();
			luck = x.ReadInt32();
			charisma = x.ReadInt32();
			skill = x.ReadInt32();
			health = x.ReadInt32();
			constitution = x.ReadInt32();
			reflex = x.ReadInt32();
			agility = x.ReadInt32();
			exp = x.ReadInt32();
			gold = x.ReadInt32();
			drop_items = RecordIO.ReadArray(x, r => new DropItem(r));
			nomana = x.ReadBoolean();
			levitate = x.ReadBoolean();
			has_critical = x.ReadBoolean();
			element_ranks = new Table(x);
			state_resists = RecordIO.ReadArray(x, r => r.ReadInt32());
			actions = RecordIO.ReadArray(x, r => new Action(r));
			note = x.ReadString();
			weapon = x.ReadInt32();
			hiddenHp = x.ReadBoolean();
			priority = x.ReadInt32();
			tags = new List<string>(RecordIO.ReadArray(x, r => r.ReadString()) ?? new string[0]);
			level = x.ReadSingle();
			basic = x.ReadInt32();
			ratio_no_in_party = x.ReadSingle();
			odds = x.ReadInt32();
			hp_mod = x.ReadInt32();
			mp_mod = x.ReadInt32();
			randomize_throw_over = x.ReadBoolean();
			Traits = RecordIO.ReadArray(x, r => new Trait(r));
			Element_set = new List<int>(RecordIO.ReadArray(x, r => r.ReadInt32()) ?? new int[0]);
			boss = x.ReadBoolean();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(id);
			x.Write(name ?? "");
			x.Write(battler_name ?? "");
			x.Write(loc_name ?? "");
			x.Write(battler_hue);
			x.Write(might);
			x.Write(luck);
			x.Write(charisma);
			x.Write(skill);
			x.Write(health);
			x.Write(constitution);
			x.Write(reflex);
			x.Write(agility);
			x.Write(exp);
			x.Write(gold);
			RecordIO.WriteArray(x, drop_items, e => e.binary_write(x));
			x.Write(nomana);
			x.Write(levitate);
			x.Write(has_critical);
			element_ranks.binary_write(x);
			RecordIO.WriteArray(x, state_resists, e => x.Write(e));
			RecordIO.WriteArray(x, actions, e => e.binary_write(x));
			x.Write(note ?? "");
			x.Write(weapon);
			x.Write(hiddenHp);
			x.Write(priority);
			RecordIO.WriteArray(x, tags == null ? null : tags.ToArray(), e => x.Write(e ?? ""));
			x.Write(level);
			x.Write(basic);
			x.Write(ratio_no_in_party);
			x.Write(odds);
			x.Write(hp_mod);
			x.Write(mp_mod);
			x.Write(randomize_throw_over);
			RecordIO.WriteArray(x, Traits, e => e.binary_write(x));
			RecordIO.WriteArray(x, Element_set == null ? new int[0] : Element_set.ToArray(), e => x.Write(e));
			x.Write(boss);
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

		/// <summary>
		/// Element ranks are held in a Table; state resistances are held as a plain id array.
		/// </summary>
		public Table element_ranks;

		public int[] state_resists;

		/// <summary>
		/// Each Action carries its own condition on the actor and on the target, and rating weighs
		/// it against the other actions.
		/// </summary>
		public Action[] actions;

		public string note;

		public int weapon;

		public bool hiddenHp;

		public int priority;

		/// <summary>
		/// A List, so tags can grow after loading.
		/// </summary>
		public List<string> tags;

		/// <summary>
		/// The only float stat here, so level can be fractional.
		/// </summary>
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

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Trait(BinaryReader x) {
				code = x.ReadInt32();
				dataID = x.ReadInt32();
				value = x.ReadSingle();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
				x.Write(code);
				x.Write(dataID);
				x.Write(value);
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
			public Action(BinaryReader x) {
				binary_read(x);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void binary_read(BinaryReader x) {
				kind = x.ReadInt32();
				basic = x.ReadInt32();
				skill_id = x.ReadInt32();
				condition_type = x.ReadInt32();
				condition_param1 = x.ReadInt32();
				condition_param2 = x.ReadInt32();
				condition_type_Target = x.ReadInt32();
				condition_param1_Target = x.ReadInt32();
				condition_param2_Target = x.ReadInt32();
				rating = x.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void binary_write(BinaryWriter x) {
				x.Write(kind);
				x.Write(basic);
				x.Write(skill_id);
				x.Write(condition_type);
				x.Write(condition_param1);
				x.Write(condition_param2);
				x.Write(condition_type_Target);
				x.Write(condition_param1_Target);
				x.Write(condition_param2_Target);
				x.Write(rating);
			}

			/// <summary>
			/// A get-only property, which keeps it separate from the stored kind field.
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

		/// <summary>
		/// Written only through the parent Enemy (internal binary_write) and read through the
		/// BinaryReader constructor.
		/// </summary>
		public sealed class DropItem
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public DropItem(BinaryReader x) {
				kind = x.ReadInt32();
				item_id = x.ReadInt32();
				times_item = x.ReadInt32();
				chance = x.ReadInt32();
				times_chance = x.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
				x.Write(kind);
				x.Write(item_id);
				x.Write(times_item);
				x.Write(chance);
				x.Write(times_chance);
			}

			public int kind;

			public int item_id;

			public int times_item;

			public int chance;

			public int times_chance;
		}
	}
}
