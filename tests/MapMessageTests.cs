// Jobs 9 (map, characters, events, common events) and 15 (message window), through the map screen
// of a new game, as the title's New Game enters it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using RPG;
using TallaLor;
using Xunit;

/// <summary>
/// The Game collection shares one GameFixture among the game tests and keeps them from running in
/// parallel, since they all change the static Globals.
/// </summary>
[Collection("Game")]
public class MapMessageTests
{
	readonly GameFixture game;

	public MapMessageTests(GameFixture game)
	{
		this.game = game;
	}

	/// <summary>
	/// Clears a message or battle flag left by an earlier test and starts a new game. The single
	/// frame lets the fixture switch to the new Scene_Map, which sets Scene_Map.instance.
	/// </summary>
	Scene_Map NewGameOnMap()
	{
		Globals.game_message.terminateMessage();
		Globals.game_temp.in_battle = false;
		LoadSaveUtilities.start_new_game();
		Globals.new_scene = new Scene_Map();
		game.Frames(1);
		return Scene_Map.instance;
	}

	/// <summary>
	/// The player's confirm key while the window waits, as input_pause hands it on.
	/// </summary>
	static void Confirm(Window_Message w)
	{
		// Calls the private touchedResponse directly, so no key state has to be faked.
		typeof(Window_Message).GetMethod("touchedResponse", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w, null);
	}

	/// <summary>
	/// Waits for the window to stop for the player, then answers it.
	/// </summary>
	void Answer(Window_Message w)
	{
		// Allows up to 300 frames for the text to finish printing; the assertion fails the test if
		// the window never pauses.
		for (int i = 0; i < 300 && !w.pause; i++)
			game.Frames(1);
		Assert.True(w.pause);
		Confirm(w);
	}

	static string Rest(Window_Message w)
	{
		// The private text field holds the part of the message not yet printed; it is empty once
		// everything has been shown.
		return (string)typeof(Window_Message).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
	}

	static bool SelfSwitch(int map, int ev, char c)
	{
		// Checks only that the key is present in _data, not the value stored under it.
		return Globals.game_self_switches._data.ContainsKey(new SelfSwitchKey { mapId = map, eventId = ev, character = c });
	}

	[Fact]
	public void TalkingToTheElderSetsSwitchesAndTurnsHisPage()
	{
		Scene_Map scene = NewGameOnMap();
		Game_Map map = Globals.game_map;
		// Map 1 is 14 by 10 with four events, and the player starts at 5,5; event 2 has an empty
		// list until the elder has been spoken to.
		Assert.Equal(new[] { 1, 14, 10, 4 }, new[] { map._map_id, map.width, map.height, map.events.Count });
		Assert.Equal(new[] { 5, 5 }, new[] { Globals.game_player.x, Globals.game_player.y });
		Assert.Empty(map.events[2].list);

		// The elder's event is started directly instead of walking into it; two frames let the
		// interpreter reach its message.
		map.events[1].start();
		game.Frames(2);
		Window_Message w = scene.message_window;
		Assert.Equal(new[] { "Welcome to TallaLor, traveller.", "The field lies east, past the gate." }, Globals.game_message.texts);
		Assert.True(w.visible);
		Assert.False(Globals.game_player.movable);
		// Each Answer waits for a pause and confirms it; two are needed before all of the text has
		// been shown.
		Answer(w);
		Answer(w);
		Assert.Equal("", Rest(w));
		game.Frames(2);

		Assert.False(w.visible);
		Assert.False(Globals.game_message.busy);
		// After the message, the elder's script has set switch 1, variable 1 to 2 and self switch
		// A. Event 1 now has the page whose second command is the farewell, and event 2 has a
		// three-command list.
		Assert.True(Globals.game_switches[1]);
		Assert.Equal(2, Globals.game_variables[1]);
		Assert.True(SelfSwitch(1, 1, 'A'));
		Assert.Equal("Good luck on your journey.", map.events[1].list[1].parameters[0]);
		Assert.Equal(3, map.events[2].list.Count);
		Assert.False(map.interpreter.running);
	}

