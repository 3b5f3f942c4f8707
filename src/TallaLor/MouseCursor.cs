using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// The pointer on the game's window (the touch, else the mouse), and where the keyboard
	/// navigation stands when the pointer gives way to it.
	/// </summary>
	internal sealed class MouseCursor
	{
		/// <summary>
		/// The navigation position; (-1, -1) when the navigation is off.
		/// </summary>
		public Vector2 navigation = new Vector2(-1, -1);
		public UIManager_Screen[] screens;

		public Vector2 CurrentPosition()
		{
			TouchCollection touches = TouchPanel.GetState();
			if (touches.Count > 0)
				return touches[0].Position;
			MouseState mouse = Mouse.GetState();
			return new Vector2(mouse.X, mouse.Y);
		}

		public bool TouchIsOutOfGameFrameBounds()
		{
			Vector2 position = CurrentPosition();
			Viewport viewport = Game1.Instance1.GraphicsDevice.Viewport;
			return position.X < 0 || position.Y < 0 || position.X >= viewport.Width || position.Y >= viewport.Height;
		}

		/// <summary>
		/// Moves the navigation for the screens: (-1, -1) turns it off, (-2, -2) leaves it as it is.
		/// </summary>
		public void gestisci_navigazione(Vector2 position, UIManager_Screen[] screens)
		{
			if (position.X == -2 && position.Y == -2)
				return;
			navigation = position;
			this.screens = screens;
		}
	}

	/// <summary>
	/// Challenge sections announced in the chat by their one-letter codes, and whether the
	/// challenge has started.
	/// </summary>
	internal sealed class ChallengeSections
	{
		public readonly System.Collections.Generic.List<string> sections = new System.Collections.Generic.List<string>();
		public bool started;

		public void addSectionChallenge(string code)
		{
			lock (sections)
				sections.Add(code);
		}

		public void Start()
		{
			started = true;
		}
	}
}
