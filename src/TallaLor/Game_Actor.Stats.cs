using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RPG;

namespace TallaLor
{
    /// <summary>
    /// The rest of the actor: its stat block with the equipment, and the members that the level-up,
    /// equipment and skill code above call.
    /// </summary>
    public sealed partial class Game_Actor
    {
        /// <summary>
        /// Id of the actor's parameter that holds its place in the party.
        /// </summary>
        internal const int PARAMETER_POSITION = 14;

        /// <summary>
        /// Turns of the battle clock that an attack of speed 1 takes.
        /// </summary>
        internal const int BASE_TURN_NUMERATOR = 100;

        /// <summary>
        /// Skills an actor can hold at once, equipped and in the inventory.
        /// </summary>
        internal const int maxSkill = 19;

        /// <summary>
        /// Whether the weapon is held in the left hand, so the graphic is mirrored.
        /// </summary>
        public bool mirror;

        /// <summary>
        /// Count of graphic refreshes asked for; RefreshActorGraphics takes the graphic from the
        /// actor data again.
        /// </summary>
        internal int refresh_graphics;

        /// <summary>
        /// Set while the graphic shown is a preview (set_graphic), not the actor's own.
        /// </summary>
        internal bool preview_graphics;

        public sealed override int level
        {
            get { return _level; }
            set
            {
                _level = value;
                change_level(value, false);
            }
        }

        internal int class_id
        {
            get { return _class_id; }
            set
            {
                _class_id = value;
                if (stats != null)
                    stats.class_id = value;
            }
        }

        internal override int base_maxhp
        {
            get { return stats.base_maxhp; }
        }

        internal override int base_maxmp
        {
            get { return stats.base_maxsp; }
        }

        /// <summary>
        /// The learned skills, the first list kept in primitive_list.
        /// </summary>
        internal List<int> skills_set
        {
            get { return (List<int>)primitive_list.First(x => x is List<int>); }
        }

        /// <summary>
        /// The actor's parameter with the given id (RPG.Actor.PARAMETER_*): the level-up points
        /// record, the race ids, the HP or MP row of the parameters table, or its party position.
        /// </summary>
        internal object this[int parameter]
        {
            get
            {
                RPG.Actor data = Database.actors_data.GetData()[actor_id];
                switch (parameter)
                {
                    case RPG.Actor.PARAMETER_REST:
                        return data.rest;
                    case RPG.Actor.PARAMETER_RACE:
                        return data.races;
                    case PARAMETER_POSITION:
                        return position;
                    default:
                        int[] row = new int[data.parameters == null ? 0 : data.parameters.sizey];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = data.parameters[parameter, i, 0];
                        return row;
                }
            }
        }

        /// <summary>
        /// The level-up points record of the actor, or null.
        /// </summary>
        internal RPG.Rest rst
        {
            get { return this[RPG.Actor.PARAMETER_REST] as RPG.Rest; }
        }

        internal bool is_party_member
        {
            get { return Globals.game_party != null && Globals.game_party.actors.Contains(actor_id); }
        }

        /// <summary>
        /// Whether the actor belongs to one race or more.
        /// </summary>
        internal bool has_species
        {
            get
            {
                int[] races = this[RPG.Actor.PARAMETER_RACE] as int[];
                return races != null && races.Length > 0;
            }
        }

        internal RPG.BaseItem wep
        {
            get { return stats.equipment[0]; }
        }

        internal Equipment equip
        {
            get { return stats.equipment; }
        }

        /// <summary>
        /// EXP at which the next level is reached (the last level's EXP at the top).
        /// </summary>
        internal int next_exp()
        {
            return exp_list[Math.Min(_level + 1, exp_list.Length - 1)];
        }

        /// <summary>
        /// The level that the EXP reaches, capped below max_level, and the skills learned on the way
        /// there (Learning effects for this actor above the current level, up to the new one).
        /// </summary>
        internal List<RPG.Skill> level_up(out int level)
        {
            for (level = _level; level + 1 < exp_list.Length && level + 1 < max_level && exp >= exp_list[level + 1]; level++) { }
            if (level == _level && level + 1 < max_level)
                level++;
            List<RPG.Skill> skills = new List<RPG.Skill>();
            foreach (RPG.Skill skill in Database.skills_data.GetData().Values)
            {
                RPG.Skill.Effect effect;
                if (skill.effects.TryGetValue(RPG.Skill.Effect.Type.Learning, out effect) && effect.value1 == actor_id
                    && effect.value2 > _level && effect.value2 <= level)
                    skills.Add(skill);
            }
            return skills;
        }

