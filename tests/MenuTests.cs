// Job 11 (main menu from the map): the menu key on the map opens Scene_MainMenu, whose tree of
// pages Window_Smart lists; back closes it one level at a time.
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;
using static GameFixture;

[Collection("Game")]
public class MenuTests
{
	readonly GameFixture game;

	public MenuTests(GameFixture game)
	{
		this.game = game;
	}

	[Fact]
	public void MenuKey_StatusOfTheParty_HealPutInASlotAndTakenOut_HealUsedOnAnAlly_BackStepByStep()
	{
		game.OpenMenu();
		Assert.IsType<Scene_MainMenu>(Globals.scene);
		Assert.Equal(new[] { "Status", "Powers", "Social", "Log" }, Names);

		// Status: a row per member; one chosen shows his description.
		Key(Keys.Enter);
		Assert.Equal(new[] { "Aldo", "Lia" }, Names);
		Key(Keys.Enter);
		Assert.Equal(new[] { "Aldo" }, Names);
		game.Frames(1);
		Key(Keys.Escape);
		Key(Keys.Escape);

		// Powers: Lia's active slots; Heal goes into the first and out again.
		Game_Actor aldo = Globals.game_party.actor(0), lia = Globals.game_party.actor(1);
		Key(Keys.Down);
		Key(Keys.Enter);
		Key(Keys.Down);
		Key(Keys.Enter);
		Assert.Equal(new[] { "Active", "Passive", "Item", "Heal" }, Names);
		Key(Keys.Enter);
		Assert.Equal(12, Shown.children.Count);
		Key(Keys.Enter);
		Assert.Equal(new[] { "Heal" }, Names);
		Key(Keys.Enter);
		Assert.Equal(new[] { 1, 2 }, new[] { lia.game_class.power_slots_used_active, lia.game_class.active_power_slots[0].skill });
		Key(Keys.Enter);
		Assert.Equal(new[] { 0, 0 }, new[] { lia.game_class.power_slots_used_active, lia.game_class.active_power_slots[0].skill });
		Key(Keys.Escape);
		Key(Keys.Escape);

		// Heal used on Aldo: his HP up by its power, Lia's MP down by its cost.
		aldo.hp -= 50;
		int mp = lia.mp;
		Key(Keys.Up);
		Key(Keys.Enter);
		Assert.Equal(new[] { "Aldo", "Lia" }, Shown.children.Select(c => ((Game_Actor)c.value).name));
		Key(Keys.Enter);
		Assert.Equal(new[] { aldo.maxhp - 10, mp - 6 }, new[] { aldo.hp, lia.mp });

		// Social opens, empty here; back goes step by step to the map.
		Key(Keys.Escape);
		Key(Keys.Escape);
		Key(Keys.Escape);
		Assert.Equal(new[] { "Status", "Powers", "Social", "Log" }, Names);
		Key(Keys.Down);
		Key(Keys.Enter);
		Assert.IsType<Node_Menu_Social>(Shown);
		Key(Keys.Escape);
		Assert.IsType<Scene_MainMenu>(Globals.scene);
		Key(Keys.Escape);
		Assert.IsType<Scene_Map>(Globals.scene);
	}

	[Fact]
	public void PoppingTheLastScene_TakesTheMenuOffTheStack()
	{
		game.OpenMenu();
		Assert.IsType<Scene_MainMenu>(Globals.scene);
		Globals.scene_stack_pop_last();
		Assert.IsType<Scene_Map>(Globals.scene);
	}

	[Fact]
	public void Log_WithNoLogLines_ShowsAnEmptyPage_OnAPictureOfTheMenu_BackTheMapStaysBehindTheMenu()
	{
		game.OpenMenu();
		Scene_Base menu = Globals.scene;
		FieldInfo image = typeof(Scene_Base).GetField("image", BindingFlags.Instance | BindingFlags.NonPublic);
		var map = (Texture2D)image.GetValue(menu);
		File.Delete(global::FileManager.DocumentsPath + "log.txt");
		game.Choose("Status");
		Key(Keys.Escape);
		for (int i = 0; i < 3; i++)
			Key(Keys.Down);
		int w;
		Color[] before = WindowDrawTests.Screen(out w);
		for (int trip = 0; trip < 3; trip++)
		{
			game.Choose("Log");
			game.Frames(20);
			Assert.IsType<Scene_Log>(Globals.scene);
			Assert.Equal(0, Globals.scene.all_windows.OfType<Window_Command>().Single().size());
			// the page stands on the menu as it was drawn: its rows' names above the cursor
			var picture = (Texture2D)image.GetValue(Globals.scene);
			var shown = new Color[picture.Width * picture.Height];
			picture.GetData(shown);
			var rows = new Rectangle(20, 50, 300, 80);
			Assert.Equal(Region(before, w, rows), Region(shown, w, rows));
			Key(Keys.Escape);
			Assert.Same(menu, Globals.scene);
			Assert.Same(map, image.GetValue(menu));
			Assert.False(map.IsDisposed);
		}
		// the map behind the menu is as bright as before the round trips
		var body = new Rectangle(400, 200, 300, 200);
		Assert.Equal(Region(before, w, body), Region(WindowDrawTests.Screen(out w), w, body));
		Key(Keys.Escape);
	}

	static Color[] Region(Color[] px, int width, Rectangle r)
	{
		return Enumerable.Range(r.Top, r.Height).SelectMany(y => px.Skip(y * width + r.Left).Take(r.Width)).ToArray();
	}
}
