/*
 * Game_Vehicle is a map character with type, altitude, driving, map and music fields. Its
 * constructors, boarding, syncing and update methods have empty bodies. Its getters return fixed
 * values whatever those fields hold: transparent is true, speed and screen_y are 0, and movable is
 * false.
 */
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor {
    /// <summary>Veicolo
    /// 
    /// Il player può prendere un veicolo per muoversi più velocemente, linea aerea, boat, ecc...
    /// </summary>
    public sealed class Game_Vehicle : Game_Character, IBinarizable {
        /// <summary>
        /// Shared by all vehicles because it is static.
        /// </summary>
        static int MAX_ALTITUDE;
        public int         type;
        public int    altitude;
        public bool     driving;
        public int     map_id;
        public RPG.BGM     bgm;

        #region Builders
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Game_Vehicle() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Game_Vehicle(int type) {
        }
        #endregion

        #region binary
        /// <summary>
        /// Reading consumes no bytes, matching binary_write, so a stream holding vehicles stays
        /// aligned for whatever is read next.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void binary_read(System.IO.BinaryReader f) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void load_system_settings() {
        }
        #endregion

        #region Extra Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void refresh() {
        }
        /// <summary>
        /// The parameter map_id hides the field of the same name, so inside this method the field
        /// must be reached as this.map_id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void set_location(int map_id, int x, int y) {
        }
        #endregion

        #region Update
        /// <summary>
        /// Vehicles are always reported as transparent here.
        /// </summary>
        public sealed override bool transparent {
            get {
                    return true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void get_on() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void get_off() {
        }
        #endregion
        #region when the player is riding the vehicle sync_with_player

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sync_with_player() {
        }

        /// <summary>
        /// Always 0, whether or not the vehicle is being driven.
        /// </summary>
        public int speed {
            get {
                return 0;
            }
        }

        #region Drawing
        /// <summary>
        /// Always 0, so altitude has no effect on where the vehicle is drawn.
        /// </summary>
        public sealed override int screen_y {
            get {
                
                return 0;
            }
        }
        #endregion
        #endregion
        #region Update
        public bool movable {
            get {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void update() {
        }
        #endregion
        #region Binary

        /// <summary>
        /// Writes nothing, so each vehicle adds no bytes to a save; keep it in step with
        /// binary_read if either changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void binary_write(System.IO.BinaryWriter f) {
        }
        #endregion
    }
}
