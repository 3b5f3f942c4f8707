// Job 8 (battle): the battle screen's turns, the party's commands through its own command window,
// the enemies' actions from their records, until the troop falls and the victory screen gives its
// experience and gold.
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;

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
		Assert.Equal(2, Globals.game_troop.turn_count);
		Assert.True(party.members.Sum(a => a.hp) < hp);
		game.Frames(200);
		Assert.Equal(exp + gain, party.actor(0).exp);
	}

	/// <summary>
	/// The keys down in this frame and up in the last, as the keyboard reading leaves them.
	/// </summary>
	internal static void Press(params Keys[] keys)
	{
		var f = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(Input).GetField("old_keys", f).SetValue(null, new KeyboardState());
		typeof(Input).GetField("now_keys", f).SetValue(null, new KeyboardState(keys));
		int[] held = (int[])typeof(Input).GetField("held_frames", f).GetValue(null);
		for (int i = 0; i < held.Length; i++)
			held[i] = Input.press((RGSS_Keys)i) ? 1 : 0;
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
