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
			foreach (KeyValuePair<int, RPG.Event> e in map.events)
				events[e.Key] = new Game_Event(map_id, e.Value);
			foreach (int id in Database.common_events_data.GetData().Keys)
				common_events.Add(new Game_CommonEvent(id));
			refresh();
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
		/// One frame: a pending refresh, the first starting event handed to the idle interpreter, then
		/// the interpreter, the events and the parallel common events.
		/// </summary>
		public void update()
		{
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
			foreach (Game_Event e in events.Values)
				e.update();
			foreach (Game_CommonEvent c in common_events)
				c.update();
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

		public Point random_cell()
		{
			return new Point(Globals.rangen.Next(width), Globals.rangen.Next(height));
		}
	}
}