        /// <summary>
        /// Learns every skill of the consumption list ([skill id, level] pairs) whose level the
        /// actor has reached; start is the first entry looked at.
        /// </summary>
        internal void make_learnable(int start, List<int[]> consumption, int level)
        {
            for (int i = start; i < consumption.Count; i++)
            {
                if (level >= consumption[i][1])
                    learn_skill(consumption[i][0]);
            }
        }

        /// <summary>
        /// Learns the skill of a [skill id, level] pair once the level is reached and the skill is
        /// not held back by an advanced learning entry of a higher level.
        /// </summary>
        internal void check_learnable(int[] skill_and_level, List<int[]> advanced)
        {
            if (_level < skill_and_level[1])
                return;
            foreach (int[] a in advanced)
            {
                if (a[0] == skill_and_level[0] && _level < a[1])
                    return;
            }
            learn_skill(skill_and_level[0]);
        }

        /// <summary>
        /// What one upgrade point adds to a stat whose values by level are given: the growth from the
        /// current level to the next (at least 1).
        /// </summary>
        internal int getUpgradeFactor(object values)
        {
            int[] row = values as int[];
            if (row == null || row.Length < 2)
                return 1;
            int l = Math.Max(0, Math.Min(_level, row.Length - 2));
            return Math.Max(1, row[l + 1] - row[l]);
        }

        /// <summary>
        /// Drops the states that the actor carried over.
        /// </summary>
        internal void nullify_saved_statuses()
        {
            foreach (int state_id in new List<int>(_states))
                remove_state(state_id);
        }

        /// <summary>
        /// Takes the graphic and face from the actor data again, ending a preview.
        /// </summary>
        internal void RefreshActorGraphics()
        {
            RPG.Actor data = Database.actors_data.GetData()[actor_id];
            character_name = data.character_name ?? "";
            character_index = data.character_index;
            face_name = data.face_name ?? "";
            face_index = data.face_index;
            preview_graphics = false;
            refresh_graphics++;
        }

        internal string class_name
        {
            get { return game_class.cName; }
        }

        /// <summary>
        /// Whether the player plays the actor (it is in the party).
        /// </summary>
        internal bool isPC
        {
            get { return is_party_member; }
        }

        /// <summary>
        /// Qliphoth cost of the skills: the sum of their resource costs.
        /// </summary>
        internal static int skillListQliphothCost(List<int> skill_ids)
        {
            int cost = 0;
            if (skill_ids == null)
                return cost;
            SDictionary<int, RPG.Skill> data = Database.skills_data.GetData();
            foreach (int id in skill_ids)
            {
                RPG.Skill skill;
                if (data.TryGetValue(id, out skill))
                    cost += skill.resource_cost;
            }
            return cost;
        }

        internal int skillsQliphothCost(List<int> skill_ids)
        {
            return skillListQliphothCost(skill_ids);
        }

        /// <summary>
        /// Qliphoth that the actor's skills take.
        /// </summary>
        internal int active_qliphoth()
        {
            return skillListQliphothCost(skills);
        }

        /// <summary>
        /// The most qliphoth the actor's skills can take: its qliphoth power.
        /// </summary>
        internal int max_active_qliphoth()
        {
            return qliphoth_power;
        }

        /// <summary>
        /// Learns the skills the actor's level has reached: its learning effects and its class's
        /// learnings.
        /// </summary>
        internal void learn_skills()
        {
            make_learnable(0, game_class.consumption(RPG.Skill.Effect.Type.Learning), _level);
            make_learnable(0, game_class.races, _level);
        }

        /// <summary>
        /// A step on the map: a state with slip damage takes 1 HP, never the last one.
        /// </summary>
        internal void on_player_walk()
        {
            foreach (RPG.State st in states)
            {
                if (st.slip_damage && hp > 1)
                {
                    hp = hp - 1;
                    break;
                }
            }
        }

        /// <summary>
        /// After a battle: the states that last only in battle wear off and the action results are
        /// cleared; an actor that lost states is put in the log.
        /// </summary>
        internal void battle_recovery(bool fled, List<object> log)
        {
            int count = _states.Count;
            remove_states_battle();
            clear_action_results();
            if (_states.Count != count && log != null)
                log.Add(this);
        }

        /// <summary>
        /// Hate that the actor draws when its damage hook makes it a taunter.
        /// </summary>
        public int hate;

        /// <summary>
        /// Values kept aside while the actor is in an online battle: [0] its HP, [1] its MP.
        /// </summary>
        public int[] kept_hp_mp = new int[2];

        /// <summary>
        /// How the actor stands in an online battle: 3 for a leader whose HP and MP are kept in
        /// kept_hp_mp and refilled for the fight.
        /// </summary>
        public int battle_status_identifier;

        /// <summary>
        /// The states the actor had when an online battle started.
        /// </summary>
        private List<int> states_before_online_battle;

