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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void binary_write(BinaryWriter x) {
		}

		/// <summary>
		/// The targeting flags are get-only properties, not stored fields, so they are not part of
		/// the serialized field list.
		/// </summary>
		public bool for_opponent {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_friend {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_dead_friend {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_user {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool is_summon {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_one {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_two {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_three {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_random {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool for_all {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool dual {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool need_selection {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool battle_ok {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool menu_ok {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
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
