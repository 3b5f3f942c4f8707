// Job 11 (main menu from the map): the menu key on the map opens Scene_MainMenu, whose tree of
// pages Window_Smart lists; back closes it one level at a time.
using System.Linq;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;

[Collection("Game")]
public class MenuTests
{
	readonly GameFixture game;

	public MenuTests(GameFixture game)
	{
		this.game = game;
	}

	/// <summary>
	/// The keys go down for one update of the scene on top, then up.
	/// </summary>
	static void Key(params Keys[] keys)
	{
		BattleSceneTests.Press(keys);
		Globals.scene.Update();
		BattleSceneTests.Press();
	}

	static ThreeNode Shown
	{
		get { return ((Scene_MainMenu)Globals.scene).window.node; }
	}

	[Fact]
	public void MenuKeyOpensTheMenu_StatusShowsTheParty_BackClosesStepByStep()
	{
		Globals.game_message.terminateMessage();
		Globals.game_temp.in_battle = false;
		LoadSaveUtilities.start_new_game();
		Globals.new_scene = new Scene_Map();
		game.Frames(2);
		Key(Keys.M);
		Scene_MainMenu menu = Assert.IsType<Scene_MainMenu>(Globals.scene);
		game.Frames(25);
		Assert.Equal(new[] { "Status", "Powers", "Social", "Log" }, Shown.children.Select(c => c.name));

		Key(Keys.Enter);
		Assert.Equal(new[] { "Aldo", "Lia" }, Shown.children.Select(c => c.name));
		game.Frames(1);
		Key(Keys.Escape);
		Key(Keys.Down);
		Key(Keys.Down);
		Key(Keys.Enter);
		Assert.IsType<Node_Menu_Social>(Shown);
		Key(Keys.Escape);
		Key(Keys.Escape);
		Assert.IsType<Scene_Map>(Globals.scene);
	}
}
