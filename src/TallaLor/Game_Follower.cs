/*
 * A map character whose graphic comes from one party member, chosen by index into
 * game_party.members. setup copies that actor's graphic, or blanks it when the actor is not real,
 * and setting actor reruns it. The follower draws 3 above its priority and saves the actor index
 * after the base fields.
 */
using System;
using System.IO;
using RPG;

namespace TallaLor {
  [Serializable()]
  public sealed partial class Game_Follower : Game_Character,IBinarizable {
    private int _actor;

    public Game_Follower() {
    }
    public Game_Follower(int actor) : base() {
      this._actor = actor;
      setup();
    }
    public sealed override void binary_read(BinaryReader b) {
      base.binary_read(b);
      _actor = b.ReadInt32();
    }

    public int actor {
      set {
        this._actor = value;
        setup();
      }
    }
    public sealed override void update_bush_depth() {
      if (!moving && !through) {
        // A standing follower that is not through always gets depth 12; moving or through clears
        // it.
        bush_depth = 12; //default
      } else {
        bush_depth = 0;
      }
    }
    protected void setup() {
      var actor = Globals.game_party.members[this._actor];
      if (actor.IsReal) {
        this.character_name = actor.character_name;
        this.character_index = actor.character_index;
      } else {
        this.character_name = "";
        this.character_index = 0;
      }
    }
    public sealed override int screen_z {
      get { return 3 + Globals.game_map.priorities[this.priority_type]; }
    }
    public sealed override int screen_y {
      get {
        // (x * 128 + 128) / 128 is x + 1, so the follower is placed by the tile one right and one
        // down from its own.
        return game_character_screen_y((this.x * 128 + 128) / 128, (this.y * 128 + 128) / 128);
      }
    }

    public sealed override void binary_write(BinaryWriter b) {
      base.binary_write(b);
      b.Write(_actor);
      dirty = false;
    }
  }
}
