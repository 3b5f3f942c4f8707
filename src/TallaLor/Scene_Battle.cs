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
			var terms = Database.system_data.GetData().terms;
			command_window = new Window_Action(0, new string[] { terms.attack, terms.guard, terms.skill }, new System.Action[] { command_attack, command_guard, command_skill }, 0, h - 160, 1);
			help_window = new Window_Help(new Rectangle(0, 0, w, 64));
			message_window = new Window_BattleMessage();
			status_window = new Window_BattleStatus(command_window.width, h - 160, w - command_window.width, 160);
			all_windows.Add(command_window);
			all_windows.Add(status_window);
			all_windows.Add(help_window);
			all_windows.Add(message_window);
			foreach (Game_Battler b in Globals.game_party.members)
				b.on_battle_start();
			foreach (Game_Battler b in Globals.game_troop.members)
				b.on_battle_start();
			Globals.game_troop.setup_battle_event();
			// A ranked battle's input is recorded from its start, its random numbers from the
			// recording's seed.
			if (Game_Troop.is_challenge)
			{
				Game_Gameplay_Recording.Create();
				Globals.rangen = new System.Random(Game_Gameplay_Recording.Instance.seed);
			}
			start_turn();
		}

		Window_Action command_window;
		Window_Skill skill_window;
		Window_Help help_window;
		Window_BattleMessage message_window;
		Window_BattleStatus status_window;
		/// <summary>
		/// The party member choosing a command (-1 while the turn's actions run), the battlers
		/// still to act this turn in order, and the frames left to read what happened.
		/// </summary>
		int actor_index;
		System.Collections.Generic.List<Game_Battler> action_battlers = new System.Collections.Generic.List<Game_Battler>();
		internal int wait_count;

		Game_Battler active_actor
		{
			get { return Globals.game_party.members[actor_index]; }
		}

		/// <summary>
		/// A turn begins: the troop counts it (and runs its turn's events), the party's
		/// timed states count down, and the first member who can move chooses.
		/// </summary>
		void start_turn()
		{
			Globals.game_troop.increase_turn();
			foreach (Game_Battler b in Globals.game_party.existing_members)
				b.on_turn_start();
			actor_index = -1;
			next_actor();
		}

		/// <summary>
		/// The next member who can move chooses; after the last, the enemies choose from their
		/// records and everyone acts by agility.
		/// </summary>
		void next_actor()
		{
			do
				actor_index++;
			while (actor_index < Globals.game_party.members.Count && !active_actor.movable);
			if (actor_index < Globals.game_party.members.Count)
			{
				command_window.active = command_window.visible = true;
				command_window.index = 0;
				help_window.set_text(active_actor.loc_name);
				return;
			}
			actor_index = -1;
			command_window.active = command_window.visible = false;
			action_battlers.Clear();
			foreach (Game_Enemy e in Globals.game_troop.existing_members)
			{
				if (e.movable)
					e.action.decide_random_target(enemy_action(e));
			}
			action_battlers.AddRange(Globals.game_party.existing_members);
			action_battlers.AddRange(Globals.game_troop.existing_members);
			foreach (Game_Battler b in action_battlers)
			{
				b.action.speed = b.agi;
				b.guarding = b.action.guard;
			}
			action_battlers.Sort((a, b) => b.action.speed.CompareTo(a.action.speed));
		}

		/// <summary>
		/// One of the enemy's actions, each as likely as its rating.
		/// </summary>
		static RPG.Enemy.Action enemy_action(Game_Enemy e)
		{
			int total = 0;
			foreach (RPG.Enemy.Action a in e.enemy.actions)
				total += a.rating;
			int r = Globals.rangen.Next(total);
			foreach (RPG.Enemy.Action a in e.enemy.actions)
			{
				r -= a.rating;
				if (r < 0)
					return a;
			}
			return e.enemy.actions[0];
		}

		void command_attack()
		{
			active_actor.action.set_attack();
			start_target_selection("enemies");
		}

		void command_guard()
		{
			active_actor.action.set_guard();
			next_actor();
		}

		/// <summary>
		/// The skill window opens on the actor's skills; a usable one chosen is the action.
		/// </summary>
		void command_skill()
		{
			if (skill_window == null)
			{
				skill_window = new Window_Skill(0, 64, h - 224, 2, active_actor);
				// A selectable window draws its items only when opaque.
				skill_window.opacity = 255;
				all_windows.Add(skill_window);
			}
			skill_window.setup(active_actor);
			skill_window.index = 0;
			skill_window.active = skill_window.visible = true;
			command_window.active = false;
		}

		void update_skill_selection()
		{
			skill_window.Update();
			if (Input.trigger(RGSS_Keys.B))
				command_window.active = true;
			else if (Input.trigger(RGSS_Keys.C) && skill_window.index >= 0 && active_actor.skill_can_use(skill_window.item().id))
			{
				RPG.Skill skill = skill_window.item();
				active_actor.action.set_skill(skill.id);
				if (skill.need_selection)
					start_target_selection(skill.for_opponent ? "enemies" : "actors");
				else
				{
					active_actor.action.decide_last_target();
					next_actor();
				}
			}
			else
				return;
			skill_window.active = skill_window.visible = false;
		}

		/// <summary>
		/// The spriteset's pointer picks the action's target among the standing enemies or party
		/// members (Game_Temp.current_menu); Game_Temp.current_choice is its place, from 1.
		/// </summary>
		void start_target_selection(string menu)
		{
			command_window.active = false;
			Game_Temp.current_menu = menu;
			Game_Temp.current_choice = target_place(target_unit.existing_members[0]);
			spriteset.show_pointer = true;
		}

		Game_Unit target_unit
		{
			get { return Game_Temp.current_menu == "enemies" ? (Game_Unit)Globals.game_troop : Globals.game_party; }
		}

		int target_place(Game_Battler b)
		{
			return new System.Collections.Generic.List<Game_Battler>(target_unit.members).IndexOf(b) + 1;
		}

		/// <summary>
		/// The arrows move the pointer over the standing targets; a decision makes the one
		/// pointed at the action's target, a cancel goes back to the commands.
		/// </summary>
		void update_target_selection()
		{
			System.Collections.Generic.List<Game_Battler> targets = target_unit.existing_members;
			int i = System.Math.Max(0, targets.IndexOf(target_unit.members[Game_Temp.current_choice - 1]));
			bool decided = Input.trigger(RGSS_Keys.C);
			if (!decided && !Input.trigger(RGSS_Keys.B))
			{
				if (Input.repeat(RGSS_Keys.DOWN) || Input.repeat(RGSS_Keys.RIGHT))
					i = (i + 1) % targets.Count;
				else if (Input.repeat(RGSS_Keys.UP) || Input.repeat(RGSS_Keys.LEFT))
					i = (i + targets.Count - 1) % targets.Count;
				Game_Temp.current_choice = target_place(targets[i]);
				return;
			}
			Audio.se_play(decided ? "Decision" : "Cancel");
			Game_Temp.current_menu = null;
			Game_Temp.current_choice = 0;
			spriteset.show_pointer = false;
			if (decided)
			{
				active_actor.action.target = targets[i];
				next_actor();
			}
			else
				command_window.active = true;
		}

		/// <summary>
		/// The next battler acts: an attack or skill on its target (a skill for friends on the
		/// chosen friend, else on itself), a guard; what happened is shown.
		/// </summary>
		void execute_action(Game_Battler battler)
		{
			Game_BattleAction action = battler.action;
			if (!battler.movable || !action.valid)
				return;
			action.prepare();
			if (action.guard)
			{
				help_window.set_text(battler.loc_name + " guards.");
				wait_count = 30;
				return;
			}
			Game_Battler target = action.target != null && action.target.exist ? action.target : battler.opponents_unit.smooth_target(action.target_index);
			if (action.isSkill)
			{
				RPG.Skill skill = Database.skills_data.GetData()[action.skill_id];
				if (!battler.skill_can_use(skill.id))
					return;
				battler.mp -= skill.mp_cost;
				if (skill.scope >= 7 && target != action.target)
					target = battler;
				target.make_damage(skill.base_damage + (int)(skill.atk_f * battler.make_obj_damage_value(target)), skill.name);
			}
			else if (action.attack && target != null)
				target.execute_damage(battler);
			else
				return;
			target.perform_collapse();
			help_window.set_text(target.HP_DAMAGE_STRING);
			wait_count = 30;
		}

		public sealed override void Update()
		{
			base.Update();
			if (paused)
				return;
			if (Game_Troop.is_challenge && Game_Gameplay_Recording.Instance != null)
				Game_Gameplay_Recording.Instance.record(Globals.Input);
			Globals.game_battle.update();
			Globals.game_troop.update();
			spriteset.update(null, null);
			message_window.Update();
			if (wait_count > 0)
			{
				wait_count--;
				return;
			}
			if (Globals.game_troop.interpreter.running || Globals.game_message.busy || judge_win_loss())
				return;
			if (skill_window != null && skill_window.active)
				update_skill_selection();
			else if (Game_Temp.current_menu != null)
				update_target_selection();
			else if (actor_index >= 0)
			{
				command_window.Update();
				// There is no going back from a command: a cancel leaves the choice open.
				if (command_window.index < 0)
					command_window.index = 0;
			}
			else if (action_battlers.Count > 0)
			{
				Game_Battler battler = action_battlers[0];
				action_battlers.RemoveAt(0);
				execute_action(battler);
			}
			else
				start_turn();
		}

		/// <summary>
		/// The battle ends when one side has nobody left standing (the troop's summons count);
		/// true once it has.
		/// </summary>
		bool judge_win_loss()
		{
			if (Game_Troop.is_challenge && (Globals.game_party.existing_members.Count == 0 || Globals.game_troop.all_dead))
				end_ranked_battle(Globals.game_troop.all_dead);
			else if (Globals.game_party.existing_members.Count == 0)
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
				// The enemies' drops go to the party, and the victory screen names them.
				System.Collections.Generic.List<Sidequest_Reward> drops = Globals.game_troop.make_drop_items();
				Globals.game_party.gain_rewards(drops);
				end_battle(new D2_Scene_NewVictory(false) { item_name = drops.ConvertAll(d => string.Format(Vocab.resources_drop_format, Game_Party.reward_item(d).loc_name, d.count)).ToArray() });
			}
			else
				return false;
			return true;
		}

		/// <summary>
		/// A ranked battle has ended: its result (the damage dealt to the opponent) is sent to the
		/// server with the battle's recording, and the server's answer is shown; the party leaves
		/// it unharmed.
		/// </summary>
		void end_ranked_battle(bool won)
		{
			Globals.game_temp.in_battle = false;
			Game_Troop.is_challenge = false;
			int damage = 0;
			foreach (Game_Enemy e in Globals.game_troop.members)
				damage += e.maxhp - e.hp;
			foreach (Game_Battler b in Globals.game_party.members)
				b.recover_all();
			BattleResult result = new BattleResult(BattleResult.Reasons.NONE)
			{
				damageDealt = damage,
				hashSpinUpId = Game_Gameplay_Recording.Instance.seed.ToString(System.Globalization.CultureInfo.InvariantCulture),
				representative = Globals.game_party.members[0].id,
				opponent = SocialUtilities.opponentName,
				difficulty_rank = NetRival.FirstPlayerRank,
			};
			Scene_Victory_Online.result = won ? result : null;
			SocialUtilities.send_battle_result(result, Game_Gameplay_Recording.Instance);
			Game_Gameplay_Recording.Instance = null;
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
