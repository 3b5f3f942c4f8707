/*
 * Holds one class's progress for an actor: level and EXP against a cumulative EXP table, equipment
 * ids, HP/MP ratios, a costume and three lists of skill slots that unlock by level. initialize
 * builds the slots and the EXP table. binary_write and binary_read save and restore this state in
 * one fixed order. equip_skill, autoequip_skills and discard_equip move skill ids between
 * _skillsInventory, the slots and the actor's skill list. Database lookups are keyed by class_id,
 * and actor is read from Globals.game_actors by class_id too. change_cLevel moves the level and
 * adjusts slots, EXP and the actor's HP and MP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPG;
using RPG.UI;

namespace TallaLor
{
    public sealed class Game_Class : IBinarizable
    {
        #region Variables

        /// <summary>
        /// Starts at 1 in initialize. Outside code reads it only through Level; it changes through
        /// change_cLevel, reset_to_max_level and binary_read.
        /// </summary>
        private int cLevel;
        /// <summary>
        /// Set to the c_Exp_list entry for the current level whenever the level changes here.
        /// </summary>
        public int cExp;

		// IMPORTANT: You can't change the ORDER. Only add new variables under the class ID

        public int class_id;
        /// <summary>
        /// Entry i is the running sum of the class's exp entries 0..i, indexed by level. For
        /// example, exp {0, 10, 15} gives {0, 10, 25}.
        /// </summary>
        public int[] c_Exp_list;
        /// <summary>
        /// Static, so one cap is shared by every class. It bounds the EXP index in change_cLevel
        /// and reset_to_max_level, and the costume variant.
        /// </summary>
        public static int max_cLevel;
        /// <summary>
        /// The equipment ids are copied from actor data by setup. armors drops an armor id that has
        /// no entry or whose entry has id 0.
        /// </summary>
        public int weapon_id;
        public int armor1_id;
        public int armor2_id;
        public int armor3_id;
        public int armor4_id;
        /// <summary>
        /// Fractions of HP and MP, set to 1 by initialize and saved with the class.
        /// </summary>
        internal float hp_ratio;
        internal float mp_ratio;


        public int Level
        {
            get { return cLevel; }
        }

        /// <summary>
        /// Skill ids the class owns but has not put in a slot. Equipping moves an id out of here,
        /// and unequipping moves it back in.
        /// </summary>
        internal List<int> _skillsInventory;
        /// <summary>
        /// The actor's equipped skill list, not a copy, so adding or removing here changes the
        /// actor.
        /// </summary>
        internal List<int> _skills { get { return actor.skills; } }

        /// <summary>
        /// Holds class_id * 100 plus a variant number; initialize sets variant 0.
        /// </summary>
        private int _costume_id;

        // Dynamic data. Outside the class data
        public List<Slot> active_power_slots;
        /// <summary>
        /// Like the active list, it is filled by setup_slots or by binary_read.
        /// </summary>
        public List<Slot> passive_power_slots;
        public List<Slot> item_power_slots;
        /// <summary>
        /// Yields the active, then passive, then item slots in list order, each time it is
        /// enumerated. First-match searches over it therefore prefer active slots.
        /// </summary>
        internal IEnumerable<Slot> all_slots
        {
            get
            {
                foreach (var u in active_power_slots)
                    yield return u;
                foreach (var u in passive_power_slots)
                    yield return u;
                foreach (var u in item_power_slots)
                    yield return u;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Leaves every field at its default. binary_read fills the saved fields but not class_id,
        /// c_Exp_list or _skillsInventory.
        /// </summary>
        public Game_Class()
        {
        }

        public Game_Class(int id)
        {
            // Runs initialize for class id.
            initialize(id);
        }
        /// <summary>
        /// The order matters. class_id must be set before the costume and EXP table are built.
        /// cLevel must be 1 before setup_slots unlocks slots against it. cExp is read from
        /// c_Exp_list at index 1, which needs the class's exp array to have at least two entries.
        /// </summary>
        public void initialize(int id)
        {
            class_id = id;
            cLevel = 1;
            _costume_id = class_id * 100;
            setup_slots();
            make_cExp_list();

            _skillsInventory = new List<int>();

            cExp = c_Exp_list[cLevel];
            hp_ratio = 1;
            mp_ratio = 1;
        }

        /// <summary>
        /// This write order is the save format, and binary_read reads the same order. Each slot
        /// list is written as its count followed by its slots. class_id, c_Exp_list and
        /// _skillsInventory are not written.
        /// </summary>
        public void binary_write(BinaryWriter writer)
        {
            writer.Write(cLevel);
            writer.Write(cExp);
            writer.Write(weapon_id);
            writer.Write(armor1_id);
            writer.Write(armor2_id);
            writer.Write(armor3_id);
            writer.Write(armor4_id);
            writer.Write(hp_ratio);
            writer.Write(mp_ratio);
            writer.Write(_costume_id);
            writer.Write(active_power_slots.Count);
            foreach (Slot active in active_power_slots)
            {
                active.binary_write(writer);
            }
            writer.Write(passive_power_slots.Count);
            foreach (Slot passive in passive_power_slots)
            {
                passive.binary_write(writer);
            }
            writer.Write(item_power_slots.Count);
            foreach (Slot item in item_power_slots)
            {
                item.binary_write(writer);
            }
        }

        /// <summary>
        /// Builds new slot lists from the stream instead of updating the existing Slot objects. A
        /// count of 0 gives an empty list.
        /// </summary>
        public void binary_read(BinaryReader reader)
        {
            cLevel = reader.ReadInt32();
            cExp = reader.ReadInt32();
            weapon_id = reader.ReadInt32();
            armor1_id = reader.ReadInt32();
            armor2_id = reader.ReadInt32();
            armor3_id = reader.ReadInt32();
            armor4_id = reader.ReadInt32();
            hp_ratio = reader.ReadSingle();
            mp_ratio = reader.ReadSingle();
            _costume_id = reader.ReadInt32();
            int total = reader.ReadInt32();
            active_power_slots = new List<Slot>();
            for (int i = 0; i < total; i++)
            {
                active_power_slots.Add(new Slot(reader));
            }
            total = reader.ReadInt32();
            passive_power_slots = new List<Slot>();
            for (int i = 0; i < total; i++)
            {
                passive_power_slots.Add(new Slot(reader));
            }
            total = reader.ReadInt32();
            item_power_slots = new List<Slot>();
            for (int i = 0; i < total; i++)
            {
                item_power_slots.Add(new Slot(reader));
            }
        }

        internal string cName { get { return Database.classes_data.GetData()[class_id].name; } }

        /// <summary>
        /// Copies the five equipment ids from the data of actor_id, overwriting whatever is
        /// equipped.
        /// </summary>
        public void setup(int actor_id)
        {
            weapon_id = Database.actors_data.GetData()[actor_id].weapon_id;
            armor1_id = Database.actors_data.GetData()[actor_id].armor1_id;
            armor2_id = Database.actors_data.GetData()[actor_id].armor2_id;
            armor3_id = Database.actors_data.GetData()[actor_id].armor3_id;
            armor4_id = Database.actors_data.GetData()[actor_id].armor4_id;
        }

        /// <summary>
        /// Only 0 or a costume that exists for this class is accepted, and the stored variant is
        /// capped at max_cLevel.
        /// </summary>
        public int costume_id { set { if (value == 0 || actor.Graphics().costumes.items.ContainsKey(class_id * 100 + value)) _costume_id = class_id * 100 + Math.Min(value, max_cLevel); } }

        /// <summary>
        /// Returns a new list, in armor1..armor4 order, of the armors that exist and have a
        /// non-zero id. It can hold 0 to 4 entries.
        /// </summary>
        internal List<RPG.Armor> armors
        {
            get
            {
                return new List<RPG.Armor>( new RPG.Armor[]{
                    Database.armors_data.GetData().GetValueOrDefault(armor1_id),
                    Database.armors_data.GetData().GetValueOrDefault(armor2_id),
                    Database.armors_data.GetData().GetValueOrDefault(armor3_id),
                    Database.armors_data.GetData().GetValueOrDefault(armor4_id)
                }).FindAll((x) => x != null && x.id != 0);
            }
        }

        /// <summary>
        /// Rebuilds the table from the class data with the same length. For example, exp {0, 100,
        /// 150, 200} gives {0, 100, 250, 450}.
        /// </summary>
        public void make_cExp_list()
        {
            c_Exp_list = new int[Database.classes_data.GetData()[class_id].exp.Length];

            int exp_goal = 0;
            int i = 0;
            foreach (int exp in Database.classes_data.GetData()[class_id].exp)
            {
                exp_goal += exp;
                c_Exp_list[i++] = exp_goal;
            }
        }

        /// <summary>
        /// Candidates are the inventory minus skills already in unlocked slots. For each locked
        /// slot while candidates remain, the first candidate is passed to equip_skill with that
        /// slot's type and then dropped. equip_skill fills only unlocked slots, so the candidate
        /// lands in the first free unlocked slot of that type, if there is one. lock(this)
        /// serializes this with any other code locking on the same object.
        /// </summary>
        public void autoequip_skills()
        {
            List<int> skills = new List<int>(_skillsInventory);
            lock (this)
            {
                foreach (Slot u in all_slots)
                {
                    if (u.unlocked && u.skill != 0)
                        skills.Remove(u.skill);
                }
                foreach (Slot u in all_slots)
                {
                    if (!u.unlocked && skills.Count > 0)
                        equip_skill(actor.actor_id, skills[0], u.type);
                    // A candidate is removed once it was offered to a locked slot.
                    if (!u.unlocked && skills.Count > 0) skills.Remove(skills[0]);
                }
            }
        }
        /// <summary>
        /// The old maxima and level are captured before the change so the level-down branch can
        /// compare HP and MP percentages.
        /// </summary>
        public void change_cLevel(int level, bool up)
        {
            int last_max_hp = actor.maxhp;
            int last_max_mp = actor.maxmp;
            int last_cLevel = cLevel;
            cLevel = level;
            // unlock_slots only ever unlocks, so lowering the level leaves slots open.
            unlock_slots();
            // OtherLog.special is set only for the duration of each input call and cleared right
            // after.
            OtherLog.special = "level";
            OtherLog.input(actor, "level", 0, null);
            OtherLog.special = "";
            // The index is clamped to 1..max_cLevel. For example, with max 10, level 0 reads entry
            // 1 and level 12 reads entry 10.
            cExp = c_Exp_list[Math.Max(1, Math.Min(max_cLevel, cLevel))];
            if (actor.isPC)
            {
                if (up)
                {
                    // Adds the actor's max_active_qliphoth to the global EXP gained on each
                    // level-up.
                    Globals.exp_gained += actor.max_active_qliphoth();
                    // In debug runs a level-up raises the actor only once, however many levels
                    // were gained.
                    if (Program.Debugging)
                    {
                        actor.level_up();
                        actor.learn_skills();
                    }
                    else
                    {
                        // Otherwise the actor is raised once per level gained, stopping at
                        // max_cLevel. For example, 3 to 6 with max 10 runs j = 3, 4, 5, giving
                        // three level_up calls.
                        for (int j = last_cLevel; j < level && j < max_cLevel; j++)
                        {
                            actor.level_up();
                            actor.learn_skills();
                        }
                    }
                    // After a level-up, HP and MP become half of the new maxima. For example,
                    // maxhp 250 gives 125.
                    actor._hp = (int)((float)actor.maxhp * (float)50 / 100.0f);
                    actor._mp = (int)((float)actor.maxmp * (float)50 / 100.0f);
                }
                else
                {
                    OtherLog.special = "level_down";
                    OtherLog.input(actor, "level", 0, null);
                    OtherLog.special = "";
                    // The whole percentage against the old maximum is kept when it differs from
                    // the percentage against the new one. For example, hp 50 with old max 200 is
                    // 25%; against a new max 160 it would be 31%, so hp becomes 160 * 25 / 100 =
                    // 40.
                    if ((int)((float)actor.hp * (float)100 / (float)last_max_hp) != (int)((float)actor.hp * (float)100 / (float)actor.maxhp))
                        actor._hp = (int)((float)actor.maxhp * (float)(int)((float)actor.hp * (float)100 / (float)last_max_hp) / 100.0f);
                    if ((int)((float)actor.mp * (float)100 / (float)last_max_mp) != (int)((float)actor.mp * (float)100 / (float)actor.maxmp))
                        actor._mp = (int)((float)actor.maxmp * (float)(int)((float)actor.mp * (float)100 / (float)last_max_mp) / 100.0f);
                    OtherLog.special = "level";
                    OtherLog.input(actor, "level", 0, null);
                    OtherLog.special = "";
                }
            }
        }
        /// <summary>
        /// skill_id == 0 unequips every unlocked slot of the type back into the inventory. skill_id
        /// == -1 adds to the inventory with popups. Any other skill_id equips that skill into the
        /// first free unlocked slot of the type.
        /// </summary>
        internal void equip_skill(int actor_id, int skill_id, Slot.Type type)
        {
            // game_actor comes from actor_id, while actor, which this method also logs against, is
            // looked up by class_id.
            Game_Actor game_actor = Globals.game_actors[actor_id];
            if (skill_id == 0)
            {
                // Ids are copied into the inventory before the slots are cleared, because the
                // query reads the slots lazily.
                add_Skill(all_slots.Where((x) => x.type == type && x.unlocked && x.skill != 0).Select((x) => x.skill));
                foreach (Slot u in all_slots)
                {
                    if (u.type == type && u.unlocked)
                    {
                        // The actor loses the skill and the slot is emptied. Empty unlocked slots
                        // pass through with skill 0.
                        _skills.Remove(u.skill);
                        u.skill = 0;
                    }
                }
            }
            else if (skill_id == -1)
            {
                // The limit counts equipped plus stored skills. At Game_Actor.maxSkill the skill
                // is refused with log code 3 and a miss popup.
                if (_skills.Count + _skillsInventory.Count >= Game_Actor.maxSkill)
                {
                    Popup.currentPopups += -1;
                    OtherLog.input(actor, "learn_skill", 3, null);
                    Popup.list_with_priority.Insert(Popup.list_with_priority.Count, Popup.random_miss_message(Popup.messages.Miss_skill));
                }
                else if (game_actor.qliphoth_power < game_actor.skillsQliphothCost(_skillsInventory.Concat(game_actor.skills).ToList()) + Database.skills_data.GetData()[skill_id].resource_cost)
                {
                    // Reached when qliphoth_power cannot cover the cost of every stored and
                    // equipped skill plus the new one's resource_cost. Logs code 4.
                    Popup.currentPopups += -1;
                    OtherLog.input(actor, "learn_skill", 4, null);
                    Popup.list_with_priority.Insert(Popup.list_with_priority.Count, Popup.random_miss_message(Popup.messages.Miss_qliphoth));
                }
                else
                {
                    Popup.currentPopups += -1;
                    OtherLog.input(actor, "learn_skill", 2, new KeyValuePair<int, int>[] { new KeyValuePair<int, int>(0, skill_id) });
                    Popup.list_with_priority.Insert(Popup.list_with_priority.Count, Popup.random_hit_message(Popup.messages.Hit_skill));
                    // The skill is added to the inventory only when it fits.
                    _skillsInventory.Add(skill_id);
                }
                // The scene's skill list is rebuilt after any of the three outcomes.
                Globals.scene.create_skill_list();
            }
            else
            {
                // Looked up before the checks below. This is the first unlocked empty slot of the
                // type, in active, passive, item order.
                Slot empty_slot = all_slots.FirstOrDefault(x => x.unlocked && x.skill == 0 && x.type == type);
                // In tutorial mode, skills 5 and 6 only unlock slots already holding them and
                // report them as equipped. No slot is filled and no cost is checked.
                if (Globals.tutorial_mode && (skill_id == 5 || skill_id == 6))
                {
                    foreach (Slot u in all_slots)
                    {
                        if (u.skill == skill_id)
                            u.unlocked = true;
                    }
                    Popup.currentPopups += -1;
                    OtherLog.input(actor, "learn_skill", 6, null);
                    Popup.list_with_priority.Insert(Popup.list_with_priority.Count, Database.skills_data.GetData()[skill_id].name + " " + Vocab.clchange_equipped);
                    return;
                }
				
				// A skill that is already in a slot is reported and not equipped again.
				if (all_slots.Any(x => x.skill == skill_id))
				{
					Popup.currentPopups += -1;
                    OtherLog.input(actor, "learn_skill", 7, null);
                    Popup.list_with_priority.Insert(Popup.list_with_priority.Count, ""+Database.skills_data.GetData()[skill_id].name + " " + Vocab.clchange_equipped);
					return;
				}

                // The budget comes from the first party actor. Its qliphoth_power must cover the
                // saved skill list's cost plus the new skill's cost, minus this actor's
                // active_qliphoth.
                if (Globals.game_actors[Globals.game_party.actors[0]].qliphoth_power < Game_Actor.skillListQliphothCost(Globals.scene.saveSkills() as List<int>) + Database.skills_data.GetData()[skill_id].resource_cost - Globals.game_actors[actor_id].active_qliphoth())
                {
                    Popup.currentPopups += -1;
                    OtherLog.input(actor, "learn_skill", 0, new KeyValuePair<int, int>[] { new KeyValuePair<int, int>(0, skill_id) });
                    Popup.list_with_priority.Insert(Popup.list_with_priority.Count, Popup.random_miss_message(Popup.messages.Miss_qliphoth));
                    // In the tutorial, a skill of kind 8 sets riches_activeneeded slot 0 if
                    // nothing was bought yet, else slot 1. This happens on both failure and
                    // success.
                    if (Globals.tutorial_mode && (Database.skills_data.GetData()[skill_id].kind == 8))
                        Globals.game_system.riches_activeneeded[Globals.game_system.riches_bought == 0 ? 0 : 1] = true;
                    return;
                }

                // When no free slot of the type exists, the method ends without a popup or log.
                if (empty_slot == null)
                    return;
                empty_slot.skill = skill_id;
                empty_slot.unlocked = true;
                // Moves the id from the inventory to the actor's list without adding a duplicate
                // to that list.
                if (_skillsInventory.Contains(skill_id))
                    _skillsInventory.Remove(skill_id);
                if (!_skills.Contains(skill_id))
                    _skills.Add(skill_id);
                Popup.currentPopups += -1;
                OtherLog.input(actor, "learn_skill", 1, new KeyValuePair<int, int>[] { new KeyValuePair<int, int>(0, skill_id) });
                Popup.list_with_priority.Insert(Popup.list_with_priority.Count, Popup.random_hit_message(Popup.messages.Hit_skill));
                if (Globals.tutorial_mode && (Database.skills_data.GetData()[skill_id].kind == 8))
                    Globals.game_system.riches_activeneeded[Globals.game_system.riches_bought == 0 ? 0 : 1] = true;

            }
        }


        /// <summary>
        /// Appends each id, duplicates included.
        /// </summary>
        private void add_Skill(IEnumerable<int> skill_ids)
        {
            foreach (int skill_id in skill_ids)
            {
                _skillsInventory.Add(skill_id);
            }
        }

        /// <summary>
        /// The totals count every slot of a kind. The used counts only include unlocked slots
        /// holding a skill.
        /// </summary>
        public int power_slots_total_active { get { return active_power_slots.Count; } }
        public int power_slots_used_active { get { return active_power_slots.Count(x => x.unlocked && x.skill != 0); } }
        public int power_slots_total_passive { get { return passive_power_slots.Count; } }
        public int power_slots_used_passive { get { return passive_power_slots.Count(x => x.unlocked && x.skill != 0); } }
        public int power_slots_total_items { get { return item_power_slots.Count; } }
        public int power_slots_used_items { get { return item_power_slots.Count(x => x.unlocked && x.skill != 0); } }

        /// <summary>
        /// Removes one occurrence from the inventory, rebuilds the scene list and empties the first
        /// slot holding the id, in all_slots order. _skills is left as it is.
        /// </summary>
        internal void discard_equip(RPG.BaseItem item)
        {
            _skillsInventory.Remove(item.id);
            Globals.scene.create_skill_list();
            foreach (Slot u in all_slots)
            {
                if (u.skill == item.id)
                {
                    u.skill = 0;
                    break;
                }
            }

        }

        /// <summary>
        /// Creates 12 active slots: ten at level 1, then 13 and 16. Creates 6 passive slots: two at
        /// 5, two at 1, then 19 and 22. Creates one item slot at level 1. Called from initialize at
        /// level 1, this unlocks ten active, two passive and the item slot.
        /// </summary>
        public void setup_slots()
        {
            active_power_slots = new List<Slot>{
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, 1),
                new Slot(Slot.Type.Active, (11 - 10) * 3 + 10),
                new Slot(Slot.Type.Active, (12 - 10) * 3 + 10)
            };

            passive_power_slots = new List<Slot>{
                new Slot(Slot.Type.Passive, 5),
                new Slot(Slot.Type.Passive, 5),
                new Slot(Slot.Type.Passive, 1),
                new Slot(Slot.Type.Passive, 1),
                new Slot(Slot.Type.Passive, (13 - 10) * 3 + 10),
                new Slot(Slot.Type.Passive, (14 - 10) * 3 + 10)
            };

            item_power_slots = new List<Slot>{
                new Slot(Slot.Type.Item, 1)
            };
            unlock_slots();
        }

        /// <summary>
        /// Opens the slots whose level the class has reached.
        /// </summary>
        void unlock_slots()
        {
            // A slot with level_to_unlock 13 opens once cLevel reaches 13. Slots already unlocked
            // stay unlocked.
            foreach (Slot u in all_slots)
            {
                if (u.level_to_unlock <= cLevel)
                    u.unlocked = true;
            }
        }

        #region The class as its actor sees it
        /// <summary>
        /// Skills that give a leader bonus (they have a Leader effect).
        /// </summary>
        internal static IEnumerable<RPG.Skill> leaders_bonus_skills
        {
            // Re-scans every skill in the database each time it is enumerated.
            get { return Database.skills_data.GetData().Values.Where(s => s.effects.get(RPG.Skill.Effect.Type.Leader).Count > 0); }
        }

        /// <summary>
        /// The EXP curve of the actor, from its data.
        /// </summary>
        internal Exp exp_for_actor(int actor_id)
        {
            // exp_inflation is passed as a fraction, so 150 becomes 1.5.
            RPG.Actor a = Database.actors_data.GetData()[actor_id];
            return new Exp(a.exp_basis, a.exp_inflation / 100.0, a.exp_accel_a, a.exp_accel_b, a.exp_base);
        }

        /// <summary>
        /// Elements of the class's weapon.
        /// </summary>
        internal List<int> element_set
        {
            get
            {
                RPG.Weapon w;
                // A missing weapon or one with no element set gives an empty list. Otherwise the
                // list is a copy the caller may change.
                return Database.weapons_data.GetData().TryGetValue(weapon_id, out w) && w.element_set != null ? new List<int>(w.element_set) : new List<int>();
            }
        }

        /// <summary>
        /// States that the class's weapon adds.
        /// </summary>
        internal List<int> plus_state_set
        {
            get
            {
                RPG.Weapon w;
                return Database.weapons_data.GetData().TryGetValue(weapon_id, out w) && w.state_set != null ? new List<int>(w.state_set) : new List<int>();
            }
        }

        /// <summary>
        /// [skill id, level] of each skill whose effect of the type names this class's actor.
        /// </summary>
        internal List<int[]> consumption(RPG.Skill.Effect.Type type)
        {
            // Scans every skill's effects of the type on each call. It keeps those whose value1
            // equals class_id, pairing the skill id with value2.
            List<int[]> list = new List<int[]>();
            foreach (RPG.Skill skill in Database.skills_data.GetData().Values)
                foreach (RPG.Skill.Effect e in skill.effects.get(type))
                    if (e.value1 == class_id)
                        list.Add(new int[] { skill.id, e.value2 });
            return list;
        }

        /// <summary>
        /// The class's skill learnings as [skill id, level], in a new list.
        /// </summary>
        internal List<int[]> races
        {
            get
            {
                List<int[]> list = new List<int[]>();
                // A class with no learnings gives an empty list.
                RPG.Learning[] learnings = Database.classes_data.GetData()[class_id].learnings;
                if (learnings != null)
                    foreach (RPG.Learning l in learnings)
                        list.Add(new int[] { l.skill_id, l.level });
                return list;
            }
        }

        /// <summary>
        /// These four read the class's graphic and face fields straight from class data on each
        /// call.
        /// </summary>
        internal string character_name { get { return Database.classes_data.GetData()[class_id].character_name; } }
        internal int character_index { get { return Database.classes_data.GetData()[class_id].character_index; } }
        internal string face_name { get { return Database.classes_data.GetData()[class_id].face_name; } }
        internal int face_index { get { return Database.classes_data.GetData()[class_id].face_index; } }
        #endregion

        public Game_Actor actor
        {
            get
            {
                // The actor is found under class_id, so this assumes an actor is stored under that
                // id.
                return Globals.game_actors[class_id];
            }
        }

        public string[] tags
        {
            get
            {
                // A fresh array each call, so changes to it do not reach the data.
                return Database.classes_data.GetData()[class_id].tags.ToArray();
            }
        }

        /// <summary>
        /// Sets level and EXP to the top of the table. It does not unlock slots or change the
        /// actor.
        /// </summary>
        internal void reset_to_max_level()
        {
            cLevel = max_cLevel;
            cExp = c_Exp_list[max_cLevel];
        }
        #endregion
        /// <summary>
        /// One skill slot: its kind, the class level that opens it, whether it is open, and the
        /// skill it holds, where 0 means empty.
        /// </summary>
        public sealed class Slot : IBinarizable
        {
            public enum Type
            {
                Unset, Active, Passive, Item
            }
            public Type type;
            public bool unlocked;
            public int level_to_unlock;
            public int skill;
            public Slot(Type _type, int _level_to_unlock)
            {
                type = _type;
                level_to_unlock = _level_to_unlock;
                // New slots start locked and empty until unlock_slots or equip_skill opens them.
                unlocked = false;
                skill = 0;
            }

            public Slot(BinaryReader reader)
            {
                binary_read(reader);
            }

            /// <summary>
            /// Each slot takes 13 bytes: a 4-byte int, a 1-byte bool, then two 4-byte ints.
            /// binary_read must read them in this order.
            /// </summary>
            public void binary_write(BinaryWriter writer)
            {
                writer.Write((int)type);
                writer.Write(unlocked);
                writer.Write(level_to_unlock);
                writer.Write(skill);
            }

            public void binary_read(BinaryReader reader)
            {
                // Any stored int is cast to Type without a range check.
                type = (Type)reader.ReadInt32();
                unlocked = reader.ReadBoolean();
                level_to_unlock = reader.ReadInt32();
                skill = reader.ReadInt32();
            }
        }
    }
}
