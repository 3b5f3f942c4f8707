using System;
using System.IO;
using System.Collections.Generic;
using RPG;

namespace TallaLor {
  public sealed partial class Game_Event : Game_Character,IBinarizable {
    public int trigger;
    public bool starting;
    public int map_id;
    private Game_Interpreter interpreter;
    private SelfSwitchKey key;
    public bool[] selfSwitches;
    private int last_triggered_event_id;
    public bool controlledByPlayer;
    public bool is_user_created;
    public IList<EventCommand> list;
    /// <summary>
    /// The map's record of this event, whose pages refresh chooses from.
    /// </summary>
    private RPG.Event eve;
    /// <summary>
    /// Whether the map draws the event, as its record says.
    /// </summary>
    public bool toDraw { get { return eve != null && eve.toDraw; } }
    /// <summary>
    /// The page in use, so a refresh that picks it again leaves the running event alone.
    /// </summary>
    private RPG.Event.Page page;
    internal int non_random_move_route_index;
    /// <summary>
    /// Set once the event's interpreter leaves the paused state; the map then refreshes.
    /// </summary>
    internal bool need_refresh;
    private bool was_running;
    /// <summary>
    /// The vehicle the event rides, if any; a riding event does not start by itself.
    /// </summary>
    public Game_Vehicle Surfing;
    /// <summary>
    /// Id of the map event this one was made from.
    /// </summary>
    public int original_event;
    /// <summary>
    /// Drawn once per event in [-1, 1]; enemies placed by this event scale their stats by it.
    /// </summary>
    public float randomer_between_neglative1and1 = (float)(Globals.rangen.NextDouble() * 2 - 1);
    public Game_Event() {
      selfSwitches = new bool[] { false, false, false, false };
      is_user_created = false;
    }
    /// <summary>
    /// Each mapped event reserves one EventThreads slot for its thread.
    /// </summary>
    public Game_Event(int map_id, RPG.Event eve) {
      initialize(map_id, eve);
      last_triggered_event_id = -1;
      controlledByPlayer = false;
      is_user_created = false;
      selfSwitches = new bool[] { false, false, false, false };
      Globals.EventThreads.Add(null); //make place for thread later
    }
    /// <summary>
    /// After the base fields, an event with the same id in map_events hands over its interpreter,
    /// so a running script survives loading.
    /// </summary>
    public sealed override void binary_read(BinaryReader b) {
      base.binary_read(b);
      trigger = b.ReadInt32();
      starting = b.ReadBoolean();
      map_id = b.ReadInt32();
      erased = b.ReadBoolean();
      var switches = new List<bool>();
      switches.Add(b.ReadBoolean());
      switches.Add(b.ReadBoolean());
      switches.Add(b.ReadBoolean());
      switches.Add(b.ReadBoolean());
      selfSwitches = switches.ToArray();
      is_user_created = b.ReadBoolean();
      if (Globals.game_map.events.ContainsKey(id) && Globals.game_map.events[id].interpreter != null) {
        interpreter = Globals.game_map.events[id].interpreter;
      }
      // The pages come back from the map's record; the map's next refresh sets the page up.
      RPG.Map map;
      if (Database.maps_data.GetData().TryGetValue(map_id, out map)) {
        map.events.TryGetValue(id, out eve);
      }
      Globals.game_map.need_refresh = true;
    }
    /// <summary>
    /// In battle, the event steps its route once stop_count passes 20, wrapping to the first
    /// command. Moves shift tile and real position together, so there is no glide.
    /// </summary>
    public void battleUpdate() {
      tile_id = 0;
      character_name = "";
      character_index = 0;
      step_anime = true;
      bush_depth = 0;
      controlledByPlayer = false;
      move_speed = 3;
      move_frequency = 3;
      if (move_route_index >= 0 && move_route.list.Length > move_route_index) {
        if (!moving && stop_count > 20) {
          move_route_index += 1;
          if (move_route_index >= move_route.list.Length) {
            move_route_index = 0;
          }
          var command = move_route.list[move_route_index];
          switch (command.code) {
          case (int)Move.turn_down:
            set_direction(DOWN);
            break;
          case (int)Move.turn_left:
            set_direction(LEFT);
            break;
          case (int)Move.turn_right:
            set_direction(RIGHT);
            break;
          case (int)Move.turn_up:
            set_direction(UP);
            break;
          case (int)Move.move_down:
            y += 1;
            real_y += 128;
            break;
          case (int)Move.move_left:
            x -= 1;
            real_x -= 128;
            break;
          case (int)Move.move_right:
            x += 1;
            real_x += 128;
            break;
          case (int)Move.move_up:
            y -= 1;
            real_y -= 128;
            break;
          }
        }
        anime_count += 1.5;
        // After a long stop the frame cycles slower. At speed 3 that means after 75 stopped
        // frames, with a threshold of 10 instead of 12.
        if (stop_count > 15 + move_speed * 20) {
          if (anime_count > 40 - move_speed * 10) {
            pattern = (pattern + 1) % 4;
            anime_count = 0;
          }
        } else {
          if (anime_count > 18 - move_speed * 2) {
            pattern = (pattern + 1) % 4;
            anime_count = 0;
          }
        }
      } else {
        setup(null);
        non_random_move_route_index = move_route_index;
      }
    }
    /// <summary>
    /// Exactly four self switches are written, matching the four read back.
    /// </summary>
    public sealed override void binary_write(BinaryWriter b) {
      base.binary_write(b);
      b.Write(trigger);
      b.Write(starting);
      b.Write(map_id);
      b.Write(erased);
      for (int i = 0; i < 4; i++) {
        b.Write(selfSwitches[i]);
      }
      b.Write(is_user_created);
      dirty = false;
    }
    /// <summary>
    /// Keeps the map id and the event record that the pages come from.
    /// </summary>
    void initializeDummy(int map_id, RPG.Event eve) {
      this.map_id = map_id;
      this.eve = eve;
    }
    RPG.Event.Page[] pages {
      get { return eve == null ? new RPG.Event.Page[0] : eve.pages; }
    }
    public void initialize(int map_id, RPG.Event eve) {
      base.initialize();
      initializeDummy(map_id, eve);
      this.id = eve.id;
      this.original_event = eve.id;
      this.x = eve.x;
      this.y = eve.y;
      this.real_x = x * 128;
      this.real_y = y * 128;
      refresh();
    }
    public void clear_starting() {
      starting = false;
    }
    /// <summary>
    /// Only a list with more than one command starts.
    /// </summary>
    public void start() {
      if (list.Count > 1) {
        starting = true;
      }
    }
    public void erase() {
      erased = true;
      refresh();
    }
    /// <summary>
    /// A null page blanks the graphic and commands, so the event shows nothing, cannot trigger and
    /// runs no parallel script.
    /// </summary>
    public void setup(RPG.Event.Page event_page) {
      clear_starting();
      move_route_index = 0;
      if (event_page == null) {
        tile_id = 0;
        character_name = "";
        character_index = 0;
        step_anime = false;
        direction_fix = false;
        through = false;
        always_on_top = false;
        trigger = 0;
        list = new List<RPG.EventCommand>();
        // The dropped script ends at once, also when its own Erase Event command brought it here.
        interpreter?.setup(null, id);
        interpreter = null;
        need_refresh = false;
        return;
      }
      tile_id = event_page.graphic.tile_id;
      character_name = event_page.graphic.character_name;
      character_index = event_page.graphic.character_index;
      // Facing and frame are reset only when the page's values differ from the stored originals. A
      // turn made under the same page survives refreshes.
      if (original_direction != event_page.graphic.direction) {
        original_direction = event_page.graphic.direction;
        direction = event_page.graphic.direction;
      }
      if (original_pattern != event_page.graphic.pattern) {
        original_pattern = event_page.graphic.pattern;
        pattern = event_page.graphic.pattern;
      }
      opacity = event_page.graphic.opacity;
      blend_type = event_page.graphic.blend_type;
      priority_type = event_page.priority_type;
      move_type = event_page.move_type;
      move_speed = event_page.move_speed;
      move_frequency = event_page.move_frequency;
      move_route = event_page.move_route;
      walk_anime = event_page.walk_anime;
      step_anime = event_page.step_anime;
      direction_fix = event_page.direction_fix;
      through = event_page.through;
      bush_depth = 0;
      always_on_top = event_page.always_on_top;
      trigger = event_page.trigger;
      list = event_page.list;
      interpreter = null;
      // Trigger 4 pages get their own interpreter, which update drives every frame.
      if (trigger == 4) {
        interpreter = new Game_Interpreter();
      }
      need_refresh = false;
    }
    public void refresh() {
      var new_page = true;
      if (erased == true) {
        new_page = false;
      }
      // The last page whose conditions all hold is chosen: its switches on, its variable at least
      // its value, its self switch on, its item held and its actor in the party.
      int page_index = -1;
      for (int i = pages.Length - 1; i >= 0 && page_index < 0; i--) {
        RPG.Event.Page.Condition condition = pages[i].condition;
        if (condition.switch1_valid && Globals.game_switches[condition.switch1_id] == false) {
          continue;
        }
        if (condition.switch2_valid && Globals.game_switches[condition.switch2_id] == false) {
          continue;
        }
        if (condition.variable_valid && Globals.game_variables[condition.variable_id] < condition.variable_value) {
          continue;
        }
        if (condition.self_switch_valid && !Globals.game_self_switches._data.ContainsKey(new SelfSwitchKey { mapId = map_id, eventId = id, character = condition.self_switch_ch })) {
          continue;
        }
        if (condition.item_valid && !Globals.game_party.has_item(condition.item_id, 1)) {
          continue;
        }
        if (condition.actor_valid && !Globals.game_party.actors.Contains(condition.actor_id)) {
          continue;
        }
        page_index = i;
      }
      if (page_index < 0) {
        new_page = false;
      }
      if (new_page == true) {
        // if event page and recent x go offscreen
        if (erased == false) {
          // An event more than 20 tiles past, or more than 4 tiles before, the display origin is
          // marked erased.
          var x_off = x - Globals.game_map.display_x / 128;
          var y_off = y - Globals.game_map.display_y / 128;
          if (x_off > 20 || x_off < -4 || y_off > 20 || y_off < -4) {
            erased = true;
          }
        }
      }
      if (pages.Length == 0) {
        new_page = false;
      }
      if (new_page) {
        if (page == pages[page_index]) {
          return;
        }
        page = pages[page_index];
        setup(pages[page_index]);
        if (trigger == 4) {
          //not valid to start parallel process events before update
          if (!Globals.game_temp.in_battle && Globals.game_map.interpreter.index >= 0) {
            if (!Globals.game_map.interpreter.isParallelProcessRunning(id, map_id)) {
              starting = true;
            }
          }
        }
      } else {
        page = null;
        initializeDummy(map_id, eve);
        setup(null);
      }
    }
    public sealed override void check_event_trigger_touch(int x, int y) {
      // An event-touch event that walks into the player starts, unless an event already runs.
      if (Globals.game_map.interpreter.running) {
        return;
      }
      if (trigger == 2 && x == Globals.game_player.x && y == Globals.game_player.y && !jumping) {
        start();
      }
    }
    /// <summary>
    /// Autorun (3), and event touch (2) while on the player's tile, start only when the event
    /// stands still and is not jumping.
    /// </summary>
    public void check_event_trigger_auto() {
      if (trigger == 3 || trigger == 2 && x == Globals.game_player.x && y == Globals.game_player.y) {
        if (!moving && !jumping && Surfing == null) {
          start();
        }
      }
    }
    public sealed override void update() {
      base.update();
      check_event_trigger_auto();
      if (interpreter == null) {
        return;
      }
      if (!interpreter.running) {
        interpreter.setup(list, id);
      }
      interpreter.update();
      if (interpreter == null) {
        return;
      }
      // A refresh is requested once, when the interpreter leaves the paused state.
      if (interpreter.paused) {
        was_running = true;
      } else if (was_running && !interpreter.paused) {
        need_refresh = true;
        was_running = false;
      }
    }
  }
  /// <summary>
  /// Move route command codes that battleUpdate steps.
  /// </summary>
  public enum Move {
    move_down = 1,
    move_left = 2,
    move_right = 3,
    move_up = 4,
    turn_down = 16,
    turn_left = 17,
    turn_right = 18,
    turn_up = 19,
  }
}