        /// <summary>
        /// The skills the actor holds, by id.
        /// </summary>
        internal SDictionary<int, RPG.Skill> _skills
        {
            get
            {
                SDictionary<int, RPG.Skill> held = new SDictionary<int, RPG.Skill>();
                SDictionary<int, RPG.Skill> data = Database.skills_data.GetData();
                foreach (int id in skills)
                {
                    RPG.Skill skill;
                    if (data.TryGetValue(id, out skill))
                        held[id] = skill;
                }
                return held;
            }
        }

        /// <summary>
        /// The weapon worn, or null.
        /// </summary>
        internal RPG.Equip weapon
        {
            get { return stats.equipment[0].item as RPG.Equip; }
        }

        /// <summary>
        /// The first armour worn (slots 1 to 4), or null.
        /// </summary>
        internal RPG.Equip armor
        {
            get
            {
                for (int i = 1; i < stats.equipment.m_slots; i++)
                {
                    RPG.Equip equip = stats.equipment[i].item as RPG.Equip;
                    if (equip != null)
                        return equip;
                }
                return null;
            }
        }

        internal int weapon_key
        {
            get { return weapon == null ? 0 : weapon.id; }
        }

        internal int armor_key
        {
            get { return armor == null ? 0 : armor.id; }
        }

        /// <summary>
        /// The kind of equipment that the slot takes: slots follow the order of RPG.EquipType.
        /// </summary>
        internal RPG.EquipType equip_slot_types(int slot)
        {
            return (RPG.EquipType)slot;
        }

        /// <summary>
        /// Changes a resource of the actor by the amount, kept within 0 and its maximum: 0 its HP,
        /// 1 its MP.
        /// </summary>
        internal void change_resource(int resource, int amount, bool show)
        {
            if (resource == 0)
                hp = Math.Max(0, Math.Min(maxhp, hp + amount));
            else if (resource == 1)
                mp = Math.Max(0, Math.Min(maxmp, mp + amount));
        }

        /// <summary>
        /// The item skills that the actor holds.
        /// </summary>
        internal int usable_items()
        {
            return _skills.Values.Count(s => s.is_item_skill());
        }

        /// <summary>
        /// Keeps the actor's states when an online battle starts; restoreForOnlineBattle puts
        /// them back after it.
        /// </summary>
        internal void storeForOnlineBattle()
        {
            states_before_online_battle = new List<int>(_states);
        }

        internal void restoreForOnlineBattle()
        {
            if (states_before_online_battle == null)
                return;
            foreach (int state_id in new List<int>(_states))
                if (!states_before_online_battle.Contains(state_id))
                    remove_state(state_id);
            foreach (int state_id in states_before_online_battle)
                if (!_states.Contains(state_id))
                    add_state(state_id);
            states_before_online_battle = null;
        }

        /// <summary>
        /// The actor's looks: the costumes it can wear.
        /// </summary>
        internal Actor_Graphics Graphics()
        {
            return new Actor_Graphics();
        }

        /// <summary>
        /// The looks that the data offers an actor: each class's own graphic as costume 0 of the
        /// class and the class's costumes from 1 on, keyed by class id * 100 + costume number.
        /// </summary>
        public sealed class Actor_Graphics
        {
            public readonly Costumes costumes = new Costumes();

            public Actor_Graphics()
            {
                foreach (RPG.Class c in Database.classes_data.GetData().Values)
                {
                    costumes.items[c.id * 100] = c.character_name ?? "";
                    if (c.costumes != null)
                        for (int n = 1; n <= c.costumes.Length; n++)
                            costumes.items[c.id * 100 + n] = c.costumes[n - 1];
                }
            }

            /// <summary>
            /// Character sheet names by costume key.
            /// </summary>
            public sealed class Costumes
            {
                public readonly Dictionary<int, string> items = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// The actor's stats: current HP and MP, the maxima and the attributes, grown by level from
        /// the actor's parameters table (rows: maxhp, maxsp, mig, luk, cha, ski, hea, cons, rfx, agi,
        /// mag, spd) and by level-up points, with the equipment.
        /// </summary>
        public sealed class Actor_Stats
        {
            private const int PARAMS = 12;
            private readonly Game_Actor actor;
            private Table parameters;

            /// <summary>
            /// Current HP and MP, kept in the actor's own _hp and _mp.
            /// </summary>
            public int hp
            {
                get { return actor._hp; }
                set { actor._hp = value; }
            }

            public int mp
            {
                get { return actor._mp; }
                set { actor._mp = value; }
            }
            public int base_maxhp, base_maxsp;
            public int mig, luk, cha, ski, hea, cons, rfx, agi, mag, spd;
            public int class_id;

            /// <summary>
            /// The table values already counted in the stats, for the level last applied.
            /// </summary>
            public int[] param_list = new int[PARAMS];

