/*
 * Keeps play statistics for the party and for each actor as arrays of counters and durations, one
 * slot per index, where the stored req_index picks the slot that every setter writes. The setters
 * only overwrite a slot, so callers compute the new total themselves. Each class saves itself
 * through binary_write, which writes a version number, the index fields and then every array. The
 * reading constructor reads the same fields back in the same order.
 */
using System;

namespace TallaLor
{
    /// <summary>
    /// Play statistics kept as arrays, one slot per index; req_index picks the slot in use.
    /// </summary>
    public sealed class Party_Stats
    {
        /// <summary>
        /// Stays 0 after the default constructor, which matches its one-slot arrays; otherwise only
        /// the reading constructor sets it.
        /// </summary>
        internal int _req_index;
        /// <summary>
        /// Every array must have more than req_index elements; otherwise any setter throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int[] _steps;
        public int[] _items_obtained;
        public int[] _items_used_map;
        public int[] _skills_obtained;
        public int[] _skills_used_map;
        public int[] _gold_spent;
        public int[] _gold_earned;
        public int[] _battles_fought;
        public int[] _battles_won;
        public int[] _battles_fled;
        /// <summary>
        /// The four time arrays are long, so they are saved and read with the Int64 array methods,
        /// not the Int32 ones.
        /// </summary>
        public long[] _time_spent_in_menus;
        public long[] _time_spent_in_dialogues;
        public long[] _time_spent_in_battle;
        public long[] _time_spent_in_map;
        /// <summary>
        /// Read-only from outside; no setter exists, so switching slots here means loading another
        /// saved record.
        /// </summary>
        internal int req_index { get { return _req_index; } }
        /// <summary>
        /// Reads the global party on every access instead of caching it.
        /// </summary>
        internal Game_Party party { get { return Globals.game_party; } }
        #region Get Set
        /// <summary>
        /// These setters write the current slot only.
        /// </summary>
        internal int steps { set { _steps[req_index] = value; } }
        /// <summary>
        /// The value replaces the slot's contents rather than being added to it; for example, 10
        /// steps plus 5 more is stored by setting steps to 15.
        /// </summary>
        internal int items_obtained { set { _items_obtained[req_index] = value; } }
        internal int skills_used_map { set { _skills_used_map[req_index] = value; } }
        internal int gold_spent { set { _gold_spent[req_index] = value; } }
        internal int gold_earned { set { _gold_earned[req_index] = value; } }
        internal int battles_fought { set { _battles_fought[req_index] = value; } }
        internal int battles_won { set { _battles_won[req_index] = value; } }
        internal int battles_fled { set { _battles_fled[req_index] = value; } }
        internal long time_spent_in_menus { set { _time_spent_in_menus[req_index] = value; } }
        internal long time_spent_in_dialogues { set { _time_spent_in_dialogues[req_index] = value; } }
        internal long time_spent_in_battle { set { _time_spent_in_battle[req_index] = value; } }
        internal long time_spent_in_map { set { _time_spent_in_map[req_index] = value; } }
        #endregion
        #region Constructor/Reader
        /// <summary>
        /// A new record: every statistic at 0 in the one slot that req_index picks.
        /// </summary>
        public Party_Stats()
        {
            // One element per array, so the default req_index of 0 is a valid slot.
            _steps = new int[1]; _items_obtained = new int[1]; _items_used_map = new int[1];
            _skills_obtained = new int[1]; _skills_used_map = new int[1]; _gold_spent = new int[1];
            _gold_earned = new int[1]; _battles_fought = new int[1]; _battles_won = new int[1];
            _battles_fled = new int[1];
            _time_spent_in_menus = new long[1]; _time_spent_in_dialogues = new long[1];
            _time_spent_in_battle = new long[1]; _time_spent_in_map = new long[1];
        }
        public Party_Stats(System.IO.BinaryReader b)
        {
            // The leading version number is read and discarded; the field order must match
            // binary_write.
            b.ReadInt32();
            // Read before the arrays and never checked against their lengths, so a saved index
            // larger than the saved arrays only fails when a setter is used.
            _req_index = b.ReadInt32();
            // Each array takes whatever length the stream gives it; the lengths need not match the
            // other arrays.
            _steps = b.ReadInt32Array();
            _items_obtained = b.ReadInt32Array();
            _items_used_map = b.ReadInt32Array();
            _skills_obtained = b.ReadInt32Array();
            _skills_used_map = b.ReadInt32Array();
            _gold_spent = b.ReadInt32Array();
            _gold_earned = b.ReadInt32Array();
            _battles_fought = b.ReadInt32Array();
            _battles_won = b.ReadInt32Array();
            _battles_fled = b.ReadInt32Array();
            // The reader switches from Int32 to Int64 arrays here; the writer must switch at the
            // same place.
            _time_spent_in_menus = b.ReadInt64Array();
            _time_spent_in_dialogues = b.ReadInt64Array();
            _time_spent_in_battle = b.ReadInt64Array();
            _time_spent_in_map = b.ReadInt64Array();
        }
        #endregion
        #region Writer
        internal void binary_write(System.IO.BinaryWriter b)
        {
            // Writes a version number first, which the reader skips.
            SaveVersion.write_version(b);
            // Written ahead of the arrays, matching the order in which the reader expects them.
            b.Write(req_index);
            b.Write(_steps);
            b.Write(_items_obtained);
            b.Write(_items_used_map);
            b.Write(_skills_obtained);
            b.Write(_skills_used_map);
            b.Write(_gold_spent);
            b.Write(_gold_earned);
            b.Write(_battles_fought);
            b.Write(_battles_won);
            b.Write(_battles_fled);
            b.Write(_time_spent_in_menus);
            b.Write(_time_spent_in_dialogues);
            b.Write(_time_spent_in_battle);
            // The last field written; anything appended here must also be read at the end of the
            // reading constructor.
            b.Write(_time_spent_in_map);
        }
        #endregion
    }
    /// <summary>
    /// Per-actor battle statistics, kept like Party_Stats with one slot per req_index.
    /// </summary>
    public sealed class Actor_Stats
    {
        #region Stats
        /// <summary>
        /// Public and settable, unlike in Party_Stats, so callers can change which slot the setters
        /// write.
        /// </summary>
        public int req_index;
        /// <summary>
        /// Used as the index into Globals.game_actors each time actor is read.
        /// </summary>
        public int actor_id;
        /// <summary>
        /// Null after the default constructor; only the reading constructor or outside code assigns
        /// these arrays.
        /// </summary>
        public int[] _damage_dealt;
        public int[] _damage_taken;
        public int[] _damage_healed;
        public int[] _hate_generated;
        public int[] _enemies_killed;
        public int[] _party_members_resurrected;
        public int[] _guards_performed;
        public int[] _attacks_performed;
        public int[] _items_used;
        public int[] _skills_used;
        public int[] _ko_turns;
        public int[] _total_turns;
        public int[] _statuses_gotten;
        public int[] _max_statuses_gotten;
        public int[] _statuses_removed;
        public int[] _statuses_inflicted;
        public int[] _deaths;
        public int[] _mp_damage;
        public int[] _mp_healed;
        public int[] _mp_damage_taken;
        public int[] _mp_spent;
        /// <summary>
        /// Looked up on every access, so the value follows whatever actor currently sits at
        /// actor_id in the global list.
        /// </summary>
        private Game_Actor actor { get { return Globals.game_actors[actor_id]; } }
        #endregion
        #region Get Set
        /// <summary>
        /// Math.Min with int.MaxValue never changes an int, so these setters store the value as
        /// given.
        /// </summary>
        internal int damage_dealt { set { _damage_dealt[req_index] = Math.Min(value, int.MaxValue); } }
        /// <summary>
        /// Like the Party_Stats setters, this overwrites the slot with a running total that the
        /// caller computes.
        /// </summary>
        internal int damage_taken { set { _damage_taken[req_index] = Math.Min(value, int.MaxValue); } }
        internal int damage_healed { set { _damage_healed[req_index] = Math.Min(value, int.MaxValue); } }
        internal int hate_generated { set { _hate_generated[req_index] = Math.Min(value, int.MaxValue); } }
        internal int enemies_killed { set { _enemies_killed[req_index] = Math.Min(value, int.MaxValue); } }
        internal int party_members_resurrected { set { _party_members_resurrected[req_index] = Math.Min(value, int.MaxValue); } }
        internal int guards_performed { set { _guards_performed[req_index] = Math.Min(value, int.MaxValue); } }
        internal int attacks_performed { set { _attacks_performed[req_index] = Math.Min(value, int.MaxValue); } }
        internal int skills_used { set { _skills_used[req_index] = Math.Min(value, int.MaxValue); } }
        internal int ko_turns { set { _ko_turns[req_index] = Math.Min(value, int.MaxValue); } }
        internal int total_turns { set { _total_turns[req_index] = Math.Min(value, int.MaxValue); } }
        internal int statuses_gotten { set { _statuses_gotten[req_index] = Math.Min(value, int.MaxValue); } }
        internal int max_statuses_gotten { set { _max_statuses_gotten[req_index] = Math.Min(value, int.MaxValue); } }
        internal int statuses_removed { set { _statuses_removed[req_index] = Math.Min(value, int.MaxValue); } }
        internal int statuses_inflicted { set { _statuses_inflicted[req_index] = Math.Min(value, int.MaxValue); } }
        internal int deaths { set { _deaths[req_index] = Math.Min(value, int.MaxValue); } }
        internal int mp_damage { set { _mp_damage[req_index] = Math.Min(value, int.MaxValue); } }
        internal int mp_healed { set { _mp_healed[req_index] = Math.Min(value, int.MaxValue); } }
        internal int mp_damage_taken { set { _mp_damage_taken[req_index] = Math.Min(value, int.MaxValue); } }
        internal int mp_spent { set { _mp_spent[req_index] = Math.Min(value, int.MaxValue); } }
        #endregion
        #region Constructor/Reader
        /// <summary>
        /// Leaves req_index and actor_id at 0 and every array null, so the arrays must be assigned
        /// before any setter runs.
        /// </summary>
        public Actor_Stats() { }
        public Actor_Stats(System.IO.BinaryReader b)
        {
            // The version number is read and discarded; field order must match binary_write.
            b.ReadInt32();
            // req_index comes before actor_id, the same order the writer uses.
            req_index = b.ReadInt32();
            actor_id = b.ReadInt32();
            _damage_dealt = b.ReadInt32Array();
            _damage_taken = b.ReadInt32Array();
            _damage_healed = b.ReadInt32Array();
            _hate_generated = b.ReadInt32Array();
            _enemies_killed = b.ReadInt32Array();
            _party_members_resurrected = b.ReadInt32Array();
            _guards_performed = b.ReadInt32Array();
            _attacks_performed = b.ReadInt32Array();
            // _items_used has no setter but still takes its fixed place in the saved layout,
            // between attacks and skills.
            _items_used = b.ReadInt32Array();
            _skills_used = b.ReadInt32Array();
            _ko_turns = b.ReadInt32Array();
            _total_turns = b.ReadInt32Array();
            _statuses_gotten = b.ReadInt32Array();
            _max_statuses_gotten = b.ReadInt32Array();
            _statuses_removed = b.ReadInt32Array();
            _statuses_inflicted = b.ReadInt32Array();
            _deaths = b.ReadInt32Array();
            _mp_damage = b.ReadInt32Array();
            _mp_healed = b.ReadInt32Array();
            _mp_damage_taken = b.ReadInt32Array();
            // Final field; the record ends here, and the next reader in the stream starts right
            // after it.
            _mp_spent = b.ReadInt32Array();
        }
        #endregion
        #region Writer
        internal void binary_write(System.IO.BinaryWriter b)
        {
            // The reading constructor reads this number and discards it.
            SaveVersion.write_version(b);
            b.Write(req_index);
            b.Write(actor_id);
            b.Write(_damage_dealt);
            b.Write(_damage_taken);
            b.Write(_damage_healed);
            b.Write(_hate_generated);
            b.Write(_enemies_killed);
            b.Write(_party_members_resurrected);
            b.Write(_guards_performed);
            b.Write(_attacks_performed);
            // Must stay at the same position as _items_used in the reading constructor, or every
            // later array would load into the wrong field.
            b.Write(_items_used);
            b.Write(_skills_used);
            b.Write(_ko_turns);
            b.Write(_total_turns);
            b.Write(_statuses_gotten);
            b.Write(_max_statuses_gotten);
            b.Write(_statuses_removed);
            b.Write(_statuses_inflicted);
            b.Write(_deaths);
            b.Write(_mp_damage);
            b.Write(_mp_healed);
            b.Write(_mp_damage_taken);
            // The last array written; the writer and the reader must both end with the same field.
            b.Write(_mp_spent);
        }
        #endregion
    }
}
