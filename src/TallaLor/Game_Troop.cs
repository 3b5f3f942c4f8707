/*
 * Builds and runs the enemy side of a battle. setup fills the enemies list from a database troop,
 * and start_challenge fills it from an online opponent's actors. Both reset the screen effects,
 * and setup also hands name letters to repeated enemies through make_unique_names and names_count.
 * Each frame, update runs the event interpreter, then the enemies, then the summons. increase_turn
 * starts the turn-matched event pages before raising turn_count. The perk methods rely on their
 * call order: equip, then pre-activate, then activate. exp_total, gold_total and make_drop_items
 * work out the rewards from the living party and the dead enemies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using RPG;

namespace TallaLor {
    public sealed partial class Game_Troop : Game_Unit {
        /// <summary>
        /// Letters for enemy names, read from the database at the end of setup.
        /// </summary>
        string[] LETTER_TABLE;
        
        internal Game_Screen     screen;
        internal Game_Interpreter interpreter;

        /// <summary>
        /// Turns begun; increase_turn matches event pages against its value before adding one, and
        /// clear sets it back to 0.
        /// </summary>
        public int  turn_count;
        public bool can_escape;
        public bool can_lose;
        public bool turn_ending;
        
        internal List<Game_Enemy> enemies;
        
        /// <summary>
        /// For each enemy basename, how many name letters remain. make_unique_names fills an entry
        /// the first time a basename appears (2 for a boss record, else 8) and takes one away for
        /// each enemy of that name.
        /// </summary>
        SDictionary<string, int> names_count = null;

        /// <summary>
        /// Index into the database troops; pages reads the troop's event pages through it.
        /// </summary>
        int                     troop_id;
        public sealed override Side side { get { return Side.Enemy; } }
        public sealed override Game_Unit opponent {
            get { return Globals.game_party; }
        }
        Dictionary<string, int> betterRandomIndex;

        public string friend_name = null;
        /// <summary>
        /// Static, so shared by every troop: once start_challenge sets is_challenge, pages yields
        /// no pages for any troop.
        /// </summary>
        public static bool is_matchmaking = false;
		public static bool is_challenge = false;
        public int[] items;
        int[]        item_max;

        public PublicData challengerData;

        #region Initialize

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Game_Troop() {
            screen = new Game_Screen();
            interpreter = new Game_Interpreter();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void initialize() {
            // A fresh list, then clear resets the turn and battle flags.
            this.enemies = new List<Game_Enemy>();
            this.clear();
        }

        #endregion

        #region Properties

        public sealed override bool all_dead {
            get {
                // The troop counts as defeated only when the base check finds no visible living
                // member and no summon remains either.
                return base.all_dead && !summons.Any();
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void clear() {
            // An existing list is emptied in place rather than replaced, so anything holding it
            // sees it emptied.
            if (enemies == null) 
                enemies = new List<Game_Enemy>();
            else
                enemies.Clear();

            this.turn_count   = 0;
            this.can_escape   = false;
            this.can_lose     = false;
            this.turn_ending  = false;
            this.friend_name  = null;
            opponent = null;

            return;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setup(int id) {
            // Starting from clear drops the enemies of any previous troop before the members of id
            // are added in database order.
            clear();
            troop_id = id;
            RPG.Troop troop = Database.troops_data.GetData()[troop_id];
            for (int i = 0; i < troop.members.Length; ++i) {
                Member member = troop.members[i];
                addEnemy(i, member);
            }
			// names_count must be empty before make_unique_names, which counts letters down per
			// basename; letters left from the previous battle would otherwise carry over.
			if (names_count == null)
				names_count = new SDictionary<string, int>();
			else
				names_count.Clear();
            make_unique_names();
            // Screen tone, flash and shake are set back to zero values for the new battle.
            screen.start_tone_change(new MyTone(0, 0, 0, 0), 0);
            screen.start_flash(new MyColor(0, 0, 0, 0), 0);
            screen.shake = 0;

            // The number graphics drawn in battle, loaded once.
            if (Window.iconNumbers == null || Window.iconNumbers.IsDisposed)
                Window.iconNumbers = TextureLoader.LoadTexture_UI("Manager/BPG_Icon_Numero").Texture;
            
            LETTER_TABLE = Database.enemy_letters_data.GetData();
        }
        
        public static bool is_online_battle {
            get {
                return false;
            }
        }
        
        #region 11Apr
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        void addEnemy(int i, Member member) {
            // Each member becomes a Game_Enemy of its database enemy id, keeping the member's
            // hidden and immortal flags.
            Game_Enemy enemy = new Game_Enemy(member.enemy_id, -1, this);
            enemy.hidden = member.hidden;
            enemy.immortal = member.immortal;
            enemies.Add(enemy);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        void posizionaNetEnemies(List<Game_Enemy> otherTeam) {
            // Spreads out enemies standing on the same spot as members of otherTeam. For each
            // battler within 1e-3, x grows by 5 times a counter running 0, 1, -1, 2, -2, so one
            // match leaves x at 0, two give 5, three give 0 and four give 10. The sum is added to
            // screen_x.
            foreach (var item in enemies) {
                float x = 0;
                int count = 0;
                foreach(var other in otherTeam) {
                    if (other.get_battler_distance(item) <= 1e-3) {
                        x += 5 * count;
                        count = count > 0 ? -count : 1 - count;
                    }
                }
                item.screen_x += (int)x;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal sealed override void equipPerks() {
			// Each enemy equips its own perks first; the troop-level perk list is then emptied.
			foreach (var item in this.enemies)
				item.equipPerks();
			this.perks.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal sealed override void preActivatePerks_step1() {
            foreach (var item in enemies)
                item.preActivatePerks_step1();
			foreach (var item in enemies)
				opponent.perks.addActivationListener(item.perks);
			// attiva parties
			opponent.y_activate(false);
            // Each summon's own perks are activated too.
            foreach (var item in summons) item.activatePerks();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal sealed override void activatePerks() {
            foreach (var item in enemies)
                item.activatePerks();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        void set_enemy_data_to_publicactor_data(int enemy_id, PublicData.PublicActorData actorData) {
			// Every enemy with this enemy id takes the data, not just the first. Its sprite is
			// refreshed before its battle-start handler runs.
			for (int j = 0, l = enemies.Count; j < l; j++) {
                var enemy = enemies[j];
                if (enemy.enemy_id != enemy_id)
					continue;

                enemy.publicActorData = actorData;
                enemy.update_sprite();
                enemy.on_battle_start();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void set_enemy_data_to_actor_data(int enemy_id, Game_Actor actor) {
            // As above, but the data comes from the actor's publicActorData.
            for (int j = 0, l = enemies.Count; j < l; j++) {
                var enemy = enemies[j];
                if (enemy.enemy_id == enemy_id) {
                    enemy.publicActorData = actor.publicActorData;
                    enemy.update_sprite();
                    enemy.on_battle_start();
                }
            }
        }

        #endregion

        #region Extra Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void make_unique_names() {
            // Friend-team enemies get is_boss 3, and every other enemy is reset to Normal before
            // the checks below.
            for (int i = enemies.Count - 1; i >= 0; i--) {
                Game_Enemy enemy = enemies[i];
                if (enemy.friend_team) {
                    enemy.is_boss = 3;
                } else {
                    enemy.is_boss = Game_Enemy.Boss.Normal;
                }
            }
            foreach (Game_Enemy enemy in enemies) {
                // For each MiniBoss or BossForTheDevices enemy, every enemy and summon is adjusted
                // again, so two such enemies run the adjustment twice over everyone.
                if (enemy.is_boss == Game_Enemy.Boss.MiniBoss || enemy.is_boss == Game_Enemy.Boss.BossForTheDevices) {
                    foreach (Game_Battler battler in needToRefreshStats())
                        battler.adjust_data_to_unique_stats_hp();
                }                    
            }

            // An empty troop gives 0 for the average agility.
            int team_avg_agi = this.enemies.Any() ? average_agi : 0;
            // The loop walks a copy, so changes to enemies during it do not disturb the iteration.
            foreach (Game_Enemy enemy in new List<Game_Enemy>(this.enemies)) {
				if (enemy.friend_team)
					continue;

				int angelo_id = 0;
				// angelo_id, the number of letters to hand out, is worked out only for the first
				// enemy of each basename. Later enemies of that name keep 0 and only count
				// names_count down.
				if (!this.names_count.TryGetValue(enemy.basename, out var count_left)) {
					count_left = this.names_count[enemy.basename] = Database.enemies_data.GetData()[enemy.enemy_id].boss ? 2 : 8;
					// The last boss is met only when TroopInfo.level equals the number of database
					// enemies and TroopInfo.last_boss is this enemy's id.
					bool is_last_boss = TroopInfo.level > 0 && TroopInfo.last_boss > 0 && TroopInfo.level == Database.enemies_data.GetData().Count && TroopInfo.last_boss == enemy.enemy_id;
					if (this.enemies.Count > 1) {
						// Finds the first enemy before this one whose id is 3 or less and starts
						// the next scan at its index; if there is none, the scan starts at 0.
						for (var j = 0; j < this.enemies.Count; j++) {
							if (this.enemies[j] == enemy)
								break;
							if (this.enemies[j].enemy_id <= 3) {
								angelo_id = j; break;
							}
						}
						for (int j = angelo_id; j < this.enemies.Count; j++) {
							var x = this.enemies[j];
							// Reaching this enemy itself ends the scan with 0 in training (level
							// 0) and is skipped at any other level.
							if (x == enemy) {
								if (TroopInfo.level == 0) {
									angelo_id = 0; break;
								} else
									continue;
							}
							// move is the other enemy's agility minus this one's. 3 is added to it
							// and the result is kept in angelo_id when this enemy's id is 3 or
							// less, or when it is the last boss and the next enemy is not this
							// one.
							int move = (x.agi - enemy.agi);
							if (enemy.enemy_id <= 3 || (is_last_boss && this.enemies.Count > j+1 && this.enemies[j+1] != enemy)) {
								angelo_id = move += 3;
							}
							// With an average of 10, this enemy at 8 and move 1, (10-8)+1 is 3,
							// over 2, so the scan stops. angelo_id is cleared unless this is the
							// last boss (j is always inside the list here).
							if ((team_avg_agi - enemy.agi) + move > 2) /*differenza agi maggiore di 2*/ {
								if (!(is_last_boss && this.enemies.Count > j)) {
									angelo_id = 0;
								}
								break;
							}
							// When the enemy is not the last boss, the first other enemy the scan
							// meets ends it with angelo_id at 0.
							if (!is_last_boss) {
								angelo_id = 0;
								break;
							}
						}
						// A negative result is made positive, and a positive n becomes 2n+1: a
						// move of 2 plus 3 is 5, which becomes 11.
						if (angelo_id < 0) angelo_id = -angelo_id;
						else if (angelo_id > 0) {
							angelo_id = 2 * angelo_id + 1;
						}
					}
					if (this.enemies.Count > 1) {
						// For the last boss in a troop of two or more, the scan's result is
						// replaced by a value from TroopInfo.level: 0 at level 0, 5 at 1 or 2, 10
						// up to 21, and 14 above that.
						if (is_last_boss) {
							if (TroopInfo.level == 0) {
								angelo_id = 0;
							} else if (TroopInfo.level == 1) {
								angelo_id = 5;
							} else if (TroopInfo.level == 2) {
								angelo_id = 5;
							} else if (TroopInfo.level <= 21) {
								angelo_id = 10;
							} else {
								angelo_id = 14;
							}
						}
					}
					// angelo_id stays below count_left: with 8 letters, 11 becomes 7, and a boss
					// with 2 letters gets at most 1.
					if(angelo_id >= count_left)
						angelo_id = count_left - 1;
					// Each enemy of the same basename takes part when its is_boss is 0, its
					// class-less state matches this enemy's, and its level (divided by 1.3 when
					// enhanced) is at least this one's. It takes the first letter no other enemy's
					// drawn class name equals, trying indices 70-(angelo_id-1) up to 70; with
					// angelo_id 3 that is 68, 69, then 70.
					for (int j = enemies.Count; --j >= 0;) {
						var e = enemies[j];
						var b_level = e.isEnemyEnhanced ? e.level / 1.3F : e.level;
						if (e is Game_Enemy && e.basename == enemy.basename && e.is_boss == 0 && ((e.classe.id == Game_Enemy.no_class_id) == (enemy.classe.id == Game_Enemy.no_class_id)) && b_level >= (enemy.isEnemyEnhanced ? enemy.level / 1.3F : enemy.level) - 0f) {
							for (var k = angelo_id; --k >= 0;) {
								var path = Database.enemy_letters_data.GetData()[70 - k];
								List<Game_Enemy> found = enemies.FindAll(
									delegate (Game_Enemy enemy_t) { return enemy_t != e && Database.actors_data.GetData()[enemy_t.classe.external_id].names.GetRandom() == path; });
								if (found.Count == 0) {
									e.name_letter = path;
									break;
								}
							}
						}
					}
				}
				// i runs from angelo_id-1 down to 0, each pass overwriting name_letter with the
				// letter at count_left-i-1. With 8 letters and angelo_id 3 it sets indices 5, 6,
				// then 7, so 7 stays. With legendary members the letter becomes "Legendary "
				// followed by the enemy's name.
				for (var i = angelo_id; i-- > 0;) {
					var x = Database.enemy_letters_data.GetData()[count_left - i - 1];
					enemy.name_letter = x;
					if (TroopInfo.battle_has_legendary_members)
						enemy.name_letter = "Legendary " + enemy.name;
				}
				// Every non-friend enemy uses up one count of its basename, including enemies that
				// received no letter.
				this.names_count[enemy.basename]--;
            }

            // Writing each battler's maxhp back to itself runs the setter after the names and stat
            // adjustments above.
            foreach (var item in needToRefreshStats())
                item.maxhp = item.maxhp;
        }

        #endregion

        #region Update & Update sub-routines

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void update() {
            // The event interpreter runs before the battlers each frame, then the enemies, then
            // the summons.
            interpreter.update();
            foreach (Game_Battler item in enemies)
                item.update();
            foreach (Game_Battler item in summons)
                item.update();
        }

        #region Battle 

        /// <summary>
        /// The battle event pages of the troop; a challenge's troop, the opponent's actors, has none.
        /// </summary>
        Page[] pages {
            get { return is_challenge ? new Page[0] : Database.troops_data.GetData()[troop_id].pages; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setup_battle_event() {
            // Only the first page is set up at battle start; an empty page list, as in a
            // challenge, sets up nothing.
            if (pages.Length > 0)
                interpreter.setup(pages[0].list, 0);
        }

        /// <summary>Increase Turn
        /// 
        /// Questa funzione viene chiamata quando è il turno di un enemy, io aggiungo il turno ai personaggi
        /// nello stesso frame in cui è stata chiamata.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void increase_turn() {
            Page[] events = pages;
            foreach (var item in events) {
                // A page with a turn condition starts when turn_a equals the count before it is
                // raised, so turn_a 0 fires on the first call. Matching pages call setup in page
                // order.
                switch (item.condition.turn_valid) {
                    case true:
                        if(item.condition.turn_a == turn_count)
                            interpreter.setup(item.list, 0);
                        break;
                    default:
                        break;
                }
            }

            ++turn_count;
            // A forced battler on this side also clears the opponent's, then this side's is
            // cleared.
            if (forcing_battler != null)
                opponent.forcing_battler = null;
            forcing_battler = null;

            foreach (Game_Actor item in Globals.game_party.existing_members)
                item.attack_speed = Game_Actor.BASE_TURN_NUMERATOR / Game_Actor.BASE_TURN_NUMERATOR;
            // Only visible, living enemies get on_turn_start.
            foreach (Game_Enemy item in existing_members) {
                item.attack_speed = Game_Actor.BASE_TURN_NUMERATOR / Game_Actor.BASE_TURN_NUMERATOR;
                item.on_turn_start();
            }
        }

        public int exp_total {
			get {
                int score = 0;
                // Pairs every enemy with every living party member and adds up each pair: a level
                // 10 member with a Normal enemy adds 2*10+12 = 32.
                var pairs = from e in enemies
                               from a in Globals.game_party.existing_members
                               select new { e, a };
                foreach (var item in pairs) {
                    switch (item.e.is_boss) {
                        case Game_Enemy.Boss.BossForTheDevices:
                            score += 7 * item.a.level + 35;
                            break;
                        case Game_Enemy.Boss.MiniBoss:
                            score += 4 * item.a.level + 24;
                            break;
                        case Game_Enemy.Boss.Normal:
                            score += 2 * item.a.level + 12;
                            break;
                        // Any other is_boss value throws, because every entry of enemies is a
                        // Game_Enemy and the test always passes for it.
                        default: if (inheritance_test(typeof(Game_Enemy), item.e.GetType())) throw new Exception("Ho ereditato da Game_Enemy, ma questo is_boss è di troppo"); break;
                    }
                }
                return score;
            }
        }
        /// <summary>
        /// Gold Total che va inserito in gold-transaction
        /// </summary>
        public int gold_total { get {
                if (TroopInfo.level == 0)
                    return 0; // In training non si prendono soldi
                // Gold grows with kills, but each kill is worth less than the one before: with 10
                // kills and a daily reward of 100, 10*100*0.12/1.3 rounds to 92.
                return (int)Math.Round(TroopInfo.monsters_killed * Game_Battle.dailyBattleRewards[TroopInfo.level] * 0.12 / (1 + (TroopInfo.monsters_killed * 0.03)));
            } }
        /// <summary>
        /// The drops of the fallen enemies: each drop is tried times_chance times, and each try won
        /// (chance in 100) gives times_item of the item, weapon or armour that its kind (1, 2, 3)
        /// and item_id name.
        /// </summary>
        internal List<Sidequest_Reward> make_drop_items() {
            List<Sidequest_Reward> drops = new List<Sidequest_Reward>();
            // Only dead members drop. A null drop_items counts as none, and a kind of 0 or less
            // never drops.
            foreach (Game_Enemy e in dead_members)
                foreach (Enemy.DropItem d in e.enemy.drop_items ?? new Enemy.DropItem[0])
                    for (int i = 0; i < d.times_chance; i++)
                        if (d.kind > 0 && Globals.rangen.Next(100) < d.chance)
                            drops.Add(new Sidequest_Reward((Sidequest_Reward.RewardType)d.kind, d.times_item, d.item_id, 0));
            return drops;
        }
        #endregion
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal sealed override void change_resource(int resource, int amount, bool show) {
            // The change is 31/30 of the base resource when amount is negative and 11/30 otherwise.
            // With a base of 30, that gives 31 or 11.
            int change = (int)Math.Round(base_resources[resource] * ((amount < 0 ? 3 : 1) * 10 + 1) / 30.0);
            // is_online_battle is always false, so base_resources is left as is and the members'
            // HP always changes.
            if (Game_Troop.is_online_battle) {
                base_resources[resource] = Math.Max(0, base_resources[resource] - change);
                if (!show)
                    return;
            }
            // HP stays between 0 and maxhp; hidden and dead members are skipped.
            foreach (var item in existing_members) {
                item.hp = Math.Max(0, Math.Min(item.maxhp, item.hp + change));
            }
            // The requested amount is pushed, not the computed change.
            if (resource_changes_to_show != null)
                resource_changes_to_show.Push(new[] { resource, amount });
            return;
        }
        
        #region Challenge

        /// <summary>
        /// The database enemy whose record (picture, actions) an online opponent's actors fight
        /// with; their names, HP and MP are their own.
        /// </summary>
        const int challenger_enemy_id = 1;

        /// <summary>
        /// The troop of a ranked battle: the opponent's actors (NetRival), made stronger by the
        /// difficulty his public data gives.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void start_challenge() {
            clear();
            // is_challenge is static, so it stays set for every troop and empties pages for all of
            // them.
            is_challenge = true;
            friend_name = SocialUtilities.opponentName;
            // Each opponent actor becomes a Game_SuperEnemy of the challenger record, carrying the
            // actor's id, look and maximum MP, and the opponent's name. Its maximum HP is the
            // actor's times the difficulty multiplier, truncated: 500 at 1.25 gives 625, and at
            // 1.33 gives 665.
            foreach (Game_Actor actor in NetRival.members) {
                Game_SuperEnemy enemy = new Game_SuperEnemy(challenger_enemy_id, -1, this);
                enemy.actor_id = actor.id;
                enemy.character_name = actor.character_name;
                enemy.character_index = actor.character_index;
                enemy.original_name = enemy.original_loc_name = friend_name;
                enemy._maxhp = (int)(actor.maxhp * GeneralUtilities.DifficultyMultiplier);
                enemy._maxmp = actor.maxmp;
                // recover_all comes after the maxima are set, so it works from them.
                enemy.recover_all();
                enemies.Add(enemy);
            }
            screen.start_tone_change(new MyTone(0, 0, 0, 0), 0);
            screen.start_flash(new MyColor(0, 0, 0, 0), 0);
            screen.shake = 0;
        }

        #endregion

        #endregion

        #region Unit

        /// <summary>
        /// Every battler on the troop's side: the enemies, then the summons.
        /// </summary>
        IEnumerable<Game_Battler> needToRefreshStats() {
            foreach (var item in enemies)
                yield return item;
            foreach (var item in summons)
                yield return item;
        }

        /// <summary>
        /// Whether type t is b or derives from it.
        /// </summary>
        static bool inheritance_test(Type b, Type t) {
            return b.IsAssignableFrom(t);
        }

        public sealed override Game_Battler member(int index) {
            // enemies[index] throws ArgumentOutOfRangeException outside the list; summons cannot
            // be reached by index.
            return enemies[index];
        }
        public sealed override IReadOnlyList<Game_Enemy> members {
            get { return enemies; }
        }

        public sealed override int max_level {
            get {
                // Enumerable.Max throws InvalidOperationException on an empty troop.
                return enemies.Max(o => o.level);
            }
        }
        #endregion

        #region Update

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Update() {
            // The base class's Update hook just runs the troop's per-frame update.
            update();
        }

        #endregion
    }
}
