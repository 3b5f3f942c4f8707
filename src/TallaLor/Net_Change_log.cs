// Stand-in for the game server's change-log service: the entries are kept in the file changelog.txt of the documents folder, one "id<TAB>category<TAB>text" a line.
using System;
using System.Collections.Generic;
using System.IO;

namespace TallaLor
{
	internal static class Net_Change_log
	{
		public const string SCREEN_COUNT = "change_log_count";
		public const string POST_COUNT = "count";
		public const string SCREEN_CHANGE_LOGS = "change_logs";
		public const string POST_CHANGE_LOGS = "logs";
		public const string POST_CHANGE_LOG_ID = "id";
		public const string POST_CHANGE_LOG_CATEGORY = "category";
		public const string POST_CONTENT = "content";

		/// <summary>
		/// Entries sent for one page.
		/// </summary>
		public const int PAGE_SIZE = 10;

		/// <summary>
		/// Set by the client while it still asks for more pages.
		/// </summary>
		public static bool query_more_logs;

		static readonly object serverLock = new object();
		static List<string[]> entries = new List<string[]>();
		static int requested_page;

		static string file_name
		{
			get
			{
				return FileManager.DocumentsPath + "changelog.txt";
			}
		}

		/// <summary>
		/// Asks the server for a page of entries, counted from 1; the answer is read through
		/// parse_change_logs.
		/// </summary>
		public static ProcedureData request_change_logs(int page)
		{
			ProcedureData data = new ProcedureData();
			lock (serverLock)
			{
				entries = new List<string[]>();
				if (File.Exists(file_name))
				{
					foreach (string line in File.ReadAllLines(file_name))
					{
						string[] fields = line.Split(new char[] { '\t' }, 3);
						int number;
						if (fields.Length == 3 && int.TryParse(fields[0], out number) && int.TryParse(fields[1], out number))
							entries.Add(fields);
					}
				}
				requested_page = page;
			}
			data[ProcedureResult.SUCCESS] = page >= 1;
			return data;
		}

		/// <summary>
		/// Answers each field asked in query from the last requested page; a handler of the query
		/// gets its answer node. Fails on a field the service does not have.
		/// </summary>
		public static ProcedureData parse_change_logs(ProcedureNode query, ProcedureData input)
		{
			ProcedureData data = new ProcedureData();
			ProcedureNode root = new ProcedureNode();
			bool success = true;
			lock (serverLock)
			{
				foreach (ProcedureNode asked in query.Children())
				{
					ProcedureNode answer;
					if (asked.Screen == SCREEN_COUNT && asked.Key == POST_COUNT)
					{
						answer = new ProcedureNode(POST_COUNT, entries.Count.ToString());
					}
					else if (asked.Screen == SCREEN_CHANGE_LOGS && asked.Key == POST_CHANGE_LOGS)
					{
						answer = new ProcedureNode(POST_CHANGE_LOGS, null);
						int first = (requested_page - 1) * PAGE_SIZE;
						for (int i = Math.Max(0, first); i < entries.Count && i < first + PAGE_SIZE; i++)
						{
							ProcedureNode entry = new ProcedureNode(POST_CHANGE_LOGS, null);
							entry.Add(new ProcedureNode(POST_CHANGE_LOG_ID, entries[i][0]));
							entry.Add(new ProcedureNode(POST_CHANGE_LOG_CATEGORY, entries[i][1]));
							entry.Add(new ProcedureNode(POST_CONTENT, entries[i][2]));
							answer.Add(entry);
						}
					}
					else
					{
						success = false;
						continue;
					}
					if (asked.on_answer != null)
						asked.on_answer(answer);
					root.Add(answer);
				}
			}
			data.rootNode = root;
			data[ProcedureResult.SUCCESS] = success;
			return data;
		}
	}
}
