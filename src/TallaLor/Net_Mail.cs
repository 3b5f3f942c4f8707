// Stand-in for the game server's mail service (Net_Mail's sending and the mails downloaded): the mails are kept by GameServer in stubs/ServerHelper.cs.
using System;
using System.Collections.Generic;
using System.IO;
using TallaLor;

namespace TallaLor
{
	/// <summary>
	/// A mail between players: kept in the mailbox, and sent through the game server.
	/// </summary>
	public sealed class Net_Mail : IBinarizable
	{
		public long id_message;
		/// <summary>
		/// The display names of the sender and of the receiver.
		/// </summary>
		public string sender_DN = "";
		public string receiver_DN = "";
		public string subject = "";
		public string body = "";
		/// <summary>
		/// DateTime ticks, UTC.
		/// </summary>
		public long sendingTimeUTC;
		public bool read;

		public Net_Mail()
		{
		}

		/// <summary>
		/// Takes every field of the other mail.
		/// </summary>
		public void Set(Net_Mail other)
		{
			id_message = other.id_message;
			sender_DN = other.sender_DN;
			receiver_DN = other.receiver_DN;
			subject = other.subject;
			body = other.body;
			sendingTimeUTC = other.sendingTimeUTC;
			read = other.read;
		}

		/// <summary>
		/// Sends the mail from the logged-in player; the callback gets "0" when the server took it,
		/// "1" when the receiver is unknown.
		/// </summary>
		public void SendMail(Action<string> callback)
		{
			sender_DN = UserAccountInfo.UserName;
			long id = GameServer.send_mail(sender_DN, receiver_DN, subject, body);
			if (id >= 0)
				id_message = id;
			callback(id >= 0 ? GameServer.OK : GameServer.INVALID_DATA);
		}

		/// <summary>
		/// One line of the server's mail list: id, sender, receiver, subject, body, ticks, separated by
		/// tabs (tabs and line breaks of the texts made spaces).
		/// </summary>
		internal static string to_line(long id, string sender, string receiver, string subject, string body, long ticks)
		{
			return id + "\t" + flat(sender) + "\t" + flat(receiver) + "\t" + flat(subject) + "\t" + flat(body) + "\t" + ticks;
		}

		static string flat(string text)
		{
			return (text ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}

		internal static Net_Mail from_line(string line)
		{
			string[] fields = line.Split('\t');
			Net_Mail mail = new Net_Mail();
			mail.id_message = Convert.ToInt64(fields[0]);
			mail.sender_DN = fields[1];
			mail.receiver_DN = fields[2];
			mail.subject = fields[3];
			mail.body = fields[4];
			mail.sendingTimeUTC = Convert.ToInt64(fields[5]);
			return mail;
		}

		public void binary_write(BinaryWriter b)
		{
			b.Write(id_message);
			b.Write(sender_DN);
			b.Write(receiver_DN);
			b.Write(subject);
			b.Write(body);
			b.Write(sendingTimeUTC);
			b.Write(read);
		}

		public void binary_read(BinaryReader b)
		{
			id_message = b.ReadInt64();
			sender_DN = b.ReadString();
			receiver_DN = b.ReadString();
			subject = b.ReadString();
			body = b.ReadString();
			sendingTimeUTC = b.ReadInt64();
			read = b.ReadBoolean();
		}
	}
}

namespace RPGData
{
	/// <summary>
	/// The mails of a server answer.
	/// </summary>
	public sealed class MessagesDownloadedEventArgs : EventArgs
	{
		public List<Net_Mail> Messages = new List<Net_Mail>();

		/// <summary>
		/// Reads the mails from the answer's text, one a line; none when the download was cancelled.
		/// </summary>
		public void FillMessages(ProcedureData data, bool cancel)
		{
			Messages.Clear();
			if (cancel || string.IsNullOrEmpty(data.text))
				return;
			foreach (string line in data.text.Split('\n'))
				if (line.Trim().Length > 0)
					Messages.Add(Net_Mail.from_line(line.TrimEnd('\r')));
		}
	}
}