            public Equipment equipment = new Equipment();

            public Actor_Stats(Game_Actor actor)
            {
                this.actor = actor;
            }

            public Actor_Stats(Game_Actor actor, Table parameters)
            {
                this.actor = actor;
                this.parameters = parameters;
                autolevel_up();
                hp = base_maxhp;
                mp = base_maxsp;
            }

            private int[] values
            {
                get { return new int[] { base_maxhp, base_maxsp, mig, luk, cha, ski, hea, cons, rfx, agi, mag, spd }; }
                set
                {
                    base_maxhp = value[0]; base_maxsp = value[1]; mig = value[2]; luk = value[3]; cha = value[4]; ski = value[5];
                    hea = value[6]; cons = value[7]; rfx = value[8]; agi = value[9]; mag = value[10]; spd = value[11];
                }
            }

            /// <summary>
            /// Brings the stats to the actor's level: each one gains the difference between the table
            /// value of the level and the value already counted, so points spent stay.
            /// </summary>
            public void autolevel_up()
            {
                if (parameters == null)
                    return;
                int level = Math.Max(0, Math.Min(Math.Max(1, actor._level), parameters.sizey - 1));
                int[] v = values;
                for (int k = 0; k < PARAMS && k < parameters.sizex; k++)
                {
                    int now = parameters[k, level, 0];
                    v[k] += now - param_list[k];
                    param_list[k] = now;
                }
                values = v;
                hp = Math.Min(hp, base_maxhp);
                mp = Math.Min(mp, base_maxsp);
            }

            public void binary_write(BinaryWriter writer)
            {
                writer.Write(hp);
                writer.Write(mp);
                writer.Write(class_id);
                writer.Write(values);
                writer.Write(param_list);
                equipment.binary_write(writer);
            }

            public Actor_Stats binary_read(BinaryReader reader, Table parameters)
            {
                this.parameters = parameters;
                hp = reader.ReadInt32();
                mp = reader.ReadInt32();
                class_id = reader.ReadInt32();
                values = reader.ReadInt32Array();
                param_list = reader.ReadInt32Array();
                equipment.binary_read(reader);
                return this;
            }
        }

        /// <summary>
        /// The equipment slots of an actor: the weapon (0) and the armors (1 to 4).
        /// </summary>
        public sealed class Equipment
        {
            private readonly RPG.EquipSlot[] slots;

            public Equipment()
            {
                slots = new RPG.EquipSlot[5];
                for (int i = 0; i < slots.Length; i++)
                    slots[i] = new RPG.EquipSlot(i == 0 ? RPG.EquipSlot.IDKind.Weapon : RPG.EquipSlot.IDKind.Armor);
            }

            public int m_slots
            {
                get { return slots.Length; }
            }

            public RPG.EquipSlot this[int i]
            {
                get { return slots[i]; }
            }

            /// <summary>
            /// Empties the slots whose bit is set in the mask.
            /// </summary>
            public void clear(int mask)
            {
                for (int i = 0; i < slots.Length; i++)
                    if ((mask & (1 << i)) != 0)
                        slots[i].set_item(null);
            }

            /// <summary>
            /// Empties the slot that the kind names.
            /// </summary>
            public void clear(RPG.EquipSlot.IDKind kind)
            {
                if ((int)kind < slots.Length)
                    slots[(int)kind].set_item(null);
            }

            /// <summary>
            /// Puts the items with the given ids in the slots: a weapon in slot 0, armors in the others;
            /// 0 leaves a slot empty.
            /// </summary>
            public void setup(int[] ids)
            {
                for (int i = 0; i < slots.Length && i < ids.Length; i++)
                    slots[i].set_item(item(i, ids[i]));
                RPG.EquipSlot.All = slots;
            }

            private static RPG.BaseItem item(int slot, int id)
            {
                if (id == 0)
                    return null;
                if (slot == 0)
                {
                    RPG.Weapon w;
                    return Database.weapons_data.GetData().TryGetValue(id, out w) ? w : null;
                }
                RPG.Armor a;
                return Database.armors_data.GetData().TryGetValue(id, out a) ? a : null;
            }

            public void binary_write(BinaryWriter writer)
            {
                writer.Write(slots.Length);
                foreach (RPG.EquipSlot slot in slots)
                {
                    writer.Write(slot.id);
                    writer.Write(slot.blocked);
                }
            }

            public void binary_read(BinaryReader reader)
            {
                int n = reader.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    int id = reader.ReadInt32();
                    bool blocked = reader.ReadBoolean();
                    if (i < slots.Length)
                    {
                        slots[i].blocked = false;
                        slots[i].set_item(item(i, id));
                        slots[i].blocked = blocked;
                    }
                }
            }
        }
    }
}
