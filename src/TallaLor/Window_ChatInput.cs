using System;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The line where the player types a chat message; Enter hands the text to onAccept.
	/// </summary>
	internal sealed class Window_ChatInput : Window_TextInput
	{
		public event VoidFuncHandler onAccept;

		/// <summary>
		/// The window the navigation goes back to when the input closes.
		/// </summary>
		readonly Window_Base parent_window;
		readonly int max_length;
		string text = "";
		internal bool listening;
		bool dirty = true;

		/// <summary>
		/// Set once a line has been accepted: the screen then opens a new input.
		/// </summary>
		public bool line_accepted;

		/// <summary>
		/// The pointer is over the window's letters.
		/// </summary>
		public bool pointing_something { set { _pointing_something = value; } }
		bool _pointing_something;

		public Window_ChatInput(int x, int y, int width, int height, Window_Base parent, bool upper_case, int max_length) : base()
		{
			initialize(new Rectangle(x, y, width, height));
			this.parent_window = parent;
			this.max_length = max_length;
			this.fontColor = normal_color;
			this.active = true;
			Game1.Instance1.Window.TextInput += on_text_input;
			listening = true;
		}

		void on_text_input(object sender, TextInputEventArgs e)
		{
			if (!active)
				return;
			if (e.Key == Microsoft.Xna.Framework.Input.Keys.Enter)
			{
				string line = text;
				text = "";
				dirty = true;
				stop_listening();
				line_accepted = true;
				if (onAccept != null)
					onAccept(line);
			}
			else if (e.Key == Microsoft.Xna.Framework.Input.Keys.Back)
			{
				if (text.Length > 0)
					text = text.Substring(0, text.Length - 1);
				dirty = true;
			}
			else if (!char.IsControl(e.Character) && text.Length < max_length)
			{
				text += e.Character;
				dirty = true;
			}
		}

		/// <summary>
		/// Empties the typed text.
		/// </summary>
		public void clear()
		{
			text = "";
			dirty = true;
		}

		void stop_listening()
		{
			if (listening)
				Game1.Instance1.Window.TextInput -= on_text_input;
			listening = false;
		}

		/// <summary>
		/// True when pos is on the window's letters.
		/// </summary>
		public bool is_type_letter(Vector2 pos, bool include_border)
		{
			int border = include_border ? 0 : 16;
			return pos.X >= x + border && pos.X < x + width - border && pos.Y >= y + border && pos.Y < y + height - border;
		}

		/// <summary>
		/// Moves the keyboard navigation: x = -1 takes it off the input and back to the window
		/// below, -2 leaves it in the input.
		/// </summary>
		public void gestisci_navigazione(Vector2 position, UIManager_Screen[] screens)
		{
			if (position.X == -1)
			{
				active = false;
				if (parent_window != null)
					parent_window.active = true;
			}
			else
				active = true;
		}

		public override void Update()
		{
			base.Update();
			if (dirty)
			{
				dirty = false;
				create_contents();
				draw_text_now(width - 32, 16, 16, 0, text + (active ? "_" : ""));
			}
		}

		public override void Dispose()
		{
			stop_listening();
			base.Dispose();
		}
	}
}
