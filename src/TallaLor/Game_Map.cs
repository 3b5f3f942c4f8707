using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// The current map: its tiles, events and common events, and the interpreter that runs the events
	/// that start. Positions are in tiles, display_x/y in 1/128 tile.
	/// </summary>
	public sealed class Game_Map : Game_Set
	{
		/// <summary>
		/// Terrain tags from this value up mark double-decker tiles, drawn over the characters.
		/// </summary>
		public const int Double_decker_tile_min = 8;
		public ShortTable data;
		public int width;
		public int height;
		public int layers;
		public bool HorizontalLoop;
		public bool VerticalLoop;
		public string BGM = "";
		/// <summary>
		/// Troops met on this map, and the mean number of steps between two encounters.
		/// </summary>
		public int[] encounter_list = new int[0];
		public int encounter_step;
		public bool need_refresh;
		public int message_waiting, boostAccountantMachine, unboostAccountantMachine;
		public bool message_window_showing;
		public Game_Interpreter interpreter = new Game_Interpreter();
		/// <summary>
		/// Screen z of each character priority type: below, level with and above the characters.
		/// </summary>
		public int[] priorities = { 0, 100, 200 };
		List<Game_CommonEvent> common_events = new List<Game_CommonEvent>();

		public Game_Map()
		{
			events = new SDictionary<int, Game_Event>();
			eventClones = new SDictionary<int, Game_EventClone>();
			screen = new Game_Screen();
		}

		/// <summary>
		/// Empties the current map before the next one is loaded.
		/// </summary>
		public static void dispose()
		{
			Game_Map m = Globals.game_map;
			m.events.Clear();
			Globals.EventThreads.Clear();
			m.common_events.Clear();
			m.interpreter = new Game_Interpreter();
			m.data = null;
		}

		public void load_map(ShortTable data, int width, int height, int layers)
		{
			this.data = data;
			this.width = width;
			this.height = height;
			this.layers = layers;
		}

		/// <summary>
		/// Loads map map_id with its events, and the common events. scroll_type 1 loops vertically, 2
		/// horizontally, 3 both.
		/// </summary>
		public void setup(int map_id)
		{
			Map map;
			Globals.LoadMap(map_id, out map);
			_map_id = map_id;
			display_x = 0;
			display_y = 0;
			VerticalLoop = map.scroll_type == 1 || map.scroll_type == 3;
			HorizontalLoop = map.scroll_type >= 2;
			BGM = map.autoplay_bgm ? map.bgm.name : "";
			encounter_list = map.encounter_list;
			encounter_step = map.encounter_step;
			foreach (KeyValuePair<int, RPG.Event> e in map.events)
				events[e.Key] = new Game_Event(map_id, e.Value);
			foreach (int id in Database.common_events_data.GetData().Keys)
				common_events.Add(new Game_CommonEvent(id));
			refresh();
		}

		/// <summary>
		/// What the map shows behind a dimmed message: its parallax picture when it has one.
		/// </summary>
		internal EventScene setBackdropArgs()
		{
			string name = Database.GetMapParallaxName(_map_id);
			if (string.IsNullOrEmpty(name))
				return new EventScene();
			return new EventScene_CustomMapBackdrop { asset_name = "Graphics/Parallaxes/" + name, repeat = parallax_loop_x, scroll_mod = parallax_sx };
		}

		/// <summary>
		/// The map's parallax as an area: the map's size in pixels, its horizontal scroll, dimmed.
		/// </summary>
		internal FormulaManager.Area parallaxArguments()
		{
			return new FormulaManager.Area { width = width * 32, height = height * 32, nParallaxX = parallax_sx, usesScrollRateX = parallax_loop_x, nEffectType = 1 };
		}

		public void refresh()
		{
			foreach (Game_Event e in events.Values)
				e.refresh();
			foreach (Game_CommonEvent c in common_events)
				c.refresh();
			need_refresh = false;
		}

		/// <summary>
		/// One frame: a reserved transfer of the player, a pending refresh, the first starting event
		/// handed to the idle interpreter, then the interpreter, the player and its followers, the
		/// events, the parallel common events and the screen.
		/// </summary>
		public void update()
		{
			if (Globals.game_player.transfer)
				Globals.game_player.perform_transfer();
			if (need_refresh)
				refresh();
			if (!interpreter.running) {
				foreach (Game_Event e in events.Values) {
					if (e.starting) {
						e.clear_starting();
						interpreter.setup(e.list, e.id);
						break;
					}
				}
			}
			interpreter.update();
			Globals.game_player.update();
			foreach (Game_Follower f in Globals.game_party.followers)
				f.update();
			foreach (Game_Event e in events.Values) {
				e.update();
				if (e.need_refresh) {
					e.need_refresh = false;
					need_refresh = true;
				}
			}
			foreach (Game_CommonEvent c in common_events)
				c.update();
			screen.update();
		}

		/// <summary>
		/// Tag of the topmost tile at (x, y) that has one: the high four bits of its passage flags.
		/// </summary>
		public int terrain_tag(int x, int y)
		{
			ShortTable passages = Database.system_data.GetData().passages[Globals.game_variables.passages_index];
			for (int z = layers - 1; z >= 0; z--) {
				int tag = (ushort)passages[data[x, y, z], 0, 0] >> 12;
				if (tag > 0)
					return tag;
			}
			return 0;
		}

		public bool valid(int x, int y)
		{
			return x >= 0 && x < width && y >= 0 && y < height;
		}

		/// <summary>
		/// Whether the tiles at (x, y) let a character pass toward d (2, 4, 6, 8): the low four bits
		/// of a tile's passage flags block down, left, right and up, all four block every way.
		/// Empty tiles are skipped.
		/// </summary>
		public bool passable(int x, int y, int d)
		{
			if (!valid(x, y) || data == null)
				return false;
			ShortTable passages = Database.system_data.GetData().passages[Globals.game_variables.passages_index];
			int bit = (1 << (d / 2 - 1)) & 0x0f;
			for (int z = layers - 1; z >= 0; z--) {
				int tile_id = data[x, y, z];
				if (tile_id == 0)
					continue;
				int flags = passages[tile_id, 0, 0];
				if ((flags & bit) != 0 || (flags & 0x0f) == 0x0f)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Number of tiles that lie over the given layer at (x, y).
		/// </summary>
		public int count_tiles_over(int x, int y, int layer)
		{
			int count = 0;
			for (int z = layer + 1; z < layers; z++)
				if (data[x, y, z] != 0)
					count++;
			return count;
		}

		/// <summary>
		/// Scrolls the map so its top-left corner shows (x, y), in 1/128 tile. Without looping the
		/// view stays inside the map: the screen shows 427 x 240 pixels of 32-pixel tiles.
		/// </summary>
		public void set_display_pos(int x, int y)
		{
			display_x = HorizontalLoop ? x : Math.Max(0, Math.Min(x, width * 128 - 427 * 4));
			display_y = VerticalLoop ? y : Math.Max(0, Math.Min(y, height * 128 - 240 * 4));
		}

		/// <summary>
		/// True while the game runs under a debugger.
		/// </summary>
		public bool debug_open()
		{
			return Program.Debugging;
		}

		public Point random_cell()
		{
			return new Point(Globals.rangen.Next(width), Globals.rangen.Next(height));
		}
	}
}
