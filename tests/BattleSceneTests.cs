// Job 8 (battle): the battle screen's turns, the party's commands through its own command window,
// the enemies' actions from their records, until the troop falls and the victory screen gives its
// experience and gold.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;
using static GameFixture;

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
		Globals.game_temp.in_battle = true;
		game.Frames(2);
	}

	static Window_Action Commands
	{
		get { return (Window_Action)typeof(Scene_Battle).GetField("command_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Globals.scene); }
	}

	/// <summary>
	/// Each member's command is given as the window's decision calls it; frames run until the
	/// party chooses again or the battle is over.
	/// </summary>
	void Turn(int command)
	{
		while (Globals.scene is Scene_Battle && Commands.active)
			Commands.actions[command]();
		Run();
	}

	void Run()
	{
		for (int i = 0; i < 400 && Globals.scene is Scene_Battle && !Commands.active; i++)
			game.Frames(1);
	}

	[Fact]
	public void Battle_PartyAttacksTurnByTurn_EnemiesStrikeBack_UntilTheTroopFallsToVictory()
	{
		Assert.IsType<Scene_Battle>(Globals.scene);
		Game_Party party = Globals.game_party;
		int hp = party.members.Sum(a => a.hp), exp = party.actor(0).exp, gain = Globals.game_troop.exp_total;
		for (int turn = 0; turn < 5 && Globals.scene is Scene_Battle; turn++)
			Turn(0);
		Assert.IsType<D2_Scene_NewVictory>(Globals.scene);
		Assert.True(Globals.game_troop.all_dead);
		Assert.InRange(Globals.game_troop.turn_count, 2, 5);
		Assert.True(party.members.Sum(a => a.hp) < hp);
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
		while (Commands.active)
			Commands.actions[1]();
		var order = (List<Game_Battler>)Field(Globals.scene, typeof(Scene_Battle), "action_battlers");
		Game_Troop troop = Globals.game_troop;
		// Bat 14, Lia 13, Aldo 11, the slimes 6.
		Assert.Equal(new Game_Battler[] { troop.members[2], Globals.game_party.actor(1), Globals.game_party.actor(0) }, order.Take(3));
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
		foreach (Game_Enemy e in Globals.game_troop.members)
			e.make_damage(e.hp, "");
		game.Frames(1);
		Assert.IsType<D2_Scene_NewVictory>(Globals.scene);
	}

	void Confirm()
	{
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
		for (int i = 0; i < 2; i++)
			D2_Scene_NewVictory.Exp_GainedTot[i] = party.actor(i).exp_list[3];
		game.Frames(40);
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
		Commands.actions[2]();
		game.Frames(1);
		Press(Keys.Enter);
		Globals.scene.Update();
		Press();
		Run();
		// Strike: 4 MP, its 30 on top of the attack (4 * 15 - 2 * 5).
		Assert.Equal(lucas.maxmp - 4, lucas.mp);
		Assert.Single(Globals.game_troop.members, e => e.dead && e.hp_damage == 30 + 50);
		lucas.hp = 1;
		Turn(0);
		Assert.IsType<Scene_Gameover>(Globals.scene);
	}
}
