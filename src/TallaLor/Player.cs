using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The device the game is played on: its screen and the clip region drawing is held to.
	/// </summary>
	internal static partial class Player
	{
		/// <summary>
		/// The game's part of the screen.
		/// </summary>
		public static Rectangle game_screen
		{
			get { return new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height); }
		}

		public static readonly View_Port view_port = new View_Port();

		/// <summary>
		/// True when a touch screen is there.
		/// </summary>
		public static bool touch_active
		{
			get { return Microsoft.Xna.Framework.Input.Touch.TouchPanel.GetCapabilities().IsConnected; }
		}

		/// <summary>
		/// The shared windowskin that the message windows fall back to.
		/// </summary>
		public static Microsoft.Xna.Framework.Graphics.Texture2D windowskin
		{
			get { return Window.windowskin; }
		}

		/// <summary>
		/// The message positions (0 top, 1 middle, 2 bottom) where a message would hide what
		/// must stay seen.
		/// </summary>
		public static readonly List<int> messageBlockedPositions = new List<int>();

		/// <summary>
		/// The letters a tab marker leaves open for the speaker of a dialogue, '\t' while waiting
		/// for one.
		/// </summary>
		public static char dial_1_c;
		public static char dial_1_n;

		/// <summary>
		/// Input contexts pushed by the windows; a window takes its own off when it is done.
		/// </summary>
		static readonly Stack<object> contexts = new Stack<object>();

		public static void popContext(object context)
		{
			if (contexts.Count > 0 && contexts.Peek() == context)
				contexts.Pop();
		}

		/// <summary>
		/// The index in Globals.Fonts of the font the game's texts are written in.
		/// </summary>
		public static int font;

		/// <summary>
		/// Gives a surface the game's font.
		/// </summary>
		public static void installFont(Bitmap surface)
		{
			surface.font = font;
		}

		/// <summary>
		/// True once the ids of the player playing (account and save slot) are set.
		/// </summary>
		public static bool active
		{
			get { return !string.IsNullOrEmpty(HBTemp.selected_player_id) && HBTemp.selected_saveslot != null; }
		}

		/// <summary>
		/// Sets the ids of the player playing that are missing: the first save slot.
		/// </summary>
		public static void init_IDs()
		{
			if (HBTemp.selected_saveslot == null)
				HBTemp.selected_saveslot = 0;
		}
	}

	/// <summary>
	/// The region of the screen drawing is clipped to (the device's scissor rectangle); the
	/// region in force can be saved and restored.
	/// </summary>
	internal sealed class View_Port
	{
		public readonly Environments environments;

		public View_Port()
		{
			environments = new Environments(this);
		}

		public Rectangle region
		{
			get { return Globals.Graphics.spriteBatch.GraphicsDevice.ScissorRectangle; }
			set { Globals.Graphics.spriteBatch.GraphicsDevice.ScissorRectangle = value; }
		}

		public void set(int x, int y, int width, int height)
		{
			region = new Rectangle(x, y, width, height);
		}

		internal sealed class Environments
		{
			readonly View_Port owner;
			readonly Stack<Rectangle> saved = new Stack<Rectangle>();

			public Environments(View_Port owner)
			{
				this.owner = owner;
			}

			public void Push()
			{
				saved.Push(owner.region);
			}

			public void Pop()
			{
				owner.region = saved.Pop();
			}
		}
	}
}
