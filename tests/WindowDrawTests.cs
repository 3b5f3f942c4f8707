// Jobs 16 (command and selection windows) and 17 (drawing: what the scenes draw reaching the screen,
// the map, the battle, the fades), through the title, the map and the battle as the game runs them.
// Job 20 has no test: the light map is turned on nowhere.
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TallaLor;
using Xunit;
using static GameFixture;

[Collection("Game")]
public class WindowDrawTests
{
	readonly GameFixture game;

	public WindowDrawTests(GameFixture game)
	{
		this.game = game;
	}

	/// <summary>
	/// A frame of the game, its picture made by Globals.Draw as for the screen.
	/// </summary>
	internal static Color[] Screen(out int width)
	{
		Globals.Update();
		GraphicsDevice d = Globals.Graphics.spriteBatch.GraphicsDevice;
		width = d.Viewport.Width;
		using (var t = new RenderTarget2D(d, width, d.Viewport.Height))
		{
			d.SetRenderTarget(t);
			Globals.Draw();
			d.SetRenderTarget(null);
			var px = new Color[t.Width * t.Height];
			t.GetData(px);
			return px;
		}
	}

	internal static int Lit(Color[] px, int width, Rectangle r)
	{
		int n = 0;
		for (int y = r.Top; y < r.Bottom; y++)
			for (int x = r.Left; x < r.Right; x++)
				if (px[y * width + x].R + px[y * width + x].G + px[y * width + x].B > 0)
					n++;
		return n;
	}

