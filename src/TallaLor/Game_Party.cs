#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RPG;
#endregion

namespace TallaLor
{
    /// <summary>
    /// Lets XML serialisation handle Game_Follower instances held in followers.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(Game_Follower))]
    public sealed class Game_Party : Game_Unit, IBinarizable
    {
        #region Variables
        public Party_Stats stats = new Party_Stats();
        /// <summary>
        /// The unlocks that you have unlocked
        /// </summary>
        public Party_Unlocks unlocks = new Party_Unlocks();
        /// <summary>
        /// The followers on this map
        /// </summary>
        public List<Game_Follower> followers = new List<Game_Follower>();
        /// <summary>
        /// The quest_logs that store the quest progress
        /// </summary>
        public List<Quest_Log> quest_logs = new List<Quest_Log>();
        /// <summary>
        /// The sidequest_states store whether or not the player is in a quest or not
        /// [-1 - Not Inited][0 - Inactive][1 - Running][2 - Failed][3 - Completed]
        /// </summary>
        public List<float> sidequest_state = new List<float>();
        /// <summary>
        /// The old_sidequest_states are used before updating the quest_states
        /// </summary>
        public List<float> old_sidequest_state = new List<float>();

        /// <summary>
        /// The maximum member count
        /// </summary>
        public static int MAX_MEMBERS = 4;
        /// <summary>
        /// The gold
        /// </summary>
        public int gold;
        /// <summary>
        /// The full_unlock_item_start
        /// </summary>
        private int full_unlock_item_start;
        /// <summary>
        /// The steps
        /// </summary>
        public int steps;
        /// <summary>
        /// The last_item_id
        /// </summary>
        public int last_item_id;
        /// <summary>
        /// The last_actor_index
        /// </summary>
        public int last_actor_index;
        /// <summary>
        /// The last_target_index
        /// </summary>
        public int last_target_index;
        /// <summary>
        /// The actors in the party
        /// </summary>
        public List<int> actors = new List<int>();
        /// <summary>
        /// The items the party possesses.
        /// </summary>
        public SDictionary<int,int> _items = new SDictionary<int, int>(),
        /// <summary>
        /// The weapons the party possesses
        /// </summary>
        _weapons = new SDictionary<int, int>(),
        /// <summary>
        /// The armors the party possesses
        /// </summary>
        _armors = new SDictionary<int, int>();
        /// <summary>
        /// The move_list
        /// </summary>
        public List<Game_MoveListElement> move_list = new List<Game_MoveListElement>();
        /// <summary>
        /// The colors
        /// </summary>
        private Microsoft.Xna.Framework.Color[] colors; /// <summary>
        /// The default color
        /// </summary>
        private Microsoft.Xna.Framework.Color def_color;
        /// <summary>
        /// The fcolors
        /// </summary>
        private Microsoft.Xna.Framework.Color[] fcolors;
        /// <summary>
        /// The def_fcolor
        /// </summary>
        private Microsoft.Xna.Framework.Color def_fcolor;
        /// <summary>
        /// These fields are not part of binary_read or binary_write, so they are lost when saving
        /// and loading.
        /// </summary>
        private int previous_ActorsPosition;
        private int number_of_frames_to_remain;
        private Game_Actor _cached_max_skill_actor;
        /// <summary>
        /// Static, so they are shared by every party instance and are not saved.
        /// </summary>
        internal static int[] resourceColors0;
        internal static int[] resourceColors1;
        private static int[] cached_unlocker_items;
        #endregion

        /// <summary>
        /// Gets the side_ value used for Battle.Graphics
        /// </summary>
        /// <value>The side.</value>
        public sealed override Side side { get { return Side.PLAYER; } }
        /// <summary>
        /// Gets the opponent.
        /// </summary>
        /// <value>The opponent.</value>
        public sealed override Game_Unit opponent { get { return Globals.game_troop; } }
        /// <summary>
        /// Gets the maximum gold value.
        /// </summary>
        /// <value>The max_gold.</value>
        public int max_gold { get { return 99999; } }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Game_Party"/> class.
        /// </summary>
        public Game_Party() { }
        #endregion

