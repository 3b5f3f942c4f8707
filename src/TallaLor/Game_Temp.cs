using System;
using System.Collections.Generic;
using RPG;
using Microsoft.Xna.Framework.Graphics;
namespace TallaLor
{
    /// <summary>
    /// Data that only lives for the session: pending scene calls, shop and naming input, and battle
    /// state.
    /// </summary>
    sealed class Game_Temp 
    {
		string _v;

        public BGM map_bgm;
		public BGS map_bgs;
		public int common_event_id;
		public Action<int> battle_proc;
		public List<int[]> shop_goods;
		public bool shop_purchase_only;
		public int name_actor_id;
		public int name_max_char;
		public bool menu_beep;
		public int last_file_index;
		public int debug_top_row;
		public int debug_index;
		public Texture2D background_bitmap;
		public bool show_passages;
		public bool arena_mode;
		bool _in_battle;
		public static string vocab_beta_lang;
		/// <summary>
		/// The running game as battle and light code reach it: party, characters, targeting.
		/// </summary>
		internal static readonly Game_Shell shell = new Game_Shell();
		/// <summary>
		/// The battle's background and floor pictures; a battle with a background builds no map
		/// tilemap behind it.
		/// </summary>
		internal static Sprite battleback_bitmap;
		internal static Sprite battlefloor_sprite;
		/// <summary>
		/// The battle menu on screen ("actors" or "enemies") and its choice, from 1; the pointer
		/// shows that battler.
		/// </summary>
		internal static int current_choice;
		internal static string current_menu;
		/// <summary>
		/// The battler an animation (a summon) applies to.
		/// </summary>
		internal static Game_Battler ani_target;
		/// <summary>
		/// The highest key code, so per-key arrays have KEYBOARD + 1 entries.
		/// </summary>
		internal const Microsoft.Xna.Framework.Input.Keys KEYBOARD = Microsoft.Xna.Framework.Input.Keys.OemClear;

        public Game_Temp()
        {
			initialize();
		}

        /// <summary>
        /// Clears map audio, the pending common event, shop goods, the next scene and the battle
        /// state. The other fields keep their values.
        /// </summary>
        public void initialize()
        {
			map_bgm = null;
			map_bgs = null;
			this.common_event_id = 0;
			this.shop_goods = null;
			this.next_scene = null;
			this.battle_proc = null;
			this.in_battle = false;
		}
		
		public int episode {
			get {
				return 1;
			}
		}
		
		public string next_scene {
			set {
			}
		}
		public bool in_battle {
			get {
				return _in_battle;
			}
			set {
				{
					_in_battle = value;
				}
			}
		}
		public bool isMultiplayer {
			set {
			}
		}
	}
}
