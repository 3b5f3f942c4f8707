/*
 * Holds the game's numbered switches as the set of ids in an SDictionary, where presence means on.
 * The indexer is where ids are added or removed, and named properties read or set fixed ids
 * through it; several setters are empty and ignore the value.
 */
using System.IO;
using RPG;
namespace TallaLor
{
    public sealed class Game_Switches
    {
        public SDictionary<int, bool> data;
        public bool _default_vkeyboard;
        public bool is_plus_mode_unlocked
        {
            get
            {
                return true;
            }
        }
        public bool is_plus_mode
        {
            set
            {
            }
        }
        public bool hide_equip_window
        {
            get
            {
                // Tests presence only, like the indexer.
                return data.ContainsKey(122);
            }
        }
        public bool hide_timer
        {
            get
            {
                return data.ContainsKey(350);
            }
        }
        public bool translation_tools
        {
            set
            {
			}
        }
        public bool saved_autolight
        {
            set
            {
			}
        }
        public bool developer_mode
        {
            set
            {
			}
        }
        public bool hiddenOverlay
        {
            set
            {
			}
        }
        public bool forceVKeyboard
        {
            set
            {
				// Switch 318 is written only when the value equals _default_vkeyboard; other
				// values are ignored.
				if (value != _default_vkeyboard)
                {
				} else
				{
					this[318] = value;
				}
            }
        }
        public bool recorded_gameplay
        {
            set
            {
			}
        }
        public Game_Switches()
        {
            this.data = new SDictionary<int, bool>();
        }
        /// <summary>
        /// A switch is on when its id is in data; turning it off removes the id.
        /// </summary>
        public bool this[int id]
        {
            get
            {
                // Only presence counts; the stored bool is not read.
                return data.ContainsKey(id);
            }
            set
            {
				if (value)
					data[id] = true;
				else
					data.Remove(id);
			}
        }
        internal void binary_write(BinaryWriter bw)
        {
			data.binary_write(bw);
		}
        internal void binary_read(BinaryReader br)
        {
			// Replaces the whole dictionary with the one read, in the key and value order that
			// binary_write uses.
			data = br.binary_read(() => br.ReadInt32(), () => br.ReadBoolean());
		}
		
        public bool is_trial
        {
            set
            {
				this[433] = value;
			}
        }
        public bool show_followers
        {
            set
            {
				// The switch is set before update_followers runs, so that refresh sees the new
				// value.
				this[426] = value;
				//refresh the followers sprites
				Globals.game_party.update_followers();
			}
        }
        public bool show_caterpillar
        {
            set
            {
				this[415] = value;
				//refresh thecaterpillar sprites
				Globals.game_party.update_followers();
			}
        }
        internal void restore_save_point()
        {
			this[815] = !data.ContainsKey(815);
			this[815] = !data.ContainsKey(815);
		}
		internal void store_save_point()
        {
			// Flips switch 815 on each call.
			this[815] = !data.ContainsKey(815);
		}
	}
}
