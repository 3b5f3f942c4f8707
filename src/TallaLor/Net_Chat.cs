// Stand-in for the game server's global chat: the chat lines are kept in memory, and each answer is made from them.
using System;
using System.Collections.Generic;
using System.Text;

namespace TallaLor
{
	internal static class Net_Chat
	{
		/// <summary>
		/// Lines kept by the server; the oldest go first past this many.
		/// </summary>
		const int MAX_LINES = 200;

		sealed class Line
		{
			public int index;
			public int stamp;
			public int rank;
			public string sender;
			public string text;
		}

		static readonly List<Line> lines = new List<Line>();
		static int last_index;

		/// <summary>
		/// Hands the lines from senders of at least rankFilter (0 for all) to callback on the
		/// game's next update, one "index TAB stamp TAB [rank] name:text" a line.
		/// </summary>
		public static void getChatMessages(Action<string> callback, int rankFilter)
		{
			StringBuilder answer = new StringBuilder();
			lock (lines)
			{
				foreach (Line line in lines)
				{
					if (line.rank < rankFilter)
						continue;
					answer.Append(line.index).Append('\t').Append(line.stamp).Append('\t')
						.Append('[').Append(line.rank).Append("] ").Append(line.sender).Append(':').Append(line.text).Append("\r\n");
				}
			}
			string response = answer.ToString();
			Globals.RunOnNextUpdate(() => callback(response));
		}

		/// <summary>
		/// Posts a line as the logged-in player; fails when nobody is logged in.
		/// </summary>
		public static ProcedureData sendChatMessage(string text)
		{
			ProcedureData data = new ProcedureData();
			string sender = UserAccountInfo.UserName;
			if (string.IsNullOrEmpty(sender))
				throw new InvalidOperationException("Not logged in to the chat");
			Line line = new Line();
			line.sender = sender;
			line.text = text;
			line.stamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			line.rank = sender_rank(sender);
			lock (lines)
			{
				line.index = ++last_index;
				lines.Add(line);
				if (lines.Count > MAX_LINES)
					lines.RemoveAt(0);
			}
			data[ProcedureResult.SUCCESS] = true;
			return data;
		}

		/// <summary>
		/// The sender's rank in the ladder that the server holds, 0 when not in it.
		/// </summary>
		static int sender_rank(string sender)
		{
			return GameServer.rank_of_account(sender);
		}
	}
}
