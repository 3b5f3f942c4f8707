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
		public override void binary_read(BinaryReader x) {
			base.binary_read(x);
			rage_all = x.ReadInt32();
			rage_target = x.ReadInt32();
			scope = x.ReadInt32();
			occasion = x.ReadInt32();
			speed = x.ReadInt32();
			animation_id = x.ReadInt32();
			common_event_id = x.ReadInt32();
			base_damage = x.ReadInt32();
			variance = x.ReadSingle();
			atk_f = x.ReadSingle();
			physical_attack = x.ReadBoolean();
			damage_to_mp = x.ReadBoolean();
			absorb_damage = x.ReadBoolean();
			ignore_defense = x.ReadBoolean();
			element_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			plus_state_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			minus_state_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			stun = x.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_write(BinaryWriter x) {
			base.binary_write(x);
			x.Write(rage_all);
			x.Write(rage_target);
			x.Write(scope);
			x.Write(occasion);
			x.Write(speed);
			x.Write(animation_id);
			x.Write(common_event_id);
			x.Write(base_damage);
			x.Write(variance);
			x.Write(atk_f);
			x.Write(physical_attack);
			x.Write(damage_to_mp);
			x.Write(absorb_damage);
			x.Write(ignore_defense);
			RecordIO.WriteArray(x, element_set, v => x.Write(v));
			RecordIO.WriteArray(x, plus_state_set, v => x.Write(v));
			RecordIO.WriteArray(x, minus_state_set, v => x.Write(v));
			x.Write(stun);
		}

		/// <summary>
		/// The targeting flags are get-only properties, not stored fields, so they are not part of
		/// the serialized field list.
		/// </summary>
		public bool for_opponent {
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
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Array.IndexOf(need_selection_array, scope) >= 0; }
		}

		public bool battle_ok {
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
			for_opponent_array = new int[] { 1, 2, 3, 4, 5, 6 };
			for_friend_array = new int[] { 7, 8, 9, 10, 11 };
			for_dead_friend_array = new int[] { 9, 10 };
			for_one_array = new int[] { 1, 3, 4, 7, 9, 11 };
			for_random_array = new int[] { 4, 5, 6 };
			for_all_array = new int[] { 2, 8, 10 };
			need_selection_array = new int[] { 1, 3, 7, 9 };
			battle_ok_array = new int[] { 0, 1 };
			menu_ok_array = new int[] { 0, 2 };
		}

		public int rage_all;

		public int rage_target;

		public int scope;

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
