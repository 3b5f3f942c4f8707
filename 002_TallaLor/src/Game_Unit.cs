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
		public abstract Game_Battler member(int p0);
		public abstract int max_level { get; }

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
                    }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void change_resource(int b, int c, bool d) {
                    }
        #region Members

        #region Team Management
        /// <summary>
        /// Always returns null in this class, so callers that iterate it need an override.
        /// </summary>
        internal List<Game_Battler> existing_members
        {
            get {
                                return null;
            }
        }
        internal List<Game_Battler> dead_members
        {
            get {
                                return null;
            }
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
                    }
        #region Randomize
        internal Game_Battler random_target {
            get {
                                return null;
            }
        }
        internal Game_Battler random_dead_target {
            get {
                                return null;
            }
        }
        #endregion
        #region AVGs
        /// <summary>Average Level
        /// 
        /// Come suggerisce il nome è la media del livello di tutti i membri.
        /// </summary>
        public float avg_level {
            get {
                                return 0F;
            }
        }
        internal int average_agi
        {
            get {
                                return 0;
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
        /// Returns true in this class; Game_Troop adds a check that no summons remain.
        /// </summary>
        public virtual bool all_dead {
            get {
                                return true;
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
                    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void remove_summon(Game_Summon okkio) {
                    }
        /// <summary>
        /// Passata la mappa con le variabili base_resources{0} "hp", {1} "mp", {2} "sp", genera quelle special
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void set_base_resources_online_battle(string[] p) {
                    }
        #endregion
    }
}
