using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPG;
namespace TallaLor
{
    /// <summary>
    /// System-wide flags and counters, plus a record of which events belong to which network
    /// player.
    /// </summary>
    public sealed class Game_System
    {
        public int timer;
        public bool timer_working;
        public bool timer_paused;
        public bool save_disabled;
        public bool menu_disabled;
        public bool encounter_disabled;
        public int save_count;
        public int version_id;
        /// <summary>
        /// The tilted view: sprites lean back (drawn shorter).
        /// </summary>
        public bool Slanted;
        /// <summary>
        /// The screen in grey tones, for the sprites' grading.
        /// </summary>
        public bool Grayscale;
        private BGM _battle_bgm;
        /// <summary>
        /// Maps a player's primary key to the ids of events added for that player.
        /// </summary>
        private SDictionary<int, List<int>> net_id_list;
        public Game_System()
        {
            this.timer = 0;
            this.timer_working = false;
            this.timer_paused = false;
            this.save_disabled = false;
            this.menu_disabled = false;
            this.encounter_disabled = false;
            this.save_count = 0;
            this.version_id = 0;
            this.net_id_list = new SDictionary<int, List<int>>();
        }
        public Game_System(BinaryReader scriptbin)
            : this()
        {

        }
        public BGM battle_bgm
        {
            set
            {
                this._battle_bgm = value;
            }
        }
        public ME battle_end_me
        {
            set
            {
			}
        }
        /// <summary>
        /// Map events taken off their map, kept so an event clone can put them back.
        /// </summary>
        public List<Game_Event> archived_events = new List<Game_Event>();
        /// <summary>
        /// Marks, in the tutorial, that riches are needed: [0] while none were bought, [1] after.
        /// </summary>
        public bool[] riches_activeneeded = new bool[2];
        /// <summary>
        /// How many riches have been bought.
        /// </summary>
        public int riches_bought;
        /// <summary>
        /// The graphic drawn as the airship's shadow, from the system record's airship.
        /// </summary>
        public string shadow_character_name = "";
        public int shadow_character_index;
        internal void refresh_shadow_graphic(RPG.System system)
        {
            shadow_character_name = system.airship.character_name;
            shadow_character_index = system.airship.character_index;
        }
        public void update()
        {
            
        }
		
        /// <summary>
        /// The timer, the flags and the counters; the battle music and the network events are
        /// not saved.
        /// </summary>
        internal void binary_read(BinaryReader b) {
            timer = b.ReadInt32();
            timer_working = b.ReadBoolean();
            timer_paused = b.ReadBoolean();
            save_disabled = b.ReadBoolean();
            menu_disabled = b.ReadBoolean();
            encounter_disabled = b.ReadBoolean();
            save_count = b.ReadInt32();
            version_id = b.ReadInt32();
        }
        internal void binary_write(BinaryWriter bw)
        {
            bw.Write(timer);
            bw.Write(timer_working);
            bw.Write(timer_paused);
            bw.Write(save_disabled);
            bw.Write(menu_disabled);
            bw.Write(encounter_disabled);
            bw.Write(save_count);
            bw.Write(version_id);
        }
		#region Multiplayer Events
        internal void add_event(int pk_id, Event e)
        {
        }
		
        internal void add_event_net(int id, Event e)
        {
        }
		
        /// <summary>
        /// Removes events whose owner no longer appears among the connected players; this game has
        /// no multiplayer session, so no owner is connected. remove_event is called during the
        /// foreach over net_id_list, so it must not change that dictionary, or the enumeration throws.
        /// </summary>
        internal void remove_net_events()
        {
            foreach (KeyValuePair<int, List<int>> kv in net_id_list)
            {
                foreach (int event_id in kv.Value)
                {
                    remove_event(kv.Key, event_id);
                }
            }
        }
		
        internal void remove_event(int pk_id, int event_id)
        {
        }
        #endregion
    }
}
