/*
 * Captures, compares and stores player input. current_input gathers one frame's keyboard keys,
 * touches, and player one's game pad buttons, sticks and triggers into a Recorded_Input, unless
 * overrided_input is set, in which case that object is returned instead. Recorded_Input compares
 * two frames while ignoring the packet number, and writes or reads a frame in one fixed binary
 * order that both sides must follow. touchMainMenu also reports the menu key. InitArray fills the
 * stick state arrays with a starting value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Input.Touch;

namespace TallaLor {
    public sealed partial class InputHelper {
        static Buttons[] ButtonList = new Buttons[] { Buttons.Start };
        #region New
        public bool InsertingText = false;
        #endregion

        public bool showingHelp = false;

        int jpx = 0, jpy = 0;
        static int _sleeping = 0;
        int min_opacity = 127;
        bool content_loaded = false;

        #region Help Icon
        Texture2D           HelpIcon;
        Texture2D           HelpScreen;
        Texture2D           PauseIcon;
        Texture2D           PlayIcon;
        bool                help_screen_loc_not_found = false;
		#endregion

        public RPG.InputMode favoriteInput = RPG.InputMode.Touch;
        #region Advanced input
        internal TouchCollection realTouches;
        #endregion
        bool oldBackButtonPressed = false; // serve al comando di tornare indietro
        #region vecchio commenti
        // questo oldBackButtonPressed serve per non eseguire il comando 2 o 3 volte ogni volta che si schiaccia back
		#endregion
		bool BackButtonPressed = false;// serve al comando di tornare indietro
		Texture2D move;
		public static float StickSensibility = 0.5F;
		/// <summary>
		/// Four entries each, through InitArray's conversion: the previous states start Inactive
		/// and the current ones NotSet, so the two start out different.
		/// </summary>
		InputHelper.StickState[] old_stick_states = new InitArray<InputHelper.StickState>(4, InputHelper.StickState.Inactive);
		InputHelper.StickState[] stick_states = new InitArray<InputHelper.StickState>(4, InputHelper.StickState.NotSet);
		int holding_max_frames = 7;
		/// <summary>
		/// Sized KEYBOARD+1 so that Game_Temp.KEYBOARD itself is a valid index.
		/// </summary>
		int[] holding_frames = new int[(int)Game_Temp.KEYBOARD + 1];
		bool[] vjoypad_active = new bool[(int)Game_Temp.KEYBOARD + 1];
		Color[] vjoypad_color = new Color[(int)Game_Temp.KEYBOARD + 1];
		bool[] old_vjoypad_active = new bool[(int)Game_Temp.KEYBOARD + 1];
		int multiclick_timer = 0;
		int multiclick_delay = 15;
        private bool _touchMainMenu;
        int blink_touch;
        public Color HelpIconColor;
        public byte HelpIconOpacity;
        int pause_touch;
        public bool touched;
        public bool override_touch_system;
        Recorded_Input input_override;
        int began_showing_help;
        int began_back_press;

        #region General

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InputHelper() {
                   }

        #region New Update
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void processTouchLocationForVirtualButton(TouchLocation tl) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cleanState() {
        }
        #endregion
        #endregion

        #region Virtual Inputs 

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateHold(int i) {
        }
        #endregion

        #region Update

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Update_Gamepad() {
        }

        #region Keyboard Input

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Update_Keyboard() {
        }
        #endregion

        #region Virtual Joypad

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateVirtualJoypad() {
        }
        #endregion

        #region Virtual Sticks

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TestSticks() {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TestStick(Vector2 vector2, int index) {
        }
        #endregion
        #endregion

        #region MainMenu Input
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void clear() {
        }
        /// <summary>
        /// True on the frame the main-menu button is touched or its key (Input.Button.Menu) goes
        /// down.
        /// </summary>
        public bool touchMainMenu
        {
            get {
                // Also true on any frame Input.Button.Menu triggers, even without a touch.
                return _touchMainMenu || Input.Button.Menu.trigger;
            }
        }
        #endregion

        #region Viewport Zoom

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InitializeIcons() {
        }
        #endregion

        #region Drawing Routines

        #region LoadContent
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadContent() {
        }
		#endregion
		#region Draw_ ODE

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLeftFinger() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawTwoFingers() {
        }

        #region Help Section



        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawHelpOverlay() {
        }

        #region Pause Section
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawOverlayCornerButtons() {
		}
		#endregion

		#region Help Screen

		[MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawHelpScreen() {

        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region Set Rumble

        public bool turbo
        {
            get {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void set_rumble(float a, int b) {
				
        }
        #endregion
		#region 11Apr18
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Sleep(int v) {
        }

		internal sealed partial class Recorded_Input : IEquatable<Recorded_Input> {
			public Keys[] pressedKeys;
			public List<TouchLocation> touches;
			public int packet_n;
			public long buttons;
			public float[] analogs;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Recorded_Input() {
			}

			/// <summary>
			/// Same keys, touches, buttons and analogs; the packet number is not compared.
			/// </summary>
			public bool Equals(Recorded_Input other) {
				// other != null is a reference check, as the class does not redefine ==. A null
				// array or list only equals another null, so null and empty keys differ.
				return other != null && buttons == other.buttons && same(pressedKeys, other.pressedKeys) && same(touches, other.touches) && same(analogs, other.analogs);
			}

			static bool same<T>(IEnumerable<T> a, IEnumerable<T> b) {
				// Order counts: SequenceEqual compares position by position with each type's
				// default equality.
				return a == null || b == null ? a == b : a.SequenceEqual(b);
			}

			/// <summary>
			/// True when other holds a different input.
			/// </summary>
			public bool check_difference(Recorded_Input other) {
				return !Equals(other);
			}

			/// <summary>
			/// An input with nothing held, its fields set so it can be written.
			/// </summary>
			public Recorded_Input setup_from_int() {
				// Empty collections rather than null, so binary_write writes counts of 0 and
				// Equals finds it equal to other emptied inputs.
				pressedKeys = new Keys[0];
				touches = new List<TouchLocation>();
				analogs = new float[0];
				buttons = 0;
				return this;
			}

			/// <summary>
			/// Packet number, buttons, then the counted keys, touches (id, x, y, state) and analogs.
			/// </summary>
			public void binary_write(System.IO.BinaryWriter writer) {
				writer.Write(packet_n);
				writer.Write(buttons);
				// A null collection is written as a count of 0, so reading it back yields an empty
				// collection rather than null.
				writer.Write(pressedKeys == null ? 0 : pressedKeys.Length);
				if (pressedKeys != null)
					foreach (Keys k in pressedKeys)
						writer.Write((int)k);
				writer.Write(touches == null ? 0 : touches.Count);
				if (touches != null)
					foreach (TouchLocation t in touches) {
						writer.Write(t.Id);
						writer.Write(t.Position.X);
						writer.Write(t.Position.Y);
						writer.Write((int)t.State);
					}
				writer.Write(analogs == null ? 0 : analogs.Length);
				if (analogs != null)
					foreach (float a in analogs)
						writer.Write(a);
			}

			public void binary_read(System.IO.BinaryReader reader) {
				// Reads must follow the write order exactly; any mismatch shifts every value read
				// after it.
				packet_n = reader.ReadInt32();
				buttons = reader.ReadInt64();
				pressedKeys = new Keys[reader.ReadInt32()];
				for (int i = 0; i < pressedKeys.Length; i++)
					pressedKeys[i] = (Keys)reader.ReadInt32();
				int count = reader.ReadInt32();
				touches = new List<TouchLocation>(count);
				for (int i = 0; i < count; i++) {
					int id = reader.ReadInt32();
					// C# evaluates arguments left to right, so X is read before Y, matching the
					// write order.
					Vector2 position = new Vector2(reader.ReadSingle(), reader.ReadSingle());
					// Only the id, state and position come back; the TouchLocation is rebuilt from
					// those three.
					touches.Add(new TouchLocation(id, (TouchLocationState)reader.ReadInt32(), position));
				}
				analogs = new float[reader.ReadInt32()];
				for (int i = 0; i < analogs.Length; i++)
					analogs[i] = reader.ReadSingle();
			}
		}

		/// <summary>
		/// The input a replay plays back; while set, it stands for the devices.
		/// </summary>
		internal static Recorded_Input overrided_input;

		/// <summary>
		/// This frame's keyboard keys, touches and game pad buttons and sticks, as a recording
		/// keeps them.
		/// </summary>
		internal Recorded_Input current_input {
			get {
				// A set override stands in for the devices, and no device is read.
				if (overrided_input != null)
					return overrided_input;
				// Only player one's game pad is read.
				GamePadState pad = GamePad.GetState(PlayerIndex.One);
				long held = 0;
				// Each pressed button's flag is ORed into a long; casting through uint keeps a
				// flag with the top bit from spreading into the high bits.
				foreach (Buttons b in Enum.GetValues(typeof(Buttons)))
					if (pad.IsButtonDown(b))
						held |= (long)(uint)b;
				// Analogs are in the order left X, left Y, right X, right Y, left trigger, right
				// trigger, and binary_read restores them in that order.
				return new Recorded_Input {
					pressedKeys = Keyboard.GetState().GetPressedKeys(),
					touches = TouchPanel.GetState().ToList(),
					buttons = held,
					analogs = new float[] { pad.ThumbSticks.Left.X, pad.ThumbSticks.Left.Y, pad.ThumbSticks.Right.X, pad.ThumbSticks.Right.Y, pad.Triggers.Left, pad.Triggers.Right },
				};
			}
		}
		#endregion
		#region 13Abr18
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void deserialize(Recorded_Input r) {
        }
        #endregion

        /// <summary>
        /// An array of the given length with every entry set to the given value.
        /// </summary>
        sealed class InitArray<T> {
            readonly T[] array;
            /// <summary>
            /// Enumerable.Repeat gives length copies of value; for a reference type, all entries
            /// point at the same object.
            /// </summary>
            public InitArray(int length, T value) { array = Enumerable.Repeat(value, length).ToArray(); }
            /// <summary>
            /// The conversion hands out the inner array itself, so an array field set from
            /// InitArray is that very array.
            /// </summary>
            public static implicit operator T[](InitArray<T> a) { return a.array; }
        }

        /// <summary>
        /// Stick states kept per stick in old_stick_states and stick_states.
        /// </summary>
        private enum StickState {
            Inactive,
            Resting,
            Up,
            Down,
            Left,
            Right,
            NotSet,
            Holding,
            Moved,
        }
    }
}
