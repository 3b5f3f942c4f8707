/*
 * Keeps the player's mail list, merges downloaded messages into it and reads and writes it as
 * binary. After every add or load, the list is rebuilt in sendingTimeUTC order, with read mails
 * ahead of unread ones sent at the same time. A downloaded mail whose id is already stored updates
 * the stored object. A new one is added and shown once per id in a popup that opens the messages
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPGData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TallaLor
{
	public sealed partial class Game_MailBox : IBinarizable
	{
		/// <summary>
		/// Stored as DateTime ticks, and read and written as a single long.
		/// </summary>
		public long last_refresh_timestamp_utc;	//datetime.Ticks
		public List<Net_Mail> all_mail;
		Window_InstantMessage instantMessaggeWindow	= null;
		/// <summary>
		/// Ids of the mails already shown in the new-mail popup.
		/// </summary>
		HashSet<long> mail_instant_window_sent = new HashSet<long>();
		
		public Game_MailBox()
		{
			all_mail = new List<Net_Mail>();
		}
		
		public void AddMail (Net_Mail mail)
		{
			all_mail.Add (mail);
			// OrderBy and ToList build a new list, so a reference held to the previous all_mail no
			// longer sees later changes.
			if(all_mail != null && all_mail.Count > 0)	all_mail = all_mail.OrderBy(o => o.sendingTimeUTC).ThenBy(o => !o.read).ToList();
		}
		
		
		
		public void DelMail (Net_Mail mail)
		{
			all_mail.Remove (mail);
		}




		/// <summary>
		/// The timestamp goes first as one Int64 and the list follows; binary_read reads them back
		/// in that same order.
		/// </summary>
		public void binary_write (BinaryWriter b)
		{
			b.Write(last_refresh_timestamp_utc);
			all_mail.binary_write(b);
		}
		
		public void binary_read (BinaryReader b)
		{
			last_refresh_timestamp_utc = b.ReadInt64();
			all_mail.Clear(); all_mail.AddRange(b.ReadList<Net_Mail>());
			if(all_mail != null && all_mail.Count > 0)	all_mail = all_mail.OrderBy(o => o.sendingTimeUTC).ThenBy(o => !o.read).ToList();
		}


		internal void readMail(Net_Mail target)
		{
			// The mail is matched by id_message, not by reference, so marking a copy also marks
			// the stored mail.
			Net_Mail mail = all_mail.Find (c => c.id_message == target.id_message);
			mail.read = true;
		}

		internal void parse_messages_list(ProcedureData data, ProcedureNodeCallback callback)
		{
			RPGData.MessagesDownloadedEventArgs args = new MessagesDownloadedEventArgs();
			args.FillMessages (data, Globals.scene.battle_procedure_cancel_requested);

			// Duplicate ids within one download collapse to their first entry.
			var group = from mail in args.Messages
				group mail by mail.id_message;

			foreach (var messageGroup in group) 
			{
				var mail = messageGroup.First();
				Net_Mail alreadyDownloaded = all_mail.FirstOrDefault ((stored) => (stored.id_message == mail.id_message));
				if (alreadyDownloaded != null)
				{
					// The stored read flag is copied onto the incoming mail before Set is called
					// with it, so the local read state is part of what Set receives.
					mail.read = alreadyDownloaded.read;
					alreadyDownloaded.Set(mail);
					continue;
				}
				AddMail (mail);
				showMailInInstantWindow (mail);
			}

			// The callback always gets true, whether or not anything was new.
			if (callback != null)
			{
				callback(true, data);
			}
		}		
		
		private void showMailInInstantWindow(Net_Mail mail)
		{
			if(Globals.previous_scene is TallaLor.Scene_StartupBase)
			{
				return;
			}
			if(mail_instant_window_sent.Contains(mail.id_message))
			{
				return;
			}
			if(mail.read)
			{
				return;
			}
			// The id is recorded before the window is built, so a mail is announced at most once
			// per mailbox even if it arrives again.
			mail_instant_window_sent.Add(mail.id_message);
			instantMessaggeWindow = new Window_InstantMessage(GameTexts.MESSAGE_NEW, new Window_Base(0,0,1,1));
			instantMessaggeWindow.onAccept += new Window_TextInput.VoidFuncHandler((d) =>
					{
						Globals.scene.full_process_has_terminated = true;
						Globals.scene_stack_push(new Scene_Messages()); 
					});
			instantMessaggeWindow.change_heading_text_options(mail.sender_DN);
			instantMessaggeWindow.change_MAIN_text_options(mail.subject);
			Globals.scene.all_windows.Add(instantMessaggeWindow);
			Globals.scene.scenes_which_can_interrupt_initialization.Add(Globals.scene as Scene_Base); 
		}
		
		internal void SendMail(Net_Mail mail, Action<string> callback)
		{
			mail.SendMail(callback);
		}
		
	}
}
