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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
		}

		public int id;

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

		public sealed class Action : IBinarizable
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Action() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Action(BinaryReader x) {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void binary_read(BinaryReader x) {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void binary_write(BinaryWriter x) {
			}

			/// <summary>
			/// A get-only property, which keeps it separate from the stored kind field.
			/// </summary>
			public bool skill {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get;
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
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
			}

			public int kind;

			public int item_id;

			public int times_item;

			public int chance;

			public int times_chance;
		}
	}
}
