// Job 8 (battle): the battle screen's turns, the party's commands through its own command window,
// the enemies' actions from their records, until the troop falls and the victory screen gives its
// experience and gold.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;
using static GameFixture;

/// <summary>
/// Each test starts from a new game placed in a battle with troop 1. Tests that leave the battle
/// clear in_battle and pop the scene stack before the next one runs.
/// </summary>
[Collection("Game")]
public class BattleSceneTests
{
	readonly GameFixture game;

	public BattleSceneTests(GameFixture game)
	{
		this.game = game;
		Globals.game_temp.in_battle = false;
		LoadSaveUtilities.start_new_game();
		Globals.new_scene = new Scene_Map();
		game.Frames(2);
		Globals.game_troop.setup(1);
		// Setting the flag only after the troop is set up, then running two frames, brings up the
		// Scene_Battle that the tests start from.
		Globals.game_temp.in_battle = true;
		game.Frames(2);
	}

	static Window_Action Commands
	{
		// Reads the private command_window of the current scene by reflection, so it works only
		// while that scene is a Scene_Battle.
		get { return (Window_Action)typeof(Scene_Battle).GetField("command_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Globals.scene); }
	}

	/// <summary>
	/// Each member's command is given as the window's decision calls it, on the first target
	/// pointed at; frames run until the party chooses again or the battle is over.
	/// </summary>
	void Turn(int command)
	{
		// The scene is checked first, so Commands is never read once the battle has ended.
		while (Globals.scene is Scene_Battle && Commands.active)
		{
			// Each call gives the current member this command. The loop repeats for every member
			// until the window closes.
			Commands.actions[command]();
			if (Game_Temp.current_menu != null)
				Key(Keys.Enter);
		}
		Run();
	}

	void Run()
	{
		// Caps the wait at 400 frames, so a stalled battle fails the test rather than hanging it.
		for (int i = 0; i < 400 && Globals.scene is Scene_Battle && !Commands.active; i++)
			game.Frames(1);
	}

	[Fact]
	public void Battle_PartyAttacksTurnByTurn_EnemiesStrikeBack_UntilTheTroopFallsToVictory()
	{
		Assert.IsType<Scene_Battle>(Globals.scene);
		Game_Party party = Globals.game_party;
		int hp = party.members.Sum(a => a.hp), exp = party.actor(0).exp;
		// At most five turns of attacking, leaving the loop as soon as the scene changes.
		for (int turn = 0; turn < 5 && Globals.scene is Scene_Battle; turn++)
			Turn(0);
		Assert.IsType<D2_Scene_NewVictory>(Globals.scene);
		Assert.True(Globals.game_troop.all_dead);
		Assert.InRange(Globals.game_troop.turn_count, 2, 5);
		Assert.True(party.members.Sum(a => a.hp) < hp);
		// The troop's exp is read while the victory screen is up. The 200 frames after that give
		// the screen time to credit it before actor 0's exp is checked.
		int gain = Globals.game_troop.exp_total;
		game.Frames(200);
		Assert.Equal(exp + gain, party.actor(0).exp);
	}

	static object Field(object o, System.Type t, string name)
	{
		return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	[Fact]
	public void Battle_TheTurnsBattlersActByAgility_TheActorsBeforeTheSlowerSlimes()
	{
		// Every member guards, so the turn's action order is built with no target to choose.
		while (Commands.active)
			Commands.actions[1]();
		var order = (List<Game_Battler>)Field(Globals.scene, typeof(Scene_Battle), "action_battlers");
		Game_Troop troop = Globals.game_troop;
		// Bat 14, Lia 13, Aldo 11, the slimes 6.
		Assert.Equal(new Game_Battler[] { troop.members[2], Globals.game_party.actor(1), Globals.game_party.actor(0) }, order.Take(3));
		// The slimes share an agility, so their order among themselves is not fixed, and they are
		// compared after sorting by index.
		Assert.Equal(new Game_Battler[] { troop.members[0], troop.members[1] }, order.Skip(3).OrderBy(b => b.index));
		Run();
	}

	[Fact]
	public void Battle_AGuardsTextStaysToBeRead()
	{
		Window_Help help = (Window_Help)Field(Globals.scene, typeof(Scene_Battle), "help_window");
		while (Commands.active)
			Commands.actions[1]();
		string text = null;
		// Polls up to 200 frames for the guard message, which must still be shown 20 frames later.
		for (int i = 0; i < 200 && text == null; i++)
		{
			game.Frames(1);
			string shown = (string)Field(help, typeof(Window_Help), "text");
			if (shown.EndsWith(" guards."))
				text = shown;
		}
		game.Frames(20);
		Assert.Equal(text, (string)Field(help, typeof(Window_Help), "text"));
		Run();
	}

	/// <summary>
	/// The troop falls at once, and the battle goes on to the victory screen.
	/// </summary>
	void Win()
	{
		// Damage equal to each enemy's remaining hp brings it to zero, so one frame is enough to
		// end the battle.
		foreach (Game_Enemy e in Globals.game_troop.members)
			e.make_damage(e.hp, "");
		game.Frames(1);
		Assert.IsType<D2_Scene_NewVictory>(Globals.scene);
	}

	void Confirm()
	{
		// Enter is held for one update and released for the next, so each Confirm counts as a
		// single fresh press.
		Press(Keys.Enter);
		Globals.scene.Update();
		Press();
		Globals.scene.Update();
	}

	[Fact]
	public void Victory_EachReturnShowsTheNextPageOnce_EachActorsLevelUp_ThenTheMap()
	{
		Win();
		Game_Party party = Globals.game_party;
		// Each actor is credited exactly exp_list[3], which the test expects to take actor 1 to
		// level 3.
		for (int i = 0; i < 2; i++)
			D2_Scene_NewVictory.Exp_GainedTot[i] = party.actor(i).exp_list[3];
		game.Frames(40);
		// The first two presses bring the screen to actor 0. Each later press moves on once: to
		// actor 1, then to the map.
		Confirm();
		Confirm();
		Assert.Same(party.actor(0), Field(Globals.scene, typeof(D2_Scene_NewVictory), "current_actor"));
		Confirm();
		Assert.Same(party.actor(1), Field(Globals.scene, typeof(D2_Scene_NewVictory), "current_actor"));
		Assert.Equal(new[] { "Level up!", "Gold" }, new[] { Vocab.LevelUp, Vocab.gold });
		Confirm();
		Assert.IsType<Scene_Map>(Globals.scene);
		Assert.Equal(3, party.actor(1).level);
	}

	[Fact]
	public void Victory_TheEnemiesDropsGoToTheParty_AndTheVictoryScreenNamesThem()
	{
		RPG.Enemy.DropItem[] drops = Database.enemies_data.GetData().Values.Select(e => e.drop_items[0]).ToArray();
		try
		{
			// Every enemy's first drop becomes certain for this battle and is set back to 50
			// afterwards, even if the win fails.
			foreach (RPG.Enemy.DropItem d in drops)
				d.chance = 100;
			Win();
		}
		finally
		{
			foreach (RPG.Enemy.DropItem d in drops)
				d.chance = 50;
		}
		// A Potion from each of the three.
		Assert.True(Globals.game_party.has_item(1, 3));
		Assert.Equal(new[] { "Potion x1", "Potion x1", "Potion x1" }, (string[])Field(Globals.scene, typeof(D2_Scene_NewVictory), "item_name"));
		game.Frames(150);
		// Leaves the victory screen by calling its private returnScene directly.
		typeof(D2_Scene_NewVictory).GetMethod("returnScene", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Globals.scene, null);
	}

	[Fact]
	public void Battle_AGuardHalvesEachBlow_ASkillCostsItsMpAndAddsItsPower_AFallenPartyEndsTheGame()
	{
		Globals.game_party.remove_actor(2);
		Game_Actor lucas = Globals.game_party.actor(0);
		Turn(1);
		// Two slimes (22) and a bat (30) all strike the one member.
		Assert.Equal(lucas.maxhp - (11 + 11 + 15), lucas.hp);
		// Chooses the skill command. The frame lets the skill window open, then two Enter presses
		// pick the skill and its target.
		Commands.actions[2]();
		game.Frames(1);
		Key(Keys.Enter);
		Key(Keys.Enter);
		Run();
		// Strike: 4 MP, its 30 on top of the attack (4 * 15 - 2 * 5).
		Assert.Equal(lucas.maxmp - 4, lucas.mp);
		Assert.Single(Globals.game_troop.members, e => e.dead && e.hp_damage == 30 + 50);
		// With 1 HP left, Lucas falls during the enemies' turn, and the party's fall ends on
		// Scene_Gameover.
		lucas.hp = 1;
		Turn(0);
		Assert.IsType<Scene_Gameover>(Globals.scene);
	}

	[Fact]
	public void Battle_ShowsEachMemberAtHisSprite_AndHisNameHpAndMp()
	{
		var picture = WindowDrawTests.White(384, 256);
		// A plain white 384x256 sheet replaces Actor1, so any part of a sprite drawn from it shows
		// as lit pixels.
		RPG.Cache.Characters["Actor1"] = new RPG.Resource("Actor1", "Characters", picture);
		try
		{
			// The battle begins again from the map, its sprites taking the picture.
			Globals.scene_stack_pop();
			game.Frames(3);
			int w;
			Color[] px = WindowDrawTests.Screen(out w);
			var shown = UI_Helper.battle_spriteset.actor_sprites.Where(s => s.battler != null).ToList();
			Assert.Equal(Globals.game_party.members.Count, shown.Count);
			// Each sprite's 4x4 corner must be fully lit, which is 16 pixels.
			Assert.All(shown, s => Assert.Equal(16, WindowDrawTests.Lit(px, w, new Rectangle(s.x, s.y, 4, 4))));
			// Each member's column of the status window is drawn on, the fourth (no member) is not.
			Window_BattleStatus status = Globals.scene.all_windows.OfType<Window_BattleStatus>().Single();
			// The window width less 32 is split into four equal columns: a width of 544 gives 128
			// each.
			int column = (status.width - 32) / 4;
			int[] lit = Enumerable.Range(0, 4).Select(i => WindowDrawTests.Lit(px, w, new Rectangle(status.x + i * column, status.y, column, status.height - 32))).ToArray();
			// A member's column must have more than 200 lit pixels beyond the empty fourth column.
			Assert.All(shown, s => Assert.True(lit[s.idx] > lit[3] + 200, string.Join(" ", lit)));
		}
		finally
		{
			// Leaves the battle and removes the picture whatever the asserts did.
			Globals.game_temp.in_battle = false;
			Globals.scene_stack_pop();
			RPG.Cache.Characters.Remove("Actor1");
			picture.Dispose();
		}
	}

	[Fact]
	public void Battle_AttackPointsAtTheEnemyChosen_HealAtTheAllyChosen_CancelGoesBack()
	{
		Game_Actor aldo = Globals.game_party.actor(0), lia = Globals.game_party.actor(1);
		Game_Battler first = Globals.game_troop.members[0], second = Globals.game_troop.members[1];
		Commands.actions[0]();
		// Down moves the enemy cursor to the second enemy before Enter confirms it.
		Key(Keys.Down);
		Key(Keys.Enter);
		Assert.Same(second, aldo.action.target);
		Commands.actions[0]();
		// Escape from the target choice goes back to the command window.
		Key(Keys.Escape);
		Assert.True(Commands.active);
		Commands.actions[2]();
		game.Frames(1);
		Key(Keys.Enter);
		// Down, then Up, returns the ally cursor to where it began, on Aldo.
		Key(Keys.Down);
		Key(Keys.Up);
		Key(Keys.Enter);
		Assert.Same(aldo, lia.action.target);
		// Aldo is 60 HP short, more than the heal restores, so the full 40 shows in hp_damage.
		aldo.hp = aldo.maxhp - 60;
		int mp = lia.mp;
		// Frames run until Lia's MP drops, which is the moment her heal is cast.
		for (int i = 0; i < 400 && lia.mp == mp; i++)
			game.Frames(1);
		// Heal's 40 HP go to Aldo.
		Assert.Equal(-40, aldo.hp_damage);
		Run();
		Assert.True(second.hp < second.maxhp);
		// Only the second enemy was attacked, so the first keeps full HP.
		Assert.Equal(first.maxhp, first.hp);
		Globals.game_temp.in_battle = false;
		Globals.scene_stack_pop();
	}

	[Fact]
	public void Battle_AFallenEnemyCollapses_AndIsNoLongerDrawn()
	{
		Game_Battler first = Globals.game_troop.members[0];
		for (int turn = 0; turn < 5 && !first.dead; turn++)
			Turn(0);
		game.Frames(1);
		Assert.True(first.dead);
		Assert.False(first.collapse);
		// Every enemy sprite is visible exactly while its enemy is alive.
		Assert.All(Globals.game_troop.members, e => Assert.Equal(!e.dead, e.sprite.visible));
		Globals.game_temp.in_battle = false;
		Globals.scene_stack_pop();
	}

	[Fact]
	public void Battle_ACriticalHitsTextStaysWhileTheBattleWaits()
	{
		Game_Battler first = Globals.game_troop.members[0];
		// Marks a critical hit and shows its message directly. Thirty frames later the spriteset
		// must still hold it.
		first.CRITICAL_HIT = true;
		UI_Helper.battle_spriteset.display_critical(first, null);
		game.Frames(30);
		Assert.True(UI_Helper.battle_spriteset.hasMessages);
		Globals.game_temp.in_battle = false;
		Globals.scene_stack_pop();
	}
}
