/*
 * Holds a map character's position, facing, animation and movement state, and advances it one
 * frame per update. The tile coordinates x and y are where the character logically stands. real_x
 * and real_y use 128 units per tile and are moved toward the tile each frame by update_move, so
 * moving stays true until they match. update chooses between moving and stopped handling and steps
 * the walking pattern. It then runs a forced route, or the self movement for move_type once the
 * character has stood long enough. Route commands in move_type_custom call the step, turn and jump
 * methods, which ask passable about the map, the events and the player, and binary_write and
 * binary_read store the fields in the same order.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RPG;

namespace TallaLor {
  public partial class Game_Character : IBinarizable {
    public int id;
    public int x;
    public int y;
    public int overrideZ;
    /// <summary>
    /// Position in units of 1/128 tile, so it equals x * 128 while the character stands on its
    /// tile; x only changes when a step is accepted, and real_x then follows over several frames.
    /// </summary>
    public int real_x;
    public int real_y;
    public int tile_id;
    public string character_name;
    public int character_index;
    public byte opacity;
    public int blend_type;
    public int direction;
    public int pattern;
    public bool move_route_forcing;
    /// <summary>
    /// Index into game_map.priorities; only type 1 also looks at through and the double-decker
    /// terrain in screen_z.
    /// </summary>
    public int priority_type;
    public bool through;
    public int bush_depth;
    public int animation_id;
    public int balloon_id;
    private bool _transparent;
    public virtual bool transparent {
      get { return _transparent; }
      set { _transparent = value; }
    }
    internal int original_direction;
    internal int original_pattern;
    internal int move_type;
    internal int move_speed;
    internal int move_frequency;
    internal int move_route_index;
    internal int original_move_route_index;
    internal int original_move_speed;
    internal int original_move_frequency;
    internal bool walk_anime;
    internal bool step_anime;
    internal bool direction_fix;
    /// <summary>
    /// Counted up by update_move, update_stop and update_animation; once it exceeds 18 - 2 *
    /// move_speed, the pattern advances or snaps back and the count restarts at 0.
    /// </summary>
    internal double anime_count;
    /// <summary>
    /// Frames spent standing, counted by update_stop while not locked; increase_steps and the end
    /// of a route reset it, which restarts the wait before self movement.
    /// </summary>
    internal int stop_count;
    /// <summary>
    /// Frames left in a jump; jumping is true while it is 1 or more, and update_jump lowers it by
    /// one each frame.
    /// </summary>
    internal int jump_count;
    internal int jump_peak;
    /// <summary>
    /// Frames during which update skips route and self movement; set by route commands 15 and 102.
    /// </summary>
    internal int wait_count;
    internal bool locked;
    internal int prelock_direction;
    internal bool move_failed;
    public int deltaZ;
    protected int next_dir;
    /// <summary>
    /// The route the character walks, and the one a forced route replaced until it ends.
    /// </summary>
    public RPG.MoveRoute move_route = new RPG.MoveRoute { list = new RPG.MoveCommand[0] };
    public RPG.MoveRoute original_move_route;
    public bool always_on_top;
    public bool erased;
    /// <summary>
    /// Set by force_move_forward: passability is checked even where through or debug_through
    /// would skip it.
    /// </summary>
    internal bool passable_check;
    /// <summary>
    /// Cleared when the character is written to a save.
    /// </summary>
    public bool dirty;
    /// <summary>
    /// Written to a save as a count followed by each element.
    /// </summary>
    public List<Game_MoveListElement> move_list = new List<Game_MoveListElement>();
    /// <summary>
    /// Self movement types of move_type; 0 stands still.
    /// </summary>
    internal const int MOVE_TYPE_RANDOM = 1;
    internal const int MOVE_TYPE_TOWARD_PLAYER = 2;
    internal const int MOVE_TYPE_CUSTOM = 3;
    /// <summary>
    /// Directions as the movement code numbers them.
    /// </summary>
    internal const int DOWN = 2;
    internal const int LEFT = 4;
    internal const int RIGHT = 6;
    internal const int UP = 8;
    /// <summary>
    /// The real position before the current update.
    /// </summary>
    protected int last_real_x;
    protected int last_real_y;
    /// <summary>
    /// Set while the character stands next to the vehicle it rides.
    /// </summary>
    internal bool close_to_vehicle;
    /// <summary>
    /// The light the character carries, if any, and whether the automatic lighting should rebuild
    /// it or leave it off.
    /// </summary>
    internal LightSource? light;
    internal bool regen_autolight;
    internal bool enable_autolight;
    /// <summary>
    /// Horizontal offset inside the tile, in pixels from 0 to 31.
    /// </summary>
    public int pixel_offset_x {
      // For example, real_x 200 gives 200 % 128 = 72 and 72 / 4 = 18 pixels.
      get { return (real_x % 128) / 4; }
    }
    /// <summary>
    /// Screen y of the feet of a character standing still on tile (x, y).
    /// </summary>
    protected int game_character_screen_y(int x, int y) {
      // Tile row y times 32 plus 32 reaches the bottom edge of the tile; display_y / 4 turns the
      // map scroll into the same 32-pixel scale. For example, y 3 with display_y 0 gives 128
      // before ConvertSize.
      return Communicate.ConvertSize(y * 32 + 32 - Globals.game_map.display_y / 4);
    }
    public Game_Character() {
      initialize();
    }
    /// <summary>
    /// Resets the listed fields to their starting values; move_route, original_move_route,
    /// move_list, erased and the light fields are left as they were. Game_Event calls it again
    /// before taking its record's position.
    /// </summary>
    public void initialize() {
      id = 0;
      x = 0;
      y = 0;
      real_x = 0;
      real_y = 0;
      tile_id = 0;
      character_name = "";
      character_index = 0;
      opacity = 255;
      blend_type = 0;
      direction = DOWN;
      pattern = 0;
      original_direction = DOWN;
      original_pattern = 0;
      move_route_forcing = false;
      move_route_index = 0;
      original_move_route_index = 0;
      priority_type = 1;
      transparent = false;
      move_type = 0;
      move_speed = 3;
      move_frequency = 3;
      move_route_index = 0;
      walk_anime = true;
      step_anime = false;
      direction_fix = false;
      through = false;
      bush_depth = 0;
      animation_id = 0;
      balloon_id = 0;
      anime_count = 0;
      stop_count = 0;
      jump_count = 0;
      jump_peak = 0;
      wait_count = 0;
      locked = false;
      prelock_direction = 0;
      move_failed = false;
      deltaZ = 0;
    }
    public bool moving {
      // For example, x 3 with real_x 300 is still moving, because 300 is not 384.
      get { return !(real_x == x * 128 && real_y == y * 128); }
    }
    public bool jumping {
      get { return jump_count >= 1; }
    }
    public virtual bool stopping {
      get { return stop_count > 0; }
    }
    public virtual bool dash {
      get { return false; }
    }
    public virtual bool debug_through {
      get { return false; }
    }
    /// <summary>
    /// Turns off both animations and puts pattern and original_pattern at 1, so the stopped branch
    /// of update, which restores original_pattern, keeps the character in that frame.
    /// </summary>
    public void straighten() {
      walk_anime = false;
      step_anime = false;
      anime_count = 0;
      prelock_direction = 0;
      if (pattern != 1) {
        pattern = 1;
        original_pattern = 1;
      }
    }
    /// <summary>
    /// The route in use, its speed and frequency are stashed only on the first forcing, so a second
    /// forced route does not overwrite the ones to go back to. Forced routes run at speed 4,
    /// frequency 6.
    /// </summary>
    public void force_move_route(RPG.MoveRoute route) {
      if (original_move_route == null) {
        original_move_route_index = move_route_index;
        original_move_route = this.move_route;
        original_move_speed = move_speed;
        original_move_frequency = move_frequency;
      }
      this.move_route = route;
      move_route_index = 0;
      move_route_forcing = true;
      prelock_direction = 0;
      wait_count = 0;
      move_speed = 4;
      move_frequency = 6;
    }
    /// <summary>
    /// The guard keeps a second call from storing the already turned direction in
    /// prelock_direction, which would lose the facing that unlock gives back.
    /// </summary>
    public void lock_() {
      if (locked) {
        return;
      }
      prelock_direction = direction;
      turn_toward_player();
      locked = true;
    }
    /// <summary>
    /// A prelock_direction of 0 means no facing was stored (straighten and force_move_route clear
    /// it), so the current facing stays.
    /// </summary>
    public void unlock() {
      if (!locked) {
        return;
      }
      locked = false;
      if (direction_fix == false) {
        if (prelock_direction != 0) {
          set_direction(prelock_direction);
        }
      }
    }
    /// <summary>
    /// Snapping real_x and real_y to the tile makes moving false at once, so the character appears
    /// on the new tile without gliding there.
    /// </summary>
    public virtual void moveto(int new_x, int new_y) {
      x = new_x;
      y = new_y;
      real_x = x * 128;
      real_y = y * 128;
    }
    /// <summary>
    /// The call does nothing when the facing would not change, when direction_fix is set or while
    /// through is on. Resetting pattern and anime_count starts the walk cycle over in the new
    /// direction.
    /// </summary>
    public void set_direction(int new_direction) {
      if (direction == new_direction || direction_fix || through) {
        return;
      }
      direction = new_direction;
      pattern = 0;
      anime_count = 0;
    }
    public bool object_ {
      get {
        // True when the character is drawn from a named graphic and not from a tile.
        return tile_id <= 0 && character_name != "";
      }
    }
    public int screen_x {
      // real_x/4 gives 32 pixels per tile before ConvertSize. For example, real_x 384 with
      // display_x 0 gives 96+16 = 112, the middle of the tile.
      get { return Communicate.ConvertSize(real_x / 4 + 16 - Globals.game_map.display_x / 4); }
    }
    public virtual int screen_y {
      get {
        // Adding 32 places the feet at the bottom of the tile, as in game_character_screen_y.
        int n = Communicate.ConvertSize(real_y / 4 + 32 - Globals.game_map.display_y / 4);
        // if jumping, add in jump height
        if (jumping) {
          // The height taken off depends on the character's offset from the map's display origin,
          // measured in quarter tiles. For example, x 2, y 0 with no scroll gives xfactor 8 and
          // dist 8. With jump_peak 1 this is above the peak, so floor(sqrt(64 + 1)) = 8 is
          // subtracted.
          int xfactor = (x * 128 - Globals.game_map.display_x) / 32;
          int yfactor = (y * 128 - Globals.game_map.display_y) / 32;
          int deltaxsq = xfactor * xfactor;
          int deltaysq = yfactor * yfactor;
          int jump_peaksq = jump_peak * jump_peak;
          int dist = (int)Math.Sqrt(deltaxsq + deltaysq);
          if (dist <= jump_peak) {
            n -= (int)Math.Sqrt(jump_peaksq - (dist * dist));
          } else {
            n -= (int)Math.Floor(Math.Sqrt(deltaxsq + jump_peaksq));
          }
        }
        return n;
      }
    }
    public virtual int screen_z {
      get {
        // Only priority type 1 goes on to the through and terrain checks; every other type returns
        // its map priority directly.
        int n = Globals.game_map.priorities[priority_type];
        if (priority_type != 1) {
          return n;
        }
        if (through || debug_through) {
          return 0;
        }
        if (Globals.game_map.terrain_tag(real_x / 128, real_y / 128) >= Game_Map.Double_decker_tile_min) {
          return 2 << Globals.DOUBLE_DECKER_BIT;
        } else {
          return n;
        }
      }
    }
    /// <summary>
    /// The order matters: position and pattern advance on every frame, even during a wait. A forced
    /// route runs even while the character is locked. Self movement runs only when no wait, forced
    /// route or lock stops it.
    /// </summary>
    public virtual void update() {
      if (moving || jumping) {
        update_move();
      } else {
        update_stop();
      }
      // At move_speed 3 the threshold is 12, so walking at 1.5 per frame changes the pattern on
      // the 9th frame, when the count reaches 13.5.
      if (anime_count > 18 - move_speed * 2) {
        if (step_anime == false && stop_count > 0) {
          pattern = original_pattern;
        } else {
          pattern = (pattern + 1) % 4;
        }
        anime_count = 0;
      }
      if (wait_count > 0) {
        wait_count -= 1;
        return;
      }
      if (move_route_forcing) {
        move_type_custom();
        return;
      }
      if (locked) {
        return;
      }
      update_self_movement();
    }
    /// <summary>
    /// Runs each frame in the air. It moves real position 1/(count+1) of the remaining gap. For
    /// example, with count 3 left, real becomes (real·3 + target)/4, so the last step lands exactly
    /// on the tile.
    /// </summary>
    public void update_jump() {
      jump_count -= 1;
      real_x = (real_x * jump_count + x * 128) / (jump_count + 1);
      real_y = (real_y * jump_count + y * 128) / (jump_count + 1);
      deltaZ = jump_peak * jump_peak - (real_x - x * 128) * (real_x - x * 128) / 128 - (real_y - y * 128) * (real_y - y * 128) / 128;
    }
    public void update_move() {
      // Per-frame glide doubles with each speed level. For example, speed 4 gives 2^4 * 128 = 2048
      // divided by GAMERATE units per frame.
      int distance = (int)(Math.Pow(2, move_speed) * 128.0) / Globals.GAMERATE;
      if (this.deltaZ > 0) {
        distance *= 2; // moving while jumping goes fast
      }
      // Each axis is clamped to its tile, so a glide never overshoots and moving becomes false on
      // the frame the tile is reached.
      if (real_x < x * 128) {
        real_x = Math.Min(real_x + distance, x * 128);
      }
      if (real_x > x * 128) {
        real_x = Math.Max(real_x - distance, x * 128);
      }
      if (real_y < y * 128) {
        real_y = Math.Min(real_y + distance, y * 128);
      }
      if (real_y > y * 128) {
        real_y = Math.Max(real_y - distance, y * 128);
      }
      // A character whose pattern differs from its standing pattern keeps counting at 1.5 even
      // with walk animation off, so it returns to the standing frame.
      if (!step_anime && original_pattern != pattern) {
        anime_count += 1.5;
      } else if (walk_anime) {
        anime_count += 1.5;
      } else if (step_anime) {
        anime_count += 1;
      }
      // The jump update runs after the glide, so on a jump frame update_jump reworks real_x and
      // real_y from the values the glide left.
      if (jump_count >= 1) {
        update_jump();
      }
    }
    /// <summary>
    /// Only the stopped half of update calls this. A locked character does not build up stop_count,
    /// so it does not drift into self movement while an event holds it.
    /// </summary>
    public void update_stop() {
      // Counts the frames spent standing, which self movement waits on.
      if (!locked) {
        stop_count += 1;
      }
      if (step_anime) {
        anime_count += 1;
      } else if (stop_count > 0) {
        anime_count = 18 - move_speed * 2;
      } else {
        anime_count = 0;
      }
    }
    public void update_self_movement() {
      // Self movement waits until stop_count passes 40 + 2 * move_frequency: at frequency 3 that
      // is 46, so it runs from the 47th standing frame on. A move_type of 0 matches no case and
      // stands still.
      if (stop_count > 40 + move_frequency * 2) {
        switch (move_type) {
        case MOVE_TYPE_RANDOM:
          move_type_random();
          break;
        case MOVE_TYPE_TOWARD_PLAYER:
          move_type_toward_player();
          break;
        case MOVE_TYPE_CUSTOM:
          move_type_custom();
          break;
        }
      }
    }
    public void update_animation() {
      if (step_anime) {
        anime_count += 1.5;
      }
      if (anime_count > 18 - move_speed * 2) {
        if (!step_anime && stop_count > 0) {
          pattern = original_pattern;
        } else {
          pattern = (pattern + 1) % 4;
        }
        anime_count = 0;
      }
    }
    /// <summary>
    /// Depth grows only once it is already above 0 and the character is not in the air. It rises by
    /// 1 per call up to 12 while moving and drops to 0 once the character stops.
    /// </summary>
    public virtual void update_bush_depth() {
      if (bush_depth > 0 && jump_count == 0) {
        if (moving && bush_depth < 12) {
          bush_depth += 1;
        } else if (!moving && bush_depth > 0) {
          bush_depth = 0;
        }
      }
    }
    public void move_type_random() {
      // Of the six outcomes, two take a random step, one calls move_forward, one turns 90 degrees
      // and two do nothing.
      switch (Globals.rangen.Next(6)) {
      case 0:
      case 1:
        move_random();
        break;
      case 2:
        move_forward();
        break;
      case 3:
        turn_right_or_left_90();
        break;
      }
    }
    public void move_type_toward_player() {
      var sx = this.distance_x_from_player;
      var sy = this.distance_y_from_player;
      // sz is a distance in tiles. When the character shares the player's tile, sz is 0 and
      // nothing happens.
      var sz = (Math.Abs(sx) + Math.Abs(sy)) / 128;
      // From 8 tiles away the character acts as in move_type_random.
      if (sz >= 8) {
        switch (Globals.rangen.Next(6)) {
        case 0:
        case 1:
          move_random();
          break;
        case 2:
          move_forward();
          break;
        case 3:
          turn_right_or_left_90();
          break;
        }
      } else if (sz > 0) {
        int k;
        k = 40 - sz;
        // Next(k) gives 0 to k - 1, so k - 8 of the k values move toward the player. For example,
        // at 1 tile k is 39 and the chance is 31/39; at 7 tiles k is 33 and the chance is 25/33.
        if (Globals.rangen.Next(k) > 7) {
          move_toward_player();
          return;
        }
        switch (Globals.rangen.Next(6)) {
        case 0:
        case 1:
          move_random();
          break;
        case 2:
          move_forward();
          break;
        case 3:
          turn_right_or_left_90();
          break;
        }
      }
    }
    public void move_type_custom() {
      // The next command waits until the last step or jump has landed.
      if (jumping || moving) {
        return;
      }
      // On a skippable route a step that failed on the last call is abandoned and the next command
      // is taken; otherwise the same command is tried again.
      if (move_failed && move_route.skippable) {
        move_route_index += 1;
        move_failed = false;
      }
      // copy list before iterating
      var list = new List<RPG.MoveCommand>(move_route.list);
      for (int i = move_route_index; i < list.Count; i++) {
        var command = list[i];
        // A wait set by an earlier command in this pass stops the loop, and the index already
        // points past that command.
        if (wait_count > 0) {
          break;
        }
        var parameters = command.parameters;
        // Outside a forced route, a command whose first parameter is an int above 14 is passed
        // over without running, and the index is not advanced for it.
        if (move_route_forcing == false && parameters.Length > 0 && parameters[0] is int && (int)parameters[0] > 14) {
          continue;
        }
        switch (command.code) {
        case 1:
          move_down();
          break;
        case 2:
          move_left();
          break;
        case 3:
          move_right();
          break;
        case 4:
          move_up();
          break;
        case 5:
          move_lower_left();
          break;
        case 6:
          move_lower_right();
          break;
        case 7:
          move_upper_left();
          break;
        case 8:
          move_upper_right();
          break;
        case 9:
          move_random();
          break;
        case 10:
          move_toward_player();
          break;
        case 11:
          move_away_from_player();
          break;
        case 12:
          move_forward();
          break;
        case 13:
          move_backward();
          break;
        case 14:
          jump(Convert.ToInt32(parameters[0]), Convert.ToInt32(parameters[1]));
          break;
        case 15:
          // For example, a parameter of 2 gives 9 * 2 - 1 = 17 frames.
          wait_count = 9 * Convert.ToInt32(parameters[0]) - 1;
          break;
        case 16:
          turn_down();
          break;
        case 17:
          turn_left();
          break;
        case 18:
          turn_right();
          break;
        case 19:
          turn_up();
          break;
        case 20:
          turn_right_90();
          break;
        case 21:
          turn_left_90();
          break;
        case 22:
          turn_180();
          break;
        case 23:
          turn_right_or_left_90();
          break;
        case 24:
          turn_random();
          break;
        case 25:
          turn_toward_player();
          break;
        case 26:
          turn_away_from_player();
          break;
        case 27:
          break;
        case 28:
          break;
        case 29:
          // Speed and frequency set here stay after the route ends, unless a forced route ends and
          // restores the stashed values.
          move_speed = Convert.ToInt32(parameters[0]);
          break;
        case 30:
          move_frequency = Convert.ToInt32(parameters[0]);
          break;
        case 31:
          walk_anime = true;
          break;
        case 32:
          walk_anime = false;
          break;
        case 33:
          step_anime = true;
          break;
        case 34:
          step_anime = false;
          break;
        case 35:
          direction_fix = true;
          break;
        case 36:
          direction_fix = false;
          break;
        case 37:
          through = true;
          break;
        case 38:
          through = false;
          break;
        case 39:
          always_on_top = true;
          break;
        case 40:
          always_on_top = false;
          break;
        case 41:
          tile_id = 0;
          character_name = parameters[0] as string;
          character_index = Convert.ToInt32(parameters[1]);
          if (original_direction != Convert.ToInt32(parameters[2])) {
            original_direction = Convert.ToInt32(parameters[2]);
            direction = Convert.ToInt32(parameters[2]);
          }
          if (original_pattern != Convert.ToInt32(parameters[3])) {
            original_pattern = Convert.ToInt32(parameters[3]);
            pattern = Convert.ToInt32(parameters[3]);
          }
          break;
        case 42:
          break;
        case 43:
          break;
        case 44:
          // Plays the animation id, then blocks this thread for up to 300 sleeps of 1 ms. It
          // returns at once if the game is exiting.
          Animation animation = DataCache.Animations[Convert.ToInt32(parameters[0])];
          if (animation == null) {
            // The message names this character and the command before it, or null when this is the
            // first command.
            throw new Exception("Tried to play an animationf or " + this + " but the animation was nil. previous move code: " + (i == 0 ? null : list[i - 1]));
          } else {
            animation_id = animation.id;
            for (int l = 0; l < 300; l++) {
              if (Game1.ExitRequested) {
                return;
              }
              Thread.Sleep(1);
            }
            animation_id = 0;
          }
          break;
        case 101:
          move_type_toward_player();
          break;
        case 102:
          if (erased == false) {
            // Blocks the route for 98 frames and shows animation 1 the first time; after erased is
            // set, later runs of this command do nothing.
            wait_count = 10 * 9 + 8;
            Audio.se_play("Anime/field");
            animation_id = 1;
            erased = true;
          }
          break;
        }
        // A step or jump ends the call: a move that failed is tried again next time, unless the
        // route is skippable.
        if (command.code >= 1 && command.code <= 14) {
          // For example, a step into a wall leaves real and tile position equal, so moving is
          // false and move_failed is set. The index stays on that command, so the step is tried
          // again on the next call unless the check at the start skips it.
          move_failed = !moving && !jumping;
          if (!move_failed) {
            move_route_index = i + 1;
          }
          return;
        }
        // Non-movement commands run in the same call, one after another, until a step, a jump, a
        // wait or the end of the list.
        move_route_index = i + 1;
      }
      // At the end a repeating route starts over, and a forced route gives back the one it
      // replaced, with its speed and frequency.
      if (move_route_index >= list.Count) {
        if (move_route.repeat) {
          move_route_index = 0;
        } else if (move_route_forcing) {
          move_route_forcing = false;
          move_route = original_move_route;
          move_route_index = original_move_route_index;
          move_speed = original_move_speed;
          move_frequency = original_move_frequency;
          original_move_route = null;
        }
        // Resetting stop_count makes a route driven by self movement wait the full interval again
        // before it restarts.
        stop_count = 0;
      }
    }
    private void eval(string script) {
    }
    /// <summary>
    /// Called after each accepted step; clearing stop_count restarts the wait before the next self
    /// movement.
    /// </summary>
    public virtual void increase_steps() {
      stop_count = 0;
      update_bush_depth();
    }
    public int distance_x_from_player {
      get {
        // Positive when the character is to the right of the player.
        int sx = (x - Globals.game_player.x) * 128;
        if (Globals.game_map.HorizontalLoop) {
          // On a looping map the shorter way around is used. For example, width 20, x 19 and
          // player x 0 give 2432, which is above 1280, so the result becomes 2432 - 2560 = -128,
          // one tile to the left across the seam.
          if (Math.Abs(sx) > Globals.game_map.width * 128 / 2) {
            if (sx > 0) {
              sx -= Globals.game_map.width * 128;
            } else {
              sx += Globals.game_map.width * 128;
            }
          }
        }
        return sx;
      }
    }
    public int distance_y_from_player {
      get {
        // Positive when the character is below the player; wraps on a vertically looping map as
        // distance_x_from_player does.
        int sy = (y - Globals.game_player.y) * 128;
        if (Globals.game_map.VerticalLoop) {
          if (Math.Abs(sy) > Globals.game_map.height * 128 / 2) {
            if (sy > 0) {
              sy -= Globals.game_map.height * 128;
            } else {
              sy += Globals.game_map.height * 128;
            }
          }
        }
        return sy;
      }
    }
    /// <summary>
    /// Whether a step from (x, y) toward d (2 down, 4 left, 6 right, 8 up) can be taken: the next
    /// tile is on the map (wrapping on a looping map), the tile can be left that way and the next
    /// one entered, and no other character stands there. Events without a graphic do not stop
    /// the player.
    /// </summary>
    public bool passable(int x, int y, int d) {
      Game_Map map = Globals.game_map;
      int new_x = x + (d == RIGHT ? 1 : d == LEFT ? -1 : 0);
      int new_y = y + (d == DOWN ? 1 : d == UP ? -1 : 0);
      // For example, on a 20-wide looping map a step left from x 0 gives -1, which wraps to 19.
      if (map.HorizontalLoop) {
        new_x = (new_x + map.width) % map.width;
      }
      if (map.VerticalLoop) {
        new_y = (new_y + map.height) % map.height;
      }
      if (!map.valid(new_x, new_y)) {
        return false;
      }
      // The map edge is still checked first, so through never lets a character leave a non-looping
      // map.
      if ((through || debug_through) && !passable_check) {
        return true;
      }
      // 10 - d is the opposite direction (2 and 8, 4 and 6), so the target tile must be enterable
      // from the side the character comes from.
      if (!map.passable(x, y, d) || !map.passable(new_x, new_y, 10 - d)) {
        return false;
      }
      foreach (Game_Event e in map.events.Values) {
        if (e != this && !e.erased && !e.through && e.x == new_x && e.y == new_y) {
          if (this != Globals.game_player || e.character_name != "" || e.tile_id > 0) {
            return false;
          }
        }
      }
      Game_Player player = Globals.game_player;
      // The player blocks only characters that have a graphic name.
      if (this != player && player.x == new_x && player.y == new_y && !player.through && character_name != "") {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Called when a step toward (x, y) is blocked. The player and events start the events that
    /// such a touch triggers; other characters start nothing.
    /// </summary>
    public virtual void check_event_trigger_touch(int x, int y) {
    }
    public virtual void move_down() {
      move_down(true);
    }
    /// <summary>
    /// An accepted step only changes y; update_move then glides real_y to the new tile. A blocked
    /// step, when turn_ok is set, still turns the character and reports the touch on the tile
    /// below.
    /// </summary>
    public virtual void move_down(bool turn_ok) {
      if (real_y > y * 128) {
        if (passable(x, y, DOWN)) {
          real_y = Math.Min(real_y + 8, y * 128);
        }
        return;
      }
      if (y == Globals.game_map.height && Globals.game_map.VerticalLoop) {
        return;
      }
      if (passable(x, y, DOWN)) {
        turn_down();
        y += 1;
        increase_steps();
      } else if (turn_ok) {
        turn_down();
        check_event_trigger_touch(x, y + 1);
      }
    }
    public virtual void move_left() {
      move_left(true);
    }
    /// <summary>
    /// As move_down, toward x - 1; a blocked step reports the touch on the tile to the left.
    /// </summary>
    public virtual void move_left(bool turn_ok) {
      if (real_x > x * 128) {
        if (passable(x, y, LEFT)) {
          real_x = Math.Max(real_x - 8, x * 128);
        }
        return;
      }
      if (x == 0 && Globals.game_map.HorizontalLoop) {
        return;
      }
      if (passable(x, y, LEFT)) {
        turn_left();
        x -= 1;
        increase_steps();
      } else if (turn_ok) {
        turn_left();
        check_event_trigger_touch(x - 1, y);
      }
    }
    public virtual void move_right() {
      move_right(true);
    }
    /// <summary>
    /// As move_down, toward x + 1; a blocked step reports the touch on the tile to the right.
    /// </summary>
    public virtual void move_right(bool turn_ok) {
      if (real_x < x * 128) {
        if (passable(x, y, RIGHT)) {
          real_x = Math.Min(real_x + 8, x * 128);
        }
        return;
      }
      if (x == Globals.game_map.width && Globals.game_map.HorizontalLoop) {
        return;
      }
      if (passable(x, y, RIGHT)) {
        turn_right();
        x += 1;
        increase_steps();
      } else if (turn_ok) {
        turn_right();
        check_event_trigger_touch(x + 1, y);
      }
    }
    public virtual void move_up() {
      move_up(true);
    }
    /// <summary>
    /// As move_down, toward y - 1; a blocked step reports the touch on the tile above.
    /// </summary>
    public virtual void move_up(bool turn_ok) {
      if (real_y < y * 128) {
        if (passable(x, y, UP)) {
          real_y = Math.Min(real_y - 8, y * 128);
        }
        return;
      }
      if (y == 0 && Globals.game_map.VerticalLoop) {
        return;
      }
      if (passable(x, y, UP)) {
        turn_up();
        y -= 1;
        increase_steps();
      } else if (turn_ok) {
        turn_up();
        check_event_trigger_touch(x, y - 1);
      }
    }
    public virtual void move_lower_left() {
      // A diagonal step is taken only when the tile it lands on can be entered through one of the
      // two tiles beside it. The real position is then offset by 4 units toward the open side.
      if (x == 0 && !Globals.game_map.HorizontalLoop || y == Globals.game_map.height && Globals.game_map.VerticalLoop) {
        return;
      }
      // Either L-shaped path is enough: down then left, or left then down.
      if (passable(x, y, DOWN) && passable(x, y + 1, LEFT) || passable(x, y, LEFT) && passable(x - 1, y, DOWN)) {
        if (passable(x, y, DOWN) == true && passable(x, y + 1, LEFT) == true) {
          real_x += 4;
        }
        if (passable(x, y, LEFT) == true && passable(x - 1, y, DOWN) == true) {
          real_y -= 4;
        }
        x -= 1;
        y += 1;
        increase_steps();
      } else {
        // When neither path is open, one straight step is tried without turning and without a
        // touch trigger, chosen by the current facing. A character facing any other way does not
        // move.
        if (direction == LEFT) {
          move_down(false);
        } else if (direction == DOWN) {
          move_left(false);
        }
      }
    }
    public virtual void move_lower_right() {
      if (x == Globals.game_map.width - 1 && !Globals.game_map.HorizontalLoop || y == Globals.game_map.height && Globals.game_map.VerticalLoop) {
        return;
      }
      if (passable(x, y, DOWN) && passable(x, y + 1, RIGHT) || passable(x, y, RIGHT) && passable(x + 1, y, DOWN)) {
        if (passable(x, y, DOWN) == true && passable(x + 1, y + 1, UP) == true) {
          real_y -= 4;
        }
        if (passable(x, y, RIGHT) == true && passable(x + 1, y, DOWN) == true) {
          real_x -= 4;
        }
        x += 1;
        y += 1;
        increase_steps();
      } else {
        if (direction == RIGHT) {
          move_down(false);
        } else if (direction == DOWN) {
          move_right(false);
        }
      }
    }
    public virtual void move_upper_left() {
      if (x == 0 && !Globals.game_map.HorizontalLoop || y == 0 && Globals.game_map.VerticalLoop) {
        return;
      }
      if (passable(x, y, LEFT) && passable(x - 1, y, UP) || passable(x, y, UP) && passable(x, y - 1, LEFT)) {
        if (passable(x, y, LEFT) == true && passable(x - 1, y - 1, DOWN) == true) {
          real_y += 4;
        }
        if (passable(x, y, UP) == true && passable(x - 1, y, LEFT) == true) {
          real_x += 4;
        }
        x -= 1;
        y -= 1;
        increase_steps();
      } else {
        if (direction == LEFT) {
          move_up(false);
        } else if (direction == UP) {
          move_left(false);
        }
      }
    }
    public virtual void move_upper_right() {
      if (x == Globals.game_map.width && !Globals.game_map.HorizontalLoop || y == 0 && Globals.game_map.VerticalLoop) {
        return;
      }
      if (passable(x, y, RIGHT) && passable(x + 1, y, UP) || passable(x, y, UP) && passable(x, y - 1, RIGHT)) {
        if (passable(x, y, UP) == true && passable(x + 1, y - 1, LEFT) == true) {
          real_x -= 4;
        }
        if (passable(x, y, RIGHT) == true && passable(x + 1, y, UP) == true) {
          real_y += 4;
        }
        x += 1;
        y -= 1;
        increase_steps();
      } else {
        if (direction == RIGHT) {
          move_up(false);
        } else if (direction == UP) {
          move_right(false);
        }
      }
    }
    /// <summary>
    /// turn_ok is false, so a blocked random step neither turns the character nor starts a touch
    /// event.
    /// </summary>
    public void move_random() {
      switch (Globals.rangen.Next(4)) {
      case 0:
        move_down(false);
        break;
      case 1:
        move_left(false);
        break;
      case 2:
        move_right(false);
        break;
      case 3:
        move_up(false);
        break;
      }
    }
    public void move_toward_player() {
      var sx = this.distance_x_from_player;
      var sy = this.distance_y_from_player;
      if (sx == 0 && sy == 0) {
        return;
      }
      var abs_sx = Math.Abs(sx);
      var abs_sy = Math.Abs(sy);
      // One of the two axes is picked at random each call. A positive sx means the character is
      // right of the player and steps left; a positive sy means it is below and steps up.
      if (abs_sx > abs_sy || sy == 0 && !Globals.game_map.VerticalLoop || sx == 0 && Globals.game_map.HorizontalLoop) {
        switch (Globals.rangen.Next(2)) {
        case 0:
          if (sx > 0) {
            move_left();
          } else {
            move_right();
            if (!moving && direction == RIGHT) {
              move_up();
            }
          }
          break;
        case 1:
          if (sy > 0) {
            move_up();
          } else {
            move_down();
            if (!moving && direction == LEFT) {
              move_left();
            }
          }
          break;
        }
      } else {
        switch (Globals.rangen.Next(2)) {
        case 0:
          if (sy > 0) {
            move_up();
          } else {
            move_down();
            if (!moving && direction == UP) {
              move_left();
            }
          }
          break;
        case 1:
          if (sx > 0) {
            move_left();
          } else {
            move_right();
            if (!moving && direction == RIGHT) {
              move_up();
            }
          }
          break;
        }
      }
    }
    public void move_away_from_player() {
      var sx = this.distance_x_from_player;
      var sy = this.distance_y_from_player;
      if (sx == 0 && sy == 0) {
        return;
      }
      var abs_sx = Math.Abs(sx);
      var abs_sy = Math.Abs(sy);
      // Mirrors move_toward_player: a positive sx steps right and a positive sy steps down, away
      // from the player.
      if (abs_sx > abs_sy || sy == 0 && !Globals.game_map.VerticalLoop || sx == 0 && Globals.game_map.HorizontalLoop) {
        switch (Globals.rangen.Next(2)) {
        case 0:
          if (sx > 0) {
            move_right();
          } else {
            move_left();
            if (!moving && direction == LEFT) {
              move_up();
            }
          }
          break;
        case 1:
          if (sy > 0) {
            move_down();
          } else {
            move_up();
            if (!moving && direction == UP) {
              move_left();
            }
          }
          break;
        }
      } else {
        switch (Globals.rangen.Next(2)) {
        case 0:
          if (sy > 0) {
            move_down();
          } else {
            move_up();
            if (!moving && direction == DOWN) {
              move_right();
            }
          }
          break;
        case 1:
          if (sx > 0) {
            move_right();
          } else {
            move_left();
            if (!moving && direction == LEFT) {
              move_down();
            }
          }
          break;
        }
      }
    }
    public void move_forward() {
      switch (direction) {
      case UP:
        move_upper_left();
        break;
      case LEFT:
        move_lower_left();
        break;
      case RIGHT:
        move_lower_right();
        break;
      case DOWN:
        move_upper_right();
        break;
      }
    }
    public void move_backward() {
      switch (direction) {
      case UP:
        move_lower_right();
        break;
      case LEFT:
        move_upper_right();
        break;
      case RIGHT:
        move_upper_left();
        break;
      case DOWN:
        move_lower_left();
        break;
      }
    }
    public void jump(int[] offsets) {
      jump(offsets[0], offsets[1]);
    }
    public virtual void jump(int x_plus, int y_plus) {
      var abs_x = Math.Abs(x_plus);
      var abs_y = Math.Abs(y_plus);
      // jump_count is set only in this branch, taken unless a jump is under way, and a
      // zero-length jump still takes one frame.
      if (!jumping) {
        // The jump lasts one frame per tile of offset. For example, (2, -1) gives 3 frames. Only
        // timing and height are set here: x and y stay as they are, so update_jump interpolates
        // toward the current tile.
        jump_count = abs_x + abs_y;
        if (jump_count == 0) {
          jump_count = 1;
        }
        real_x = x * 128;
        real_y = y * 128;
      }
      // For example, a 3-frame jump gives (3 - 10) / 2 = -3, raised to 1; a 20-frame jump gives 5.
      jump_peak = Math.Max((jump_count - 10) / 2, 1); // peak of a jump
      deltaZ = jump_peak * jump_peak; // 2 * peak * time - time ** 2 = max_y
      if (direction == LEFT) {
        if (y_plus > 0 && abs_x < abs_y) {
          turn_right();
        }
        if (y_plus < 0 && abs_x < abs_y) {
          turn_left();
        }
      }
    }
    public void turn_down() {
      set_direction(DOWN);
    }
    public void turn_left() {
      set_direction(LEFT);
    }
    public void turn_right() {
      set_direction(RIGHT);
    }
    public void turn_up() {
      set_direction(UP);
    }
    /// <summary>
    /// Clockwise: up, right, down, left, and back to up.
    /// </summary>
    public void turn_right_90() {
      switch (direction) {
      case UP:
        turn_right();
        break;
      case RIGHT:
        turn_down();
        break;
      case DOWN:
        turn_left();
        break;
      case LEFT:
        turn_up();
        break;
      }
    }
    /// <summary>
    /// Counter-clockwise: up, left, down, right, and back to up.
    /// </summary>
    public void turn_left_90() {
      switch (direction) {
      case UP:
        turn_left();
        break;
      case RIGHT:
        turn_up();
        break;
      case DOWN:
        turn_right();
        break;
      case LEFT:
        turn_down();
        break;
      }
    }
    public void turn_180() {
      switch (direction) {
      case UP:
        turn_down();
        break;
      case RIGHT:
        turn_left();
        break;
      case DOWN:
        turn_up();
        break;
      case LEFT:
        turn_right();
        break;
      }
    }
    public void turn_right_or_left_90() {
      switch (Globals.rangen.Next(2)) {
      case 0:
        turn_right_90();
        break;
      case 1:
        turn_left_90();
        break;
      }
    }
    public void turn_random() {
      switch (Globals.rangen.Next(4)) {
      case 0:
        turn_up();
        break;
      case 1:
        turn_right();
        break;
      case 2:
        turn_left();
        break;
      case 3:
        turn_down();
        break;
      }
    }
    public void turn_toward_player() {
      var sx = this.distance_x_from_player;
      var sy = this.distance_y_from_player;
      if (sx == 0 && sy == 0) {
        return;
      }
      var abs_sx = Math.Abs(sx);
      var abs_sy = Math.Abs(sy);
      // A tie between the axes goes to the vertical branch, as does a gap of zero on the x axis.
      if (abs_sx > abs_sy) {
        if (sx > 0) {
          turn_left();
        } else {
          turn_right();
        }
      } else {
        if (sy > 0) {
          turn_up();
        } else {
          turn_down();
        }
      }
    }
    public void turn_away_from_player() {
      var sx = this.distance_x_from_player;
      var sy = this.distance_y_from_player;
      if (sx == 0 && sy == 0) {
        return;
      }
      var abs_sx = Math.Abs(sx);
      var abs_sy = Math.Abs(sy);
      // Mirrors turn_toward_player, and ties go to the vertical axis in the same way.
      if (abs_sx > abs_sy) {
        if (sx > 0) {
          turn_right();
        } else {
          turn_left();
        }
      } else {
        if (sy > 0) {
          turn_down();
        } else {
          turn_up();
        }
      }
    }
    public void set_graphic(string name, int index) {
      // Clearing tile_id makes object_ true for a non-empty name. original_pattern takes the
      // current pattern, so the stopped branch of update keeps this frame. The shadow graphic is
      // then rebuilt from the system data.
      tile_id = 0;
      character_name = name;
      character_index = index;
      original_pattern = pattern;
      anime_count = 0;
      RPG.System system = Database.system_data.GetData();
      Globals.game_system.refresh_shadow_graphic(system);
    }
    /// <summary>
    /// Reads fields in exactly the order binary_write writes them; any change to one must be made
    /// to the other.
    /// </summary>
    public virtual void binary_read(BinaryReader b) {
      id = b.ReadInt32();
      x = b.ReadInt32();
      y = b.ReadInt32();
      overrideZ = b.ReadInt32();
      real_x = b.ReadInt32();
      real_y = b.ReadInt32();
      tile_id = b.ReadInt32();
      character_name = b.ReadString();
      character_index = b.ReadInt32();
      opacity = b.ReadByte();
      blend_type = b.ReadInt32();
      direction = b.ReadInt32();
      pattern = b.ReadInt32();
      original_direction = b.ReadInt32();
      original_pattern = b.ReadInt32();
      move_route_forcing = b.ReadBoolean();
      move_route_index = b.ReadInt32();
      original_move_route_index = b.ReadInt32();
      // A flag says whether a route stashed by force_move_route follows; its speed and frequency
      // are stored only with it.
      if (b.ReadBoolean()) {
        var route = new RPG.MoveRoute();
        route.binary_read(b);
        original_move_route = route;
        original_move_speed = b.ReadInt32();
        original_move_frequency = b.ReadInt32();
      } else {
        original_move_route = null;
      }
      priority_type = b.ReadInt32();
      through = b.ReadBoolean();
      bush_depth = b.ReadInt32();
      animation_id = b.ReadInt32();
      balloon_id = b.ReadInt32();
      // Writes the backing field directly, so an override of the virtual transparent setter is not
      // run on load.
      _transparent = b.ReadBoolean();
      move_type = b.ReadInt32();
      move_speed = b.ReadInt32();
      move_frequency = b.ReadInt32();
      this.move_route = new RPG.MoveRoute();
      move_route.binary_read(b);
      var size = b.ReadInt32();
      var l = new List<Game_MoveListElement>(size);
      // Every stored element is read in turn, which keeps the stream aligned with the fields that
      // follow.
      for (int i = 0; i < size; i++) {
        l.Add(new Game_MoveListElement());
        l[i].binary_read(b);
      }
      walk_anime = b.ReadBoolean();
      step_anime = b.ReadBoolean();
      direction_fix = b.ReadBoolean();
      // through appears twice in the stream; the value read second is the one kept.
      through = b.ReadBoolean();
      anime_count = b.ReadDouble();
      stop_count = b.ReadInt32();
      jump_count = b.ReadInt32();
      jump_peak = b.ReadInt32();
      wait_count = b.ReadInt32();
      locked = b.ReadBoolean();
      prelock_direction = b.ReadInt32();
      move_failed = b.ReadBoolean();
      deltaZ = b.ReadInt32();
    }
    public virtual void binary_write(BinaryWriter b) {
      b.Write(id);
      b.Write(x);
      b.Write(y);
      b.Write(overrideZ);
      b.Write(real_x);
      b.Write(real_y);
      b.Write(tile_id);
      b.Write(character_name);
      b.Write(character_index);
      b.Write(opacity);
      b.Write(blend_type);
      b.Write(direction);
      b.Write(pattern);
      b.Write(original_direction);
      b.Write(original_pattern);
      b.Write(move_route_forcing);
      b.Write(move_route_index);
      b.Write(original_move_route_index);
      if (original_move_route == null) {
        b.Write(false);
      } else {
        b.Write(true);
        original_move_route.binary_write(b);
        b.Write(original_move_speed);
        b.Write(original_move_frequency);
      }
      b.Write(priority_type);
      b.Write(through);
      b.Write(bush_depth);
      b.Write(animation_id);
      b.Write(balloon_id);
      b.Write(_transparent);
      b.Write(move_type);
      b.Write(move_speed);
      b.Write(move_frequency);
      move_route.binary_write(b);
      b.Write(move_list.Count);
      foreach (Game_MoveListElement ele in move_list) {
        ele.binary_write(b);
      }
      b.Write(walk_anime);
      b.Write(step_anime);
      b.Write(direction_fix);
      b.Write(through);
      b.Write(anime_count);
      b.Write(stop_count);
      b.Write(jump_count);
      b.Write(jump_peak);
      b.Write(wait_count);
      b.Write(locked);
      b.Write(prelock_direction);
      b.Write(move_failed);
      b.Write(deltaZ);
      // Clearing dirty after a successful write marks the character as saved.
      dirty = false;
    }
  }
}
