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
        private static int CENTER_X { get; }
        private static int CENTER_Y { get; }
        public Game_Player()
            : base()
        {
            
        }
		public override void binary_read(BinaryReader b)
        {
            base.binary_read(b);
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
            if (Scene_Map.instance.map_id != new_map_id)
            {
                Scene_Map.instance.transfer_to_map(new_map_id);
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
                // standing still, or while IsOver reports below 2 for the current tile.
                return !in_airship || (!move_route_forcing && !moving) || (RPG.Map.current.IsOver(x, y, 0) < 2);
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
        public void center(int x, int y)
        {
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
        }
        public override void increase_steps()
        {
            base.increase_steps();
            if (!in_vehicle)
                _encounter_count = MathEx.clamp(_encounter_count - 1, 0, 0xffff);
        }

        public int encounter_count
        {
            set
            {
			}
        }
        public void make_encounter_count()
        {
        }
        public void refresh()
        {
        }
        public void move_by_input()
        {
        }
        public bool movable
        {
            get
            {
                return true;
            }
        }
        public override void update()
        {
        }
        public void update_scroll(int last_x, int last_y)
        {
            // Tile coordinates are multiplied by 128 to get map units, then the sub-tile offset
            // relative to the current scroll is added before centering.
            int x = (int) last_x * 128 + ( (int) last_real_x - (int) RPG.Map.current.scroll_x)  ;
            int y = (int) last_y * 128 + ( (int) last_real_y - (int) RPG.Map.current.scroll_y)  ;
            RPG.Map.current.set_display_pos(x - CENTER_X, y - CENTER_Y);
        }
        public void update_vehicle()
        {
        }
        public void update_nonmoving(bool last_moving)
        {
        }
        public void update_encounter()
        {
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
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && RPG.Map.current.debug_open()))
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
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && RPG.Map.current.debug_open()))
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
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && RPG.Map.current.debug_open()))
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
				if (detect_events(triggers_overlap) || detect_events(triggers_ok1) || (detect_events(triggers_ok2) && RPG.Map.current.debug_open()))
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
        }
	}
}