	/// <summary>
	/// A white picture, for art that the repo has only as blank placeholders or not at all.
	/// </summary>
	internal static Texture2D White(int width, int height)
	{
		var t = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, width, height);
		t.SetData(Enumerable.Repeat(Color.White, width * height).ToArray());
		return t;
	}

	/// <summary>
	/// A tileset's B sheet (512 x 512) with only the tile of the given id in the first row coloured,
	/// in the picture cache as World_B.
	/// </summary>
	static Texture2D SheetB(int id, Color color)
	{
		var t = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 512, 512);
		t.SetData(Enumerable.Range(0, 512 * 512).Select(i => i / 512 < 32 && i % 512 / 32 == id ? color : Color.Transparent).ToArray());
		RPG.Cache.Tilesets["World_B"] = new RPG.Resource("World_B", "Tilesets", t);
		return t;
	}

	/// <summary>
	/// The sheet out of the picture cache again.
	/// </summary>
	static void Drop(Texture2D sheet)
	{
		RPG.Cache.Tilesets.Remove("World_B");
		sheet.Dispose();
	}

	/// <summary>
	/// A new game on its first map.
	/// </summary>
	Game_Player NewMap()
	{
		Globals.game_message.terminateMessage();
		LoadSaveUtilities.start_new_game();
		Globals.new_scene = new Scene_Map();
		game.Frames(3);
		return Globals.game_player;
	}

	Window_Action Title()
	{
		Globals.new_scene = new Scene_Title();
		game.Frames(13);
		return Globals.scene.all_windows.OfType<Window_Action>().Single();
	}

	[Fact]
	public void Title_DownAndConfirm_ChoosesContinue()
	{
		Window_Action menu = Title();
		Press(Keys.Escape);
		Globals.scene.Update();
		Assert.Equal(0, menu.index);
		Press(Keys.Down);
		Globals.scene.Update();
		Assert.Equal(1, menu.index);
		Press(Keys.Enter);
		Globals.scene.Update();
		Press();
		Assert.IsType<Scene_File>(Globals.new_scene);
		Globals.new_scene = null;
	}

	[Fact]
	public void Title_WindowReachesTheScreen()
	{
		Window_Action menu = Title();
		int w;
		Color[] px = Screen(out w);
		var box = new Rectangle(menu.x, menu.y, menu.width, menu.height);
		Assert.True(Lit(px, w, box) > box.Width * box.Height / 4, "the window's box is black");
		Assert.Equal(0, Lit(px, w, new Rectangle(0, 0, w, box.Top - 2)));
		var last = new Rectangle(box.X + 200, box.Y + 3 * Window_Base.WLH, 16, Window_Base.WLH);
		Assert.Equal(0, Lit(px, w, last));
		menu.cursor_up(true);
		Assert.Equal(16 * Window_Base.WLH, Lit(Screen(out w), w, last));
	}

	[Fact]
	public void Cursor_WrapsOnlyWhenAsked_InRowsAndColumns()
	{
		var list = new Window_Command(0, new[] { "a", "b", "c", "d", "e" }, 0, 0, 1);
		list.cursor_up(false);
		Assert.Equal(0, list.index);
		list.cursor_up(true);
		Assert.Equal(4, list.index);
		list.cursor_down(false);
		Assert.Equal(4, list.index);
		list.cursor_down(true);
		Assert.Equal(0, list.index);
		var grid = new Window_Command(0, new[] { "a", "b", "c", "d", "e" }, 0, 0, 2);
		grid.cursor_down(false);
		grid.cursor_right(false);
		Assert.Equal(3, grid.index);
		grid.cursor_down(false);
		Assert.Equal(3, grid.index);
		grid.cursor_up(true);
		grid.cursor_left(false);
		Assert.Equal(0, grid.index);
		grid.cursor_left(true);
		Assert.Equal(4, grid.index);
	}

	[Fact]
	public void Paging_MovesCursorAndListOnePage()
	{
		string[] ten = Enumerable.Range(0, 10).Select(i => "item " + i).ToArray();
		var list = new Window_Command(new Rectangle(0, 0, 320, 30 + 2 * Window_Base.WLH), ten, 1, 0, 1);
		Assert.Equal(2, list.page_row_max);
		list.cursor_down(false);
		Assert.Equal(new[] { 1, 2 }, new[] { list.top_row, list.index });
		list.cursor_pagedown();
		Assert.Equal(new[] { 3, 4 }, new[] { list.top_row, list.index });
		list.cursor_pageup();
		Assert.Equal(new[] { 1, 2 }, new[] { list.top_row, list.index });
		list.top_row = 8;
		list.cursor_pagedown();
		Assert.Equal(new[] { 8, 9 }, new[] { list.top_row, list.index });
		// Five items in two columns are three rows: the half-full last one scrolls into view.
		var grid = new Window_Command(new Rectangle(0, 0, 320, 30 + Window_Base.WLH), ten.Take(5).ToArray(), 0, 0, 2);
		grid.index = 4;
		Assert.Equal(2, grid.top_row);
		// The page is drawn in the window, a text on each of its two rows.
		Title();
		Press();
		Globals.scene.all_windows.Add(list);
		int w;
		Color[] px = Screen(out w);
		Globals.scene.all_windows.Remove(list);
		Assert.All(new[] { 0, 1 }, row =>
		{
			var band = Enumerable.Range(row * Window_Base.WLH, Window_Base.WLH).SelectMany(y => Enumerable.Range(0, list.width).Select(x => (int)px[y * w + x].R)).ToList();
			int back = band.GroupBy(r => r).OrderByDescending(g => g.Count()).First().Key;
			Assert.True(band.Count(r => r > back + 20) > 20, "no text on row " + row);
		});
	}

	[Fact]
	public void Paging_SkillAndLadderRowsFollowTheTopRow()
	{
		LoadSaveUtilities.start_new_game();
		Game_Actor actor = Globals.game_actors[1];
		actor.skills.Clear();
		actor.skills.AddRange(Enumerable.Repeat(1, 12));
		var skills = new Window_Skill(0, 240, 200, 2, actor);
		skills.index = 0;
		skills.cursor_pagedown();
		// Its 13 skills in two columns are seven rows, the last page of four from row 3.
		Assert.Equal(3, skills.top_row);
		// Page up on the first page keeps the skills there.
		skills.cursor_pageup();
		skills.cursor_pageup();
		Assert.Equal(0, skills.top_row);
		// Twenty rows, one named; the page starts six rows above the named row.
		var rows = Enumerable.Range(1, 20).Select(i => new Item_Classifica(i + ";;" + (i == 13 ? "MMMMMMMM" : "") + ";;0;0")).ToArray();
		var ladder = new Window_Ladder(0, rows, 12);
		ladder.width = 640;
		// the height Scene_Ladder gives it: seven rows of the page
		ladder.height = 352;
		// Items are drawn at a window opacity that no scene gives these two.
		skills.opacity = ladder.opacity = 255;
		ladder.setup(rows);
		Title();
		Press();
		// the skills over the ladder, which is as tall as the scene makes it
		Globals.scene.all_windows.Add(ladder);
		Globals.scene.all_windows.Add(skills);
		int w;
		Color[] px = Screen(out w);
		Globals.scene.all_windows.Remove(skills);
		Globals.scene.all_windows.Remove(ladder);
		// The skills' page: four rows of 32 px from the top, none below them.
		Assert.True(Lit(px, w, new Rectangle(0, 244, 64, 24)) > 20, "no skill on the first row");
		Assert.Equal(0, Lit(px, w, new Rectangle(0, 244 + 4 * 32, 64, 58)));
		// The named row is the seventh of the ladder's page.
		Assert.True(Lit(px, w, new Rectangle(330, 48 + 6 * 40, 100, 40)) > 20, "own row not in view");
		skills.setup(actor);
		Assert.Equal(0, skills.top_row);
	}

	[Fact]
	public void Window_OpensByItsSpeedAFrame_AWideOneToo_AndMovesToAnyPlace()
	{
		var w = new Window { transitionBehav = TransitionBehaviour.Normal };
		w.initialize(new Rectangle(0, 0, 500, 300));
		w.openness = 0;
		w.Update();
		// 32 + 500 / 50 wider a frame, as high as it was
		Assert.Equal(new[] { 42, 300 }, new[] { w.width, w.height });
		w.setXY(0, 40);
		Assert.Equal(40, w.y);
	}

	[Fact]
	public void Decision_SkipsDisabled_CancelKeepsTheItem()
	{
		int ran = -1;
		var menu = new Window_Action(1, new[] { "a", "b" }, new System.Action[] { () => ran = 0, () => ran = 1 }, 0, 0, 1);
		menu.enabledChoices[1] = false;
		Press(Keys.Enter);
		menu.Update();
		Assert.Equal(new[] { -1, 1 }, new[] { ran, menu.index });
		Press(Keys.Escape);
		menu.Update();
		Press();
		Assert.Equal(new[] { -(1 + 2 + 1), 1 }, new[] { menu.index, menu.current_Item });
		var list = new Window_Command(0, new[] { "a", "b" }, 0, 0, 1);
		Press(Keys.Enter);
		list.Update();
		Press();
		Assert.Equal(new[] { -(1 + 0), 0 }, new[] { list.index, list.current_Item });
		// A cancel on the first item is no decision on the last, -(1 + 1).
		list.index = 0;
		Press(Keys.Escape);
		list.Update();
		Press();
		Assert.Equal(-(1 + 2 + 0), list.index);
	}

	[Fact]
	public void Map_DrawsThePlayerWhereHeStands_UntilTheScreenFadesOut()
	{
		var sheet = White(384, 256);
		RPG.Cache.Characters["Actor1"] = new RPG.Resource("Actor1", "Characters", sheet);
		try
		{
			Globals.game_message.terminateMessage();
			LoadSaveUtilities.start_new_game();
			Globals.new_scene = new Scene_Map();
			game.Frames(3);
			Game_Player p = Globals.game_player;
			int w;
			Color[] px = Screen(out w);
			var player = new Rectangle(p.screen_x - 8, p.screen_y - 24, 16, 16);
			Assert.True(Lit(px, w, player) > 128, "no player at " + p.screen_x + "," + p.screen_y);
			Globals.game_map.screen.start_fadeout(30);
			for (int i = 0; i < 30; i++)
				Globals.game_map.screen.update();
			Assert.Equal(0, Lit(Screen(out w), w, player));
		}
		finally
		{
			RPG.Cache.Characters.Remove("Actor1");
			sheet.Dispose();
		}
	}

	[Fact]
	public void Map_DrawsItsTiles_AndThePlayerScrollsWithThem()
	{
		var sheet = SheetB(4, Color.White);
		try
		{
			Game_Player p = NewMap();
			var offsets = new System.Collections.Generic.List<int[]>();
			foreach (Point at in new[] { new Point(5, 2), new Point(7, 4) })
			{
				p.moveto(at.X, at.Y);
				int w;
				Color[] px = Screen(out w);
				// The village's path: column 7, rows 1 to 8, the one lit thing on the screen.
				var lit = Enumerable.Range(0, px.Length).Where(i => px[i].R > 0).ToList();
				int left = lit.Min(i => i % w), top = lit[0] / w;
				// The 427 x 240 view fills the window: tiles of 64 px.
				Assert.True(top > 0 && lit.Count == 64 * (System.Math.Min(px.Length / w, top + 8 * 64) - top), "path at " + left + "," + top);
				offsets.Add(new[] { p.screen_x - left - (at.X - 7) * 64, p.screen_y - top - (at.Y - 1) * 64 });
			}
			// The player stands on his tile: his foot point is its bottom middle.
			Assert.Equal(new[] { 32, 64 }, offsets[0]);
			Assert.Equal(offsets[0], offsets[1]);
		}
		finally
		{
			Drop(sheet);
		}
	}

	[Fact]
	public void Message_IsABoxAtTheBottomOverTheMap_WithItsLinesInIt()
	{
		var sheet = SheetB(4, Color.White);
		try
		{
			NewMap();
			Window_Message message = Scene_Map.instance.message_window;
			Globals.game_message.setText(new System.Collections.Generic.List<string> { "MMMM" }, 0, Messages_Manager.CloseMode.UserClose);
			game.Frames(30);
			int w;
			Color[] px = Screen(out w);
			int h = px.Length / w;
			var box = new Rectangle(message.x, message.y, message.width, message.height);
			Assert.True(box.Top > h / 2 && box.Bottom <= h && box.Left >= 0 && box.Right <= w, "box at " + box);
			// The village's path (column 7) shows above the box and is covered by it.
			var path = new Rectangle(7 * 64 + 8, 0, 48, box.Top);
			Assert.Equal(path.Width * path.Height, Lit(px, w, path));
			Assert.Equal(0, Lit(px, w, new Rectangle(path.X, box.Y + Window_Base.WLH + 8, path.Width, box.Height - Window_Base.WLH - 16)));
			// The line is drawn in the box's first row.
			Assert.True(Lit(px, w, new Rectangle(box.X, box.Y, 64, Window_Base.WLH)) > 40, "no text in the box");
		}
		finally
		{
			Globals.game_message.terminateMessage();
			game.Frames(2);
			Drop(sheet);
		}
	}

	[Fact]
	public void FileScreen_EachSlotIsItsOwnBox_UnderTheHelpText()
	{
		// The skin's slot tiles are white, as the placeholder skin is.
		var skin = White(256, 128);
		Texture2D shared = Window.windowskin;
		Window.windowskin = skin;
		try
		{
			Globals.new_scene = new Scene_File(false, FromScene.Title);
			game.Frames(2);
			int w;
			Color[] px = Screen(out w);
			var slots = Globals.scene.all_windows.OfType<Window_SaveFile>().ToList();
			Assert.Equal(5, slots.Count);
			Assert.All(slots, s => Assert.Equal(s.width * s.height, Lit(px, w, new Rectangle(s.x, s.y, s.width, s.height))));
			// Beside the slots the screen stays dark, and the help text is seen above them.
			Assert.Equal(0, Lit(px, w, new Rectangle(slots[0].width, slots[0].y, w - slots[0].width, px.Length / w - slots[0].y)));
			Assert.True(Lit(px, w, new Rectangle(0, 0, slots[0].width, slots[0].y)) > 100, "no help text");
		}
		finally
		{
			Window.windowskin = shared;
			Globals.new_scene = new Scene_Title();
			skin.Dispose();
		}
	}

	[Fact]
	public void Map_ATileMarkedOver_ShowsOverThePlayerUnderIt()
	{
		var sheet = SheetB(3, Color.Red);
		var actor = White(384, 256);
		RPG.Cache.Characters["Actor1"] = new RPG.Resource("Actor1", "Characters", actor);
		try
		{
			Game_Player p = NewMap();
			// The village's tree top (id 3, passage flag 0x10) on tile 2,2, at 128,128 on the unscrolled screen.
			p.moveto(2, 2);
			int w;
			Color[] px = Screen(out w);
			var both = Rectangle.Intersect(new Rectangle(p.screen_x - 32, p.screen_y - 64, 64, 64), new Rectangle(128, 128, 64, 64));
			Assert.False(both.IsEmpty);
			// The tile's red (dimmed by the screen's fade-in), none of the player's white.
			Assert.All(Enumerable.Range(both.Top, both.Height).SelectMany(y => Enumerable.Range(both.Left, both.Width).Select(x => px[y * w + x])), c => Assert.True(c.R > 0 && c.G == 0));
		}
		finally
		{
			Drop(sheet);
			RPG.Cache.Characters.Remove("Actor1");
			actor.Dispose();
		}
	}

	[Fact]
	public void Map_DrawsAnEventsTileGraphic()
	{
		var sheet = SheetB(6, Color.White);
		try
		{
			NewMap();
			// The sign, given a page graphic of tile 6, which no tile of the map uses.
			Game_Event sign = Globals.game_map.events[2];
			sign.tile_id = 6;
			game.Frames(1);
			int w;
			Assert.True(Lit(Screen(out w), w, new Rectangle(sign.screen_x - 16, sign.screen_y - 32, 32, 32)) > 512, "no tile at the sign");
		}
		finally
		{
			Drop(sheet);
		}
	}

	[Fact]
	public void Battle_DrawsEachEnemyAtItsSprite()
	{
		var picture = White(64, 64);
		RPG.Cache.Battlers["Slime"] = new RPG.Resource("Slime", "Battlers", picture);
		RPG.Cache.Battlers["Bat"] = new RPG.Resource("Bat", "Battlers", picture);
		try
		{
			LoadSaveUtilities.start_new_game();
			Globals.game_troop.initialize();
			Globals.game_troop.setup(1);
			Globals.new_scene = new Scene_Battle();
			game.Frames(3);
			int w;
			Color[] px = Screen(out w);
			var shown = UI_Helper.battle_spriteset.enemy_sprites.Where(s => s.battler != null).ToList();
			Assert.Equal(new[] { "Slime", "Slime", "Bat" }, shown.Select(s => s.battler.battler_name));
			Assert.All(shown, s => Assert.Equal(16, Lit(px, w, new Rectangle(s.x - 2, s.y - 2, 4, 4))));
		}
		finally
		{
			Globals.game_temp.in_battle = false;
			Globals.new_scene = new Scene_Title();
			RPG.Cache.Battlers.Remove("Slime");
			RPG.Cache.Battlers.Remove("Bat");
			picture.Dispose();
		}
	}

	[Fact]
	public void Battle_ShowsItsTextForASecond()
	{
		try
		{
			LoadSaveUtilities.start_new_game();
			Globals.game_troop.initialize();
			Globals.game_troop.setup(1);
			Globals.new_scene = new Scene_Battle();
			game.Frames(3);
			int w;
			var top = new Rectangle(Globals.Graphics.width / 2 - 80, 16, 160, 32);
			int before = Lit(Screen(out w), w, top);
			UI_Helper.displayMessage("Targeting");
			Assert.True(Lit(Screen(out w), w, top) > before + 20, "no text drawn");
			game.Frames(50);
			Assert.True(UI_Helper.battle_spriteset.hasMessages);
			game.Frames(10);
			Assert.False(UI_Helper.battle_spriteset.hasMessages);
		}
		finally
		{
			Globals.game_temp.in_battle = false;
			Globals.new_scene = new Scene_Title();
		}
	}

	[Fact]
	public void FileScreen_CursorPlaysTheSoundTheDataNames()
	{
		FieldInfo volume = typeof(RPG.SoundManager).GetField("SEvolume", BindingFlags.NonPublic | BindingFlags.Instance);
		var files = new Scene_File(false, FromScene.Title);
		Globals.scene_stack_push(files);
		volume.SetValue(RPG.AudioFile.Sound, 0f);
		Press(Keys.Down);
		files.Update();
		Press();
		Assert.Equal(RPG.SoundManager.system_sound_data[0].volume / 100f, (float)volume.GetValue(RPG.AudioFile.Sound));
		Globals.new_scene = new Scene_Title();
	}

	[Fact]
	public void Fades_RunTheirFrames_TurnAround_WaitFirst()
	{
		GraphicsManagement g = Globals.Graphics;
		void Frames(int n) { for (int i = 0; i < n; i++) g.Update(); }
		g.fadeout(10);
		Frames(5);
		Assert.Equal(new[] { 127, 0 }, new[] { (int)g.fadeAmount, g.can_pause ? 1 : 0 });
		g.fade_movement *= -1;
		Frames(5);
		Assert.Equal(0, g.fade_movement);
		g.fadein(4);
		g.wait(3);
		Frames(3);
		Assert.Equal(4, g.fadeTimer);
		Frames(4);
		Assert.True(g.can_pause);
	}

	[Fact]
	public void Fades_AZeroWaitOrFadeOutEndsAtOnce()
	{
		GraphicsManagement g = Globals.Graphics;
		g.fadeout(0);
		Assert.Equal(255, g.fadeAmount);
		g.Update();
		g.wait(0);
		Assert.True(g.can_pause);
	}

	[Fact]
	public void SetTexture_KeepsTheTargetThatWasBeingDrawnTo()
	{
		GraphicsDevice d = Globals.Graphics.spriteBatch.GraphicsDevice;
		using (var t = new RenderTarget2D(d, 4, 4))
		{
			Globals.Graphics.SetRenderTarget(t);
			Globals.Graphics.SetTexture(Globals.Graphics.pixel);
			RenderTargetBinding[] bound = d.GetRenderTargets();
			Globals.Graphics.SetRenderTarget(null);
			Assert.Same(t, Assert.Single(bound).RenderTarget);
		}
	}

	[Fact]
	public void SpriteBatch_WithTheRendererOffDrawsNothingAndShowsNoError()
	{
		MySpriteBatch batch = Globals.Graphics.spriteBatch;
		var errors = new System.IO.StringWriter();
		System.IO.TextWriter before = System.Console.Error;
		System.Console.SetError(errors);
		MySpriteBatch.RENDERER_ACTIVE = false;
		try
		{
			batch.Begin();
			batch.Draw(Globals.Graphics.pixel, Vector2.Zero, Color.White);
			batch.End();
		}
		finally
		{
			MySpriteBatch.RENDERER_ACTIVE = true;
			System.Console.SetError(before);
		}
		Assert.Equal("", errors.ToString());
	}
}
