/*
 * Holds the party's unlock lists (enemies, states, weapons, armors, skills, items, areas) and two
 * name-keyed counters, kills and quests. The reading constructor and binary_write handle the
 * fields in the same order, so a block written by one reads back through the other. isLegal is
 * true only when every field is non-null, and Game_Party writes the block only then; otherwise it
 * reads back as a new instance with null fields. add_kills and complete_quest_level update the
 * counters and lists during play, and CopyTo moves state into another instance.
 */
using System;
using System.IO;
using System.Linq;

namespace TallaLor
{
    #region Player Unlocks
    public sealed class Party_Unlocks
    {
        public int[] enemies;
        public int[] states;
        public int[] weapons;
        public int[] armors;
        public int[] skills;
        public int[] items;
        public bool[] areas;
        public SDictionary<string, int> kills;
        public SDictionary<string, int> quests;
        #region Constructor/Reader
        public Party_Unlocks() { }
        /// <summary>
        /// Reads the seven lists and turns each into an array, then reads kills and quests as
        /// string-to-int maps. The order must match binary_write field for field.
        /// </summary>
        public Party_Unlocks(BinaryReader b)
        {
            enemies = b.ReadList<int>().ToArray();
            states = b.ReadList<int>().ToArray();
            weapons = b.ReadList<int>().ToArray();
            armors = b.ReadList<int>().ToArray();
            skills = b.ReadList<int>().ToArray();
            items = b.ReadList<int>().ToArray();
            areas = b.ReadList<bool>().ToArray();
            kills = b.binary_read(b.ReadString, b.ReadInt32);
            quests = b.binary_read(b.ReadString, b.ReadInt32);
        }
        #endregion
        #region Argument for isLegal
        /// <summary>
        /// Returns whether this Player Unlock is legal
        /// </summary>
        public bool isLegal { get { return !(enemies == null || states == null || weapons == null || armors == null || skills == null || items == null || areas == null || kills == null || quests == null); } }
        #endregion
        #region Kills
        /// <summary>
        /// Adds the kills.
        /// </summary>
        internal void add_kills(string name)
        {
            // A name with no kills entry is not counted. activate runs here, and runs again in the
            // loop below when the name is also a quests key, so a name in both maps causes two
            // activate calls.
            if (kills.ContainsKey(name))
            {
                ++kills[name];
                Game_Sidequest.activate(name, Globals.game_options._difficulty, true, true);
            }
            for (int i = 0; i < quests.Count; i++)
            {
                var quest = quests.ElementAt(i);
                if (quest.Key == name)
                {
                    Game_Sidequest.activate(name, Globals.game_options._difficulty, true, true);
                    break;
                }
            }
        }
        #endregion
        #region Quests
        /// <summary>
        /// Completes the quests for a difficulty.
        /// </summary>
        internal void complete_quest_level(Game_Sidequest sq)
        {
            // Returns with nothing unlocked when the difficulty read from the sidequest's label
            // differs from the difficulty currently set in the options.
            if (difficulty_label.get(sq.label) != (Difficulties)Globals.game_options._difficulty) return;
            // The reward goes to the game party's unlocks, which need not be this instance.
            Party_Unlocks unlocks = Globals.game_party.unlocks;
            switch (sq.reward_type)
            {
                case "Weapon":
                    unlocks.weapons = unlocks.weapons.add_sorted(sq.reward_key);
                    Array.Sort(unlocks.weapons);
                    break;
                case "Armor":
                    unlocks.armors = unlocks.armors.add_sorted(sq.reward_key);
                    Array.Sort(unlocks.armors);
                    break;
                case "Skill":
                    unlocks.skills = unlocks.skills.add_sorted(sq.reward_key);
                    Array.Sort(unlocks.skills);
                    break;
                // Any reward_type other than Weapon, Armor or Skill, including an unknown string,
                // unlocks an item.
                case "Item": default:
                    unlocks.items = unlocks.items.add_sorted(sq.reward_key);
                    Array.Sort(unlocks.items);
                    break;
            }
        }
        #endregion
        #region Writer
        /// <summary>
        /// Writes this Player Unlock
        /// </summary>
        internal void binary_write(BinaryWriter b)
        {
            // Game_Party calls this only when isLegal holds, so every field written here is
            // non-null.
            b.Write(enemies);
            b.Write(states);
            b.Write(weapons);
            b.Write(armors);
            b.Write(skills);
            b.Write(items);
            b.Write(areas);
            kills.binary_write(b);
            quests.binary_write(b);
        }
        #endregion

        #region CopyTo
        /// <summary>
        /// The target and its kills and quests must be non-null, because their keys are enumerated
        /// below.
        /// </summary>
        internal void CopyTo(ref Party_Unlocks target)
        {
            // Arrays are shared with target, not copied, so later changes to one affect the other.
            target.enemies = enemies;
            target.states = states;
            target.weapons = weapons;
            target.armors = armors;
            target.skills = skills;
            target.items = items;
            target.areas = areas;
            // Only keys already present in target are updated; keys found only here are not added.
            foreach (string key in target.kills.Keys.ToList())
            {
                if (kills.ContainsKey(key)) target.kills[key] = kills[key];
            }
            foreach (string key in target.quests.Keys.ToList())
            {
                if (quests.ContainsKey(key)) target.quests[key] = quests[key];
            }
        }
        #endregion
    }
    #endregion
}
