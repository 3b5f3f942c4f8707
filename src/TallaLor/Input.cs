using System;
using Microsoft.Xna.Framework.Input;

namespace TallaLor
{
	/// <summary>
	/// The key bound to each of the 128 input slots, saved with the options.
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// A key code as in XNA's Keys, all of which fit in a byte.
		/// </summary>
		public enum Key : byte { }

		static readonly Key[] buttons = new Key[128];

		/// <summary>
		/// A code that is no key is rejected.
		/// </summary>
		public static void set(byte slot, Key key)
		{
			if (!Enum.IsDefined(typeof(Keys), (int)key))
				throw new ArgumentOutOfRangeException("key");
			buttons[slot] = key;
		}

		public static Key Get_Button(byte slot)
		{
			return buttons[slot];
		}

		static KeyboardState now_keys, old_keys;
		static readonly int[] held_frames = new int[Enum.GetValues(typeof(RGSS_Keys)).Length];

		/// <summary>
		/// The keyboard keys of each RGSS button.
		/// </summary>
		static readonly Keys[][] rgss_keys = new Keys[][] {
			new[] { Keys.Escape, Keys.X },	// B
			new[] { Keys.Enter, Keys.Space, Keys.Z },	// C
			new[] { Keys.Down },
			new[] { Keys.Up },
			new[] { Keys.Left },
			new[] { Keys.Right },
			new[] { Keys.PageUp, Keys.Q },			// L
			new[] { Keys.PageDown, Keys.W },		// R
			new[] { Keys.A, Keys.LeftShift },		// X
		};

		/// <summary>
		/// Reads the keyboard; once a frame, before the scene's update.
		/// </summary>
		public static void Update()
		{
			// A second read in the same frame takes that frame's touch.
			if (last_update_frame == Globals.Graphics.frame_count)
				touch_taken_frame = last_update_frame;
			last_update_frame = Globals.Graphics.frame_count;
			old_keys = now_keys;
			now_keys = Keyboard.GetState();
			for (int i = 0; i < held_frames.Length; i++)
				held_frames[i] = press((RGSS_Keys)i) ? held_frames[i] + 1 : 0;
		}

		/// <summary>
		/// Buttons outside RGSS's set: Zoom is the Tab key, Menu (the main menu) the M key.
		/// </summary>
		internal static class Button
		{
			public static readonly Held Zoom = new Held(Keys.Tab);
			public static readonly Held Menu = new Held(Keys.M);

			internal sealed class Held
			{
				readonly Keys key;

				public Held(Keys key)
				{
					this.key = key;
				}

				public bool held
				{
					get { return down(key); }
				}

				/// <summary>
				/// True on the frame the key goes down.
				/// </summary>
				public bool trigger
				{
					get { return down(key) && !old_keys.IsKeyDown(key); }
				}
			}
		}

		/// <summary>
		/// True while any of the keys is held.
		/// </summary>
		internal static bool Press(Keys[] keys)
		{
			foreach (Keys k in keys)
				if (now_keys.IsKeyDown(k)) return true;
			return false;
		}

		/// <summary>
		/// True while any of the buttons of the first gamepad is held.
		/// </summary>
		internal static bool Press(Buttons[] buttons)
		{
			GamePadState pad = GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One);
			foreach (Buttons b in buttons)
				if (pad.IsButtonDown(b)) return true;
			return false;
		}

		/// <summary>
		/// True while the key is held as a game button: the keys that type letters and the space
		/// only type while the scene on top has a text input open.
		/// </summary>
		static bool down(Keys k)
		{
			return now_keys.IsKeyDown(k) && !((k == Keys.Space || k >= Keys.A && k <= Keys.Z) && Globals.scene != null
				&& Globals.scene.all_windows.Exists(w => w.active && w is Window_ChatInput && ((Window_ChatInput)w).listening));
		}

		internal static bool press(RGSS_Keys button)
		{
			foreach (Keys k in rgss_keys[(int)button])
				if (down(k)) return true;
			return false;
		}

		/// <summary>
		/// True on the frame the button goes down.
		/// </summary>
		internal static bool trigger(RGSS_Keys button)
		{
			foreach (Keys k in rgss_keys[(int)button])
				if (down(k) && !old_keys.IsKeyDown(k)) return true;
			return false;
		}

		static readonly DateTime[] accepted_at = new DateTime[Enum.GetValues(typeof(RGSS_Keys)).Length];

		/// <summary>
		/// True on the frame the button goes down, if its last press taken this way was at least
		/// ms milliseconds before.
		/// </summary>
		internal static bool trigger(RGSS_Keys button, int ms)
		{
			if (!trigger(button) || (DateTime.UtcNow - accepted_at[(int)button]).TotalMilliseconds < ms)
				return false;
			accepted_at[(int)button] = DateTime.UtcNow;
			return true;
		}

		static int touch_taken_frame = -1, last_update_frame = -1;

		/// <summary>
		/// The touch that began this frame, by the third of the screen it is in; a touch held
		/// from before is ControlTouchTrigger. A touch taken by Update reads as none.
		/// </summary>
		internal static TouchState triggerState
		{
			get
			{
				if (touch_taken_frame == Globals.Graphics.frame_count)
					return TouchState.None;
				var touches = Microsoft.Xna.Framework.Input.Touch.TouchPanel.GetState();
				if (touches.Count == 0)
					return TouchState.None;
				var touch = touches[0];
				if (touch.State == Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Moved)
					return TouchState.ControlTouchTrigger;
				if (touch.State != Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Pressed)
					return TouchState.None;
				int third = (int)(touch.Position.X * 3 / Math.Max(1, Globals.Graphics.width));
				return third <= 0 ? TouchState.ControlLeftTouch : third == 1 ? TouchState.ControlMiddleTouch : TouchState.ControlRightTouch;
			}
		}

		/// <summary>
		/// True when the button goes down, then every 6 frames after it was held 24 (as RGSS).
		/// </summary>
		internal static bool repeat(RGSS_Keys button)
		{
			int held = held_frames[(int)button];
			return held == 1 || (held > 24 && (held - 24) % 6 == 0);
		}
	}
}
