using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// The screens that keyboard navigation can be given to.
	/// </summary>
	internal enum UIManager_Screen
	{
		SCREEN_CHAT,
	}

	/// <summary>
	/// The chat's filters: which senders' lines are asked of the server and shown.
	/// </summary>
	internal static class CheckLora
	{
		/// <summary>
		/// A chat line as the filters see it.
		/// </summary>
		internal interface IChatLine
		{
			string sender { get; }
			int sender_rank { get; }
		}

		internal sealed class UserFilter
		{
			/// <summary>
			/// Lowest rank of the senders shown; 0 shows all.
			/// </summary>
			public int rankFilter;
			/// <summary>
			/// Most lines shown at once.
			/// </summary>
			public int maxPlayers;
		}

		internal sealed class SenderFilter
		{
			public int maxPlayers = 16;
			/// <summary>
			/// Senders whose lines are not shown.
			/// </summary>
			public HashSet<string> blocked = new HashSet<string>();

			/// <summary>
			/// The lines that pass: no blocked sender and, when ranks are shown, a sender of at
			/// least the filter's rank. Lines with no sender (the screen's own) always pass.
			/// </summary>
			public List<T> Filter<T>(List<T> lines, UserFilter filter, bool showRank) where T : class, IChatLine
			{
				List<T> passed = new List<T>();
				foreach (T line in lines)
				{
					if (line == null)
						continue;
					if (!string.IsNullOrEmpty(line.sender))
					{
						if (blocked.Contains(line.sender))
							continue;
						if (showRank && line.sender_rank < filter.rankFilter)
							continue;
					}
					passed.Add(line);
				}
				return passed;
			}
		}

		public static UserFilter userFilter = new UserFilter();
		public static SenderFilter senderFilter = new SenderFilter();
	}
}
