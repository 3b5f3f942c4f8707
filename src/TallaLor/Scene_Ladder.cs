using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RPG;

namespace TallaLor
{
	internal sealed class Scene_Ladder : Scene_Base
	{
		

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.MENU;
			}
		}
	
		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.LADDER;
			}
		}

		public Scene_Ladder()
		{
		}

		public sealed override void start()
		{
			base.start();
			create_window();
			aggiorna_classifica(true);
			// the player's own rank data, for his row
			SocialUtilities.downloadRankData();
			SocialUtilities.request_SpecificClassifica(SocialUtilities.posInLadder, 0, 0, ladderInfo_onCompleted);
		}

		public void create_window()
		{
			Item_Classifica[] rows = SocialUtilities.classifica == null ? new Item_Classifica[0] : SocialUtilities.classifica.ToArray();
			log_window = new Window_Ladder(ladderId, rows, 0);
			// the list on the left under the player's own row, its rows drawn and chosen
			log_window.initialize(new Rectangle(0, 64, w / 2, h - 128));
			log_window.opacity = 255;
			log_window.active = true;
			log_window.setup(rows);
			user_info_window = new Window_LadderInfo(new Rectangle(0, 0, w / 2, 64));
			selected_info_window = new Window_LadderInfo(new Rectangle(w / 2, 0, w - w / 2, 64));
			detail_window = new Window_DetailedSocial(new Rectangle(w / 2, 64, w - w / 2, h - 128));
			detail_window.visible = false;
			time_info_window = new Window_Base(new Rectangle(0, h - 64, w, 64));
			all_windows.Add(log_window);
			all_windows.Add(user_info_window);
			all_windows.Add(selected_info_window);
			all_windows.Add(detail_window);
			all_windows.Add(time_info_window);
			message_window = new Window_Message();
			all_windows.Add(message_window);
		}

		/// <summary>
		/// The player's own ladder row has arrived.
		/// </summary>
		private void ladderInfo_onCompleted(string row_data)
		{
			if (string.IsNullOrEmpty(row_data))
				return;
			Globals.RunOnNextUpdate(() => user_info_window.item_classifica = new Item_Classifica(row_data));
		}

		/// <summary>
		/// The windows at the four sides of the ladder: the list, the selected player's detail, the
		/// player's own row and the row under the cursor.
		/// </summary>
		Window ivb_left
		{
			get
			{
				return log_window;
			}
		}

		Window ivb_right
		{
			get
			{
				return detail_window;
			}
		}

		Window ivb_top
		{
			get
			{
				return user_info_window;
			}
		}

		Window ivb_bottom
		{
			get
			{
				return selected_info_window;
			}
		}

		/// <summary>
		/// Rows of a ladder answer: one ';'-separated row a line.
		/// </summary>
		static List<Item_Classifica> parse_classifica(string event_data)
		{
			List<Item_Classifica> rows = new List<Item_Classifica>();
			foreach (string line in event_data.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
				rows.Add(new Item_Classifica(line));
			return rows;
		}

		private void classifica_pagina_successiva()
		{
			// Pages are 15 rows long; a page shorter than that is the last one, and the start
			// stays on it.
			if (SocialUtilities.classifica != null && SocialUtilities.classifica.Count < 15)
				return;
			Scene_Ladder.classifica_start += 15;
		}

		private void classifica_pagina_precedente()
		{
			Scene_Ladder.classifica_start -= 15;
			// Any start below 15 goes to 0, so stepping back from 20 lands on 0, not 5.
			if (Scene_Ladder.classifica_start < 15)
			{
				Scene_Ladder.classifica_start = 0;
			}
		}

		/// <summary>
		/// Asks the server for the ladder page at classifica_start: the next one with choice, the
		/// previous one without.
		/// </summary>
		private void aggiorna_classifica(bool choice)
		{
			Globals.displayNetworkIndicator();
			SocialUtilities.request_classifica(Scene_Ladder.classifica_start, choice ? 1 : -1, on_classifica_received);
		}

		internal void on_classifica_received(string event_data)
		{
			Globals.hideNetworkIndicator();
			if (string.IsNullOrEmpty(event_data))
			{
				// past the last row: the page shown stays the last one
				if (Scene_Ladder.classifica_start > 0)
					Scene_Ladder.classifica_start -= 15;
				return;
			}
			List<Item_Classifica> rows = parse_classifica(event_data);
			Globals.RunOnNextUpdate(() =>
			{
				SocialUtilities.classifica = rows;
				log_window.top_row = 0;
				log_window.setup(rows.ToArray());
				log_window.index = 0;
			});
		}
		
		/// <summary>
		/// A ladder page around the player's own row: the row under the cursor is the player's.
		/// </summary>
		internal void on_classifica_received_centered(string event_data)
		{
			DebugLogger.Log("on class recd:");
			
			
			on_classifica_received(event_data);
			if (string.IsNullOrEmpty(event_data))
				return;
			List<Item_Classifica> rows = parse_classifica(event_data);
			Globals.RunOnNextUpdate(() =>
			{
				Item_Classifica own = rows.Find(r => r.display_name == UserAccountInfo.UserName);
				if (own != null)
					user_info_window.item_classifica = own;
			});
		}
		
		private static int classifica_start;
		public sealed override void Update()
		{
			base.Update();
			// a box on screen takes the keys until it is answered
			bool box = Globals.game_message.busy;
			message_window.Update();
			if (box)
				return;
			// the page keys page the server's ladder, not the rows of the window
			if (!Input.press(RGSS_Keys.R) && !Input.press(RGSS_Keys.L))
				log_window.Update();
			if (Input.trigger(RGSS_Keys.R))
			{
				classifica_pagina_successiva();
				aggiorna_classifica(true);
			}
			else if (Input.trigger(RGSS_Keys.L))
			{
				classifica_pagina_precedente();
				aggiorna_classifica(false);
			}
			// the confirm key challenges: the three opponents of a ranked battle
			else if (Input.trigger(RGSS_Keys.C))
				SocialUtilities.request3opponents_versioned();
			int selected = log_window.index;
			if (SocialUtilities.classifica != null && selected >= 0 && selected < SocialUtilities.classifica.Count)
				selected_info_window.item_classifica = SocialUtilities.classifica[selected];
			update_return_scene();
		}

        
		public sealed override void post_draw()
		{
			if (this.ivb_left is Window_Base)
			{
				DebugLogger.Log("OPACITYYYYYYYYYYYYYY: " + (this.ivb_left as Window_Base).opacity);
			}
			if (ivb_right is Window_Base)
			{
				DebugLogger.Log("OPACITYYYYYYYYYYYYYY: " + (this.ivb_right as Window_Base).opacity);
			}
			if (ivb_top is Window_Base)
			{
				DebugLogger.Log("OPACITYYYYYYYYYYYYYY: " + (this.ivb_top as Window_Base).opacity);
			}
			if (ivb_bottom is Window_Base)
			{
				DebugLogger.Log("OPACITYYYYYYYYYYYYYY: " + (this.ivb_bottom as Window_Base).opacity);
			}
			base.post_draw();
		
		}

		protected sealed override void returnScene()
		{
			// back to the scene the ladder was opened from
			returnToBackGroundScene(false);
		}

		private Window_Ladder log_window;

		private Window_LadderInfo user_info_window;

		private Window_LadderInfo selected_info_window;

		private Window_DetailedSocial detail_window;

		private Window_Base time_info_window;

		/// <summary>
		/// Shows the boxes of the server's answers.
		/// </summary>
		private Window_Message message_window;

		public static int ladderId = 0;

		private int timestampProssimoUpdateLadder = 0;
		
		private TimeSpan tempoRestante;
	}
}
