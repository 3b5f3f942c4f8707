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

		private List<Token> tokens;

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

		/// <summary>
		/// A dead battler in battle starts its collapse effect.
		/// </summary>
		public virtual void perform_collapse() {
			if (dead && Globals.game_temp != null && Globals.game_temp.in_battle)
				collapse = true;
		}

		public abstract IEnumerable<String> tags {
			get;
		}

		/// <summary>
		/// Attribute slots, in the order of the stats mig ... agi; slot 0 is not used.
		/// </summary>
		public enum Attribute : int {
			MIG = 1,
			LUK = 2,
			CHA = 3,
			SKI = 4,
			HEA = 5,
			CON = 6,
			RFX = 7,
			AGI = 8,
		}

		/// <summary>
		/// One value per attribute slot, read and written by slot number or by Attribute.
		/// </summary>
		public sealed class AttributeValues {
			private readonly int[] values = new int[9];

			public int this[int slot] {
				get { return values[slot]; }
				set { values[slot] = value; }
			}

			public int this[Attribute slot] {
				get { return values[(int)slot]; }
				set { values[(int)slot] = value; }
			}
		}

		/// <summary>
		/// A state stack held by a battler; the lists are keyed by state id in gi_StatesTokens.
		/// </summary>
		public sealed class Token {
		}

		/// <summary>
		/// Attribute values set outright (a stat preset, a summon's copy of its caster); 0 leaves
		/// the base value of the battler kind in force.
		/// </summary>
		internal AttributeValues attributes;

		/// <summary>
		/// Offsets from the base values, kept by the stat setters.
		/// </summary>
		internal AttributeValues base_attribute_mod;

		/// <summary>
		/// States that this battler never takes.
		/// </summary>
		public List<int> state_resistance;

		/// <summary>
		/// Lists kept by the battler kind (the skill list first); see Game_Actor.
		/// </summary>
		public List<System.Collections.IList> primitive_list;

		/// <summary>
		/// Remaining turns of each state, by state id.
		/// </summary>
		public Dictionary<int, int> status_turns;

		/// <summary>
		/// Percentage of the damage dealt that the battler gets back as HP.
		/// </summary>
		public int drain;

		public int _level;
		/// <summary>
		/// Enemy data of the battler (an enemy, or the form a summon takes).
		/// </summary>
		internal RPG.Enemy enemy;
		public int actor_id = -1;
		public int _gold;
		public string _name;
		protected List<int> _element_set;

		protected Game_Battler() {
			initialize();
		}

		protected Game_Battler(Game_Unit unit) {
			_friends_unit = unit;
			initialize();
		}

		/// <summary>
		/// Resets the battle state: full lists, no states, no damage and no bonus.
		/// </summary>
		public void initialize() {
			battler_name = "";
			battler_hue = 0;
			_hp = 0;
			_mp = 0;
			action = new Game_BattleAction(this);
			_states = new List<int>();
			status_turns = new Dictionary<int, int>();
			_added_states = new List<int>();
			_removed_states = new List<int>();
			_remained_states = new List<int>();
			_skills = new List<int>();
			gi_StatesTokens = new SDictionary<int, List<Token>>();
			tokens = new List<Token>();
			addRemoveStatesSprite = new Queue<int>();
			attributes = new AttributeValues();
			base_attribute_mod = new AttributeValues();
			state_resistance = new List<int>();
			primitive_list = new List<System.Collections.IList>();
			mig_plus = luk_plus = cha_plus = ski_plus = hea_plus = cons_plus = rfx_plus = agi_plus = 0;
			maxhp_plus = maxmp_plus = 0;
			hidden = false;
			immortal = false;
			clear_extra_values();
			clear_sprite_effects();
		}

		/// <summary>
		/// Clears the values that only last while a state or an action holds.
		/// </summary>
		public virtual void clear_extra_values() {
			mig_plus = luk_plus = cha_plus = ski_plus = hea_plus = cons_plus = rfx_plus = agi_plus = 0;
			maxhp_plus = maxmp_plus = 0;
		}

		/// <summary>
		/// Takes the enemy data with the given id.
		/// </summary>
		internal virtual void constructor(int id) {
			RPG.Enemy data;
			if (Database.enemies_data.GetData().TryGetValue(id, out data))
				enemy = data;
		}

		public void clear_sprite_effects() {
			animation_id = 0;
			animation_mirror = false;
			white_flash = false;
			blink = false;
			collapse = false;
		}

		public void clear_action_results() {
			skipped = false;
			missed = false;
			evasion_div = 0;
			critical_mult = 0;
			absorbed = false;
			hp_damage = 0;
			mp_damage = 0;
			CRITICAL_HIT = CRITICAL_HIT_FLAG = EVADE_HIT = false;
			damage_string = HP_DAMAGE_STRING = MP_DAMAGE_STRING = null;
			_added_states.Clear();
			_removed_states.Clear();
			_remained_states.Clear();
		}

		/// <summary>
		/// One frame: the particle timer counts down.
		/// </summary>
		public virtual void update() {
			if (particleTimer > 0)
				particleTimer--;
		}

		#region Unit
		public Game_Unit friends_unit {
			get { return _friends_unit; }
			set { _friends_unit = value; }
		}

		public Game_Unit opponents_unit {
			get { return _friends_unit == null ? null : _friends_unit.opponent; }
		}

		/// <summary>
		/// 1 for the party's side, 2 for the troop's side.
		/// </summary>
		public int group {
			get { return _friends_unit is Game_Troop ? 2 : 1; }
		}

		public virtual int index {
			get { return _index; }
		}

		internal virtual int id {
			get { return battle_id; }
		}

		internal virtual bool isActor {
			get { return false; }
		}

		public virtual bool hiddenHp {
			get { return false; }
		}

		/// <summary>
		/// Weight of this battler when a target is picked at random.
		/// </summary>
		internal virtual int odds {
			get { return 1; }
		}

		internal int last_target_index {
			get { return action == null ? -1 : action.target_index; }
		}

		/// <summary>
		/// Called once the opposing unit is known.
		/// </summary>
		public virtual void setup_opponentDependantData() {
		}
		#endregion

		#region Name, HP, MP
		internal virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Maximum HP before bonuses: worked out from the enemy data, (mod + 4 + 4 * level) / 4 * 2 *
		/// basic, for a battler that has it, else the value kept in cached_maxhp.
		/// </summary>
		internal virtual int base_maxhp {
			get { return enemy != null ? (int)((enemy.hp_mod + 4 + (4 * (int)enemy.level)) / 4.0f * (2 * enemy.basic)) : cached_maxhp; }
		}

		internal virtual int base_maxmp {
			get { return enemy != null ? (int)((enemy.mp_mod + 4 + (4 * (int)enemy.level)) / 4.0f * (2 * enemy.basic)) : cached_maxmp; }
		}

		public int maxhp {
			get { return Math.Max(1, base_maxhp + maxhp_plus); }
			set { maxhp_plus += value - maxhp; _hp = Math.Min(_hp, maxhp); }
		}

		public int maxmp {
			get { return Math.Max(0, base_maxmp + maxmp_plus); }
			set { maxmp_plus += value - maxmp; _mp = Math.Min(_mp, maxmp); }
		}

		/// <summary>
		/// HP is kept within 0..maxhp; reaching 0 adds the death state (1) unless immortal, and
		/// any HP above 0 takes it away.
		/// </summary>
		internal virtual int hp {
			get { return _hp; }
			set {
				_hp = Math.Max(0, Math.Min(maxhp, value));
				if (_hp == 0 && !state(1) && !immortal)
					add_state(1);
				else if (_hp > 0)
					remove_state(1);
			}
		}

		internal virtual int mp {
			get { return _mp; }
			set { _mp = Math.Max(0, Math.Min(maxmp, value)); }
		}

		public float hp_rate() {
			return maxhp == 0 ? 0 : (float)hp / maxhp;
		}

		public float mp_rate() {
			return maxmp == 0 ? 0 : (float)mp / maxmp;
		}

		public void gain_hp(int value) {
			hp += value;
		}

		public bool dead {
			get { return !hidden && hp == 0 && !immortal; }
		}

		public bool exist {
			get { return !hidden && !dead; }
		}

		/// <summary>
		/// Alive, with a quarter or less of its HP left.
		/// </summary>
		public bool dying {
			get { return exist && hp <= maxhp / 4; }
		}

		/// <summary>
		/// A battler that is neither hidden nor dead gets back its HP and MP and loses its states.
		/// </summary>
		public virtual void recover_all() {
			_hp = maxhp;
			_mp = maxmp;
			for (int i = _states.Count - 1; i >= 0; i--)
				remove_state(_states[i]);
		}
		#endregion

		#region Stats
		/// <summary>
		/// A stat: the value set outright or the base value of the battler kind, plus the offset
		/// and the bonus; each state that lists the attribute in its parameters changes it by its
		/// parameter_change percent. At least 1.
		/// </summary>
		private int stat(Attribute a, int base_value, int plus) {
			int n = (attributes[a] != 0 ? attributes[a] : base_value) + base_attribute_mod[a] + plus;
			foreach (RPG.State st in states) {
				if (st.parameters != null && Array.IndexOf(st.parameters, (int)a) >= 0)
					n = n * (100 + st.parameter_change) / 100;
			}
			return Math.Max(1, n);
		}

		internal virtual int mig { get { return stat(Attribute.MIG, base_mig, mig_plus); } set { mig_plus += value - mig; } }
		internal virtual int luk { get { return stat(Attribute.LUK, base_luk, luk_plus); } set { luk_plus += value - luk; } }
		internal virtual int cha { get { return stat(Attribute.CHA, base_cha, cha_plus); } set { cha_plus += value - cha; } }
		internal virtual int ski { get { return stat(Attribute.SKI, base_ski, ski_plus); } set { ski_plus += value - ski; } }
		internal virtual int hea { get { return stat(Attribute.HEA, base_hea, hea_plus); } set { hea_plus += value - hea; } }
		internal virtual int cons { get { return stat(Attribute.CON, base_cons, cons_plus); } set { cons_plus += value - cons; } }
		internal virtual int rfx { get { return stat(Attribute.RFX, base_rfx, rfx_plus); } set { rfx_plus += value - rfx; } }
		internal virtual int agi { get { return stat(Attribute.AGI, base_agi, agi_plus); } set { agi_plus += value - agi; } }

		/// <summary>
		/// Elements of the battler's attack.
		/// </summary>
		internal virtual List<int> element_set {
			get { return _element_set ?? (_element_set = new List<int>()); }
			set { _element_set = value; }
		}

		/// <summary>
		/// States that the battler's attack adds.
		/// </summary>
		internal virtual List<int> plus_state_set {
			get { return new List<int>(); }
		}
		#endregion

		#region States
		public List<RPG.State> states {
			get {
				List<RPG.State> list = new List<RPG.State>();
				SDictionary<int, RPG.State> data = Database.states_data.GetData();
				foreach (int id in _states) {
					RPG.State st;
					if (data.TryGetValue(id, out st))
						list.Add(st);
				}
				return list;
			}
		}

		public bool state(int state_id) {
			return _states.Contains(state_id);
		}

		/// <summary>
		/// The strongest restriction of the states: 1 no magic, 2 confused, 3 attacks allies,
		/// 4 cannot move.
		/// </summary>
		public int restriction {
			get {
				int r = 0;
				foreach (RPG.State st in states)
					r = Math.Max(r, st.restriction);
				return r;
			}
		}

		public bool movable {
			get { return exist && restriction < 4; }
		}

		public bool confusion() {
			return exist && restriction == 2;
		}

		public bool slave() {
			return exist && restriction == 3;
		}

		/// <summary>
		/// True when a state bars reviving this battler.
		/// </summary>
		public bool seal_revive {
			get {
				foreach (RPG.State st in states)
					if (st.nonresistance && st.id != 1)
						return true;
				return false;
			}
		}

		/// <summary>
		/// True for a battler that HP recovery can bring back (down but not hidden).
		/// </summary>
		public bool crecovering_HP {
			get { return !hidden && hp == 0; }
		}

		public bool state_resist(int state_id) {
			return state_resistance.Contains(state_id);
		}

		/// <summary>
		/// Adds a state: resisted states and states offset by an opposite one are not added; the
		/// death state takes the HP to 0; the state's state_set is taken away.
		/// </summary>
		public void add_state(int state_id) {
			RPG.State st;
			if (!Database.states_data.GetData().TryGetValue(state_id, out st))
				return;
			if (state_resist(state_id) && !st.nonresistance)
				return;
			if (!state(state_id)) {
				if (state_id == 1)
					_hp = 0;
				_states.Add(state_id);
				_added_states.Add(state_id);
				addRemoveStatesSprite.Enqueue(state_id);
				states_changed = true;
				if (state_id == 1 && on_die != null)
					on_die(this);
			} else {
				_remained_states.Add(state_id);
			}
			status_turns[state_id] = st.hold_turn;
			if (st.state_set != null)
				foreach (int i in st.state_set)
					if (i != state_id)
						remove_state(i);
			_states.Sort((a, b) => Database.states_data.GetData()[b].priority.CompareTo(Database.states_data.GetData()[a].priority));
		}

		/// <summary>
		/// Tells by state id whether the state holds on the battler (applied and not taken away).
		/// </summary>
		public StateApplied state_apply {
			get { return new StateApplied(this); }
		}

		public struct StateApplied {
			private readonly Game_Battler battler;
			public StateApplied(Game_Battler battler) {
				this.battler = battler;
			}
			public bool this[int state_id] {
				get { return battler.state(state_id); }
			}
		}

		public void remove_state(int state_id) {
			if (!state(state_id))
				return;
			if (state_id == 1 && _hp == 0) {
				_hp = 1;
				if (on_resurrect != null)
					on_resurrect(this);
			}
			_states.Remove(state_id);
			status_turns.Remove(state_id);
			_removed_states.Add(state_id);
			addRemoveStatesSprite.Enqueue(-state_id);
			states_changed = true;
		}

		/// <summary>
		/// End of a turn: each timed state loses a turn and may wear off with its release chance.
		/// </summary>
		public void remove_states_auto() {
			foreach (int id in new List<int>(_states)) {
				RPG.State st = Database.states_data.GetData()[id];
				if (status_turns.ContainsKey(id) && status_turns[id] > 0) {
					status_turns[id]--;
				} else if (st.auto_release_prob > 0 && Globals.rangen.Next(100) < st.auto_release_prob) {
					remove_state(id);
				}
			}
		}

		public void remove_states_battle() {
			foreach (RPG.State st in states)
				if (st.battle_only)
					remove_state(st.id);
		}
		#endregion

		#region Skills
		public virtual List<int> skills_id {
			get { return _skills; }
		}

		public List<int> skills {
			get { return skills_id; }
		}

		public void learn_skill(int skill_id) {
			if (!skills_id.Contains(skill_id))
				skills_id.Add(skill_id);
		}

		/// <summary>
		/// Learns a skill; the name tells which sound is shown with it ("Damage" on a level-up).
		/// </summary>
		public void learn_skill(int skill_id, string sound) {
			learn_skill(skill_id);
			last_skill_id = skill_id;
		}

		public void remove_skill(int skill_id) {
			skills_id.Remove(skill_id);
		}

		/// <summary>
		/// Name of the battler's first element, null without one.
		/// </summary>
		public string elementText {
			get { return element_set.Count > 0 ? Database.system_data.GetData().elements[element_set[0]] : null; }
		}

		/// <summary>
		/// The states that change a stat, each with its remaining turns.
		/// </summary>
		public KeyValuePair<int, int>[] state_statsTurnPlusMinus {
			get {
				var list = new List<KeyValuePair<int, int>>();
				foreach (RPG.State st in states)
					if (st.parameters != null && Array.Exists(st.parameters, p => p != 0 && p != 100))
						list.Add(new KeyValuePair<int, int>(st.id, status_turns.TryGetValue(st.id, out int turns) ? turns : 0));
				return list.ToArray();
			}
		}

		/// <summary>
		/// Set while the battler's stat changes work the other way round, so a loss shows as a gain.
		/// </summary>
		public bool inverted_pstate;

		/// <summary>
		/// What is added to the stat in attribute slot (1 MIG ... 8 AGI) over its base value.
		/// </summary>
		public int plus(int slot) {
			int[] plus_values = { 0, mig_plus, luk_plus, cha_plus, ski_plus, hea_plus, cons_plus, rfx_plus, agi_plus };
			return base_attribute_mod[slot] + plus_values[slot];
		}

		/// <summary>
		/// What each attribute slot stands over its base value now (plus, by slot).
		/// </summary>
		public int[] act_changes {
			get {
				int[] changes = new int[9];
				for (int slot = 1; slot < changes.Length; slot++)
					changes[slot] = plus(slot);
				return changes;
			}
		}

		/// <summary>
		/// For each element, how many of the battler's states hold it.
		/// </summary>
		public int[] act_res_changes {
			get {
				int[] changes = new int[Database.system_data.GetData().elements.Length];
				foreach (RPG.State st in states)
					if (st.element_set != null)
						foreach (int e in st.element_set)
							if (e >= 0 && e < changes.Length)
								changes[e]++;
				return changes;
			}
		}

		/// <summary>
		/// The battler as an actor; null for the other battlers.
		/// </summary>
		public Game_Actor actor {
			get { return this as Game_Actor; }
		}

		/// <summary>
		/// The skill at place index of the battler's skill list (a skill window's item).
		/// </summary>
		public RPG.Skill item(int index) {
			return Database.skills_data.GetData()[skills_id[index]];
		}

		public bool skill_learn(int skill_id) {
			return skills_id.Contains(skill_id);
		}

		/// <summary>
		/// A skill can be used by a movable battler that knows it, when its MP covers the cost.
		/// </summary>
		public bool skill_can_use(int skill_id) {
			if (!movable || !skill_learn(skill_id))
				return false;
			RPG.Skill skill;
			if (Database.skills_data.GetData().TryGetValue(skill_id, out skill))
				return skill.mp_cost <= mp && (restriction != 1 || skill.physical_attack);
			return false;
		}

		public bool item_can_use(int item_id) {
			return movable && Globals.game_party != null && Globals.game_party.has_item(item_id, 1);
		}
		#endregion

		#region Damage
		/// <summary>
		/// Damage of this battler's attack on the target: 4 * might - 2 * the target's
		/// constitution, halved when the target guards, with the shared variance in percent.
		/// </summary>
		public int make_obj_damage_value(Game_Battler target) {
			int damage = mig * 4 - target.cons * 2;
			if (damage < 0)
				damage = 0;
			if (variance > 0 && damage > 0) {
				int amp = Math.Max(damage * variance / 100, 1);
				damage += Globals.rangen.Next(amp + 1) + Globals.rangen.Next(amp + 1) - amp;
			}
			if (target.guarding)
				damage /= 2;
			return damage;
		}

		/// <summary>
		/// Takes the damage from the HP and records it for display with the name of what dealt it.
		/// </summary>
		public void make_damage(int value, string item_name) {
			hp_damage = value;
			pure_hp_damage = value;
			last_damage_item = item_name;
			damage_string = value == 0 ? "MISS" : value.ToString();
			HP_DAMAGE_STRING = value >= 0 ? loc_name + " takes " + value + " damage" + (string.IsNullOrEmpty(item_name) ? "!" : " from " + item_name + "!")
				: loc_name + " recovers " + (-value) + " HP!";
			hp -= value;
			if (value > 0 && hp > 0) {
				foreach (RPG.State st in states)
					if (st.release_by_damage)
						remove_state(st.id);
			}
		}

		public string last_damage_item;

		/// <summary>
		/// Results of the last action for the battle messages: a critical hit (CRITICAL_HIT_FLAG
		/// while its message waits), an evasion, and the texts of the damage taken.
		/// </summary>
		public bool CRITICAL_HIT;
		public bool CRITICAL_HIT_FLAG;
		public bool EVADE_HIT;
		public string damage_string;
		public string HP_DAMAGE_STRING;
		public string MP_DAMAGE_STRING;

		/// <summary>
		/// The summons this battler called that are in its unit.
		/// </summary>
		public List<Game_Summon> SummonedBattlers {
			get {
				List<Game_Summon> list = new List<Game_Summon>();
				if (_friends_unit != null)
					foreach (Game_Summon s in _friends_unit.summons)
						if (s.summoning_battler == this)
							list.Add(s);
				return list;
			}
		}

		public virtual void execute_damage(Game_Battler user) {
			make_damage(user.make_obj_damage_value(this), "");
		}
		#endregion

		#region Battle turns
		/// <summary>
		/// Turns of the battle clock an action of the battler takes.
		/// </summary>
		public int attack_speed;

		/// <summary>
		/// Data of the other player's actor that this battler stands for in an online battle.
		/// </summary>
		public PublicData.PublicActorData publicActorData;

		/// <summary>
		/// Start of a battle: no action, no turn taken, no action results.
		/// </summary>
		public virtual void on_battle_start() {
			action.clear();
			turn_count = 0;
			acted = false;
			clear_action_results();
		}

		/// <summary>
		/// Start of a turn: the turn is counted and the timed states count down.
		/// </summary>
		public virtual void on_turn_start() {
			turn_count++;
			acted = false;
			turn_changed = true;
			remove_states_auto();
		}

		/// <summary>
		/// Lets the battler's sprite take its new look.
		/// </summary>
		public void update_sprite() {
			if (sprite != null)
				sprite.update();
		}

		/// <summary>
		/// After the stats of a unique battler changed: HP and MP full at the new maxima.
		/// </summary>
		public void adjust_data_to_unique_stats_hp() {
			_hp = maxhp;
			_mp = maxmp;
		}
		#endregion

		#region Battle sequence state (a summon copies it from its caster)
		public int attackAnimation;
		public int attackOrder;
		public string attackSound;
		public float battlerX, battlerY, battlerZControl;
		public float[] battlePose;
		public RPG.Damage damage = new RPG.Damage();
		public int damageAnimationPart;
		public int[][] damageAnimationPartMatrix;
		public bool damageAnimationSoundPlayed;
		public string damageGraphic;
		public string damageInfo;
		public int damageOrder;
		public int damagePose;
		public int damageReaction;
		public bool doSuccessiveAttack;
		public int element_id;
		public List<Game_Battler> enemys_targets_battlers = new List<Game_Battler>();
		public string graphic;
		public int levelEffect;
		public bool levelUp;
		public string LevelSound;
		public int max_hit;
		public int nameEffect;
		public int his_attacker_order;
		public int required_qliphoth;
		public int required_etherbullet;
		public int required_angelsbullet;
		public bool use_energyexitorcism;
		public int his_restSkill;
		public int skill_restCease;
		public int rest_penalty_timer;
		public int rest_regen_count;
		public int ethertypeapplictions;
		public int frame;
		public int his_skillsApplicationTimer;
		public int his_slot_uses_number;
		public int hitEffect;
		public bool improvable;
		public bool is_afraid, is_attacking, is_berserk, is_busy, is_entropied, is_heavy_blind, is_hurt, is_hurt_okay,
			is_recharged, is_stuned, is_overtaked, is_backguard, is_guarding;
		public bool assign_overtake;
		public int max_parts_damage;
		public int orbitProjectile;
		public int order;
		public int original_status_effect_for_replace;
		public int soulwrath;
		public bool spiritThrough;
		public bool hasSpiritThrough;
		public int spiritThrough_timer;
		public int special_power_up_qliphoth_time;
		public Game_Battler origin_battler;
		public int qliphoth_transfer;
		public int qliphoth_transfer_timer;
		public int _qliphoth_power;
		public int __qliphoth_power;
		public int ether_bullet;
		public int angels_bullet;
		public int ember_bullets;
		public bool transImmunity;
		public Game_BattleAction last_action;
		public bool rigorous_stance;
		public int rigorous_stance_effect;
		public int ward_save;
		public bool effected;
		public bool had_attacked;
		public Dictionary<int, int> _skills_cost_qliphoths = new Dictionary<int, int>();
		public List<int> buffs = new List<int>();
		public int[] critical_parts_order;
		public SDictionary<string, int> data = new SDictionary<string, int>();
		public int holy_strength;
		public bool invisible;
		public string last_other_log;
		public string last_send_log;
		public int miss_hit_repeat;
		public List<int> passive_skills = new List<int>();
		public int pendulum_state;
		public bool qliphoth_gauge_refered;
		public int qliphoth_hurt;
		public string revenge_target_name;
		public int revenge_target_position;
		public bool revenge_attack_locked;
		public int revenge_flanders_hpdmg;
		public int revenge_flanders_mpdmg;
		public List<int> state_changes = new List<int>();
		public bool state_immune_brignt;
		public bool state_immune_causal;
		public int state_reverb;
		public int strengthen_counter;
		public int synchronization;
		public int tarot_lives;
		public int tarot_multicast;
		public int tarot_multicast_timer;
		public int tarot_temperance;
		public int tarot_temperance_timer;
		public int temp_tarot_multicast;
		public int temp_tarot_temperance;
		public bool temp_was_changed_due_to_help_without_guard;
		public int ube_light_position;
		public string ube_name;
		public string ube_name_tag;
		/// <summary>
		/// Kinds of the battler (element or race ids).
		/// </summary>
		public int[] type = new int[0];
		public int wound;
		public int wound_turns;
		public Game_Battler wound_attacker;
		public bool wound_critical;
		public Game_Battler link_battler;
		public int link_type;
		public int tachiefade;
		public bool killed;
		public int location;
		public int used_npower;
		public int ai_type;
		public AIData ai_data = new AIData();
		public ActorData actordata;
		public AITable ais;

		/// <summary>
		/// The AI that drives the battler.
		/// </summary>
		public sealed class AIData {
			public int ai_id;
		}

		/// <summary>
		/// AI rules by enemy id; ai_for gives the rules for one enemy, or these when it has none.
		/// </summary>
		public sealed class AITable {
			public readonly Dictionary<int, AITable> by_enemy = new Dictionary<int, AITable>();

			public AITable ai_for(int enemy_id) {
				AITable table;
				return by_enemy.TryGetValue(enemy_id, out table) ? table : this;
			}
		}

		/// <summary>
		/// Data that a battler played by a person brings: its AI rules.
		/// </summary>
		public sealed class ActorData {
			public AITable ais = new AITable();
		}

		/// <summary>
		/// Power available to pay the qliphoth cost of the equipped skills.
		/// </summary>
		public int qliphoth_power {
			get { return _qliphoth_power; }
			set { _qliphoth_power = value; }
		}

		public void set_bullets(int ether, int angels) {
			ether_bullet = ether;
			angels_bullet = angels;
		}
		#endregion

		#region Perks
		/// <summary>
		/// The perks the battler has equipped for the battle.
		/// </summary>
		public Game_Perks perks = new Game_Perks();

		/// <summary>
		/// Names of the equipped perks switched off for this battle.
		/// </summary>
		internal HashSet<string> ineffective_perks = new HashSet<string>();

		/// <summary>
		/// The perks already activated in this battle; a perk takes effect once.
		/// </summary>
		internal List<RPG.Perk> activated_perks = new List<RPG.Perk>();

		/// <summary>
		/// What the activated perks gave: maximum HP and MP, and the state resistances they added.
		/// </summary>
		private int perk_maxhp_bonus, perk_maxmp_bonus;
		private List<int> perk_state_resistance = new List<int>();

		/// <summary>
		/// Equips the battler for a new battle: what the perks of the last one gave is taken back,
		/// it takes the perks of its unit into its own list, and every perk is effective and not
		/// yet activated.
		/// </summary>
		internal void equipPerks() {
			maxhp_plus -= perk_maxhp_bonus;
			maxmp_plus -= perk_maxmp_bonus;
			perk_maxhp_bonus = perk_maxmp_bonus = 0;
			foreach (int state_id in perk_state_resistance)
				state_resistance.Remove(state_id);
			perk_state_resistance.Clear();
			if (friends_unit != null)
				foreach (RPG.Perk p in friends_unit.perks.list)
					if (!perks.list.Contains(p))
						perks.list.Add(p);
			ineffective_perks.Clear();
			activated_perks.Clear();
		}

		/// <summary>
		/// The leader's first pass: its perks are equipped before the others switch off the
		/// leader-only ones.
		/// </summary>
		internal void equipPerks1() {
			equipPerks();
		}

		/// <summary>
		/// Switches the named perks on or off for this battle.
		/// </summary>
		internal void switch_perk_effective(bool effective, params string[] names) {
			foreach (string n in names) {
				if (effective)
					ineffective_perks.Remove(n);
				else
					ineffective_perks.Add(n);
			}
		}

		/// <summary>
		/// The equipped perks that are switched on.
		/// </summary>
		internal IEnumerable<RPG.Perk> effective_perks {
			get {
				foreach (RPG.Perk p in perks.list)
					if (!ineffective_perks.Contains(p.name))
						yield return p;
			}
		}

		/// <summary>
		/// Before activation: the perks of the opponents' battlers listen for the activations of
		/// this battler's perks.
		/// </summary>
		internal void preActivatePerks_step1() {
			if (opponents_unit != null)
				foreach (Game_Battler b in opponents_unit.members)
					perks.addActivationListener(b.perks);
		}

		/// <summary>
		/// First pass: each effective perk not yet activated takes effect on the battler (state
		/// immunities join its resistances, resource perks raise its maximum HP and MP).
		/// </summary>
		internal void activatePerks() {
			foreach (RPG.Perk p in new List<RPG.Perk>(effective_perks)) {
				if (activated_perks.Contains(p))
					continue;
				activated_perks.Add(p);
				if (p.effects == null)
					continue;
				foreach (RPG.Perk.PerkEffect e in p.effects) {
					switch (e.type) {
						case RPG.Perk.EffectType.StateImmunity:
							foreach (int state_id in e.parameters)
								if (!state_resistance.Contains(state_id)) {
									state_resistance.Add(state_id);
									perk_state_resistance.Add(state_id);
								}
							break;
						case RPG.Perk.EffectType.Resources:
							if (e.parameters.Length > 0) {
								maxhp_plus += e.parameters[0];
								perk_maxhp_bonus += e.parameters[0];
								perk_hp_gain += e.parameters[0];
							}
							if (e.parameters.Length > 1) {
								maxmp_plus += e.parameters[1];
								perk_maxmp_bonus += e.parameters[1];
								perk_mp_gain += e.parameters[1];
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// HP and MP that the resource perks added to the maxima, not yet given to the battler.
		/// </summary>
		private int perk_hp_gain, perk_mp_gain;

		/// <summary>
		/// Second pass, once every battler of the unit has had the first: a living battler gains
		/// the HP and MP that the perks added to its maxima.
		/// </summary>
		internal void activatePerks2() {
			if (!dead) {
				hp = Math.Min(maxhp, hp + perk_hp_gain);
				mp = Math.Min(maxmp, mp + perk_mp_gain);
			}
			perk_hp_gain = perk_mp_gain = 0;
		}

		/// <summary>
		/// A hook that tells, when the battler is hit, whether it draws the attacks (Taunter) and
		/// with which aggro and hate; null when the battler has none.
		/// </summary>
		internal delegate bool DamageHook(out int aggro, out int hate);
		internal DamageHook getOnDMG;
		internal int _aggro;
		#endregion

		#region IBinarizable
		public void binary_write(System.IO.BinaryWriter writer) {
			writer.Write(_hp);
			writer.Write(_mp);
			writer.Write(_name ?? "");
			writer.Write(_level);
			writer.Write(_gold);
			writer.Write(hidden);
			writer.Write(immortal);
			writer.Write(_states.Count);
			foreach (int id in _states) {
				writer.Write(id);
				int turns;
				writer.Write(status_turns.TryGetValue(id, out turns) ? turns : 0);
			}
			writer.Write(_skills.Count);
			foreach (int id in _skills)
				writer.Write(id);
			foreach (int v in new int[] { mig_plus, luk_plus, cha_plus, ski_plus, hea_plus, cons_plus, rfx_plus, agi_plus, maxhp_plus, maxmp_plus })
				writer.Write(v);
			for (int i = 1; i <= 8; i++) {
				writer.Write(attributes[i]);
				writer.Write(base_attribute_mod[i]);
			}
			writer.Write(state_resistance.Count);
			foreach (int id in state_resistance)
				writer.Write(id);
		}

		public void binary_read(System.IO.BinaryReader reader) {
			_hp = reader.ReadInt32();
			_mp = reader.ReadInt32();
			_name = reader.ReadString();
			_level = reader.ReadInt32();
			_gold = reader.ReadInt32();
			hidden = reader.ReadBoolean();
			immortal = reader.ReadBoolean();
			_states.Clear();
			status_turns.Clear();
			for (int n = reader.ReadInt32(); n > 0; n--) {
				int id = reader.ReadInt32();
				_states.Add(id);
				status_turns[id] = reader.ReadInt32();
			}
			_skills.Clear();
			for (int n = reader.ReadInt32(); n > 0; n--)
				_skills.Add(reader.ReadInt32());
			mig_plus = reader.ReadInt32();
			luk_plus = reader.ReadInt32();
			cha_plus = reader.ReadInt32();
			ski_plus = reader.ReadInt32();
			hea_plus = reader.ReadInt32();
			cons_plus = reader.ReadInt32();
			rfx_plus = reader.ReadInt32();
			agi_plus = reader.ReadInt32();
			maxhp_plus = reader.ReadInt32();
			maxmp_plus = reader.ReadInt32();
			for (int i = 1; i <= 8; i++) {
				attributes[i] = reader.ReadInt32();
				base_attribute_mod[i] = reader.ReadInt32();
			}
			state_resistance.Clear();
			for (int n = reader.ReadInt32(); n > 0; n--)
				state_resistance.Add(reader.ReadInt32());
		}
		#endregion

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