	[Fact]
	public void GateWalksThePlayerToTheFieldAndTheWayBackRunsTheCommonEvent()
	{
		NewGameOnMap();
		Game_Player player = Globals.game_player;
		player.moveto(12, 5);
		player.move_right();
		// From 12,5 a step right onto the gate; 40 frames cover the walk and the transfer, which
		// lands on map 2 at 1,4.
		game.Frames(40);
		Assert.Equal(new[] { 2, 1, 4, 6 }, new[] { Globals.game_map._map_id, player.x, player.y, player.direction });

		player.move_left();
		game.Frames(40);
		Assert.Equal(new[] { 1, 12, 5, 4 }, new[] { Globals.game_map._map_id, player.x, player.y, player.direction });
		// The counting common event ran once while switch 2 was on, then turned it off.
		Assert.Equal(3, Globals.game_variables[2]);
		Assert.False(Globals.game_switches[2]);
	}

	/// <summary>
	/// The characters that the map screen draws.
	/// </summary>
	static List<Game_Character> Drawn(Scene_Map scene)
	{
		// Reads the private spriteset and its character_sprites by reflection and returns each
		// sprite's character, in list order.
		var f = BindingFlags.NonPublic | BindingFlags.Instance;
		object spriteset = typeof(Scene_Map).GetField("spriteset", f).GetValue(scene);
		var sprites = (List<Sprite_Character>)typeof(Spriteset_Map).GetField("character_sprites", f).GetValue(spriteset);
		return sprites.ConvertAll(s => s.character);
	}

	[Fact]
	public void APictureShownOnTheMapAfterItsFirstFramesHasItsSprite()
	{
		Scene_Map scene = NewGameOnMap();
		game.Frames(2);
		// The picture is shown after the spriteset already exists, so the one frame that follows
		// must create or update its sprite.
		Globals.game_set.screen.pictures[0].show("Sunset", 0, 10, 20, 100, 100, 255, 0);
		game.Frames(1);
		var f = BindingFlags.NonPublic | BindingFlags.Instance;
		object spriteset = typeof(Scene_Map).GetField("spriteset", f).GetValue(scene);
		var pictures = (List<Sprite_Picture>)typeof(Spriteset_Map).GetField("picture_sprites", f).GetValue(spriteset);
		// Erased before the assertion so that no later test inherits the picture; the sprite list
		// was read beforehand.
		Globals.game_set.screen.pictures[0].erase();
		Assert.True(pictures.Count == 50 && pictures[0].visible);
	}

	static List<Game_Character> OnMap()
	{
		// The player first, then the events in dictionary order: the order the spriteset must
		// build its sprites in.
		var all = new List<Game_Character> { Globals.game_player };
		all.AddRange(Globals.game_map.events.Values);
		return all;
	}

	[Fact]
	public void EventsAreListedByTheAskedProperty_InReverse()
	{
		NewGameOnMap();
		// A filter that matches every event, with id as the sort key; the result must list all
		// events in descending id order.
		List<int> ids = TallaLor.Factories.EventFactory.get_from_base(e => true, e => e.id, true).ConvertAll(e => e.id);
		Assert.True(ids.Count > 1);
		Assert.Equal(Globals.game_map.events.Keys.OrderByDescending(id => id), ids);
	}

