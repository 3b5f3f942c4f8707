using Microsoft.Xna.Framework;
using System.IO;
using RPG;
namespace TallaLor
{
    /// <summary>
    /// The player character, adding vehicle state, reserved map transfers and event triggers on top
    /// of the shared character movement.
    /// </summary>
    public sealed class Game_Player : Game_Character, IBinarizable
    {
        // Persistent state for vehicle type to be used in RGSS2 compatibility 
        public int vehicle_type;

        // Player busy states added for controlling encounter and transfer steps
        private bool vehicle_getting_on;
        private bool vehicle_getting_off;
        private bool transferring;
        private int new_map_id;
        private int new_x;
        private int new_y;
        private int new_direction;
        private BGM walking_bgm;
        private int _encounter_count;
        private int last_time_encounter_step;
        private int last_triggered_event_id;
        private int[] triggers_overlap;
        private int[] triggers_ok1;
        private int[] triggers_ok2;
        /// <summary>
        /// Display offset, in 1/128 tile, that keeps the player in the middle of the 427 x 240
        /// pixels of map shown, with 32-pixel tiles.
        /// </summary>
        private static int CENTER_X { get; } = (427 / 2 - 16) * 4;
        private static int CENTER_Y { get; } = (240 / 2 - 16) * 4;
        /// <summary>
        /// Where a player put back on the map after falling out of it is headed, and the sway of
        /// that landing.
        /// </summary>
        public Vector2 jump_target;
        public double jump_waver;
        public static Game_Player Instance
        {
            get { return Globals.game_player; }
        }
        public Game_Player()
            : base()
        {
            initialize();
        }
        /// <summary>
        /// Back to the state of a new game.
        /// </summary>
        public void reset()
        {
            initialize();
        }
		public override void binary_read(BinaryReader b)
        {
            base.binary_read(b);
            vehicle_type = b.ReadInt32();
		}
        public void initialize()
        {
            base.initialize();
            this.walking_bgm = null;
            this.vehicle_type = 0;
            this.vehicle_getting_on = false;
            this.vehicle_getting_off = false;
            this.transferring = false;
            this.new_map_id = 0;
            this.new_x = 0;
            this.new_y = 0;
            this.new_direction = 0;
            this._encounter_count = 0;
            this.last_time_encounter_step = -1;
            this.last_triggered_event_id = 0;
            // Trigger codes passed to detect_events after a step. triggers_overlap is never
            // assigned here, so it stays null.
            this.triggers_ok1 = new int[] { 2 };
            this.triggers_ok2 = new int[] { 0, 1, 3, 6, 9, 8, 7, 4 };
        }
        public override bool stopping
        {
            get
            {
                // While getting on or off a vehicle the player never counts as stopped, even when
                // the base class would.
                if (this.vehicle_getting_on || this.vehicle_getting_off)
                    return false;
                return base.stopping;
            }
        }
        /// <summary>
        /// Only records the destination; nothing moves until perform_transfer runs, and the
        /// transfer property reports the pending state.
        /// </summary>
        public void reserve_transfer(int map_id, int x, int y, int direction)
        {
            transferring = true;
            new_map_id = map_id;
            new_x = x;
            new_y = y;
            new_direction = direction;
        }
        public bool transfer
        {
            get { return transferring; }
        }
        public void perform_transfer()
        {
            // The flag is cleared first so a transfer started during the steps below is not lost.
            transferring = false;
            // The map only reloads when the id changes; a transfer within the same map just
            // repositions the player.
            if (Globals.game_map._map_id != new_map_id)
            {
                // The script that asked for the transfer goes on on the new map.
                Game_Interpreter interpreter = Globals.game_map.interpreter;
                Globals.game_map.setup(new_map_id);
                Globals.game_map.interpreter = interpreter;
            }

            moveto(new_x, new_y);
            direction = new_direction;
            if (walking_bgm != null)
            {
				walking_bgm = null;
            }
            update_encounter();
        }
        public bool minimap_can_open
        {
            get
            {
                // Outside the airship this is always true. In the airship it is also true while
                // standing still, or while count_tiles_over reports below 2 for the current tile.
                return !in_airship || (!move_route_forcing && !moving) || (Globals.game_map.count_tiles_over(x, y, 0) < 2);
            }
        }
        public bool in_vehicle
        {
            get { return vehicle_type != 0; }
        }
        public bool in_airship
        {
            get { return vehicle_type == 3; }
        }
        public override bool dash
        {
            get
            {
                if (in_vehicle)
                    return true;
                return base.dash;
            }
        }
        public override bool debug_through
        {
            get
            {
                // Inside the airship, passability checks are skipped for pixel offsets below 15
                // and from 19 to 32.
                if (in_airship && (pixel_offset_x < 15 || (pixel_offset_x > 18 && pixel_offset_x < 33)))
                    return true;
                return base.debug_through;
            }
        }
        /// <summary>
        /// Scrolls the map so tile (x, y) is in the middle of the screen.
        /// </summary>
        public void center(int x, int y)
        {
            Globals.game_map.set_display_pos(x * 128 - CENTER_X, y * 128 - CENTER_Y);
        }
        public override void moveto(int x, int y)
        {
            base.moveto(x, y);
            // Since in_airship implies in_vehicle, the else branch only runs when in_airship is
            // false, so it never does anything.
            if (in_vehicle)
            {
                get_on_boat();
                get_on_ship();
                get_on_airship();
            }
            else if (in_airship)
            {
                turn_down();
                @stop_count = 0;
            }
            // Resetting this to -1 keeps a step from a previous position from counting against the
            // new one.
            last_time_encounter_step = -1;
            Globals.game_party.moveto_party(x, y);
        }
        public override void increase_steps()
        {
            base.increase_steps();
            if (!in_vehicle)
                _encounter_count = MathHelper.Clamp(_encounter_count - 1, 0, 0xffff);
            // The followers trail the step.
            Globals.game_party.move_party();
        }

