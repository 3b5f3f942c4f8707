/*
 * An enemy battler built from enemy data. initialize loads the data through constructor, derives
 * the display name and plural form, applies modifier lines from the data, then fills HP and MP.
 * Threat toward seven party slots lives in hate on a 0..100 scale. add_hate and set_hate write it,
 * fixHate zeroes dead heroes, and rebalanceHate scales totals above 100 back down. Stats read from
 * the enemy data, and stat setters store the difference in base_attribute_mod. Game_BattleEvent
 * holds one timed battle event: its type, turn, parameter, and an optional id and duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RPG;
using RPG.UI;

namespace TallaLor
{
    public class Game_Enemy : Game_Battler
    {
        public int enemy_id;
        public string original_name;
        public string original_loc_name;
        public string letter;
        public bool plural;
        /// <summary>
        /// One threat entry per party battler slot, seven in all, each 0..100.
        /// </summary>
        public float[] hate;
        public int troop_member_index;
        public Game_EnemyCharacter enemycharacter;

        public sealed override bool hiddenHp
        {
            get
            {
                return enemy.hiddenHp;
            }
        }
        /// <summary>
        /// Setting the level does nothing. The value comes from _level, which constructor and the
        /// level modifier set.
        /// </summary>
        public sealed override int level { get { return _level; } set { } }

        public Game_Enemy(int id, int name_number, Game_Unit unit)
            : base(unit)
        {
            initialize(id, name_number);
        }
        /// <summary>
        /// The id selects the enemy data via constructor; name_number == -1 keeps the data name, any
        /// other name_number is used as the name.
        /// </summary>
        public void initialize(int id, int name_number)
        {
            // base.initialize and constructor must run first: everything after reads enemy, which
            // constructor points at the data for id.
            base.initialize();
            constructor(id);
            hate = new float[7];
            for (int k = 0; k < hate.Length; k++)
            {
                hate[k] = 0;
            }

            // With -1 the data name is used; otherwise the number becomes the name, so 2 gives
            // "2".
            original_name = name_number == -1 ? enemy.name : name_number.ToString();
            // A trailing "s" marks the name plural: "Goblins" gives loc name "Goblin" and letter
            // "s". An empty name is not plural, and letter is then left unset.
            if (original_name.Length > 0 && original_name[original_name.Length - 1] == 's')
            {
                plural = true;
                original_loc_name = original_name.Substring(0, original_name.Length - 1);
                letter = "s";
            }
            else
            {
                plural = false;
                // A Substring of the full length is the whole name.
                original_loc_name = original_name.Substring(0, original_name.Length);
            }

            if (enemy.modifiers != null)
            {
                foreach (string mod in enemy.modifiers)
                {
                    // Each modifier is space-separated, with the kind first. For example, "level
                    // boss 3" sets the level from curve "boss" parsed at 3. "level  7", with two
                    // spaces, gives an empty second part, so the level is 7.
                    string[] parts = mod.Split(' ');
                    switch (parts[0])
                    {
                        case "level":
                            int value;
                            if (!string.IsNullOrEmpty(parts[1]))
                            {
                                if (LevelCurveLoader.curves.ContainsKey(parts[1]) && int.TryParse(parts[2], out value))
                                {
                                    _level = LevelCurveLoader.curves[parts[1]].parse(value);
                                }
                            }
                            else
                            {
                                if (int.TryParse(parts[2], out value))
                                {
                                    _level = value;
                                }
                            }
                            break;
                        case "stat_preset":
                            // Preset rows are indexed by the enemy's base level, so the base level
                            // must be set and inside the chosen chart.
                            if ((int)enemy.level != -1 && (int)enemy.level < StatPreset.chart[parts[1]].Count)
                            {
                                // Row enemy.level of the chosen chart fills attributes from index
                                // 1 onward.
                                List<int[]> statchart = StatPreset.chart[parts[1]];
                                for (int i2 = 0; i2 < statchart[(int)enemy.level].Length; i2++)
                                {
                                    attributes[i2 + 1] = statchart[(int)enemy.level][i2];
                                }
                            }
                            break;
                        case "element_list":
                            // Replaces the element list with the listed ids. For example,
                            // "element_list 2 5" gives [2, 5].
                            element_set = new List<int>();
                            for (int i2 = 1; i2 < parts.Length; i2++)
                            {
                                element_set.Add(int.Parse(parts[i2]));
                            }
                            break;
                        case "state_resistance":
                            // Each listed state id is added once, skipping ones already present.
                            for (int i2 = 1; i2 < parts.Length; i2++)
                            {
                                if (!state_resistance.Contains(int.Parse(parts[i2])))
                                    state_resistance.Add(int.Parse(parts[i2]));
                            }
                            break;
                        case "transform":
                            // Switches to another enemy's data right away, so later modifiers read
                            // the new data. Its constructor call also resets _level and gold.
                            transform(int.Parse(parts[1]));
                            break;
                    }
                }
            }
            // The enemy enters the battle with full HP and MP.
            _hp = maxhp;
            // Both are filled after the modifiers, so they use the final level, stats and data.
            _mp = maxmp;
        }
        public sealed override void setup_opponentDependantData()
        {
            fixHate(0);
        }
        internal sealed override bool isActor { get { return false; } }
        internal sealed override string name
        {
            get
            {
                // An empty stored name falls back to the data name.
                if (original_name == "") return enemy.name;
                else return original_name;
            }
        }
        public sealed override string loc_name
        {
            get
            {
                if (original_loc_name == "") return enemy.loc_name;
                else
                {
                    // The stem and the plural letter are localized separately and joined.
                    return Localization.localize(original_loc_name) + Localization.localize(letter);
                }
            }
        }
        internal override int base_maxhp
        {
            get
            {
                // When randomize_throw_over is set, the base maximum is scaled by 1 plus the map
                // event's random factor times ratio_no_in_party, with the event at
                // troop_member_index + 1. Otherwise it is (hp_mod + 4 + 4 * level) / 4 * 2 *
                // basic. For example, hp_mod 0, level 2 and basic 10 give 12 / 4 * 20 = 60.
                if (enemy.randomize_throw_over)
                    return (int)((1.0f + Globals.game_map.events[troop_member_index + 1].randomer_between_neglative1and1 * enemy.ratio_no_in_party) * base.base_maxhp);
                else
                    return (int)((enemy.hp_mod + 4 + (4 * (int)enemy.level)) / 4.0f * (2 * enemy.basic));
            }
        }
        internal override int base_maxmp
        {
            get
            {
                // Same rule as base_maxhp, using mp_mod.
                if (enemy.randomize_throw_over)
                    return (int)((1.0f + Globals.game_map.events[troop_member_index + 1].randomer_between_neglative1and1 * enemy.ratio_no_in_party) * base.base_maxmp);
                else
                    return (int)((enemy.mp_mod + 4 + (4 * (int)enemy.level)) / 4.0f * (2 * enemy.basic));
            }
        }
        internal sealed override int odds
        {
            // Integer division drops the remainder, so odds 250 gives 2.
            get { return enemy.odds / 100; }
        }
        internal int exp
        {
            get { return enemy.exp; }
        }
        internal int gold
        {
            get { return _gold; }
        }
        public sealed override void execute_damage(Game_Battler user)
        {
            base.execute_damage(user);
            // The attacker's slot gains 120 threat units if the party has the element named by
            // trait 3, else 100. That is 1.2 or 1.0 on the stored scale.
            add_hate(user.index, Globals.PartyHaveElement((int)enemy.Traits[3].dataID) ? 120 : 100);
        }
        /// <summary>
        /// Threat is stored divided by 100, so it is scaled back up before value is added.
        /// </summary>
        public void add_hate(int index, int value)
        {
            // For example, a stored 12.5 becomes 1250, and adding 100 stores 13.5.
            set_hate(index, (int)(hate[index] * 100) + value);
        }
        /// <summary>
        /// value is clamped to 0..10000 and stored as 0..100.
        /// </summary>
        internal void set_hate(int index, int value)
        {
            // Values outside 0..10000 are clamped before storing.
            if (value < 0) value = 0;
            else if (value > 10000) value = 10000;
            hate[index] = ((float)value) / 100;
            fixHate(index);
            // Only when the new value hit the cap are all entries checked. If every entry is
            // exactly 100, they are all reset to 0.
            if (value >= 10000)
            {
                foreach (float t in hate)
                {
                    if (t != 100)
                        return;
                }
                for (int g = 0; g < hate.Length; g++)
                {
                    hate[g] = 0;
                }
            }
        }
        /// <summary>
        /// Clears threat toward dead heroes from slot from onward, then wraps around to the slots
        /// before it unless slot 4 was the one cleared.
        /// </summary>
        private void fixHate(int from)
        {
            // check and extra record whether slot 4 was dead on the forward pass. If it was,
            // rebalanceHate also clears slots 5 and 6, and the wrap-around pass is skipped.
            bool check = false;
            bool extra = false;
            for (int g = from; g < 7; g++)
            {
                if (Globals.game_party.battlers[g] != null && Globals.game_party.battlers[g].dead)
                {
                    if (g == 4)
                        extra = check = true;
                    hate[g] = 0;
                }
            }
            rebalanceHate(extra);
            if (!check)
            {
                // Repeats the dead check for the slots before from, then rebalances again.
                for (int g = 0; g < from; g++)
                {
                    if (Globals.game_party.battlers[g] != null && Globals.game_party.battlers[g].dead)
                    {
                        hate[g] = 0;
                    }
                }
                rebalanceHate();
            }
        }
        internal override List<int> element_set
        {
            // Values set here take precedence; otherwise the data's element set is used.
            get { return _element_set ?? enemy.Element_set; }
        }
        public sealed override void perform_collapse()
        {
            base.perform_collapse();
        }
        public void transform(int id)
        {
            // The percentages are taken from the old data, before it is swapped.
            int hp_percent = hp * 100 / maxhp;
            // Integer percentages of the old maxima. For example, hp 37 of 120 gives 30.
            int mp_percent = mp * 100 / maxmp;
            // After the swap, maxhp is read from the new data. With a new max of 200, that 30%
            // gives hp 60.
            constructor(id);
            // Gold saved for the new enemy_id in Troop.gold_saver overrides the data gold set by
            // constructor.
            if (Troop.gold_saver.ContainsKey(enemy_id))
                _gold = Troop.gold_saver[enemy_id];
            _hp = (int)(maxhp * hp_percent / 100.0f);
            _mp = (int)(maxmp * mp_percent / 100.0f);

        }
        internal sealed override int base_mig { get { return enemy.might; } }
        internal sealed override int base_luk { get { return enemy.luck; } }
        internal sealed override int base_cha { get { return enemy.charisma; } }
        internal sealed override int base_ski { get { return enemy.skill; } }
        internal sealed override int base_hea { get { return enemy.health; } }
        internal sealed override int base_cons { get { return enemy.constitution; } }
        internal sealed override int base_rfx { get { return enemy.reflex; } }
        internal sealed override int base_agi { get { return enemy.agility; } }

        /// <summary>
        /// Each setter stores the difference from the data value. For example, setting mig to 15
        /// with might 10 stores 5.
        /// </summary>
        internal override int mig { set { base_attribute_mod[Attribute.MIG] = value - enemy.might; } }
        internal override int luk { set { base_attribute_mod[Attribute.LUK] = value - enemy.luck; } }
        internal override int cha { set { base_attribute_mod[Attribute.CHA] = value - enemy.charisma; } }
        internal override int ski { set { base_attribute_mod[Attribute.SKI] = value - enemy.skill; } }
        internal override int hea { set { base_attribute_mod[Attribute.HEA] = value - enemy.health; } }
        internal override int cons { set { base_attribute_mod[Attribute.CON] = value - enemy.constitution; } }
        internal override int rfx { set { base_attribute_mod[Attribute.RFX] = value - enemy.reflex; } }
        internal override int agi { set { base_attribute_mod[Attribute.AGI] = value - enemy.agility; } }

        /// <summary>
        /// Boss ranks held in is_boss.
        /// </summary>
        public static class Boss
        {
            /// <summary>
            /// Values used for is_boss.
            /// </summary>
            public const int Normal = 0;
            public const int MiniBoss = 1;
            public const int BossForTheDevices = 2;
        }
        public int is_boss;
        /// <summary>
        /// Whether the enemy fights on the party's side.
        /// </summary>
        public bool friend_team;
        /// <summary>
        /// The class id of an enemy that plays no actor.
        /// </summary>
        internal const int no_class_id = 0;
        /// <summary>
        /// The class the enemy fights with: for an enemy that plays an actor (actor_id), that
        /// actor's class, with the actor as external_id; a plain enemy has no_class_id.
        /// </summary>
        internal Enemy_Class classe
        {
            get
            {
                RPG.Actor actor;
                // An enemy whose actor_id has actor data gets that actor's class; otherwise it
                // gets no_class_id. actor_id is the external id in both cases.
                return Database.actors_data.GetData().TryGetValue(actor_id, out actor)
                    ? new Enemy_Class(actor.class_id, actor_id) : new Enemy_Class(no_class_id, actor_id);
            }
        }
        internal struct Enemy_Class
        {
            public readonly int id;
            public readonly int external_id;
            public Enemy_Class(int id, int external_id)
            {
                this.id = id;
                this.external_id = external_id;
            }
        }
        /// <summary>
        /// The data name, shared by the enemies of the same kind.
        /// </summary>
        internal string basename
        {
            get { return enemy.name; }
        }
        /// <summary>
        /// The name that tells the enemy apart from others of its kind; it becomes the enemy's name.
        /// </summary>
        internal string name_letter
        {
            get { return original_name; }
            set { original_name = value; original_loc_name = value; }
        }
        /// <summary>
        /// Whether a modifier raised the enemy's level above the one in its data.
        /// </summary>
        internal bool isEnemyEnhanced
        {
            // Compares the modified level with the data level, so a level modifier that lowers the
            // level returns false.
            get { return _level > (int)enemy.level; }
        }
        /// <summary>
        /// Distance between the two enemies' places on the screen.
        /// </summary>
        internal float get_battler_distance(Game_Enemy other)
        {
            float dx = screen_x - other.screen_x;
            float dy = screen_y - other.screen_y;
            // The straight-line distance between the two screen positions.
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// Takes the data of enemy id.
        /// </summary>
        internal override void constructor(int id)
        {
            // base.constructor runs first. Then level and gold are reset to the data values,
            // dropping earlier modifier levels and gold.
            base.constructor(id);
            enemy_id = id;
            _level = (int)enemy.level;
            _gold = enemy.gold;
            battler_name = enemy.battler_name;
        }
        /// <summary>
        /// Brings the threat of the living heroes back to a 0..100 scale: when the entries add up
        /// to more than 100 they are scaled down in proportion. With extra (the fifth slot was
        /// cleared), the slots after it are cleared as well.
        /// </summary>
        private void rebalanceHate(bool extra = false)
        {
            // Slots 5 and 6 are cleared before the total is taken.
            if (extra)
            {
                for (int g = 5; g < hate.Length; g++)
                    hate[g] = 0;
            }
            float total = 0;
            foreach (float t in hate)
                total += t;
            // For example, entries 60, 60 and 30 total 150, so they become 40, 40 and 20. Totals
            // of 100 or less are left as they are.
            if (total > 100)
            {
                for (int g = 0; g < hate.Length; g++)
                    hate[g] = hate[g] * 100 / total;
            }
        }
        internal void removeHate(int index)
        {
            // Every entry larger than the one at index loses that amount, and smaller or equal
            // entries, including the one at index, stay. For example, {30, 50, 10} with index 0
            // becomes {30, 20, 10}.
            float hate_read_back = hate[index];
            for (int k = 0; k < hate.Length; k++)
            {
                hate[k] = ((hate[k] * 100 > hate_read_back * 100 ? hate[k] * 100 - hate_read_back * 100 : hate[k] * 100) / 100);
            }
        }
        public sealed override IEnumerable<string> tags { get { return enemy.tags; } }
    }

    /// <summary>
    /// One scheduled battle event. Its turn changes only through set_turn, and event_done starts
    /// false.
    /// </summary>
    public sealed class Game_BattleEvent
    {
        public BattleEvent_Type type;
		
        public int battle_id;
        public int param_ID;
        private float _turno;
        public float turno { get { return _turno; } }
        public float original_duration;
        public int extra_id;
        internal void set_turn(float turn) { _turno = turn; }
        public bool event_done;
        /// <summary>
        /// battle_id, original_duration and extra_id start at 0 here. The longer constructors set
        /// battle_id and then also original_duration.
        /// </summary>
        public Game_BattleEvent(float turn, int param, BattleEvent_Type kind)
        {
            type = kind;
            _turno = turn;
            param_ID = param;
            battle_id = 0;
            original_duration = 0;
            extra_id = 0;
            event_done = false;
        }

        public Game_BattleEvent(float turn, int param, BattleEvent_Type kind, int id)
        {
            type = kind;
            _turno = turn;
            param_ID = param;
            battle_id = id;
            original_duration = 0;
            extra_id = 0;
            event_done = false;
        }

        public Game_BattleEvent(float turn, int param, BattleEvent_Type kind, int id, float duration)
        {
            type = kind;
            _turno = turn;
            param_ID = param;
            battle_id = id;
            original_duration = duration;
            extra_id = 0;
            event_done = false;
        }
    }
}
