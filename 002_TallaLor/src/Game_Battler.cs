namespace TallaLor {
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// Base class for all units.
	/// </summary>
	public abstract partial class Game_Battler : IBinarizable {
		
		/// <summary>
		/// Array of states affecting battler.
		/// </summary>
		public List<int> _states;

		/// <summary>
		/// Specific hate variables which battle system uses
		/// </summary>
		public static int hate_summoned = 0;

		/// <summary>
		/// Specific hate variables which battle system uses
		/// </summary>
		public static int hate_summoner = 0;

		/// <summary>
		/// Specific hate variables which battle system uses
		/// </summary>
		public static int hate_debuff = 0;
		
		/// <summary>
		/// Specific hate variables which battle system uses
		/// </summary>
		public static int hate_buff = 0;

		/// <summary>
		/// Shared by every battler; the field is static, so one value applies to all units at once.
		/// </summary>
		internal static int variance;
		public int battle_id;
		/// <summary>
		/// Static hooks, so any handler set here fires for every battler that resurrects or dies.
		/// </summary>
		public static Action<Game_Battler> on_resurrect;
		public static Action<Game_Battler> on_die;
		public float turn;
		public string battler_name;
		public int battler_hue;
		public bool hidden;
		public bool immortal;
		public int animation_id;
		public bool animation_mirror;
		public bool white_flash;
		public bool blink;
		public bool collapse;
		public bool skipped;
		public bool missed;
		public int evasion_div;
		public int critical_mult;
		public bool absorbed;
		public int hp_damage;
		public int mp_damage;
		public int _index;
		public bool guarding;
		internal int slow_hp;
		internal int slow_mp;
		internal int hp_change;
		internal int mp_change;
		public int pure_hp_damage;
		public int _hp;
		public int _mp;
		private List<int> _skills;
		/// <summary>
		/// Tokens are keyed by state id, alongside the state ids held in _states.
		/// </summary>
		public SDictionary<int, List<Token>> gi_StatesTokens;
		public int last_skill_id;
		/// <summary>
		/// Added, removed and remained states are tracked in separate lists rather than derived
		/// from _states.
		/// </summary>
		public List<int> _added_states;
		public List<int> _removed_states;
		public List<int> _remained_states;
		public int screen_x;
		public int screen_y;
		public static int[] tred;
		/// <summary>
		/// Cached maximum values, held apart from the current _hp and _mp.
		/// </summary>
		internal int cached_maxhp;
		internal int cached_maxmp;
		internal Game_BattleAction action;
		public int tempV;
		internal Sprite_BattleCharacter sprite;
		public bool acted;
		
		public Unit_Type friendly_unit_type;

		private Game_Unit _friends_unit;
		
		/// <summary>
		/// Additional stats for battlers.
		/// </summary>
		public int mig_plus, luk_plus, cha_plus, ski_plus, hea_plus, cons_plus, rfx_plus, agi_plus;
		
		/// <summary>
		/// Bonuses are kept apart from the base values that each battler kind supplies through the
		/// abstract properties below.
		/// </summary>
		public int maxhp_plus, maxmp_plus;
		
		/// <summary>
		/// Used to determine if battler state has changed during battle.
		/// </summary>
		public bool states_changed;

		private bool perk_DZ_Atk_Done;

		private List<Token> tn;

		public Queue<int> addRemoveStatesSprite;
		public int particleTimer;
		public bool turn_changed;
		public int element_efficiency;
		private bool isClone;
		
		public int turn_count;

		public Game_Battler.ChallengeLevel challengeLevel;

		/// <summary>
		/// Each kind of battler supplies its own level, name, base stats, tags and collapse
		/// behaviour.
		/// </summary>
		public abstract int level {
			get;
			set;
		}

		public abstract string loc_name {
			get;
		}

		internal abstract int base_mig {
			get;
		}

		internal abstract int base_luk {
			get;
		}

		internal abstract int base_cha {
			get;
		}

		internal abstract int base_ski {
			get;
		}

		internal abstract int base_hea {
			get;
		}

		internal abstract int base_cons {
			get;
		}

		internal abstract int base_rfx {
			get;
		}

		internal abstract int base_agi {
			get;
		}

		public abstract void perform_collapse();

		public abstract IEnumerable<String> tags {
			get;
		}

		/// <summary>
		/// The explicit values run in order from 0 to 5, so NotSet is the default for a new battler
		/// and the values can be compared as ordered integers.
		/// </summary>
		public enum ChallengeLevel : int {
			NotSet = 0,
			Easy = 1,
			Medium = 2,
			Hard = 3,
			Boss = 4,
			Impossible = 5,
		}
	}
}
