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
			body_window = new Window_Help(new Rectangle(0, 0, w, 64));
			body_window.set_text("");
			all_windows.Add(body_window);
			refresh_list();
			// the server's mails join the box, and the list shows them
			ProcFactory.download_mails((success, data) =>
			{
				if (success)
					refresh_list();
			});
		}

		/// <summary>
		/// The list of the mails in the box, an unread one marked with a star; the cursor stays on
		/// its row.
		/// </summary>
		void refresh_list()
		{
			int index = list_window == null ? 0 : list_window.index;
			mails = new List<Net_Mail>(Globals.game_mailbox.all_mail ?? new List<Net_Mail>());
			mails.Sort((a, b) => b.sendingTimeUTC.CompareTo(a.sendingTimeUTC));
			string[] lines = new string[mails.Count];
			for (int i = 0; i < mails.Count; i++)
				lines[i] = (mails[i].read ? "  " : "* ") + mails[i].sender_DN + ": " + mails[i].subject;
			if (list_window != null)
			{
				all_windows.Remove(list_window);
				list_window.Dispose();
			}
			list_window = new Window_Command(new Rectangle(0, 64, w, h - 64), lines, mails.Count > 0 ? System.Math.Min(System.Math.Max(index, 0), mails.Count - 1) : -1, 0, 1);
			all_windows.Add(list_window);
		}

		public sealed override void Update()
		{
			base.Update();
			list_window.Update();
			body_window.Update();
			// a decision leaves the window's index at -(1 + the row chosen)
			if (Input.trigger(RGSS_Keys.C) && list_window.index < 0)
				list_window.index = -(1 + list_window.index);
			int index = list_window.index;
			if (Input.trigger(RGSS_Keys.C) && index >= 0 && index < mails.Count)
			{
				Globals.game_mailbox.readMail(mails[index]);
				body_window.set_text(mails[index].body);
				refresh_list();
			}
			update_return_scene();
		}

		protected sealed override void returnScene()
		{
			returnToBackGroundScene(false);
		}
	}
}
