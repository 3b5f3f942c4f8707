using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The mailbox: the mails received, newest first; choosing one shows it and marks it read.
	/// </summary>
	internal sealed class Scene_Messages : Scene_Base
	{
		Window_Command list_window;
		Window_Help body_window;
		List<Net_Mail> mails;

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.Messages;
			}
		}

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.MENU;
			}
		}

		public sealed override void start()
		{
			base.start();
			mails = new List<Net_Mail>(Globals.game_mailbox.all_mail ?? new List<Net_Mail>());
			mails.Sort((a, b) => b.sendingTimeUTC.CompareTo(a.sendingTimeUTC));
			string[] lines = new string[mails.Count];
			for (int i = 0; i < mails.Count; i++)
				lines[i] = (mails[i].read ? "  " : "* ") + mails[i].sender_DN + ": " + mails[i].subject;
			body_window = new Window_Help(new Rectangle(0, 0, w, 64));
			body_window.set_text("");
			list_window = new Window_Command(new Rectangle(0, 64, w, h - 64), lines, mails.Count > 0 ? 0 : -1, 0, 1);
			all_windows.Add(body_window);
			all_windows.Add(list_window);
		}

		public sealed override void Update()
		{
			base.Update();
			list_window.Update();
			body_window.Update();
			int index = list_window.index;
			if (Input.trigger(RGSS_Keys.C) && index >= 0 && index < mails.Count)
			{
				Globals.game_mailbox.readMail(mails[index]);
				body_window.set_text(mails[index].body);
			}
			update_return_scene();
		}

		protected sealed override void returnScene()
		{
			returnToBackGroundScene(false);
		}
	}
}
