using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TallaLor {
    /// <summary>Fake Unit
    /// 
    /// In giochi di rpg e nei jrpg in particolare è molto comune avere vari tipi di squadre, dalle party, in cui il giocatore
    /// è il padrone, ma anche in molti scontri l'avversario viene (Troop), a sua volta governato dalla CPU.
    /// Questa implementazione astrae una squadra mediante la classe Game_Unit, ed ereditando da essa classi più
    /// specifiche quali Game_Party, Game_Troop.
    /// </summary>
    public abstract partial class Game_Unit {
        /// <summary>Nemico dell'unità
        /// 
        /// Se si tratta di una party il nemico potrebbe essere una troop, o vice-verso se l'unità è una troop.
        /// </summary>
        Game_Unit _opponent;
        /// <summary>
        /// Subclasses may override the getter; Game_Troop always returns the main party whatever
        /// was set.
        /// </summary>
        public virtual Game_Unit opponent { get { return _opponent; } set { _opponent = value; } }

        /// <summary>Current Side
        /// 
        /// Indica se questa unità è un giocatore o un nemico, lo uso solo in un paio di punti specifici nella battle
        /// e motion.
        /// </summary>
        public abstract Side side { get; }

        public Game_Perks perks = new Game_Perks();
		public bool preemptive; // sneak attack
        /// <summary>
        /// The battler made to act next on this side, if any.
        /// </summary>
        internal Game_Battler forcing_battler;
        internal Stack<int[]> resource_changes_to_show = new Stack<int[]>();
        public List<Game_Summon> summons = new List<Game_Summon>();
        /// <summary>
        /// Shared by every unit because it is static.
        /// </summary>
        public static int[] base_resources;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal abstract void equipPerks();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal abstract void preActivatePerks_step1();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal abstract void activatePerks();
		public abstract Game_Battler member(int index);
		public abstract int max_level { get; }
        /// <summary>
        /// The unit's battlers in order: the party's actors, the troop's enemies.
        /// </summary>
        public abstract IReadOnlyList<Game_Battler> members { get; }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public Game_Unit() {
                    }

        #region Initialize
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void initialize() {
        }
        #endregion

        /// <summary>Uccidi la fake unit.
        /// 
        /// In particolare uccide i membri, cosa possa essere utile non sono riuscito a immaginarlo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void kill() {
            foreach (Game_Battler m in members)
                m.hp = 0;
                    }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void change_resource(int resource, int amount, bool show) {
            if (resource_changes_to_show != null)
                resource_changes_to_show.Push(new[] { resource, amount });
                    }
        #region Members

        #region Team Management
        /// <summary>
        /// The members that are neither hidden nor dead.
        /// </summary>
        internal List<Game_Battler> existing_members
        {
            get {
                List<Game_Battler> l = new List<Game_Battler>();
                foreach (Game_Battler m in members)
                    if (!m.hidden && !m.dead)
                        l.Add(m);
                                return l;
            }
        }
        internal List<Game_Battler> dead_members
        {
            get {
                List<Game_Battler> l = new List<Game_Battler>();
                foreach (Game_Battler m in members)
                    if (m.dead)
                        l.Add(m);
                                return l;
            }
        }
        /// <summary>
        /// Activates the perks of the members: their first pass, and the second too when both is
        /// set. A perk takes effect once a battle, so a repeated call changes nothing.
        /// </summary>
        internal void y_activate(bool both) {
            foreach (Game_Battler m in members)
                m.activatePerks();
            if (both)
                foreach (Game_Battler m in members)
                    m.activatePerks2();
        }
        #region rilasciato 2018-05-23 utilizzata per il fix personalizzato di alcune skill, che davano buff senza ritorno in certi ambiti
        [MethodImpl(MethodImplOptions.NoInlining)]
		internal void preActivatePerks_step2() {
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void preActivatePerks_step3() {
		}
        #endregion
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void clear_actions() {
            foreach (Game_Battler m in members)
                if (m.action != null)
                    m.action.clear();
                    }
        #region Randomize
        internal Game_Battler random_target {
            get {
                List<Game_Battler> l = existing_members;
                                return l.Count == 0 ? null : l[Globals.rangen.Next(l.Count)];
            }
        }
        internal Game_Battler random_dead_target {
            get {
                List<Game_Battler> l = dead_members;
                                return l.Count == 0 ? null : l[Globals.rangen.Next(l.Count)];
            }
        }
        /// <summary>
        /// A living member picked at random, each weighted by its agility (at least 1).
        /// </summary>
        internal Game_Battler agility_rand_member() {
            List<Game_Battler> l = existing_members;
            int total = 0;
            foreach (Game_Battler m in l)
                total += System.Math.Max(1, m.agi);
            if (total == 0)
                return null;
            int r = Globals.rangen.Next(total);
            foreach (Game_Battler m in l) {
                r -= System.Math.Max(1, m.agi);
                if (r < 0)
                    return m;
            }
            return null;
        }
        /// <summary>
        /// Whether the member at this index is there and alive.
        /// </summary>
        internal bool exist(int index) {
            return index >= 0 && index < members.Count && !members[index].hidden && !members[index].dead;
        }
        /// <summary>
        /// The member at this index if it is alive, else the first living member.
        /// </summary>
        internal Game_Battler smooth_target(int index) {
            if (exist(index))
                return members[index];
            List<Game_Battler> l = existing_members;
            return l.Count == 0 ? null : l[0];
        }
        #endregion
        #region AVGs
        /// <summary>Average Level
        /// 
        /// Come suggerisce il nome è la media del livello di tutti i membri.
        /// </summary>
        public float avg_level {
            get {
                if (members.Count == 0)
                    return 0F;
                float sum = 0F;
                foreach (Game_Battler m in members)
                    sum += m.level;
                                return sum / members.Count;
            }
        }
        internal int average_agi
        {
            get {
                if (members.Count == 0)
                    return 0;
                int sum = 0;
                foreach (Game_Battler m in members)
                    sum += m.agi;
                                return sum / members.Count;
            }
        }
        #endregion
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Update() {
                    }
        #region Properties
        #region All Dead / One 
        /// <summary>
        /// True when no member is left standing; Game_Troop adds a check that no summons remain.
        /// </summary>
        public virtual bool all_dead {
            get {
                                return existing_members.Count == 0;
            }
        }
        #endregion
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_states_battle() {
                    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void update_passive_skills_states() {
                    }

        #region 11Apr
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void add_summon(Game_Summon s) {
            if (!summons.Contains(s))
                summons.Add(s);
                    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void remove_summon(Game_Summon s) {
            summons.Remove(s);
                    }
        /// <summary>
        /// Passata la mappa con le variabili base_resources{0} "hp", {1} "mp", {2} "sp", genera quelle special
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void set_base_resources_online_battle(string[] p) {
            base_resources = new int[p.Length];
            for (int i = 0; i < p.Length; i++)
                int.TryParse(p[i], out base_resources[i]);
                    }
        #endregion
    }
}