        public int encounter_count
        {
            set
            {
                _encounter_count = value;
			}
        }
        /// <summary>
        /// Steps to the next encounter: two rolls below the map's encounter step, plus one.
        /// </summary>
        public void make_encounter_count()
        {
            int n = Globals.game_map.encounter_step;
            _encounter_count = Globals.rangen.Next(n) + Globals.rangen.Next(n) + 1;
        }
        /// <summary>
        /// The player looks like the party leader.
        /// </summary>
        public void refresh()
        {
            if (Globals.game_party.actors.Count == 0)
            {
                character_name = "";
                character_index = 0;
                return;
            }
            Game_Actor actor = Globals.game_actors[Globals.game_party.actors[0]];
            character_name = actor.character_name;
            character_index = actor.character_index;
        }
        /// <summary>
        /// A step toward the direction held.
        /// </summary>
        public void move_by_input()
        {
            if (Input.press(RGSS_Keys.DOWN))
                move_down();
            else if (Input.press(RGSS_Keys.LEFT))
                move_left();
            else if (Input.press(RGSS_Keys.RIGHT))
                move_right();
            else if (Input.press(RGSS_Keys.UP))
                move_up();
        }
        /// <summary>
        /// Input moves the player only while it stands, walks no forced route, no event runs and
        /// no message is shown.
        /// </summary>
        public bool movable
        {
            get
            {
                return !moving && !move_route_forcing && !Globals.game_map.interpreter.running && !Globals.game_message.busy;
            }
        }
        /// <summary>
        /// Input, then the movement of any character; the map scrolls with the player, and once
        /// it stops it checks what it stands on.
        /// </summary>
        public override void update()
        {
            last_real_x = real_x;
            last_real_y = real_y;
            bool last_moving = moving;
            if (movable)
                move_by_input();
            base.update();
            Globals.game_map.set_display_pos(real_x - CENTER_X, real_y - CENTER_Y);
            update_nonmoving(last_moving);
        }
        public void update_scroll(int last_x, int last_y)
        {
            // Tile coordinates are multiplied by 128 to get map units, then the sub-tile offset
            // relative to the current scroll is added before centering.
            int x = last_x * 128 + ( last_real_x - Globals.game_map.display_x)  ;
            int y = last_y * 128 + ( last_real_y - Globals.game_map.display_y)  ;
            Globals.game_map.set_display_pos(x - CENTER_X, y - CENTER_Y);
        }
        public void update_vehicle()
        {
        }
        /// <summary>
        /// While the player stands and no event runs: after a step it starts the touch events it
        /// stands on; the confirm button starts an action event on its tile or the one it faces;
        /// else a step counts toward an encounter.
        /// </summary>
        public void update_nonmoving(bool last_moving)
        {
            if (Globals.game_map.interpreter.running || moving)
                return;
            if (last_moving && detect_events(new int[] { 1, 2 }))
                return;
            if (Input.trigger(RGSS_Keys.C) && !Globals.game_message.busy)
            {
                if (detect_events(new int[] { 0 }) || check_event_trigger_there(new int[] { 0, 1, 2 }))
                    return;
            }
            if (last_moving)
                update_encounter();
        }
        /// <summary>
        /// Starts the events on the tile the player faces whose trigger is one of triggers. True
        /// when one started.
        /// </summary>
        bool check_event_trigger_there(int[] triggers)
        {
            int front_x = x + (direction == 6 ? 1 : direction == 4 ? -1 : 0);
            int front_y = y + (direction == 2 ? 1 : direction == 8 ? -1 : 0);
            bool started = false;
            foreach (Game_Event e in Globals.game_map.events.Values)
            {
                if (e.x == front_x && e.y == front_y && !e.erased && System.Array.IndexOf(triggers, e.trigger) >= 0)
                {
                    e.start();
                    started |= e.starting;
                }
            }
            return started;
        }
        /// <summary>
        /// When the steps run out on a map with encounters, a troop from its list is met: the
        /// troop is set up and the game goes into battle.
        /// </summary>
        public void update_encounter()
        {
            // The first check after arriving somewhere (moveto clears the mark) draws a new count.
            if (last_time_encounter_step == -1)
            {
                make_encounter_count();
                last_time_encounter_step = 0;
                return;
            }
            if (_encounter_count > 0 || in_vehicle || Globals.game_system.encounter_disabled)
                return;
            int[] list = Globals.game_map.encounter_list;
            if (list.Length == 0)
                return;
            Globals.game_troop.setup(list[Globals.rangen.Next(list.Length)]);
            Globals.game_temp.in_battle = true;
            make_encounter_count();
		}
        /// <summary>
        /// Starts the events at the player's position whose trigger is one of triggers. True when
        /// one started.
        /// </summary>
        public bool detect_events(int[] triggers)
        {
            if (triggers == null || Globals.game_map.interpreter.running)
                return false;
            bool started = false;
            foreach (Game_Event e in Globals.game_map.events.Values)
            {
                if (e.x == x && e.y == y && !e.erased && System.Array.IndexOf(triggers, e.trigger) >= 0)
                {
                    e.start();
                    started |= e.starting;
                }
            }
            return started;
        }
        /// <summary>
        /// Bumping into an event with a touch trigger (1 or 2) starts it.
        /// </summary>
        public override void check_event_trigger_touch(int x, int y)
        {
            if (Globals.game_map.interpreter.running)
                return;
            foreach (Game_Event e in Globals.game_map.events.Values)
            {
                if (e.x == x && e.y == y && !e.erased && (e.trigger == 1 || e.trigger == 2))
                    e.start();
            }
        }
        /// <summary>
        /// The step moves of the player's own move_down(bool) and the others: true when the tile
        /// that way can be entered and the player has entered it.
        /// </summary>
        bool moveto_down()
        {
            if (!passable(x, y, DOWN))
                return false;
            turn_down();
            y += 1;
            return true;
        }
        bool moveto_left()
        {
            if (!passable(x, y, LEFT))
                return false;
            turn_left();
            x -= 1;
            return true;
        }
        bool moveto_right()
        {
            if (!passable(x, y, RIGHT))
                return false;
            turn_right();
            x += 1;
            return true;
        }
        bool moveto_up()
        {
            if (!passable(x, y, UP))
                return false;
            turn_up();
            y -= 1;
            return true;
        }
		