	[Fact]
	public void ATransferOrALoadDrawsTheNewMapsPeople()
	{
		Scene_Map scene = NewGameOnMap();
		Assert.Equal(OnMap(), Drawn(scene));
		Globals.game_player.reserve_transfer(2, 1, 4, 6);
		game.Frames(1);
		Assert.Equal(2, Globals.game_map._map_id);
		Assert.Equal(OnMap(), Drawn(scene));

		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "map-" + System.Guid.NewGuid().ToString("N"));
		try
		{
			// The save is taken on map 2. Moving back to map 1 before loading means that only the
			// load can bring the game back to map 2.
			LoadSaveUtilities.save(file);
			Globals.game_player.reserve_transfer(1, 12, 5, 4);
			game.Frames(1);
			LoadSaveUtilities.load(file);
			game.Frames(1);
			Assert.Equal(2, Globals.game_map._map_id);
			Assert.Equal(OnMap(), Drawn(scene));
		}
		finally
		{
			System.IO.File.Delete(file);
			// The .bak file next to the save is removed as well.
			System.IO.File.Delete(file + ".bak");
			// The notes that the load queued are not left to the tests after this one.
			for (int i = 0; i < 4; i++)
			{
				Messages_Manager.Update();
				Messages_Manager.TerminateMessage();
			}
		}
	}

	[Fact]
	public void PassabilityAndTheVillagersRoute()
	{
		NewGameOnMap();
		Game_Player player = Globals.game_player;
		Game_Map map = Globals.game_map;
		// Walls on the edge block; an event with a graphic blocks; an event without one does not.
		Assert.False(player.passable(1, 5, 4));
		Assert.True(player.passable(2, 5, 4));
		Assert.False(player.passable(4, 4, 8));
		Assert.True(player.passable(12, 5, 6));
		player.through = true;
		Assert.True(player.passable(4, 4, 8));
		player.through = false;
		player.moveto(1, 5);
		player.move_left();
		// From 1,5 the left step runs into the wall, so the position stays the same and only the
		// facing changes.
		Assert.Equal(new[] { 1, 5, 4 }, new[] { player.x, player.y, player.direction });

		Game_Event villager = map.events[3];
		// Waits up to 400 frames for the villager's own route to move it off column 3; it must end
		// at 4,7.
		for (int i = 0; i < 400 && villager.x == 3; i++)
			game.Frames(1);
		Assert.Equal(new[] { 4, 7, 6 }, new[] { villager.x, villager.y, villager.direction });
	}

	[Fact]
	public void InterpreterVariableOperationsAndEraseEvent()
	{
		NewGameOnMap();
		Game_Map map = Globals.game_map;
		// Variable 5 is preset to 7 so the command list works on a known value; 21 and 3 below are
		// the results it must produce.
		Globals.game_variables[5] = 7;
		var list = new List<EventCommand> {
			new EventCommand { code = 122, parameters = new object[] { 3, 4, 0, 1, 5 } },
			new EventCommand { code = 122, parameters = new object[] { 3, 3, 3, 0, 3 } },
			new EventCommand { code = 122, parameters = new object[] { 4, 4, 4, 0, 0 } },
			new EventCommand { code = 122, parameters = new object[] { 4, 4, 5, 0, 4 } },
			new EventCommand { code = 121, parameters = new object[] { 6, 8, 0 } },
			new EventCommand { code = 121, parameters = new object[] { 7, 7, 1 } },
			new EventCommand { code = 123, parameters = new object[] { "B", 0 } },
			new EventCommand { code = 214, parameters = new object[0] },
			new EventCommand { code = 0, parameters = new object[0] },
		};
		// Run as event 3 on map 1, so the self switch set is map 1, event 3, B, and the erase
		// command erases event 3.
		map.interpreter.setup(list, 3);
		game.Frames(2);
		Assert.Equal(new[] { 21, 3 }, new[] { Globals.game_variables[3], Globals.game_variables[4] });
		Assert.Equal(new[] { true, false, true }, new[] { Globals.game_switches[6], Globals.game_switches[7], Globals.game_switches[8] });
		Assert.True(SelfSwitch(1, 3, 'B'));
		// Self switches are keyed by the current map, so the same letter on map 2 stays unset.
		Assert.False(SelfSwitch(2, 3, 'B'));
		Assert.True(map.events[3].erased);
		Assert.Empty(map.events[3].list);
	}

	[Fact]
	public void MessageCodesLettersAndChoices()
	{
		Scene_Map scene = NewGameOnMap();
		Window_Message w = scene.message_window;
		Globals.game_variables[4] = 42;
		int picked = -1;
		// \V[4] must become variable 4 (42), and \N[1] actor 1's name.
		Globals.game_message.setText(new List<string> { "Gold \\V[4] for \\N[1]." }, 0, Messages_Manager.CloseMode.UserClose);
		Globals.game_message.setupChoice(new[] { "Yes", "No" }, i => picked = i);
		game.Frames(2);
		string rest = Rest(w);
		Assert.NotEmpty(rest);
		// The arguments are reversed on purpose: the full text must end with the unprinted rest,
		// because part of it may already be printed after two frames.
		Assert.EndsWith(rest, "Gold 42 for " + Globals.game_actors[1].name + ".");
		w.Update();
		// One Update prints exactly one more character.
		Assert.Equal(rest.Length - 1, Rest(w).Length);
		Answer(w);
		// After the text the two choices are shown, and the message stays busy until one is
		// confirmed.
		Assert.Equal(2, w.item_max);
		Assert.True(Globals.game_message.busy);
		w.index = 1;
		// Confirming index 1 passes 1 to the callback and closes the window.
		Confirm(w);
		Assert.Equal(1, picked);
		Assert.False(Globals.game_message.busy);
		Assert.False(w.visible);
	}

	[Fact]
	public void AOneLetterLastLineIsALine_AndALevelUpsOneLinePageEndsWithItsMessage()
	{
		Scene_Map scene = NewGameOnMap();
		Window_Message w = scene.message_window;
		// "\v", as a level-up's message gives, shows its lines one a page
		Globals.game_message.setText(new List<string> { "\\vLevel up!" }, 0, Messages_Manager.CloseMode.UserClose);
		game.Answer(Keys.Enter);
		Globals.game_message.setText(new List<string> { "Hi", "b", "c" }, 0, Messages_Manager.CloseMode.UserClose);
		// the lines at the last stop, the page that the three lines fill
		List<string> shown = null;
		// At each pause the lines on screen are recorded and Enter is pressed. The last record
		// must be one page holding all three lines: the one-letter "b" and "c" count as lines, and
		// the earlier \v must not split them.
		for (int i = 0; i < 600 && Globals.game_message.busy; i++)
		{
			game.Frames(1);
			if (!w.pause)
				continue;
			shown = GameFixture.MessageLines();
			GameFixture.Key(Keys.Enter);
		}
		Assert.Equal(new[] { "Hi", "b", "c" }, shown);
	}

	[Fact]
	public void AutoClosingMessageClosesByItselfAndTheNextTextWaitsForIt()
	{
		Scene_Map scene = NewGameOnMap();
		Window_Message w = scene.message_window;
		// A "!" in the text is a letter, not the wait code "\\!".
		Messages_Manager.EnqueueMessage(new List<string> { "Saved! Done." }, 1, Messages_Manager.CloseMode.AutoClose);
		// The interpreter's message is queued behind the auto-closing one and must wait until that
		// closes by itself.
		Globals.game_map.interpreter.setup(new List<EventCommand> {
			new EventCommand { code = 101, parameters = new object[] { "", 0, 0, 2 } },
			new EventCommand { code = 401, parameters = new object[] { "Next." } },
			new EventCommand { code = 0, parameters = new object[0] },
		}, 0);
		game.Frames(3);
		Assert.True(w.visible);
		Assert.Equal(new[] { "Saved! Done." }, Globals.game_message.texts);
		// Up to 200 frames for the auto close; after it, "Next." is shown and the interpreter
		// keeps running while it waits for an answer.
		for (int i = 0; i < 200 && !Globals.game_message.texts.Contains("Next."); i++)
			game.Frames(1);
		Assert.Equal(new[] { "Next." }, Globals.game_message.texts);
		Assert.True(Globals.game_map.interpreter.running);
		Answer(w);
		game.Frames(2);
		Assert.False(Globals.game_map.interpreter.running);
	}

	/// <summary>
	/// A page with the given condition, a list of that many unfilled slots and an empty move route;
	/// the tests check only the list's length.
	/// </summary>
	static Event.Page Page(Event.Page.Condition condition, int commands)
	{
		return new Event.Page { condition = condition, list = new EventCommand[commands], move_route = new MoveRoute { list = new MoveCommand[0] },
			graphic = new Event.Page.Graphic { character_name = "", direction = 2 } };
	}

	[Fact]
	public void EventTakesTheLastPageWhoseConditionsHold()
	{
		NewGameOnMap();
		Game_Map map = Globals.game_map;
		// With variable 3 at 4, page 2's condition (value 5) fails, so the event takes page 1 and
		// its single command.
		Globals.game_variables[3] = 4;
		var record = new Event { id = 9, x = 2, y = 2, pages = new[] {
			Page(new Event.Page.Condition(), 1),
			Page(new Event.Page.Condition { variable_valid = true, variable_id = 3, variable_value = 5 }, 2),
			Page(new Event.Page.Condition { switch1_valid = true, switch1_id = 4, self_switch_valid = true, self_switch_ch = 'C' }, 3) } };
		Game_Event e = map.events[9] = new Game_Event(1, record);
		Assert.Single(e.list);
		Globals.game_variables[3] = 5;
		map.refresh();
		Assert.Equal(2, e.list.Count);
		// Switch 4 alone does not select page 3, which also needs self switch C; the event stays
		// on page 2 until C is set.
		Globals.game_switches[4] = true;
		map.refresh();
		Assert.Equal(2, e.list.Count);
		Globals.game_self_switches.setData(new SelfSwitchKey { mapId = 1, eventId = 9, character = 'C' }, true);
		map.refresh();
		Assert.Equal(3, e.list.Count);
		e.erase();
		map.refresh();
		Assert.Empty(e.list);
		// The added event is removed so that later tests see the map's usual four events.
		map.events.Remove(9);
	}

	[Fact]
	public void AnErasedParallelEventRunsNoMoreOfItsScript()
	{
		NewGameOnMap();
		Game_Map map = Globals.game_map;
		Event.Page page = Page(new Event.Page.Condition(), 0);
		page.trigger = 4;
		page.list = new[] {
			new EventCommand { code = 101, parameters = new object[] { "", 0, 0, 2 } },
			new EventCommand { code = 401, parameters = new object[] { "Hush." } },
			new EventCommand { code = 121, parameters = new object[] { 9, 9, 0 } },
			new EventCommand { code = 0, parameters = new object[0] } };
		Game_Event e = map.events[9] = new Game_Event(1, new Event { id = 9, x = 2, y = 2, pages = new[] { page } });
		e.clear_starting();
		game.Frames(2);
		Assert.Equal(new[] { "Hush." }, Globals.game_message.texts);
		// Erasing the event while its message is shown, then ending the message, must stop the
		// script before its switch 9 command.
		e.erase();
		Globals.game_message.terminateMessage();
		game.Frames(2);
		map.events.Remove(9);
		Assert.False(Globals.game_switches[9]);
		// A parallel script that erases its own event runs none of its later commands.
		page.list = new[] {
			new EventCommand { code = 214, parameters = new object[0] },
			new EventCommand { code = 121, parameters = new object[] { 9, 9, 0 } },
			new EventCommand { code = 0, parameters = new object[0] } };
		e = map.events[9] = new Game_Event(1, new Event { id = 9, x = 2, y = 2, pages = new[] { page } });
		e.clear_starting();
		game.Frames(2);
		map.events.Remove(9);
		Assert.False(Globals.game_switches[9]);
	}

	[Fact]
	public void AnEventThatFollowsThePlayerComesNearer()
	{
		NewGameOnMap();
		Game_Map map = Globals.game_map;
		Globals.game_player.moveto(10, 5);
		Event.Page page = Page(new Event.Page.Condition(), 0);
		page.graphic.character_name = "follower";
		Game_Event e = map.events[9] = new Game_Event(1, new Event { id = 9, x = 5, y = 5, pages = new[] { page } });
		// A fixed seed makes any random choice in moving toward the player repeat exactly;
		// afterwards an unseeded generator is put back.
		Globals.rangen = new System.Random(1);
		int nearest = 5;
		for (int i = 0; i < 30; i++) {
			e.move_type_toward_player();
			e.moveto(e.x, e.y);
			// The distance starts at 5 (5,5 to 10,5) and must drop to 1, the tile next to the
			// player.
			nearest = System.Math.Min(nearest, System.Math.Abs(e.x - 10) + System.Math.Abs(e.y - 5));
		}
		Globals.rangen = new System.Random();
		map.events.Remove(9);
		Assert.Equal(1, nearest);
	}

	[Fact]
	public void ForcedRouteSkipsABlockedStepThenGivesBackTheOwnRoute()
	{
		NewGameOnMap();
		Game_Event villager = Globals.game_map.events[3];
		MoveRoute own = villager.move_route;
		// With skippable set, a step that cannot be taken is passed over instead of holding the
		// route.
		villager.force_move_route(new MoveRoute { skippable = true, list = new[] {
			new MoveCommand { code = 1, parameters = new object[0] }, new MoveCommand { code = 1, parameters = new object[0] },
			new MoveCommand { code = 17, parameters = new object[0] }, new MoveCommand { code = 0, parameters = new object[0] } } });
		for (int i = 0; i < 30; i++)
			villager.update();
		Assert.Equal(new[] { 3, 8, 4 }, new[] { villager.x, villager.y, villager.direction });
		Assert.False(villager.move_route_forcing);
		// Once the route ends, forcing is off and the villager's own route object is back in
		// place.
		Assert.Same(own, villager.move_route);
	}

	[Fact]
	public void JumpsOnARouteLandAndTheRouteGoesOn()
	{
		NewGameOnMap();
		Game_Event villager = Globals.game_map.events[3];
		villager.force_move_route(new MoveRoute { list = new[] {
			new MoveCommand { code = 14, parameters = new object[] { 0, 0 } }, new MoveCommand { code = 14, parameters = new object[] { 0, 1 } },
			new MoveCommand { code = 0, parameters = new object[0] } } });
		// The first update starts the first jump; ten more must land both jumps and end the forced
		// route.
		villager.update();
		Assert.True(villager.jumping);
		for (int i = 0; i < 10; i++)
			villager.update();
		Assert.False(villager.move_route_forcing);
	}

	[Fact]
	public void ADiagonalStepNeverEndsInAWall()
	{
		NewGameOnMap();
		Game_Player player = Globals.game_player;
		// Facing down, a step forward goes up and right: below the top wall it is not taken.
		player.moveto(2, 1);
		player.turn_down();
		player.move_forward();
		Assert.Equal(new[] { 2, 1 }, new[] { player.x, player.y });
		player.moveto(5, 5);
		player.move_forward();
		Assert.Equal(new[] { 6, 4 }, new[] { player.x, player.y });
		// A step back goes down and left, to where it came from; off a bush no depth is drawn.
		player.move_backward();
		Assert.Equal(new[] { 5, 5, 0 }, new[] { player.x, player.y, player.bush_depth });
	}

	[Fact]
	public void APictureEasesItsToneAndSpinsWhileItMoves()
	{
		var picture = new Game_Picture();
		var dark = new Microsoft.Xna.Framework.Color(0, 0, 0, 255);
		picture.show("p", 0, 0, 0, 100, 100, 255, 0);
		// The tone eases toward dark over 10 updates, so after one update it must still differ
		// from the target.
		picture.start_tone_change(dark, 10);
		picture.update();
		Assert.NotEqual(dark, picture.tone);
		picture.move(10, 0, 0, 0, 100, 100, 255, 0);
		// Rotation must keep changing the angle between updates while a move is also running.
		picture.rotate(3);
		picture.update();
		double first = picture.angle;
		picture.update();
		Assert.NotEqual(first, picture.angle);
	}

	[Fact]
	public void ThePlayerShowsWalkingFramesAfterATurn()
	{
		NewGameOnMap();
		Game_Player player = Globals.game_player;
		player.turn_down();
		// Turning first and then stepping must still show a walking frame other than 0 within 16
		// updates.
		player.move_right();
		bool stepped = false;
		for (int i = 0; i < 16; i++) {
			player.update();
			stepped |= player.pattern != 0;
		}
		Assert.True(stepped);
	}

	[Fact]
	public void TheGatesRouteGivesBackThePlayersSpeedAndFrequency()
	{
		NewGameOnMap();
		Game_Player player = Globals.game_player;
		int[] before = { player.move_speed, player.move_frequency };
		player.moveto(12, 5);
		player.move_right();
		game.Frames(40);
		Assert.Equal(2, Globals.game_map._map_id);
		// Speed and frequency taken before the walk must be the same after the gate's route has
		// brought the player to map 2.
		Assert.Equal(before, new[] { player.move_speed, player.move_frequency });
	}

	[Fact]
	public void TheGatesRouteWalksThePlayerAStepForward()
	{
		NewGameOnMap();
		Game_Player player = Globals.game_player;
		player.moveto(5, 5);
		player.turn_up();
		Globals.game_map.events[4].start();
		// One step of the game at a time, so that the step is seen before the transfer.
		bool stepped = false;
		// Globals.Update advances one game step at a time, so the pass through 4,4 is seen before
		// the transfer to map 2 at 1,4.
		for (int i = 0; i < 60 && Globals.game_map._map_id == 1; i++) {
			Globals.Update();
			stepped |= player.x == 4 && player.y == 4;
		}
		Assert.True(stepped);
		Assert.Equal(new[] { 2, 1, 4 }, new[] { Globals.game_map._map_id, player.x, player.y });
	}

	[Fact]
	public void ReturnThatResumesFromThePauseMenuDoesNotTalkToTheElder()
	{
		Scene_Map scene = NewGameOnMap();
		Game_Player player = Globals.game_player;
		player.moveto(4, 4);
		player.turn_up();
		scene.paused = true;
		// With the pause menu open, Enter resumes the game; the same press must not reach the
		// player, who faces the elder from 4,4.
		GameFixture.Press(Keys.Enter);
		scene.Update();
		GameFixture.Press();
		Assert.False(scene.paused);
		game.Frames(2);
		Assert.False(Globals.game_map.interpreter.running);
		Assert.False(Globals.game_message.busy);
	}
}