        #region Binarized
        /// <summary>
        /// Reads the binarized input.
        /// </summary>
        /// <param name="b">The binary input source.</param>
        public void binary_read(System.IO.BinaryReader b)
        {
            // The version written by SaveVersion.write_version is read and discarded here; the version check
            // near the end reads the stream to decide the layout.
            b.ReadInt32();
            actors = b.ReadList<int>();
            gold = b.ReadInt32();
            full_unlock_item_start = b.ReadInt32();
            steps = b.ReadInt32();
            last_item_id = b.ReadInt32();
            last_actor_index = b.ReadInt32();
            last_target_index = b.ReadInt32();
            // Counts for items, weapons and armours are stored as id-to-amount maps and replace
            // the current maps.
            _items = b.binary_read(() => b.ReadInt32(), () => b.ReadInt32());
            _weapons = b.binary_read(() => b.ReadInt32(), () => b.ReadInt32());
            _armors = b.binary_read(() => b.ReadInt32(), () => b.ReadInt32());
            // Each member reads its own block from the stream in the order of actors, so actors
            // must be loaded first, as it is just above.
            actor_members.ToList().ForEach(b2 => b2.binary_read(b));
            quest_logs = b.ReadList<Quest_Log>().ConvertAll(q => q as Quest_Log);
            // A leading flag says whether an unlocks block follows; without one the unlocks are
            // new, with null arrays.
            unlocks = b.ReadBoolean() ? new Party_Unlocks(b) : new Party_Unlocks();
            // Saves below this version hold only a boolean where newer ones hold a stats block, so
            // stats keep their current value when loading them.
            if (SaveVersion.under_version("4.5.8", b))
                b.ReadBoolean();
            else
                stats = new Party_Stats(b);
        }
        /// <summary>
        /// Writes the binarized output.
        /// </summary>
        /// <param name="b">The binary output destination.</param>
        public void binary_write(System.IO.BinaryWriter b)
        {
            SaveVersion.write_version(b);
            b.Write(actors);
            b.Write(gold);
            b.Write(full_unlock_item_start);
            b.Write(steps);
            b.Write(last_item_id);
            b.Write(last_actor_index);
            b.Write(last_target_index);
            _items.binary_write(b);
            _weapons.binary_write(b);
            _armors.binary_write(b);
            actor_members.ToList().ForEach(a => a.binary_write(b));
            quest_logs.binary_write(b);
            // Presence flag that binary_read checks before reading an unlocks block; unlocks still
            // new (null arrays) write none and read back as new.
            b.Write(unlocks != null && unlocks.isLegal);
            if (unlocks != null && unlocks.isLegal)
                unlocks.binary_write(b);
            // Stats are always written, so a save from this code always takes the newer branch on
            // load; stats must not be null here.
            stats.binary_write(b);
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public sealed override void initialize()
        {
            // initialize makes new empty containers rather than clearing the old ones, so other
            // objects holding the old ones no longer see changes.
            _items = new SDictionary<int, int>();
            _weapons = new SDictionary<int, int>();
            _armors = new SDictionary<int, int>();
            gold = 0;
            steps = 0;
            last_item_id = 0;
            last_actor_index = 0;
            last_target_index = 0;
            move_list = new List<Game_MoveListElement>();
            actors = new List<int>();
            itemMax = new SDictionary<int, int>();
            followers = new List<Game_Follower>();
            quest_logs = new List<Quest_Log>();
        }

        /// <summary>
        /// Sets up the starting members.
        /// </summary>
        public void setup_starting_members()
        {
            // Takes the first four defined actors and throws if fewer than four are defined;
            // existing members are kept, so calling this twice adds duplicates.
            for (int i = 0; i < 4; ++i)
            {
                actors.Add(Database.actors_data.GetData().Values.ElementAt(i).id);
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// The party itself, as the game holds it.
        /// </summary>
        internal Game_Party party { get { return Globals.game_party; } }
        /// <summary>
        /// The actor in party slot i.
        /// </summary>
        public Game_Actor actor(int i) { return Globals.game_actors[actors[i]]; }
        public sealed override Game_Battler member(int index) { return actor(index); }
        /// <summary>
        /// The actor id of the game party's leader, -1 when the party is empty.
        /// </summary>
        public static int LeaderID { get { return Globals.game_party.actors.Count > 0 ? Globals.game_party.actors[0] : -1; } }
        /// <summary>
        /// The game party's actor ids in party order.
        /// </summary>
        public static int[] IDArray { get { return Globals.game_party.actors.ToArray(); } }
        /// <summary>
        /// Checks and corrects the states of the party's actors from index start on: one at 0 HP
        /// gets the death state, one with HP left loses it.
        /// </summary>
        public static void check_state(int start)
        {
            List<int> ids = Globals.game_party.actors;
            for (int i = start; i < ids.Count; i++)
            {
                Game_Actor a = Globals.game_actors[ids[i]];
                if (a == null) continue;
                if (a.hp == 0 && !a.immortal) a.add_state(1);
                else if (a.hp > 0) a.remove_state(1);
            }
        }
        /// <summary>
        /// Id of the map the party is on.
        /// </summary>
        internal int location { get { return Globals.game_map == null ? 0 : Globals.game_map._map_id; } }
        /// <summary>
        /// The slot of the actor in the game party, -1 when it is not in it.
        /// </summary>
        public static int getActorIndex(int actor_id) { return Globals.game_party.actors.IndexOf(actor_id); }
        public sealed override IReadOnlyList<Game_Actor> members { get { return actor_members.ToList(); } }
        /// <summary>
        /// Everyone in the battle by slot: the party's members in slots 0 to MAX_MEMBERS - 1, then
        /// the opponents from slot MAX_MEMBERS on; empty slots are null.
        /// </summary>
        public List<Game_Battler> battlers
        {
            get
            {
                List<Game_Battler> l = new List<Game_Battler>(members);
                while (l.Count < MAX_MEMBERS) l.Add(null);
                l.AddRange(opponent.members);
                while (l.Count < 2 * MAX_MEMBERS) l.Add(null);
                return l;
            }
        }
        /// <summary>
        /// The party's level is that of its highest member.
        /// </summary>
        public int party_level { get { return max_level; } }
        /// <summary>
        /// Whether some member, among the given actor ids or among all when null, is still alive.
        /// </summary>
        internal bool available(List<int> actor_ids)
        {
            foreach (Game_Battler m in existing_members)
                if (actor_ids == null || actor_ids.Contains(((Game_Actor)m).actor_id))
                    return true;
            return false;
        }
        /// <summary>
        /// The party cannot move when no member is left standing.
        /// </summary>
        internal bool move_lock() { return existing_members.Count == 0; }
        /// <summary>
        /// Keeps the remembered indices inside the roster after it changed, and drops the cached
        /// skill user.
        /// </summary>
        internal void resize_arrays()
        {
            last_actor_index = System.Math.Max(0, System.Math.Min(last_actor_index, actors.Count - 1));
            last_target_index = System.Math.Max(0, System.Math.Min(last_target_index, actors.Count - 1));
            reset_cache();
        }
        /// <summary>
        /// Gives every member the experience that events have gathered since the last call;
        /// false when there was none.
        /// </summary>
        internal bool gather_exp_from_events(int battles_fled)
        {
            int exp = Globals.exp_gained;
            if (exp <= 0) return false;
            Globals.exp_gained = 0;
            foreach (Game_Actor a in actor_members)
                a.gain_exp(exp, false);
            return true;
        }
        public bool has_item(int item_id, int amount) { int n; _items.TryGetValue(item_id, out n); return n >= amount; }
        public bool has_item(RPG.BaseItem item, int amount)
        {
            if (item is RPG.Weapon) return has_weapon(item.id, amount);
            if (item is RPG.Armor) return has_armor(item.id, amount);
            return has_item(item.id, amount);
        }
        public bool has_weapon(int weapon_id, int amount) { int n; _weapons.TryGetValue(weapon_id, out n); return n >= amount; }
        public bool has_armor(int armor_id, int amount) { int n; _armors.TryGetValue(armor_id, out n); return n >= amount; }
        #endregion

        #region Name
        /// <summary>
        /// Gets the name_ value used for Battle.Graphics
        /// </summary>
        /// <value>The name.</value>
        public string name { get { return Vocab.PartyName; } }
        #endregion

        #region Level Accessor
        /// <summary>
        /// Gets the maximum level.
        /// </summary>
        /// <value>The max_level.</value>
        public sealed override int max_level
        {
            get
            {
                // With no members this returns 0.
                int l = 0;
                for (int i = 0; i < actors.Count; i++)
                    l = System.Math.Max(l, actor(i).level);
                return l;
            }
        }
        /// <summary>
        /// Gets the minimum level.
        /// </summary>
        /// <value>The min_level.</value>
        public int min_level
        {
            get
            {
                // With no members this returns int.MaxValue, not a level.
                int l = int.MaxValue;
                for (int i = 0; i < actors.Count; i++)
                    l = System.Math.Min(l, actor(i).level);
                return l;
            }
        }
        #endregion

        #region Sidequest State
        /// <summary>
        /// Update the sidequest state to the current status of the sidequest
        /// </summary>
        public void update_sidequest_state()
        {
            while (sidequest_state.Count < Globals.game_sidequests.Count) sidequest_state.Add(-1);
            while (old_sidequest_state.Count < Globals.game_sidequests.Count) old_sidequest_state.Add(-1);
            // A state list is padded with -1, meaning not inited, so it matches the quest count
            // before indexing.
            int transition;
            for (int i = 0; i < Globals.game_sidequests.Count; ++i)
            {
                // Only one transition per quest per pass is acted on: not inited to 0,1,3 or 7; 0
                // to any positive state; 1 to 2; 2 to 3.
                transition = -1;
                // 0 Inactive
                if (old_sidequest_state[i] == -1)
                    if (sidequest_state[i] == 1 || sidequest_state[i] == 0 || sidequest_state[i] == 3 || sidequest_state[i] == 7) transition = 0;
                // 1 Start
                if (old_sidequest_state[i] == 0)
                    if (sidequest_state[i] > 0) transition = 1;
                // 2 Fail
                if (old_sidequest_state[i] == 1)
                    if (sidequest_state[i] == 2) transition = 2;
                // 3 Complete
                if (old_sidequest_state[i] == 2)
                    if (sidequest_state[i] == 3) transition = 3;
                // On a transition, find the unlock entry matching both the quest name and its
                // difficulty, and act on the first match only.
                if (transition != -1)
                {
                    Game_Sidequest sq = Globals.game_sidequests[i];
                    for (int j = 0; j < unlocks.quests.Count; j++)
                    {
                        // Converts the whole dictionary to an array on every iteration to get the
                        // j-th entry.
                        var item = unlocks.quests.ToArray()[j];
                        if ((sq.name == item.Key) && (sq.difficulty == difficulty_label.get(item.Value)))
                        {
                            if (transition == 3)
                            {
                                Game_Sidequest.activate(item.Key, Globals.game_options._difficulty, false);
                                // Bumps the kill count and the completion count; the kill count is
                                // then capped at the quest's _amount, e.g. 6 with amount 5 is cut
                                // to 5.
                                unlocks.kills[item.Key]++;
                                ++unlocks.quests[item.Key];
                                if (unlocks.kills[item.Key] > sq._amount)
                                    unlocks.kills[item.Key] = sq._amount;
                                unlocks.complete_quest_level(sq);
                            }
                            else
                                Game_Sidequest.activate(item.Key, item.Value, false, true);
                            break;
                        }
                    }
                }
                // The old state always follows the new one, so each change is acted on only once.
                old_sidequest_state[i] = sidequest_state[i];
            }
        }
        #endregion

        #region Gold
        /// <summary>
        /// Gains the gold.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void gain_gold(int amount)
        {
            // The amount is not checked; a negative amount lowers gold, and nothing caps gold at
            // max_gold.
            gold += amount;
        }
        /// <summary>
        /// Loses the gold.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void lose_gold(int amount)
        {
            gold -= amount;
        }
        #endregion

        #region Steps
        /// <summary>
        /// Increases the steps.
        /// </summary>
        public void increase_steps()
        {
            // How the step counter grows depends on the current stat value: at 2 it gains one, at
            // 5 it gains the number of moves queued for the party's characters.
            if (stats._steps[stats.req_index] == 2)
                ++steps;
            else if (stats._steps[stats.req_index] == 5)
                steps += move_list.Count;
            // This stat counter stops one below int.MaxValue, so it cannot wrap to negative.
            ++stats._steps[stats.req_index];
            if (stats._steps[stats.req_index] == int.MaxValue) --stats._steps[stats.req_index];
            // Keeps the play-time record in step with the stat counter.
            Globals.game_analitics.steps = stats._steps[stats.req_index];
        }
        #endregion

        #region Add Actor
        /// <summary>
        /// Adds the actor.
        /// </summary>
        /// <param name="actor_id">The actor id.</param>
        /// <returns>The actor, so the caller can go on setting it up.</returns>
        public Game_Actor add_actor(int actor_id)
        {
            // Ignores an actor already in the party, so the list holds no duplicates.
            if (!actors.Contains(actor_id))
            {
                actors.Add(actor_id);
            }
            return Globals.game_actors[actor_id];
        }

        public void autoequip_party()
        {
            // Only curative items are passed to autoEquip, and only if at least one is held.
            foreach (KeyValuePair<int, int> k in _items)
            {
                Item i = Database.items_data.GetData()[k.Key];
                if (i.category == RPG.Item.Categories.Curative)
                    if (has_item(k.Key, 1))
                        autoEquip(Database.items_data.GetData()[k.Key]);
            }
            // Equips only weapons and armour of which at least one is held.
            foreach (KeyValuePair<int, int> k in _weapons.ToList())
                if (has_weapon(k.Key, 1))
                    autoEquip(Database.weapons_data.GetData()[k.Key]);
            foreach (KeyValuePair<int, int> k in _armors.ToList())
                if (has_armor(k.Key, 1))
                    autoEquip(Database.armors_data.GetData()[k.Key]);
        }
        #endregion

        #region Remove Actor
        /// <summary>
        /// Removes the actor.
        /// </summary>
        /// <param name="actor_id">The actor id.</param>
        public void remove_actor(int actor_id)
        {
            // The index is taken before removal so the code can tell whether the leader was the
            // one removed.
            int i = actors.IndexOf(actor_id);
            actors.Remove(actor_id);
            resize_arrays();
            // When the leader is removed, last_actor_index steps back by one, not below 0; 0 once
            // the party is empty.
            if (i == 0) this.last_actor_index = (last_actor_index <= 0 ? 0 : (last_actor_index - 1)) % System.Math.Max(1, actors.Count);
            // Queued moves for this party are replaced with Nothing moves rather than removed, so
            // the list keeps its length and positions.
            for (i = 0; i < move_list.Count; i++)
            {
                if (move_list[i].args == this)
                {
                    Game_MoveListElement move = new Game_MoveListElement();
                    move.type = (int)Game_Interpreter_FieldExt.MoveTypes.Nothing;
                    move.args = this;
                    move_list[i] = move;
                }
            }
            update_followers();
        }
        #endregion

        #region Item, Weapon, Armor Gain, Auto Equip
        /// <summary>
        /// The last receieved item
        /// </summary>
        public RPG.Item last_rec_item;
        /// <summary>
        /// Gains the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="amount">The amount.</param>
        public void gain_item(RPG.BaseItem item, int amount) { gain_item(item, amount, false); }
        public void gain_item(RPG.BaseItem item, int amount, bool e)
        {
            // Counts positive gains of items and skills with a key above 0 for the items-obtained
            // stat.
            if ((item is RPG.Item || item is RPG.Skill) && amount > 0 && item.id > 0) ++stats._items_obtained[stats.req_index]; // Stat Tracking
            if (item is RPG.Item)
            {
                // Items stack up to MAX_AMOUNT; weapons and armours below pass 1 as their cap.
                int m = RPG.BaseItem.Example.MAX_AMOUNT;
                var dictionary = _items;
                gain_item(item, amount, m, dictionary, () => _items = dictionary);
            }
            else if (item is Weapon && item.id > 0)
                gain_item(item, amount, 1, _weapons);
            else if (item is RPG.Armor && item.id > 0)
                gain_item(item, amount, 1, _armors);
            if (item is RPG.Item)
            {
                var key = item_targets.targetTypes.keys;
                // Only items with a target entry in the item dictionary trigger the unlock step.
                if (!key.Contains(item.id) || !item_targets.target(item.id).HasValue) return;
                var iid = (int)item_targets.target(item.id);
                ProcessItemGainUnlock(item, amount, iid);
            }
        }

        /// <summary>
        /// For each unit gained, unlocks the target if needed, then follows skills of the first actor
        /// whose recipe uses the item and which the party holds.
        /// </summary>
        private void ProcessItemGainUnlock(RPG.BaseItem item, int amount, int target)
        {
            int i = 0;
            while (i < amount)
            {
                // The unlock list is kept sorted and without duplicates.
                if (target != -1 && !unlocks.items.Contains(target))
                {
                    unlocks.items = unlocks.items.add_sorted(target);
                    Array.Sort(unlocks.items);
                }
                foreach (RPG.Skill n in Globals.game_party.actor(0)._skills.Values)
                {
                    if (target != -1 && n.recipe().Contains(item.id) && party.has_item(n, 1))
                    {
                        // Recurses with the same target, once per matching skill, so deep recipe
                        // chains add one call each.
                        ProcessItemGainUnlock(n, 1, target);
                    }
                }
                ++i;
            }
            // Runs auto-equip after every unlock pass, including each pass made by a recursive
            // call.
            Globals.game_party.autoequip_party();
        }

        ////////////////////////////////////////////////////////////////////

        /// <summary>
        /// auto_ equip: puts the item in the item slot of the first member whose class has one
        /// free, unless a member carries it already; only an item that is also an item skill
        /// (same id) fits a slot.
        /// </summary>
        private void autoEquip(RPG.Item item)
        {
            RPG.Skill skill;
            if (!Database.skills_data.GetData().TryGetValue(item.id, out skill) || !skill.is_item_skill())
                return;
            foreach (Game_Actor a in actor_members)
                if (a.game_class.item_power_slots.Any(s => s.skill == item.id))
                    return;
            foreach (Game_Actor a in actor_members)
            {
                if (a.game_class.item_power_slots.Any(s => s.unlocked && s.skill == 0))
                {
                    a.game_class.equip_skill(a.actor_id, item.id, Game_Class.Slot.Type.Item);
                    return;
                }
            }
        }

        private void autoEquip(RPG.Equip equip)
        {
            // Members are tried in order of how close their attack (for weapons) or hp (for
            // armour) is to the piece's total stats, closest first.
            foreach (Game_Actor i in actors.ConvertAll(a => Globals.game_actors[a]).OrderBy(i =>
             {
                 return System.Math.Abs((equip is RPG.Weapon ? i.attackattribute() : i.hp) - equip.param_change);
             }))
                autoequip_generic(equip, 0, i, equip is RPG.Weapon ? i.weapon : i.armor, equip is RPG.Weapon ? _weapons : _armors);
        }

        /// <summary>
        /// auto_ equip_ generic
        /// </summary>
        private static void autoequip_generic(RPG.Equip equip, int slot, Game_Actor actor, RPG.Equip current, SDictionary<int, int> stock)
        {
            // Recurses over equipment slots 0 to 5; stops at slot 6, on an empty inventory map or
            // with no actor.
            if (slot >= 6 || stock.Count < 1 || actor == null) return;
            foreach (var k in stock)
            {
                if (k.Value <= 0) continue;
                // No equipment changes are made during battle.
                if (Globals.scene.scene_type == Scene_Type.BATTLE) break;
                if (RPG.EquipSlot.isArmor(actor.equip_slot_types(slot)) && equip is RPG.Weapon) break;
                if (RPG.EquipSlot.isWeapon(actor.equip_slot_types(slot)) && equip is RPG.Armor) break;
                // Marks that auto-equip is in progress; it is cleared before every return path
                // after this.
                Flags.Set("autoequip_noparty", true);
                if (equip is RPG.Weapon)
                {
                    if (RPG.EquipSlot.isArmor(Database.weapons_data.GetData()[k.Key].Type)) break;
                    if (Flags.Get("weapon_resists_equip_slot_types")) { if (!RPG.EquipSlot.isWeapon(actor.equip_slot_types(slot))) continue; }
                    else if (Database.weapons_data.GetData()[k.Key].Type != actor.equip_slot_types(slot)) continue;
                    // A held piece replaces the equipped one only when its stat total is at least
                    // as high.
                    if (actor.weapon != null)
                        if (actor.weapon.param_change > Database.weapons_data.GetData()[k.Key].param_change) continue;
                    // The new piece is taken from the stock first; if that fails the equipped
                    // piece stays and the stock is unchanged.
                    if (!decrement(stock, k.Key, 1)) continue;
                    // The old piece goes back into the party's stock, so the total count of each
                    // piece is kept.
                    if (actor.weapon != null) increment(Globals.game_party._weapons, actor.weapon.id, 1);
                    actor.change_equip_by_id(slot, k.Key);
                }
                else
                {
                    if (RPG.EquipSlot.isWeapon(Database.armors_data.GetData()[k.Key].Type)) break;
                    if (Flags.Get("weapon_resists_equip_slot_types")) { if (!RPG.EquipSlot.isArmor(actor.equip_slot_types(slot))) continue; }
                    else if (Database.armors_data.GetData()[k.Key].Type != actor.equip_slot_types(slot)) continue;
                    if (actor.armor != null)
                        if (actor.armor.param_change > Database.armors_data.GetData()[k.Key].param_change) continue;
                    if (!decrement(stock, k.Key, 1)) continue;
                    if (actor.armor != null) increment(Globals.game_party._armors, actor.armor.id, 1);
                    actor.change_equip_by_id(slot, k.Key);
                }
                // Stops once the actor carries both the piece being placed and the current piece
                // for the other slot.
                if (actor.weapon_key == (equip is RPG.Weapon ? equip : current)?.id &&
                       actor.armor_key == (equip is RPG.Armor ? equip : current)?.id) break;
                Flags.Set("autoequip_noparty", false);
                break;
            }
            // Goes on to the next slot whatever happened in this one.
            autoequip_generic(equip, slot + 1, actor, current, stock);
            Flags.Set("autoequip_noparty", false);
        }

        ////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Adds the skill item text.
        /// </summary>
        /// <param name="text">The text.</param>
        private static void addSkillItemText(string text)
        {
        }
        private static void addEquipText(string text)
        {
            Globals.game_message.experienceText(string.Format(Vocab.clchange_equipped_format, text));
        }
        #endregion

        /// <summary>
        /// What each item unlocks (its record's unlocks) and, the other way round, which item
        /// unlocks each target, as parallel key and value lists read from the item records.
        /// </summary>
        private sealed class ItemTargets
        {
            internal sealed class Map
            {
                internal List<int> keys = new List<int>(), values = new List<int>();
            }
            internal Map targetTypes = new Map(), reverseTargetType = new Map();
            internal ItemTargets()
            {
                foreach (RPG.Item i in Database.items_data.GetData().Values)
                {
                    if (i.unlocks <= 0) continue;
                    targetTypes.keys.Add(i.id);
                    targetTypes.values.Add(i.unlocks);
                    reverseTargetType.keys.Add(i.unlocks);
                    reverseTargetType.values.Add(i.id);
                }
            }
            /// <summary>
            /// The item that this item unlocks, null when it unlocks none.
            /// </summary>
            internal int? target(int id)
            {
                int n = targetTypes.keys.IndexOf(id);
                return n < 0 ? (int?)null : targetTypes.values[n];
            }
            /// <summary>
            /// The item that unlocks this one, null when none does.
            /// </summary>
            internal int? target_type(int id)
            {
                int n = reverseTargetType.keys.IndexOf(id);
                return n < 0 ? (int?)null : reverseTargetType.values[n];
            }
        }
        private static ItemTargets _item_targets;
        private static ItemTargets item_targets { get { return _item_targets ?? (_item_targets = new ItemTargets()); } }

        #region Item, Weapon, Armor Loss
        /// <summary>
        /// Loses the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="amount">The amount.</param>
        public void lose_item(RPG.BaseItem item, int amount) { lose_item(item, amount, false); }
        public void lose_item(RPG.BaseItem item, int amount, bool e)
        {
            if (item is RPG.Item)
            {
                lose_item(item, amount, 1, _items);
                // The lookup direction depends on e and on the sign of amount, so the source keys and
                // the matching targets are read from opposite sides of the item dictionary.
                var key = e ? (amount > 0 ? item_targets.targetTypes.values : item_targets.reverseTargetType.keys) : (amount > 0 ? item_targets.targetTypes.keys : item_targets.reverseTargetType.values);
                var key2 = e ? (amount > 0 ? item_targets.targetTypes.keys : item_targets.reverseTargetType.values) : (amount > 0 ? item_targets.targetTypes.values : item_targets.reverseTargetType.keys);
                // Goes on only when the item has a target and the matching target is itself among
                // the keys searched.
                if (key.Contains(item.id) && key.Contains(key2.ToArray()[key.ToList().IndexOf(item.id)]))
                    if ((e ? item_targets.target(item.id) : item_targets.target_type(item.id)) != null)
                    {
                        int i = 0;
                        while (i < amount)
                        {
                            if (e ? item_targets.target_type(item.id) != null : item_targets.target(item.id) != null)
                            {
                                int target_id = (int)(e ? item_targets.target_type(item.id) : item_targets.target(item.id));
                                if (unlocks.items.Contains(target_id))
                                {
                                    // Removes every copy of the target from unlocks by rebuilding
                                    // the array.
                                    unlocks.items = unlocks.items.Where(x => x != target_id).ToArray();
                                }
                                foreach (RPG.Skill n in Globals.game_party.actor(0)._skills.Values)
                                {
                                    if (n.recipe().Contains(target_id))
                                    {
                                        // Removes one unit of each skill of the first actor whose
                                        // recipe uses the target, for each unit lost; this
                                        // recurses into lose_item.
                                        lose_item(n, 1, e);
                                    }
                                }
                            }
                            ++i;
                        }
                        Globals.game_party.autoequip_party();
                    }
            }
            else if (item is Weapon)
                lose_item(item, amount, 1, _weapons);
            else if (item is RPG.Armor)
                lose_item(item, amount, 1, _armors);
        }

        /// <summary>
        /// Changes the stock of item by amount, never below 0 and, on a gain, not above max;
        /// on_done runs after.
        /// </summary>
        private static void gain_item(RPG.BaseItem item, int amount, int max, SDictionary<int, int> stock, Action on_done = null)
        {
            int n;
            stock.TryGetValue(item.id, out n);
            stock[item.id] = amount > 0 ? System.Math.Min(n + amount, max) : System.Math.Max(n + amount, 0);
            if (on_done != null) on_done();
        }
        private static void lose_item(RPG.BaseItem item, int amount, int max, SDictionary<int, int> stock) { gain_item(item, -amount, max, stock); }
        private static void increment(SDictionary<int, int> stock, int id, int amount)
        {
            int n;
            stock.TryGetValue(id, out n);
            stock[id] = n + amount;
        }
        /// <summary>
        /// Takes amount of id from the stock; false, with stock unchanged, when fewer are held.
        /// </summary>
        private static bool decrement(SDictionary<int, int> stock, int id, int amount)
        {
            int n;
            if (!stock.TryGetValue(id, out n) || n < amount) return false;
            stock[id] = n - amount;
            return true;
        }
        #endregion

        #region Input
        /// <summary>
        /// Gets a value indicating whether this <see cref="Game_Party"/> is inputable.
        /// </summary>
        /// <value><c>true</c> if inputable; otherwise, <c>false</c>.</value>
        public bool inputable { get { return !(move_lock());} }
        #endregion

        #region Steps
        /// <summary>
        /// Called when [player walk].
        /// </summary>
        public void on_player_walk()
        {
            foreach (Game_Actor g in actor_members)
                g.on_player_walk();
        }
        #endregion

        #region Temp Leader
        /// <summary>
        /// Sets the temporary leader.
        /// </summary>
        /// <param name="first">The first index.</param>
        /// <param name="second">The second index.</param>
        public void set_temp_leader(int first, int second)
        {
            // Remembers the current leader so restore_leader can return the party to that order.
            At.actor_id_to_set = actors[0];
            At.run(() =>
            {
                // Both indices are checked against the party size when the action runs, not when
                // it is queued, so a party that has shrunk since is handled.
                if (first.is_between(0, Globals.game_party.actors.Count - 1) && second.is_between(0, Globals.game_party.actors.Count - 1))
                {
                    Globals.game_party.switch_order(first, second);
                }
            }, () =>
            {
                // Clears the saved leader when this step ends, so restore_leader does nothing
                // afterwards.
                At.actor_id_to_set = -1;
            });
        }

        /// <summary>
        /// Restores the leader.
        /// </summary>
        public void restore_leader()
        {
            if (At.actor_id_to_set != -1)
            {
                // Swaps the leader slot with the remembered actor's current slot; if that actor
                // has left the party the index is -1 and the range check skips the swap.
                Globals.game_party.set_temp_leader(0, Globals.game_party.actors.IndexOf(At.actor_id_to_set));
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates this instance.
        /// </summary>
        public sealed override void Update()
        {
            // Experience from events is gathered only below party level 99; a positive result
            // triggers battle recovery.
            if (party_level < 99 && gather_exp_from_events(stats._battles_fled[stats.req_index]))
                battle_recovery(new BattleResult(BattleResult.Reasons.NONE));
            // Because of operator precedence this reads (time % 60) * 30 == 0, which is true
            // whenever time is a multiple of 60.
            if (Globals.Graphics.frame_count % 60 * 30 == 0) update_followers();
            foreach (int i in actors)
                Globals.game_actors[i].update();
            // A pending scene change is cleared each update.
            party_scene_change scene = (party_scene_change)Flags.Get("party_scene_change");
            if (scene != party_scene_change.NONE)
            {
                Flags.Set("party_scene_change", party_scene_change.NONE);
            }
            if (Globals.scene is Scene_Map)
            {
                Scene_Map map = (Scene_Map)Globals.scene;
                // Passes the stored change indices to the map, then resets both to -1 so each
                // request is applied only once.
                map.party_scene_change((int)Flags.Get("party_change1"), (int)Flags.Get("party_change2"));
                Flags.Set("party_change1", -1);
                Flags.Set("party_change2", -1);
            }
        }
        #endregion

        #region Autoswitch
        /// <summary>
        /// Switches the order.
        /// </summary>
        /// <param name="first">The first index.</param>
        /// <param name="second">The second index.</param>
        internal void switch_order(int first, int second)
        {
            // Swaps two members by index; indices are not checked here, so callers must pass valid
            // ones.
            int k = actors[second];
            actors[second] = actors[first];
            actors[first] = k;
            resize_arrays();
        }
        /// <summary>
        /// Adds the leader bonus.
        /// </summary>
        internal void add_leader_bonus()
        {
        }
        /// <summary>
        /// Removes the leader bonus.
        /// </summary>
        internal void remove_leader_bonus()
        {
        }
        #endregion

        #region Recovery
        /// <summary>
        /// Battles the recovery.
        /// </summary>
        /// <param name="result">The BattleResult.</param>
        internal void battle_recovery(BattleResult result)
        {
            // After fleeing, recovery runs only when this flag is set.
            if (result.reason == BattleResult.Reasons.ACTORS_FLED)
                if (!Flags.Get("leader_bonus_after_battle_recovery")) return;
            List<object> log = new List<object>();
            foreach (Game_Actor i in actor_members)
            {
                i.battle_recovery(result.reason == BattleResult.Reasons.ACTORS_FLED, log);
            }
            // Counts as a battle won even when called after fleeing or from an event experience
            // gain.
            RPG.Misc.gearChanged = true;
            ++stats._battles_won[stats.req_index];
        }

        internal void reset_onepedia()
        {
        }

        internal void request_rate_review()
        {
            ApplicationUtilities.open_rate_screen();
        }

        public bool hiding { get; }
        public bool hunting { get; }

        /// <summary>
        /// Keeps one follower for each member after the leader while followers or the caterpillar
        /// are shown (switches 426 and 415), none otherwise; each follower reloads its sprite, and
        /// a new one starts on the player's tile.
        /// </summary>
        public void update_followers()
        {
            if (followers == null) followers = new List<Game_Follower>();
            bool show = Globals.game_switches[426] || Globals.game_switches[415];
            int wanted = show ? System.Math.Max(0, actors.Count - 1) : 0;
            while (followers.Count > wanted) followers.RemoveAt(followers.Count - 1);
            for (int i = 0; i < followers.Count; i++) followers[i].actor = i + 1;
            while (followers.Count < wanted)
            {
                Game_Follower f = new Game_Follower(followers.Count + 1);
                f.moveto(Globals.game_player.x, Globals.game_player.y);
                followers.Add(f);
            }
        }

        /// <summary>
        /// The followers are placed on tile (x, y).
        /// </summary>
        public void moveto_party(int x, int y)
        {
            foreach (Game_Follower f in followers)
                f.moveto(x, y);
        }

        /// <summary>
        /// Called as the player takes a step: each follower steps onto the tile of the one ahead,
        /// the last first, and the first onto the tile the player is leaving.
        /// </summary>
        public void move_party()
        {
            for (int i = followers.Count - 1; i >= 0; i--)
            {
                Game_Character ahead = i == 0 ? (Game_Character)Globals.game_player : followers[i - 1];
                int tx = i == 0 ? ahead.real_x / 128 : ahead.x;
                int ty = i == 0 ? ahead.real_y / 128 : ahead.y;
                Game_Follower f = followers[i];
                if (tx > f.x) f.turn_right();
                else if (tx < f.x) f.turn_left();
                else if (ty > f.y) f.turn_down();
                else if (ty < f.y) f.turn_up();
                f.x = tx;
                f.y = ty;
            }
        }

        public void update_move(int b, object d)
        {
        }

        /// <summary>
        /// Gives the party each reward of a sidequest: gold, or count of an item, weapon or armour.
        /// </summary>
        internal void gain_rewards(List<Sidequest_Reward> rewards)
        {
            foreach (Sidequest_Reward r in rewards)
            {
                if (r.type == Sidequest_Reward.RewardType.gold)
                    gain_gold(r.count);
                else
                    gain_item(reward_item(r), r.count);
            }
        }

        /// <summary>
        /// The item, weapon or armour that a reward of one of those kinds names.
        /// </summary>
        internal static RPG.BaseItem reward_item(Sidequest_Reward r)
        {
            switch (r.type)
            {
                case Sidequest_Reward.RewardType.item: return Database.items_data.GetData()[r.id];
                case Sidequest_Reward.RewardType.weapon: return Database.weapons_data.GetData()[r.id];
                default: return Database.armors_data.GetData()[r.id];
            }
        }

        /// <summary>
        /// Each listed item id counts towards tokens only while its paired id is unlocked; the
        /// total is the held amount of every qualifying id.
        /// </summary>
        public int tokens { get { return _items.Select(i => ((
            (i.Key == 737 && unlocks.items.Contains(798)) ||
            (i.Key == 738 && unlocks.items.Contains(803)) ||
            (i.Key == 741 && unlocks.items.Contains(808)) ||
            (i.Key == 742 && unlocks.items.Contains(813)) ||
                (i.Key == 779 && unlocks.items.Contains(491))) ? 1 : 0) * i.Value).Sum(); } }
        /// <summary>
        /// Same rule as tokens with a different set of id pairs.
        /// </summary>
        public int diamonds { get { return _items.Select(i => ((
            (i.Key == 738 && unlocks.items.Contains(807)) ||
            (i.Key == 742 && unlocks.items.Contains(812)) ||
            (i.Key == 780 && unlocks.items.Contains(495))) ? 1 : 0) * i.Value).Sum(); } }
        #endregion

        #region Recover Relics
        /// <summary>
        /// Resets the leader passive of the actors.
        /// </summary>
        internal void actor_reset_leader_passive()
        {

        }
        #endregion

        #region All Dead
        /// <summary>
        /// Gets a value indicating whether [everyone dead].
        /// </summary>
        /// <value><c>true</c> if [everyone dead]; otherwise, <c>false</c>.</value>
        public sealed override bool all_dead { get { return !available((List<int>) null); } }
        #endregion

        #region Quests
        /// <summary>
        /// Fixes the quests.
        /// </summary>
        internal void fix_quests()
        {
        }
        #endregion

        /// <summary>
        /// Yields the actors in party order, so members read and write their data in that order.
        /// Each one fights on the party's side.
        /// </summary>
        private IEnumerable<Game_Actor> actor_members
        {
            get
            {
                for (int i = 0; i < actors.Count; ++i)
                {
                    Globals.game_actors[actors[i]].friends_unit = this;
                    yield return Globals.game_actors[actors[i]];
                }
            }
        }

        internal IEnumerable<int> _itemSkillsInventory { get { return actors.SelectMany(i => Globals.game_actors[i]._skills.Select(kv => ((kv.Value as RPG.Skill).is_item_skill()) ? kv.Key : -1)); } }

        #region Item
        /// <summary>
        /// Changes the maximum item.
        /// </summary>
        /// <param name="slot">The item slot.</param>
        /// <param name="max">The maximum.</param>
        internal void change_max_item(int slot, int max)
        {
            // Indexing throws if slot has no entry yet; a new slot must be added elsewhere first.
            if (itemMax[slot] != max)
                itemMax[slot] = max;
        }
        #endregion

        #region Change Resource
        /// <summary>
        /// Applies the change to every member first, then to the unit itself.
        /// </summary>
        internal sealed override void change_resource(int resource, int amount, bool show)
        {
            foreach (Game_Actor member in actor_members)
                member.change_resource(resource, amount, show);
            base.change_resource(resource, amount, show);
        }
        #endregion

        /// <summary>
        /// The result is cached until reset_cache; adding or removing members or skills without
        /// calling it leaves it stale.
        /// </summary>
        public Game_Actor cached_max_skill_user { get {
            if (_cached_max_skill_actor != null) return _cached_max_skill_actor;
            Game_Actor skill_actor = null;
            SDictionary<int, int> actor_map = new SDictionary<int, int>();
            for (int i = 0; i < actors.Count; i++)
            {
                actor_map[actors[i]] = 0;
                Globals.game_actors[actors[i]]._skills.keysAndValuesDo((i2, skill) =>
                {
                    if (skill.is_item_skill())
                        actor_map[actors[i]]++;
                });
            }
            // Picks the member with the most item skills; on a tie the later member in party order
            // wins. With no members, actors[0] throws.
            if (actor_map.Values.Count > 0)
            {
                int most = actor_map.Values.Max();
                actors.ForEach(id =>
                {
                    if (actor_map[id] < most) return;
                    skill_actor = Globals.game_actors[id];
                });
            }
            // Falls back to the leader when no member is picked.
            return _cached_max_skill_actor = skill_actor ?? Globals.game_actors[actors[0]]; }
        }
        public void reset_cache()
        {
            _cached_max_skill_actor = null;
        }
        int[] stored_hp_for_online_battle, stored_mp_for_online_battle, stored_items_for_online_battle;
        #region Online Battle
        internal void start_online_battle()
        {
            reset_cache();
            Flags.Set("Ignore Equip Check", false);
            Flags.PreSet("Extra Rewards", false);
            Flags.PreSet("Ignore Battle Recovery", false);
            Flags.PreSet("Ignore Battle Message 1", false);
            Flags.PreSet("Ignore Battle Message 2", false);
            // Saves hp, mp and usable item counts per member by index, so the party order must not
            // change until these are restored.
            stored_hp_for_online_battle = new int[party.actors.Count];
            stored_mp_for_online_battle = new int[party.actors.Count];
            stored_items_for_online_battle = new int[party.actors.Count];
            for (int i = 0; i < party.actors.Count; i++)
            {
                actor(i).storeForOnlineBattle();
                stored_hp_for_online_battle[i] = actor(i).hp;
                stored_mp_for_online_battle[i] = actor(i).mp;
                stored_items_for_online_battle[i] = actor(i).usable_items();
            }
            // For a leader in status 3, hp and mp are saved in its kept_hp_mp and refilled to the
            // maximum for the battle.
            if (party.actor(0).battle_status_identifier == 3)
            {
                party.actor(0).kept_hp_mp[0] = party.actor(0).hp;
                party.actor(0).kept_hp_mp[1] = party.actor(0).mp;
                party.actor(0).hp = party.actor(0).maxhp;
                party.actor(0).mp = party.actor(0).maxmp;
            }
        }
        #endregion

        internal sealed override void equipPerks()
        {
            for (int i = 0; i < party.actors.Count; i++)
                actor(i).equipPerks();
        }

        internal sealed override void preActivatePerks_step1()
        {
            // The leader gets the first perk pass before the loop; leader-only perks are then
            // turned off for everyone else.
            actor(0).equipPerks1();
            for (int i = 0; i < party.actors.Count; i++)
            {
                var member = actor(i);
                if (i != 0)
                {
                    member.switch_perk_effective(false, "Leader Clock Speed");
                    member.switch_perk_effective(false, "Hunting Mode", "Hiding Mode");
                }
                // Taunter is turned on only when the member has a damage hook that returns true;
                // the hook also sets the aggro and hate values.
                member.switch_perk_effective(member.getOnDMG != null && member.getOnDMG(out member._aggro, out member.hate), "Taunter");
                member.preActivatePerks_step1();
            }
        }

        internal sealed override void activatePerks()
        {
            // Every member finishes the first activation pass before any starts the second.
            for (int i = 0; i < party.actors.Count; i++)
                actor(i).activatePerks();
            for (int i = 0; i < party.actors.Count; i++)
                actor(i).activatePerks2();
        }

        #region Overridden Online Battle
        private void restore_actor_data_after_online_battle()
        {
            // Dead members keep their post-battle hp and mp; everyone else gets the values saved
            // when the battle started.
            for (int i = 0; i < party.actors.Count; i++)
            {
                actor(i).restoreForOnlineBattle();
                if (!actor(i).dead)
                {
                    actor(i).hp = stored_hp_for_online_battle[i];
                    actor(i).mp = stored_mp_for_online_battle[i];
                }
                // Changes the item stock by the difference between usable items now and at the
                // start of the battle.
                increment(_items, actor(i).usable_items() - stored_items_for_online_battle[i], 1);
            }
            // The leader's values in its kept_hp_mp are restored last, so they override the per-member
            // restore above.
            if (actor(0).battle_status_identifier == 3)
            {
                actor(0).hp = actor(0).kept_hp_mp[0];
                actor(0).mp = actor(0).kept_hp_mp[1];
            }
        }
        #endregion

        /// <summary>
        /// Gets the packed class preview.
        /// </summary>
        public int packed_class_preview
        {
            get { return 0; }
        }
        #region Skill  Updating
        public SDictionary<int, int> itemMax = new SDictionary<int, int>();
        #endregion
    }

    /// <summary>
    /// A change of party that the map scene is asked to show; NONE when there is none.
    /// </summary>
    internal enum party_scene_change
    {
        NONE,
    }
}