        public void get_on_boat()
        {
		}

        public void get_on_ship()
        {
		}
		public void get_on_airship()
        {
            if (!minimap_can_open)
                Scene_Map.instance.close_minimap();
		}
		
        public override int screen_z
        {
            get
            {
                // A player riding a vehicle who is not near it is drawn at a fixed depth of 16.
                if (in_vehicle && !close_to_vehicle)
                {
                    return 5 + 11;
                }
                else
                {
                    return base.screen_z;
                }
            }
        }
        public void force_move_forward()
        {
            // Passability checks are turned on for this one forced step only, then turned off
            // again.
            passable_check = true;
            move_forward();
            passable_check = false;
        }
        
        public override void move_down()
		{
			base.move_down(true);
		}
        public override void move_down(bool turn_ok)
        {
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
            // A step only counts when one of the trigger groups finds an event. The third group
            // also needs debug_open. When the move fails the player just faces that way.
            if (moveto_down()) 
            {
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && Globals.game_map.debug_open()))
				{
					increase_steps();
				}
			}
			else {
				if (@direction != DOWN)
					turn_down();
            }
        }
		public override void move_left()
		{
			base.move_left(true);
		}
        public override void move_left(bool turn_ok) 
        {
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
            if (moveto_left()) 
            {
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && Globals.game_map.debug_open()))
				{
					increase_steps();
				}
			}
			else {
				if (@direction != LEFT)
					turn_left();
            }
        }
		public override void move_right()
		{
			base.move_right(true);
		}
        public override void move_right(bool turn_ok) 
        {
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
            if (moveto_right()) 
            {
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && Globals.game_map.debug_open()))
				{
					increase_steps();
				}
			}
			else {
				if (@direction != RIGHT)
					turn_right();
            }
        }
		public override void move_up()
		{
			base.move_up(true);
		}
        public override void move_up(bool turn_ok) 
        {
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
            if (moveto_up()) 
            {
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && Globals.game_map.debug_open()))
				{
					increase_steps();
				}
			}
			else {
				if (@direction != UP)
					turn_up();
			}
		}
        public override void move_lower_left()
		{
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
			base.move_lower_left();
		}
        public override void move_lower_right()
		{
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
			base.move_lower_right();
		}
        public override void move_upper_left()
		{
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
			base.move_upper_left();
		}
        public override void move_upper_right()
		{
			if (!minimap_can_open)
				Scene_Map.instance.close_minimap();
			base.move_upper_right();
		}
        public override void jump(int x_plus, int y_plus)
        {
            base.jump(x_plus, y_plus);
        }
		
        public override void binary_write(BinaryWriter b)
        {
            base.binary_write(b);
            b.Write(vehicle_type);
        }
	}
}
