/*
 * Shows the result of an online ranked victory and animates the change in ranking points once the
 * server reply is in. The constructor hands vittoriaOnline to General.OnComplet with the static
 * result's expected message, and vittoriaOnline sets the ready flag. After that, the first Update
 * records the starting RP and rank once and plays either the rank-jump music or the rank's music.
 * post_draw then draws the headline, the RP message and RankLogic's arena display. Back either
 * starts the RankLogic animation or, if it is already running, leaves through Esci to the previous
 * scene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;
using Common;

namespace TallaLor
{
	internal sealed class Scene_Victory_Online : Scene_Base
	{

		private Window_Base main_window;
		private Window_Base newPerkUnlocked_window;
		private bool animaz_finita;
		private int content_width;
		private int WLH;
		/// <summary>
		/// Must be set before the scene is built, because the constructor reads
		/// result.expected_message; Esci clears it.
		/// </summary>
		internal static BattleResult result;
		public static bool communication_success = false;
		public static bool is_ready_for_online_victory = false;
		
		public static int unlockedPerkId	= -1;
		
		
		
		private int startRP;
		private int startRank;

		private int currentRP;
		private int currentRank;
		private bool firstTime = true;
		private bool rankJumpDone = false;

		private bool startVictory_Animation = false;
		private string newRank;

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.SCREEN_UP;
			}
		}

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.Victory_Online;
			}
		}

		/// <summary>
		/// The server has answered the ranked result: the victory can be shown.
		/// </summary>
		private void vittoriaOnline()
		{
			is_ready_for_online_victory = true;
		}

		public Scene_Victory_Online()
		{
			// The flag is static, so it is reset here to keep a previous victory's state from
			// carrying over.
			is_ready_for_online_victory = false;
			new General.OnComplet(vittoriaOnline).delay(result.expected_message);
		}

		public sealed override void Update()
		{
			//Qui è veramente solo per ESC
			base.Update();

			gestione_input();
			// once left, back to the scene under the victory
			close_scene_update();


			if (is_ready_for_online_victory)
			{
				// firstTime makes the setup below run on one update only.
				if (firstTime)
				{
					firstTime = false;

					if (communication_success)
					{
						startRP = RankLogic.actor.rp;
						startRank = RankLogic.currentRank;
					}
					else
					{
						// Without a confirmed exchange, the starting RP is rebuilt by subtracting
						// the opponent's victory reward from the current RP.
						startRP = RankLogic.actor.rp - result.oppo.victory_RP();
						startRank = RankLogic.currentRank;
					}

					currentRP = RankLogic.actor.rp;
					currentRank = RankLogic.currentRank;

					rankJumpDone = false;
					if (currentRank > startRank)
					{
						rankJumpDone = true;
						RankLogic.rankJump(Game1.rank_batch, startRank, currentRank);
						RankLogic.play_rank_music();
					}
					else
					{
						// Ranks are 1-based, so rank 1 plays GameRank[0].
						CommonContent.Bgm.play(CommonContent.Bgm.GameRank[RankLogic.currentRank-1]);
					}

					startVictory_Animation = true; // ci pensa RankLogic
				}
			}
		}

		private void gestione_input()
		{
			if (!back_pressed)
				return;
			if (finishJingles)
				return;

			// With previousRP above 0, the first press starts the animation and the next press
			// finds it running and leaves.
			if (RankLogic.startVictory_Animation)
			{
				RankLogic.startVictory_Animation = false;
				back_pressed = false;
				Esci();
			}
			else if (RankLogic.previousRP > 0)
			{
				RankLogic.startVictory_Animation = true;
				back_pressed = false;
			}
		}

		public sealed override void post_draw()
		{
			var sb = GetBitmapOfString(GameTexts.VICTORY_ON_ARENA_ATTACK + result.difficulty_rank + ".");

			sb.spriteBatch.Draw_Font1 (0, Game1._temporary_component_bottom, GameTexts.VICTORY_ON_ARENA_ATTACK + result.difficulty_rank + ".", Color.White);
			sb.draw_centered(0, 0, w, h);

			if(	startVictory_Animation) WLH = RankLogic.draw_on_screen_arena();

			if(	startVictory_Animation && rankJumpDone)
			{
				if (result.ranking_points != 0)
				{
					string testo = GameTexts.VICTORY_ON_ARENA_RP_MESSAGE;
					// Example: with previousRP 1200 and 35 points, _AS_ becomes 1200 and _AA_
					// becomes 35.
					testo = testo.Replace("_AS_", RankLogic.previousRP+"");
					testo = testo.Replace("_AA_", result.ranking_points+"");

					sb = GetBitmapOfString(testo);

					sb.spriteBatch.Draw_Font1 (0, Game1._temporary_component_bottom + 15, testo, Color.White);
					sb.draw_centered(0, 15, w, h );
				}
				else
				{
					// With no points to show, the scene switches to the lower screen instead.
					changeScreen(Screen_Type.SCREEN_DOWN);
				}
			}

			backColor = new Color(0, 0, 0, 225);
			// A negative WLH from the arena drawing lightens the backdrop from alpha 225 to 200.
			if (WLH < 0)
				backColor = new Color(0, 0, 0, 200);

			base.post_draw();
		}

		private void writeLadder(int index, int AA, int AS)
		{
			string testo = GameTexts.VICTORY_ON_LEADER 
				+ CommonMethods.getOrdinalIndicator (index);

			testo = testo.Replace ("48", "$$color_yellow$$48$$color_default$$");

			var sb = GetBitmapOfString(testo);
			sb.spriteBatch.Draw_Font1 (0, Game1._temporary_component_bottom + 30, testo, Color.White);
			// Every part of a ladder row uses the offset 35 + 15 * index, so index 2 draws them
			// all at 65.
			sb.draw_centered(0, 35 + 15 * index, w, h+15 );

			if (AA != 0)
			{
				testo = "";
				// A positive AA gets "+ "; a negative one already carries its sign.
				if (AA > 0)
					testo += "+ ";
				testo += AA;
				sb = GetBitmapOfString(testo);
				sb.spriteBatch.Draw_Font1 (0, Game1._temporary_component_bottom + 30, testo, Color.White);
				sb.draw_centered(0, 35 + 15 * index, w, h+15 );
			}


			if (AA != 0 && AS != 0)
			{
				testo = "/";
				sb = GetBitmapOfString(testo);
				sb.spriteBatch.Draw_Font1 (0, Game1._temporary_component_bottom + 30, testo, Color.White);
				sb.draw_centered(0, 35 + 15 * index, w, h+15 );
			}


			if (AS != 0)
			{
				testo = "";
				// AS is printed as its magnitude, with "- " added when negative, so -7 becomes "-
				// 7".
				if (AS < 0)
					testo += "- ";
				testo += Math.Abs (AS);
				sb = GetBitmapOfString(testo);
				sb.spriteBatch.Draw_Font1 (0, Game1._temporary_component_bottom + 30, testo, Color.White);
				sb.draw_centered(0, 35 + 15 * index, w, h+15 );
			}
			
		}

		protected void Esci()
		{
			// Once the scene is finishing or jingles are playing, further calls do nothing.
			if(finishScene	||	Globals.scene.finishJingles) return;
			
			// Clears the shared static result, so the next victory must set a new one.
			result = null;
			Reset_nextScene(); 
			fadeOutBgs();
			CommonContent.Bgm.byPassMem	= false;
			BattleEngine.BattleContainer.Victory_result_destroy ();
			Globals.reset_resize();
			Globals.displayNetworkIndicator();
			scene_to_go = Globals.previous_scene;
		}

		protected sealed override void returnScene()
		{
			Esci();
		}
		
	}
}
