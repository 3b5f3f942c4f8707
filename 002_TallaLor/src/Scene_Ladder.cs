using System;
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
			
		}

		public void create_window()
		{
			
		}

		private void ladderInfo_onCompleted(string undeterminedstring)
		{

		}

		private void classifica_pagina_successiva()
		{
			// Pages are 15 rows long; the start is clamped so the last page is full. With 40
			// entries, 30 becomes 25.
			Scene_Ladder.classifica_start += 15;
			if (Scene_Ladder.classifica_start > SocialUtilities.classifica.Count - 15)
			{
				// With fewer than 15 entries this makes the start negative.
				Scene_Ladder.classifica_start = SocialUtilities.classifica.Count - 15;
			}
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

		private void aggiorna_classifica(bool choice)
		{
			
			
		}

		internal void on_classifica_received(string event_data)
		{
			
		}
		
		internal void on_classifica_received_centered(string event_data)
		{
			DebugLogger.Log("on class recd:");
			
			
		}
		
		private static int classifica_start;
		public sealed override void Update()
		{
			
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
			// Returning from the ladder always goes to the title scene.
			Globals.new_scene = new Scene_Title();
			FileLogger.Log(Globals.new_scene.ToString());
		}

		private Window_Ladder log_window;

		private Window_LadderInfo user_info_window;

		private Window_LadderInfo selected_info_window;

		private Window_DetailedSocial detail_window;

		private Window_Base time_info_window;

		public static int ladderId = 0;

		private int timestampProssimoUpdateLadder = 0;
		
		private TimeSpan tempoRestante;
	}
}
