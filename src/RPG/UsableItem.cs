/*
 * Adds use-related fields after the BaseItem layout and answers targeting and timing questions by
 * checking scope and occasion against fixed lookup arrays. binary_read and binary_write call the
 * base first, so BaseItem fields lead the stream and Item and Skill append theirs after these. The
 * lookup arrays are only read by the predicates, never changed.
 */
using System;
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Shared base for Item and Skill, holding targeting, timing and damage data.
	/// </summary>
	public class UsableItem : BaseItem, IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UsableItem() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_read(BinaryReader reader) {
			// Base fields come first in the stream, so moving this call would shift every
			// following value.
			base.binary_read(reader);
			rage_all = reader.ReadInt32();
			rage_target = reader.ReadInt32();
			scope = reader.ReadInt32();
			occasion = reader.ReadInt32();
			speed = reader.ReadInt32();
			animation_id = reader.ReadInt32();
			common_event_id = reader.ReadInt32();
			base_damage = reader.ReadInt32();
			// variance and atk_f are read as Single and written from float fields, so both sides
			// agree on width.
			variance = reader.ReadSingle();
			atk_f = reader.ReadSingle();
			physical_attack = reader.ReadBoolean();
			damage_to_mp = reader.ReadBoolean();
			absorb_damage = reader.ReadBoolean();
			ignore_defense = reader.ReadBoolean();
			element_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			plus_state_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			minus_state_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			// stun is the last UsableItem value, and subclass data starts right after it.
			stun = reader.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_write(BinaryWriter writer) {
			base.binary_write(writer);
			writer.Write(rage_all);
			writer.Write(rage_target);
			writer.Write(scope);
			writer.Write(occasion);
			writer.Write(speed);
			writer.Write(animation_id);
			writer.Write(common_event_id);
			writer.Write(base_damage);
			writer.Write(variance);
			writer.Write(atk_f);
			writer.Write(physical_attack);
			writer.Write(damage_to_mp);
			writer.Write(absorb_damage);
			writer.Write(ignore_defense);
			RecordIO.WriteArray(writer, element_set, v => writer.Write(v));
			RecordIO.WriteArray(writer, plus_state_set, v => writer.Write(v));
			RecordIO.WriteArray(writer, minus_state_set, v => writer.Write(v));
			writer.Write(stun);
		}

		/// <summary>
		/// The targeting flags are get-only properties, not stored fields, so they are not part of
		/// the serialized field list.
		/// </summary>
		public bool for_opponent {
			// Array.IndexOf returns -1 when scope is absent, so only scopes 1 to 6 count as
			// targeting opponents.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(for_opponent_array, scope) >= 0; }
		}

		public bool for_friend {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(for_friend_array, scope) >= 0; }
		}

		public bool for_dead_friend {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(for_dead_friend_array, scope) >= 0; }
		}

		public bool for_user {
			// Scope 11 is also in the friend and one-target lists, so a self-only item reads as
			// for_friend and for_one too.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return scope == 11; }
		}

		public bool is_summon {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_one {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(for_one_array, scope) >= 0; }
		}

		public bool for_two {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return scope == 5; }
		}

		public bool for_three {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return scope == 6; }
		}

		public bool for_random {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(for_random_array, scope) >= 0; }
		}

		public bool for_all {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(for_all_array, scope) >= 0; }
		}

		public bool dual {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return scope == 3; }
		}

		public bool need_selection {
			// Scopes 1, 3, 7 and 9 ask for a chosen target. For example, scope 3 is for_opponent,
			// for_one, dual and need_selection, while scope 4 is a single random opponent that
			// needs no choice.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(need_selection_array, scope) >= 0; }
		}

		public bool battle_ok {
			// Occasion 0 is in both lists, so it allows battle and menu use; 1 is battle only, 2
			// is menu only, and any other value allows neither.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(battle_ok_array, occasion) >= 0; }
		}

		public bool menu_ok {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(menu_ok_array, occasion) >= 0; }
		}

		public bool for_friend_summon {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_all_summons {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		/// <summary>
		/// The static constructor runs once before first use and owns the private lookup arrays
		/// below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static UsableItem() {
			// Scope 0 appears in none of these arrays, so every scope-based flag is false for it.
			// Scopes 9 and 10 count as friend targets as well as dead-friend targets.
			for_opponent_array = new int[] { 1, 2, 3, 4, 5, 6 };
			for_friend_array = new int[] { 7, 8, 9, 10, 11 };
			for_dead_friend_array = new int[] { 9, 10 };
			for_one_array = new int[] { 1, 3, 4, 7, 9, 11 };
			for_random_array = new int[] { 4, 5, 6 };
			// Scopes 2, 8 and 10 hit a whole side, and none of them is in the one-target or
			// selection lists.
			for_all_array = new int[] { 2, 8, 10 };
			need_selection_array = new int[] { 1, 3, 7, 9 };
			battle_ok_array = new int[] { 0, 1 };
			menu_ok_array = new int[] { 0, 2 };
		}

		public int rage_all;

		public int rage_target;

		public int scope;

		/// <summary>
		/// occasion is read only by battle_ok and menu_ok.
		/// </summary>
		public int occasion;

		public int speed;

		public int animation_id;

		public int common_event_id;

		public int base_damage;

		public float variance;

		public float atk_f;

		public bool physical_attack;

		public bool damage_to_mp;

		public bool absorb_damage;

		public bool ignore_defense;

		public int[] element_set;

		public int[] plus_state_set;

		public int[] minus_state_set;

		public int stun;

		/// <summary>
		/// These private static arrays are shared by every UsableItem instance.
		/// </summary>
		private static int[] for_opponent_array;

		private static int[] for_friend_array;

		private static int[] for_dead_friend_array;

		private static int[] for_one_array;

		private static int[] for_random_array;

		private static int[] for_all_array;

		private static int[] need_selection_array;

		private static int[] battle_ok_array;

		private static int[] menu_ok_array;
	}
}
