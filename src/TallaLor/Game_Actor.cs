/*
 * Holds one party member's state on top of Game_Battler. setup copies the actor's database entry
 * into stats, graphics, skills and equipment, and binary_write and binary_read save and restore
 * class id, actor id, level, EXP, position, stats, learned skills and unspent points in one fixed
 * order. EXP thresholds come from make_exp_list. change_exp and gain_exp move EXP and derive the
 * level from exp_list, then hand off to change_level, which replays the level-up history, forgets
 * skills whose level is no longer met and reapplies chosen bonuses through consume_levelup and
 * restore_levelup. The skills_id getter builds the skill list on each read from the base list in
 * primitive_list plus class, equipment and race entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using RPG;
using Microsoft.Xna.Framework;
using System.IO;
namespace TallaLor
{
    /// <summary>
    /// Actor class
    /// </summary>
    public sealed partial class Game_Actor : Game_Battler, IBinarizable
    {
        #region Fields
        /// <summary>
        /// The name of the actor
        /// </summary>
        public string _name;
        public string character_name;
        public int character_index;
        public string face_name;
        public int face_index;
        public int _class_id;
        /// <summary>
        /// Total EXP. change_exp passes it through exp_list.Bound before the level is derived from
        /// it.
        /// </summary>
        public int exp;
        /// <summary>
        /// Cumulative EXP needed for each level, indexed by level, with Exp.MAX_LEVEL entries.
        /// Entries 0 and 1 are 0; make_exp_list fills the rest.
        /// </summary>
        public int[] exp_list;

        // Unspent level up points
        public int levelup_points;
        // Points assigned
        public int[] levelup_choice = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
        /// <summary>
        /// Levels reached by level-ups, newest on top. change_level either copies it for
        /// rst.reset_chosen or pops it to replay each level. setup creates it; binary_read leaves
        /// it as it was.
        /// </summary>
        private Stack<int> levelup_history;
        /// <summary>
        /// Place of the actor in the party. It is saved and read back by the binary methods and
        /// goes into the \XX code of level-up texts.
        /// </summary>
        public int position;
        internal static int[] char_to_fontcolor;
        internal static Color[] char_to_color;
        /// <summary>
        /// Parameters, HP/MP and the equipment slots. Most stat accessors below read or write
        /// through it.
        /// </summary>
        public Actor_Stats stats;
        /// <summary>
        /// Pairs of skill id and required level, built by setup from the leader bonus skills; null
        /// when none match. change_level forgets a listed skill while the level is below its pair's
        /// level.
        /// </summary>
        public List<int[]> leader_bonuses_skills;

        /// <summary>
        /// Highest level; the static constructor sets it to 60.
        /// </summary>
        public static int max_level;
        #endregion
        #region accessors
        /// <summary>
        /// Slot 0 holds the weapon; the armor getters below read slots 1 to 4 the same way.
        /// </summary>
        public int weapon_id
        {
            get
            {
                // Return equip[0].
                return stats.equipment[0].id;
            }
        }
        // Armor 1 (accessory ) getter
        public int armor1_id
        {
            get
            {
                // Return equip[1].
                return stats.equipment[1].id;
            }
        }

        // Armor 2 (shield) getter
        public int armor2_id
        {
            get
            {
                // Return equip[2].
                return stats.equipment[2].id;
            }
        }

        // Armor 3 (helmet) getter
        public int armor3_id
        {
            get
            {
                // Return equip[3].
                return stats.equipment[3].id;
            }
        }

        // Armor 4 (Body Armor) getter
        public int armor4_id
        {
            get
            {
                // Return equip[4].
                return stats.equipment[4].id;
            }
        }
        #endregion

        #region Constructors
        // Class structure.
        public Game_Actor()
        {
        }
        /// <summary>
        /// False for an actor made without database data (actor_id -1).
        /// </summary>
        public bool IsReal
        {
            get { return actor_id > 0; }
        }
        /// <summary>
        /// Builds an actor straight from its database entry. setup makes the stats itself, so no
        /// Actor_Stats is made here first, unlike initialize.
        /// </summary>
        public Game_Actor(int actor_id)
        {
            this._class_id = 0;
            this.setup(actor_id);
        }
        #endregion

        /// <summary>
        /// Writes in the order binary_read expects: class id, actor id, level, EXP, position,
        /// stats, skill count and ids, then unspent points. A change to one side needs the same
        /// change on the other.
        /// </summary>
        public void binary_write(BinaryWriter writer)
        {
            writer.Write(_class_id);
            writer.Write(actor_id);
            writer.Write(_level);
            writer.Write(exp);
            writer.Write(position);
            stats.binary_write(writer);
            writer.Write(skills_set.Count);
            foreach (int skill_id in skills_set)
            {
                writer.Write(skill_id);
            }
            writer.Write(levelup_points);
        }
        public void binary_read(BinaryReader reader)
        {
            _class_id = reader.ReadInt32();
            // The actor id read here also picks the database entry that the graphics below are
            // copied from, so graphics come from the database rather than the stream.
            Actor data = Database.actors_data.GetData()[actor_id = reader.ReadInt32()];
            _level = reader.ReadInt32();
            exp = reader.ReadInt32();
            position = reader.ReadInt32();
            character_name = data.character_name;
            character_index = data.character_index;
            face_name = data.face_name;
            face_index = data.face_index;
            // Stats are made with the database parameters and then filled from the stream. They
            // must be read before the skill list that follows them.
            stats = new Actor_Stats(this).binary_read(reader, data.parameters);
            // Reads the skill count, then learns that many ids; learn_skill runs as the loop step,
            // so the body is empty. A count of 3 reads three ids, and a count of 0 reads none.
            for (int size = reader.ReadInt32(); size-- != 0; learn_skill(reader.ReadInt32()))
            { }
            levelup_points = reader.ReadInt32();
        }
        public sealed override string loc_name
        {
            get
            {
                // A name stored in _name takes precedence over the battler name.
                return _name ?? this.name;
            }
        }

        internal sealed override int hp
        {
            get { return stats.hp; }
            set
            {
                // Save hp, within 0..maxhp, with the death state at 0.
                base.hp = value;
            }
        }

        internal sealed override int mp
        {
            get { return stats.mp; }
            set
            {
                // Save mp.
                stats.mp = value;
            }
        }

        /// <summary>
        /// Like the constructor, but it makes a fresh Actor_Stats first; setup then replaces it
        /// with one built from the database parameters.
        /// </summary>
        public void initialize(int actor_id)
        {
            this._class_id = 0;
            this.stats = new Actor_Stats(this);
            this.setup(actor_id);
        }

        /// <summary>
        /// After the base recovery, HP and MP go to their maximums through the actor's own setters.
        /// </summary>
        public sealed override void recover_all()
        {
            base.recover_all();
            hp = maxhp;
            mp = maxmp;
        }
        #region setup
        public void setup(int actor_id)
        {
            this._class_id = 0;
            // Retrieve actor data.
            Actor actor = Database.actors_data.GetData()[actor_id];
            // Set initial values for stats
            stats = new Actor_Stats(this, actor.parameters);
            this.actor_id = actor_id;
            this.name = actor.name;
            this.character_name = actor.character_name ?? "";
            this.character_index = actor.character_index;
            this.face_name = actor.face_name ?? "";
            this.face_index = actor.face_index;
            this.class_id = actor.class_id;
            // The database skill set is added as a copy of type List<int>. skills_id later uses
            // the first List<int> in primitive_list as the base list.
            primitive_list.Add(new List<int>(actor.skills_set));
            this._level = 1;
            this.exp = 0;
            levelup_history = new Stack<int>();
            // The thresholds follow the Exp curve that the class gives this actor.
            make_exp_list();
            // Correction of EXP — restore
            RPG.Rest rest = actor.rest;
            // Each param_plus entry moves EXP to the next exp_table value while the counter is at
            // most the level. At level 1 with two or more entries, counters 0 and 1 are taken, so
            // EXP ends at exp_table[1]; with one entry it ends at exp_table[0].
            if (rest is RPG.Rest && rest.param_plus is int[])
            {
                int entry = 0;
                foreach (int points in rest.param_plus)
                {
                    if (entry <= _level)
                        this.exp = RPG.Rest.exp_table[entry++];
                }
            }
            // Equipment settings
            stats.equipment.clear(~Actor.PARAMETER_STATUS_LIST);
            // Fills the slots from the actor's starting equipment list. The loop below then looks
            // at slots 0 to 4, and only an escape key item adds its feature to primitive_list.
            stats.equipment.setup(actor.equipments);
            // Equipment effect
            for (int i = 0; i < 5; i++)
            {
                RPG.BaseItem item = stats.equipment[i];
                // If key item
                if (item is KeyItem)
                {
                    switch ((item as KeyItem).key_item)
                    {
                        case KeyItem.KeyItemKind.Escape:
                            primitive_list.Add((item as KeyItem).feature("escape"));
                            break;
                    }
                }
            }
            RPG.Skill.Effect effect;
            // Every database skill whose Learning effect names this actor in value1 is learned
            // here whatever the level. change_level later forgets it while the level is below the
            // effect's value2.
            foreach (RPG.Skill skill in Database.skills_data.GetData().Values)
            {
                if (skill.effects.TryGetValue(RPG.Skill.Effect.Type.Learning, out effect))
                {
                    // If the skill is learned by this actor
                    if (effect.value1 == actor_id)
                    {
                        // Learn the skill
                        this.learn_skill(skill.id);
                    }
                }
            }

            // Leader bonus skills are gathered only while the party has a leader (LeaderID not
            // -1); otherwise leader_bonuses_skills keeps its earlier value.
            int leader = Game_Party.LeaderID;
            if (leader != -1)
            {
                // Reset to null so that finding no match leaves it null, which change_level checks
                // before reading it.
                leader_bonuses_skills = null;
                foreach (RPG.Skill skill in Game_Class.leaders_bonus_skills)
                {
                    // The first Learning parameter must equal this actor's id.
                    if (skill.effects.get(RPG.Skill.Effect.Type.Learning).get(0) == actor_id)
                    {
                        if (leader_bonuses_skills == null)
                            leader_bonuses_skills = new List<int[]>();
                        // Each entry pairs the skill id with the level from the matching bonus
                        // effect, or -1 if none matches.
                        leader_bonuses_skills.Add(new int[] { skill.id,
                            skill.effects.get(RPG.Skill.Effect.Type.Leader).detect(
                            -1, eff => eff.code == RPG.Skill.Effect.Type.LeaderBonusSkill &&
                                eff.get(0) == actor_id).get(1)});
                    }
                }
            }
        }
        #endregion

        internal sealed override bool isActor
        {
            get { return true; }
        }

        // Actor ID getter
        internal override int id
        {
            get
            {
                return actor_id;
            }
        }

        // Party ID getter
        internal int party_id
        {
            get
            {
                return (int)this[PARAMETER_POSITION];
            }
        }

        public sealed override int index
        {
            get
            {
                // An actor outside the party sorts after all members: with four members its index
                // is 4.
                int index = Game_Party.getActorIndex(actor_id);
                return index != -1 ? index : Game_Party.IDArray.Length;
            }
        }
        internal Game_Class game_class
        {
            get
            {
                // Indexed by _class_id directly, so the global class array must cover that id.
                return Globals.game_classes[_class_id];
            }
        }

        #region armors
        /// <summary>
        /// Slot 0 is the weapon, so the loop starts at 1. Slots whose item is not an RPG.Armor are
        /// left out.
        /// </summary>
        internal List<RPG.Armor> armors
        {
            get
            {
                List<RPG.Armor> _armors = new List<RPG.Armor>();
                for (int i = 1; i < stats.equipment.m_slots; i++)
                {
                    RPG.Armor armor = stats.equipment[i].item as RPG.Armor;
                    if (armor != null)
                    {
                        _armors.Add(armor);
                    }
                }
                return _armors;
            }
        }
        #endregion

        #region Class Functions
        #region make_exp_list
        // Create EXP list
        public void make_exp_list()
        {
            // Entry i from 2 up combines three power terms of i with the curve's basis, extra,
            // accel_a, accel_b and base_. It rounds once and then halves by integer division. For
            // example, n 10, i 2, extra*accel_b+base_ 1 and accel_a 1 give 20 - 20 + 10 - 1 = 9,
            // which halves to 4.
            this.exp_list = new int[Exp.MAX_LEVEL];
            Exp actor_exp = game_class.exp_for_actor(this.actor_id);
            this.exp_list[0] = this.exp_list[1] = 0;
            for (int i = 2; i < Exp.MAX_LEVEL; i++)
            {
                int n = actor_exp.basis;
                this.exp_list[i] = (int)(Math.Round(n * Math.Pow(i, actor_exp.extra * actor_exp.accel_b + actor_exp.base_)
                 - n * Math.Pow(i, actor_exp.accel_a) * (actor_exp.extra * actor_exp.accel_b + actor_exp.base_)
                 + n * (Math.Pow(i, actor_exp.accel_a) - 1) - 1)) / 2;
            }
        }
        internal sealed override List<int> element_set
        {
            get
            {
                return this.game_class.element_set;
            }
        }
        internal sealed override List<int> plus_state_set
        {
            get
            {
                List<int> states = this.game_class.plus_state_set;
                // A rest entry adds one more state, picked from param_plus by the current EXP's
                // place in exp_list.
                RPG.Rest rst = this[Actor.PARAMETER_REST] as RPG.Rest;
                // The rest entry is looked up at the position of the current EXP in exp_list (the
                // last threshold it reaches).
                if (rst != null)
                    states.Add((int)rst.param_plus[Array.FindLastIndex(exp_list, e => e <= exp)]);
                return states;
            }
        }
        /// <summary>
        /// The base attributes come straight from stats; the setters near the end write the same
        /// fields.
        /// </summary>
        internal sealed override int base_mig
        {
            get { return stats.mig; }
        }
        internal sealed override int base_luk
        {
            get { return stats.luk; }
        }
        internal sealed override int base_cha
        {
            get { return stats.cha; }
        }
        internal sealed override int base_ski
        {
            get { return stats.ski; }
        }
        internal sealed override int base_hea
        {
            get { return stats.hea; }
        }
        internal sealed override int base_cons
        {
            get { return stats.cons; }
        }
        internal sealed override int base_rfx
        {
            get { return stats.rfx; }
        }
        internal sealed override int base_agi
        {
            get { return stats.agi; }
        }
        #endregion  // Function to create the EXP list

        internal string exp_s
        {
            get
            {
                // Displays dashes at the maximum level.
                return _level == max_level ? "-------" : Utils.format_thousand_comma(this.exp);
            }
        }

        #region next_rest_exp_s
        // EXP left to the next level
        internal string next_rest_exp_s
        {
            get
            {
                // Get next level EXP
                if (this._level + 1 == RPG.Rest.exp_table.Length)
                {
                    // At the last table level, dashes show only at the maximum level.
                    return max_level == this._level ? "-------" : Utils.format_thousand_comma(this.next_exp() - this.exp);
                }
                // Otherwise the remaining EXP is the next exp_table entry minus current EXP. For
                // example, a next entry of 1500 and EXP of 1200 show 300.
                int next_level_exp = RPG.Rest.exp_table[this._level + 1];
                // Display dashes if the EXP is already reached
                return next_level_exp == this.exp ? "-------" : Utils.format_thousand_comma(next_level_exp - this.exp);
            }
        }
        #endregion

        #region change_equip
        /// <summary>
        /// Replaces the equipment indicated by the equip_type argument with the item indicated by item_id.
        /// </summary>
        /// <param name="equip_type">0: Weapon, 1: Shield, 2: Helmet, 3: Body Armor, 4: Accessory</param>
        /// <summary>
        /// What the equipment worn adds to each attribute slot (each piece's param_change at its
        /// param_index).
        /// </summary>
        public int[] base_equip_change
        {
            get
            {
                // Nine attribute slots. Each equipped RPG.Equip adds its param_change at its
                // param_index, and indexes outside 0..8 are ignored. A weapon with index 2 and
                // change 5 plus a ring with index 2 and change 3 give changes[2] = 8.
                int[] changes = new int[9];
                for (int i = 0; i < stats.equipment.m_slots; i++)
                {
                    RPG.Equip equip = stats.equipment[i].item as RPG.Equip;
                    if (equip != null && equip.param_index >= 0 && equip.param_index < changes.Length)
                        changes[equip.param_index] += equip.param_change;
                }
                return changes;
            }
        }

        /// <summary>
        /// What the piece in an equipment slot, or all the equipment worn, adds to attack (the
        /// ATK attribute slot, 2), magic (INT, 4) and defence (DEF, 3).
        /// </summary>
        internal int attackattribute(RPG.EquipType slot) { return equip_attribute(slot, 2); }
        internal int attackattribute() { return base_equip_change[2]; }
        internal int magicattribute(RPG.EquipType slot) { return equip_attribute(slot, 4); }
        internal int magicattribute() { return base_equip_change[4]; }
        internal int defenceattribute() { return base_equip_change[3]; }

        /// <summary>
        /// Only the single piece in that slot counts, and only when its param_index is the
        /// attribute asked for; otherwise the result is 0.
        /// </summary>
        private int equip_attribute(RPG.EquipType slot, int attribute)
        {
            RPG.Equip equip = stats.equipment[(int)slot].item as RPG.Equip;
            return equip != null && equip.param_index == attribute ? equip.param_change : 0;
        }

        /// <summary>
        /// The width of the icon drawn before the actor's texts.
        /// </summary>
        internal int IconWidth
        {
            get { return 24; }
        }

        /// <summary>
        /// For each element, how many pieces of the equipment worn hold it.
        /// </summary>
        public int[] base_equip_res_change
        {
            get
            {
                // One counter per element in the system data, and element ids outside that range
                // are skipped. Two pieces that both hold element 3 make changes[3] = 2.
                int[] changes = new int[Database.system_data.GetData().elements.Length];
                for (int i = 0; i < stats.equipment.m_slots; i++)
                {
                    RPG.Equip equip = stats.equipment[i].item as RPG.Equip;
                    if (equip != null && equip.element_set != null)
                        foreach (int e in equip.element_set)
                            if (e >= 0 && e < changes.Length)
                                changes[e]++;
                }
                return changes;
            }
        }

        public void change_equip_by_id(int equip_type, int item_id)
        {
            // Defaults to a real change, not a test one.
            change_equip_by_id(equip_type, item_id, false);
        }

        /// <summary>
        /// Slot 0 looks the id up among the weapons and every other slot among the armors; the item
        /// found then goes to change_equip.
        /// </summary>
        public void change_equip_by_id(int equip_type, int item_id, bool test)
        {
            RPG.BaseItem item = null;
            if (equip_type == 0)
                item = Database.weapons_data.GetData()[item_id];
            else
                item = Database.armors_data.GetData()[item_id];
            change_equip(equip_type, item, test);
        }
        public void change_equip(RPG.BaseItem item, bool test)
        {
            // A weapon goes to the weapon slot; any other item goes to the shield slot.
            change_equip((item is RPG.Weapon ? (int)RPG.Actor.Slot.cWeapon : (int)RPG.Actor.Slot.cShield), item, test);
        }
        /// <summary>
        /// Generic command for equip_type 
        /// </summary>
        public void change_equip(int equip_type, RPG.BaseItem item, bool test)
        {
            #region test/*equipment_test(temporarily equipment change for Debug Mode)*/
            // Test mode finds the entry of EquipSlot.All that is this slot and sets its kind from
            // the item type. It stores the item in stats.equipment at that entry's index, blocks
            // the slot and returns before the normal change.
            if (test)
            {
                //slot updater
                var slot = stats.equipment[equip_type];
                //set actor's equipment information
                for (int i = 0; i < RPG.EquipSlot.All.Length; i++)
                {
                    if (RPG.EquipSlot.All[i] == slot)
                    {
                        //Sets id_kind to RPG.EquipSlot.IDKind enum
                        if (item is RPG.Weapon)
                            slot.id_kind = RPG.EquipSlot.IDKind.Weapon;
                        else
                            slot.id_kind = RPG.EquipSlot.IDKind.Armor;
                        //set actor's item
                        stats.equipment[i].set_item(item);
                        slot.block();
                        break;
                    }
                }
                return;
            }
            #endregion
            #region change_equip
            // Only types 0 to 4 take items; any other value leaves the equipment as it is.
            if (equip_type < 0 || equip_type > 4)
                return; //Exit method if this is not weapons or armors
            RPG.EquipSlot slot_ = stats.equipment[equip_type];
            switch (equip_type)
            {
                case 0:
                    // Slot 0 also sets mirror from the weapon's left_handed flag, or to false when
                    // the item is not a weapon.
                    slot_.set_item(item);
                    #region weapon graphics (left_handed mode checking)
                    if (item is RPG.Weapon)
                        mirror = (item as RPG.Weapon).left_handed;
                    else
                        mirror = false;
                    #endregion
                    break;
                default:
                    slot_.set_item(item);
                    break;
            }
            #endregion
        }
        #endregion

        #region execute_damage
        /// <summary>
        /// Apply HP/MP damage when moving on the map.
        /// </summary>
        /// <param name="user">User enemy character (used for drain HP action).</param>
        public sealed override void execute_damage(Game_Battler user)
        {
            // An actor at 0 HP takes no further damage.
            if (this.hp == 0)
            {
                return;
            }
            // Evaluate formulae
            int value = user.make_obj_damage_value(this);
            // The item name is the attacking actor's weapon name, and stays empty when the user is
            // not an actor.
            string item_name = "";
            if (user is Game_Actor)
            {
                Game_Actor user_actor = (Game_Actor)user;
                item_name = user_actor.wep.name;
            }
            // Determine damage
            this.make_damage(value, item_name);
            // HP drain
            if (user.drain != 0)
            {
                // Drain is a percentage of the damage: 40 damage with a drain of 25 gives the user
                // 10 HP.
                user.gain_hp(value * user.drain / 100);
            }
        }
        #endregion
        #region change_exp
        public void change_exp(int exp, bool is_show)
        {
            this.exp = (int)exp_list.Bound(0, max_level-1, 0, exp);
            #region/* If level does not match current level */
            // The level stays as it was unless a rest entry exists and the new EXP reaches a
            // higher threshold.
            int last_level = _level;
            RPG.Rest rst = this[Actor.PARAMETER_REST] as RPG.Rest;
            if (rst != null && rst.param_plus != null)
            {
                int level;
                // Finds the highest level whose threshold the EXP reaches.
                for (level = 1; this.exp >= exp_list[level + 1]; level++) { }
                if (last_level < level)
                {
                    // The new level is capped at max_level - 1 and pushed on the history. The
                    // cached level-up picture is disposed and cleared.
                    last_level = level = Math.Min(max_level - 1, level);
                    levelup_history.Push(level);
                    last_level = Math.Min(level, max_level);
                    if (FormulaManager.Graphics.pic != null)
                        FormulaManager.Graphics.pic.Dispose();
                    FormulaManager.Graphics.pic = null;
                    // The first param_plus value is added in points once per call, however many
                    // levels were gained.
                    levelup_points += (int)rst.param_plus[0];
                }
            }
            // _level is assigned before change_level runs, so change_level already sees the new
            // level.
            change_level(_level = last_level, is_show);
            #endregion
        }
        public void fix_exp_to_level()
        {
            int exp;
            // Steps _level up by one each pass, comparing values that exp_list.relativeBound gives
            // over the exp_table range for the previous level and the current one. EXP is then set
            // to the last value computed.
            while ((exp = exp_list.relativeBound(RPG.Rest.exp_table[0], RPG.Rest.exp_table.Last(
                ), 0, ++_level - 1).Back()) == exp_list.
                relativeBound(RPG.Rest.exp_table[0], RPG.Rest.exp_table.Last(), 0, _level)[0]) { }
            this.exp = exp;
        }
        #endregion
        #region level_up
        public void level_up()
        {
            int level;
            List<RPG.Skill> skills = this.level_up(out level);
            // The points gained depend on the jump: fewer than two levels adds param_plus[0], two
            // or more adds param_plus[1].
            levelup_points += (int)rst.param_plus[level - _level < 2 ? 0 : 1];
            levelup_history.Push(level);
            // A level-up with new skills is shown; without any, change_level runs quietly.
            change_level(_level = level, skills.Count != 0);
            if (skills.Count != 0)
                display_level_up(skills);
        }
        #endregion

        #region level_down
        public void level_down()
        {
            // Lowers the level by one with no display; EXP is left unchanged.
            change_level(--this._level, false);
        }
        #endregion

        #region display_level_up
        /// <summary>
        /// Display level up.
        /// </summary>
        public void display_level_up(List<RPG.Skill> skills)
        {
            Game_Message window = Globals.game_message;
            // Add the displayed character strings to message 
            window.add_instant_text("\\v");
            RPG.Misc.apply_messages(false);
            var shown_skills = new List<string>();
            // Pending choices are cleared before the announcements are added.
            if (window.choices != null)
                window.setupChoice(null, null);
            // Lines already ending in \ck are skill announcements in the window. A skill whose
            // name appears in one of them is not announced again.
            for (var i = 0; i < window.texts.Count; i++)
            {
                if (window.texts[i] == null) continue;
                if (!window.texts[i].EndsWith("\\ck")) continue;
                shown_skills.Add(window.texts[i]);
            }
            var all_skills = new List<RPG.Skill>();
            foreach (var skill in skills)
            {
                if (skill != null)
                {
                    Debug.WriteLineIf(Program.Debugging, skill.name);
                    if (!shown_skills.Exists(t => t.Contains(skill.name)))
                    {
                        all_skills.Add(skill);
                    }
                }
            }
            if (all_skills.Count > 0)
            {
                foreach (var skill in all_skills)
                {
                    // Each line places the text by the actor's position, names the actor and the
                    // skill, and ends with \ck, which the check above looks for.
                    var text = string.Format("\\YYM0\\XX{0}\\r {1}{2}{3}\\ck",
                        position, this.name, Vocab.master_selection2, skill.name);
                    window.add_instant_text(text);
                    learn_skill(skill.id, "Damage");
                }
            }
        }
        #endregion
        #endregion
        // Gain EXP
        public void gain_exp(int exp, bool is_show)
        {
            // The gained amount is passed through exp_list.Bound before it is added to the current
            // EXP.
            change_exp(this.exp + (int)exp_list.Bound(0, max_level, 0, exp), is_show);
        }

        /// <summary>
        /// With no stored choices (first entry -1), the history goes to rst.reset_chosen. Otherwise
        /// the old choices are kept and the array is cleared, and a point comes back for each
        /// choice made before the current EXP's table index. Every level in the history is then
        /// replayed, the target level applied, and the choices restored.
        /// </summary>
        public void change_level(int level, bool show)
        {
            if (rst != null)
            {
                if (levelup_choice[0] == -1)
                {
                    int[] history = new int[levelup_history.Count];
                    levelup_history.CopyTo(history, 0);
                    rst.reset_chosen(history);
                }
                else
                {
                    int[] old = (int[])levelup_choice.Clone();
                    // The choices are taken back while the levels are replayed.
                    levelup_choice = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };

                    var exp_array = RPG.Rest.exp_table;
                    // i walks exp_table up to the entry equal to the current EXP, and j walks the
                    // old choices in order. A point comes back each time a choice equals i. With
                    // old {1,3,-1,...} and EXP at exp_table[5], i=1 and i=3 match, so 2 points
                    // return.
                    for (int i = 0, j = 0; i < exp_array.Length; i++)
                    {
                        if (exp_array[i] == exp)
                            break;
                        if (j < old.Length && old[j] == i)
                        {
                            levelup_points++;
                            j++;
                        }
                    }

                    // Popping empties the history while each level is replayed without display.
                    // The nested calls see levelup_choice already reset to -1, so they take the
                    // reset_chosen branch.
                    while (levelup_history.Count > 0)
                        change_level(levelup_history.Pop(), false);
                    change_level(level, show);
                    // Stored choices of 0 or 1 are kept as they are; higher ones become the
                    // param_plus value at choice - 2, so 3 becomes param_plus[1].
                    for (int i = 0; i < 8; i++)
                    {
                        if (old[i] >= 2)
                            levelup_choice[i] = rst.param_plus[old[i] - 2];
                        else
                            levelup_choice[i] = old[i];
                    }
                    rst.chosen_leveling = levelup_choice;
                }
            }
            // Entries that are not List<int>, such as features setup added, are dropped; the base
            // skill list stays.
            primitive_list.RemoveAll(delegate(IList list)
                {
                    return !(list is List<int>);
                });
                //Sets the skill
                RPG.Skill.Effect effect;
                // A skill is forgotten when its Learning effect needs a higher level (value2) or
                // its leader bonus level is not reached. i steps back after each removal so the
                // next id is not skipped.
                for (int i = 0; i < skills_id.Count; i++)
                {
                    //Determine if goal skill are being retained
                    int skill_id = skills_id[i];
                    if (Database.skills_data.GetData()[skill_id].effects.TryGetValue(RPG.Skill.Effect.Type.Learning, out effect) && this._level < effect.value2)
                    {
                        remove_skill(skill_id); // Forget skill
                        i--;
                    }
                    if(leader_bonuses_skills != null)
                        foreach (var s_id_lvl in leader_bonuses_skills)
                            if (s_id_lvl[0] == skill_id && this._level < s_id_lvl[1])
                            {
                                remove_skill(skill_id);
                                i--;
                            }
                }
                // consume_levelup gets init true only when HP divided by param_list[0] is 0 in
                // integer division and a rest entry exists.
                consume_levelup(levelup_points, stats.hp / stats.param_list[0] == 0 && rst != null);

                // Relearn skill
                consume_levelup(levelup_points, StringData.require_internationalization || rst != null);
                if (!StringData.require_internationalization && rst != null)
                {
                    restore_levelup();
                }
                // Learnable skills come from the class's Learning consumption list at the current
                // level.
                List<int[]> consumption = game_class.consumption(RPG.Skill.Effect.Type.Learning);
                make_learnable(0, consumption, this._level);
                // Go through class's skill learning information
                List<int[]> races = game_class.races;
                // Race entries whose skill is already known are removed from the class's list,
                // with i stepping back. The others are checked against the AdvancedLearning list.
                for(int i = 0;i < races.Count;)
                {
                    // If the skill is already learned
                    int[] skill_and_level = races[i++];
                    if (skills_id.Contains(skill_and_level[0]))
                    {
                        races.RemoveAt(--i);
                    }
                    else
                    {
                        check_learnable(skill_and_level, game_class.consumption(RPG.Skill.Effect.Type.AdvancedLearning));
                    }
                }
                restore_levelup();
                // HP and MP refill unless the internationalization flag is set.
                if (!StringData.require_internationalization)
                {
                    hp = maxhp;
                    mp = maxmp;
                }
                if (this.is_party_member)
                {
                    // Check & Correct state
                    Game_Party.check_state(0);
                }
            }
        #region states
        // skills list getter
        public sealed override List<int> skills_id
        {
            get
            {
                // The base list is the first List<int> in primitive_list, and it is changed in
                // place. Class race skills whose level is reached are added, equipment features
                // may swap skills, and race key items may add more.
                List<int> list = (List<int>)primitive_list.First(x => x is List<int>);
                Game_Class gc = Globals.game_classes[_class_id];
                RPG.Rest rest = this[RPG.Actor.PARAMETER_REST] as RPG.Rest;
                #region/* Determine skills to learn */
                // Acquire class info
                // Set if skills are set
                List<int[]> races = gc.races;
                // Go through class's skill learning information
                if (rest != null && rest.param_plus != null)
                    for (var i = 0; i < races.Count; i++)
                    {
                        // Acquire skill information
                        int[] skill_and_level = races[i];
                        // If the learnable level is smaller than level and hasn't been acquired yet.
                        if (this._level >= skill_and_level[1] && !list.Contains(skill_and_level[0]))
                            // Add learnable skill
                            list.Add(skill_and_level[0]);
                    }
                #endregion
                #region/* Verify if they're item acquired abilities */
                // Go through master skill information
                var equipment = stats.equipment;
                // Slots are scanned in order, and the scan stops at the first empty slot. Items
                // with the Support condition are skipped.
                for (int i = 0; i < equipment.m_slots; i++)
                {
                    // Scan Data
                    RPG.BaseItem slot = equipment[i];
                    #region/* Stop if the item is empty */
                    if (slot is RPG.None)
                    {
                        break;
                    }
                    #endregion
                    #region/* Verify that the ability condition is satisfied (common condition: order-dependent evaluations) */
                    if (slot.condition == RPG.Constants_Item.Condition.Support)
                    {
                        continue;
                    }
                    #endregion
                    #region/* If the ability is learned */
                    // Each feature entry pairs an old skill id with a new one. The new id is added
                    // when the old one was removed or the new one is already listed; otherwise the
                    // entry is removed from the feature and i_f steps back.
                    var feature = slot.feature(RPG.Constants_Item.Feature_Code.Feature_Skill_Change);
                    if (feature != null)
                    {
                        for (int i_f = 0; i_f < feature.Count; i_f++)
                        {
                            // Acquire a corresponding skill and skill ID.
                            var params_ = feature[i_f];
                            int skill_id = params_[1];
                            // If already learned skill exists
                            if (list.Remove(params_[0]) || list.Contains(skill_id))
                            {
                                // Add learnable skill
                                list.Add(skill_id);
                            }
                            else
                            {
                                feature.RemoveAt(i_f--);
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                #region/* Verify if obtainable characteristics are available */ 
                // Race skills are looked at only when the class has race entries and has_species
                // holds.
                if (gc.races.Count > 0 && has_species)
                {
                    #region/* Determine skills to learn */
                    // Add ability change acquisition conditionally
                    // Obtain race info
                    var races_ = this[RPG.Actor.PARAMETER_RACE];
                    #region/*Gets the skill by field condition from key items */
                    if (races_ is int[])
                        foreach (int race_id in (int[])races_)
                        {
                            var race = RPG.Race.data[race_id];
                            if (race == null || !race.valid_here)
                                continue;
                            if (race != null)
                            {
                                // Key items are scanned from the last one back. The first whose
                                // field entry (key item id minus 1) carries the race's tag
                                // applies, and the break after its slots ends the scan.
                                for (int item_id = RPG.Item.Container.only_key.Count; item_id != 0; )
                                {
                                    __Field__ @field;
                                    if (__Field__.data.TryGetValue(RPG.Item.Container.only_key[--item_id] - 1, out @field) && @field[race.key_item_tag])
                                    {
                                        var branch = new RPG.Misc.ConditionalBranch();
                                        for (int i = 0; i < RPG.Race.data[race_id].slot; i++)
                                        {
                                            // Acquire a corresponding skill position and ID
                                            branch.param[0] = i;
                                            branch.param[1] = race.skill_set[i];
                                            branch.param[2] = @field.map_id;
                                            // If already learned skill exists
                                            if (list.Remove(branch.param[0]) || list.Contains(branch.param[1]))
                                            {
                                                // Add learnable skill
                                                list.Add(branch.param[1]);
                                            }
                                            else
                                            {
                                                // Acquires the current map ID.
                                                branch.param[2] = Globals.game_map._map_id;
                                                // Otherwise the skill is added only when the
                                                // branch's map matches the party's location.
                                                if (branch.map_id == Globals.game_party.location)
                                                    // Add learnable skill
                                                    list.Add(branch.param[1]);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    #endregion
                    #endregion
                }
                #endregion

                return list;
            }
        }
        public sealed override IEnumerable<string> tags
        {
            get
            {
                // The class's tags are appended to the first List<string> in primitive_list, and
                // that same list is returned.
                var tags = (List<string>)primitive_list.First(x => x is List<string>);
                var class_tags = game_class.tags;
                if (class_tags != null)
                    tags.AddRange(class_tags);
                return tags;
            }
        }
        #endregion

        #region Part consumption (internal use)
        #region consume_levelup
        internal void consume_levelup(int count)
        {
            consume_levelup(count, false);
        }

        internal void consume_levelup(int count, bool init)
        {
            if (count != 0)
            {
                // With no prior choices, the choice array is rebuilt: count slots (eight at most)
                // get 0 (init) or -1, the rest -1.
                if (levelup_choice == null || init || levelup_choice[0] == -1)
                {
                    levelup_choice = new int[8];
                    int i = 0;
                    // Count 3 without init gives {-1,-1,...}; with init it gives
                    // {0,0,0,-1,-1,-1,-1,-1}.
                    while (i < 8 && count-- != 0)
                        levelup_choice[i++] = init ? 0 : -1;
                    for (; i < 8; i++)
                        levelup_choice[i] = -1;
                }
                else
                {
                    // When choices were already made, count points are spent and every choice is
                    // cleared.
                    levelup_points -= count;
                    for (int i = 0; i < 8; i++)
                    {
                        levelup_choice[i] = -1;
                    }
                }
            }
        }
        #endregion
        #region restore_levelup
        internal void restore_levelup()
        {
            // Runs only when choices exist and the rest entry has param_plus. Points are counted
            // again from zero, one per choice up to the first -1. A choice whose param_plus[v - 2]
            // cannot be read or converted is skipped without a point.
            if (levelup_choice != null && levelup_choice[0] != -1 && rst != null && rst.param_plus != null)
            {
                levelup_points = 0;
                RPG.Rest.Type type;
                for (int i = 0, v = 0; i < 8; i++)
                {
                    v = levelup_choice[i];
                    if (v != -1)
                        try
                        {
                            type = (RPG.Rest.Type)Convert.ToInt32(rst.param_plus[v - 2]);
                        }
                        catch
                        {
                            continue;
                        }
                    else
                        break;
                    levelup_points++;
                    // Each type raises one stat. HP and SP go up by getUpgradeFactor of their max
                    // parameter, Accuracy and Evasion by 6, Critical by 3 and Support's spd by 2;
                    // the others go up by 1. stats.autolevel_up runs after every choice.
                    switch (type)
                    {
                        case RPG.Rest.Type.HP:
                            stats.base_maxhp += getUpgradeFactor(this[RPG.Actor.PARAMETER_MAXHP]);
                            break;
                        case RPG.Rest.Type.SP:
                            stats.base_maxsp += getUpgradeFactor(this[RPG.Actor.PARAMETER_MAXSP]);
                            break;
                        case RPG.Rest.Type.Damage:
                            stats.mig += 1;
                            break;
                        case RPG.Rest.Type.Accuracy:
                            stats.ski += 6;
                            break;
                        case RPG.Rest.Type.Evasion:
                            stats.agi += 6;
                            break;
                        case RPG.Rest.Type.Critical:
                            stats.rfx += 3;
                            break;
                        case RPG.Rest.Type.Luck:
                            stats.luk += 1;
                            break;
                        case RPG.Rest.Type.Charisma:
                            stats.cha += 1;
                            break;
                        case RPG.Rest.Type.Health:
                            stats.hea += 1;
                            break;
                        case RPG.Rest.Type.Magic:
                            stats.mag += 1;
                            break;
                        case RPG.Rest.Type.Support:
                            stats.spd += 2;
                            break;
                        case RPG.Rest.Type.Consciousness:
                            stats.cons += 1;
                            break;
                    }
                    stats.autolevel_up();
                }
            }
        }
        #endregion
        #region validate
        public void validate()
        {
            // Recomputes the stats, clears the saved statuses and validates the rest entry when
            // there is one.
            stats.autolevel_up();
            nullify_saved_statuses();
            if(rst != null)
                rst.Validate();
        }
        #endregion
        #region clear_levelup
        internal void clear_levelup()
        {
            // Bonuses are reapplied first; any points left are then consumed without init.
            restore_levelup();
            if (levelup_points > 0)
                consume_levelup(levelup_points);
        }
        #endregion
        #endregion
        /// <summary>
        /// Changing to the current class does nothing. Otherwise the graphics refresh and the class
        /// id changes. The resulting skill list replaces the base list, and points are cleared,
        /// consumed and reapplied. The class's graphics are taken over, and empty weapon or armor
        /// slots are cleared by kind.
        /// </summary>
        public void preview_class_change(int id)
        {
            if (_class_id == id)
                return;
            refresh_graphics = 0;
            RefreshActorGraphics();
            _class_id = id;
            // Read after _class_id changes, so this copy includes the new class's race skills. It
            // then replaces every List<int> in primitive_list.
            List<int> class_skills = new List<int>(this.skills_id);
            primitive_list.RemoveAll(x => x is List<int>);
            primitive_list.Add(class_skills);
            clear_levelup();
            consume_levelup(levelup_points);
            restore_levelup();
            stats.class_id = id;

            Game_Class gc = game_class;
            character_name = gc.character_name;
            character_index = gc.character_index;
            face_name = gc.face_name;
            face_index = gc.face_index;

            if(wep is RPG.None)
            stats.equipment.clear(RPG.EquipSlot.IDKind.Weapon);
            // Slot i from 1 up is cleared by the IDKind whose value is i.
            for(int i = 1;i < equip.m_slots;i++)
            {
                if(equip[i].item is RPG.None)
                    stats.equipment.clear((RPG.EquipSlot.IDKind)i);
            }
        }
        internal void set_graphic(object name, object index,
            object face_name, object face_index)
        {
            preview_graphics = true;
            StringData.swap(ref character_name, ref name);
            StringData.swap(ref character_index, ref index);
            StringData.swap(ref this.face_name, ref face_name);
            StringData.swap(ref this.face_index, ref face_index);
        }
        #region perform_collapse
        // Actor Transformation
        public sealed override void perform_collapse()
        {
            base.perform_collapse();
            // Actor 71 also plays a collapse sound whose third AudioFile argument grows with
            // index: (index + 1) * 53, for example 106 at index 1.
            if (actor_id == 71)
            {
                new RPG.AudioFile("Collapse(Waiting)", 100, (index + 1) * 53).play();
            }
        }
        #endregion
        #region clear_extra_values
        // Clear extra values due to temporarily removal of states
        public sealed override void clear_extra_values()
        {
            base.clear_extra_values();
        }
        #endregion
        #region mig
        /// <summary>
        /// Each setter writes the stats field that the matching base_ getter reads.
        /// </summary>
        internal sealed override int mig
        {
            set { stats.mig = value; }
        }

        internal sealed override int luk
        {
            set { stats.luk = value; }
        }

        internal sealed override int cha
        {
            set { stats.cha = value; }
        }

        internal sealed override int ski
        {
            set { stats.ski = value; }
        }

        internal sealed override int hea
        {
            set { stats.hea = value; }
        }

        internal sealed override int cons
        {
            set { stats.cons = value; }
        }

        internal sealed override int rfx
        {
            set { stats.rfx = value; }
        }

        internal sealed override int agi
        {
            set { stats.agi = value; }
        }
        #endregion

        #region static_constructor
        static Game_Actor()
        {
            // Maximum level
            max_level = 60;
        }
        #endregion
    }
}
