using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// The battle screen: the troop set up for the battle fights the party; a won battle goes on
	/// to the victory screen, a lost one to the game over.
	/// </summary>
	internal sealed class Scene_Battle : Scene_Base
	{
		Spriteset_Battle spriteset;

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.Battle;
			}
		}

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.GamePlayScreen;
			}
		}

		public sealed override void start()
		{
			base.start();
			Globals.game_temp.in_battle = true;
			spriteset = new Spriteset_Battle();
			spriteset.initialize();
		}

		public sealed override void Update()
		{
			base.Update();
			if (paused)
				return;
			Globals.game_battle.update();
			Globals.game_troop.update();
			spriteset.update(null, null);
			judge_win_loss();
		}

		/// <summary>
		/// The battle ends when one side has nobody left standing (the troop's summons count).
		/// </summary>
		void judge_win_loss()
		{
			if (Globals.game_party.existing_members.Count == 0)
				end_battle(new Scene_Gameover());
			else if (Globals.game_troop.all_dead)
			{
				Game_Actor[] members = new System.Collections.Generic.List<Game_Actor>(Globals.game_party.members).ToArray();
				for (int i = 0; i < members.Length && i < D2_Scene_NewVictory.Exp_GainedTot.Length; i++)
				{
					D2_Scene_NewVictory.Exp_GainedTot[i] = Globals.game_troop.exp_total;
					D2_Scene_NewVictory.Exp_Gained[i] = Globals.game_troop.exp_total;
				}
				D2_Scene_NewVictory.Gold_Gained = Globals.game_troop.gold_total;
				end_battle(new D2_Scene_NewVictory(false));
			}
		}

		void end_battle(Scene_Base next)
		{
			Globals.game_temp.in_battle = false;
			if (next is D2_Scene_NewVictory && Globals.previous_scene != null)
			{
				// The victory screen goes back to the scene under the battle when it ends.
				Globals.scene_stack_pop();
				Globals.scene_stack_push(next);
			}
			else
				Globals.new_scene = next;
		}

		public sealed override void draw()
		{
			MySpriteBatch batch = Globals.Graphics.spriteBatch;
			batch.Begin();
			spriteset.Draw();
			batch.End();
			base.draw();
		}

		public sealed override void terminate()
		{
			spriteset.dispose();
			base.terminate();
		}

		/// <summary>
		/// There is no leaving a battle by the back button.
		/// </summary>
		protected sealed override void returnScene()
		{
		}
	}
}
