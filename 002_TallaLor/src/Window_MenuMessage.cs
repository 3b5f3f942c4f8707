using System;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The box of Globals.game_message on a menu screen, which has no map for the message window:
	/// its lines at the foot of the screen; with choices, the confirm key picks the first (OK,
	/// Yes) and the back key the last (No).
	/// </summary>
	internal sealed class Window_MenuMessage : Window_Base
	{
		string shown;

		public Window_MenuMessage(int screen_width, int screen_height) : base(new Rectangle(0, screen_height - 160, screen_width, 160))
		{
			visible = false;
		}

		public override void Update()
		{
			base.Update();
			Game_Message message = Globals.game_message;
			visible = message.busy;
			if (!visible)
			{
				shown = null;
				return;
			}
			string text = string.Join(Environment.NewLine, message.texts);
			if (text != shown)
			{
				shown = text;
				contents.clear();
				string[] lines = text.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.None);
				for (int i = 0; i < lines.Length; i++)
					contents.draw_text(0, i * WLH, contents.width, WLH, lines[i]);
			}
			Action<int> proc = message.choice_proc;
			if (proc == null || message.choices == null || message.choices.Length == 0)
				return;
			int choice = Input.trigger(RGSS_Keys.C) ? 0 : Input.trigger(RGSS_Keys.B) && message.choices.Length > 1 ? message.choices.Length - 1 : -1;
			if (choice < 0)
				return;
			message.terminateMessage();
			proc(choice);
		}
	}
}
