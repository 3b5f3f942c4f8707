// Stand-in for the game's online server and its request router (ServerHelper, Router_UserAction): the server's state (accounts, ladder, friends, feedback, mails, public battle data) is kept in memory in GameServer, and each answer is computed from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TallaLor
{
	/// <summary>
	/// A request to the server's user-action router: the action number, three numbers and a target
	/// (a number or a user name), then the action's arguments (the user first).
	/// </summary>
	public sealed class Router_UserAction
	{
		public readonly int action;
		public readonly int a;
		public readonly int b;
		public readonly object c;
		public readonly object[] args;

		public Router_UserAction(int action, int a, int b, object c, params object[] args)
		{
			this.action = action;
			this.a = a;
			this.b = b;
			this.c = c;
			this.args = args;
		}

		/// <summary>
		/// The argument at index as text, "" when absent.
		/// </summary>
		public string arg(int index)
		{
			if (index >= args.Length || args[index] == null)
				return "";
			return Convert.ToString(args[index], CultureInfo.InvariantCulture);
		}

		public int arg_int(int index)
		{
			int value;
			return int.TryParse(arg(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}

	/// <summary>
	/// Sends requests to the server. method() sends the request and hands the answer (text, action
	/// name, status: 0 answered, 1 bad request) to the callback; the call it returns is done when
	/// execute() returns.
	/// </summary>
	public static class ServerHelper
	{
		public sealed class Call
		{
			readonly System.Threading.ManualResetEventSlim done = new System.Threading.ManualResetEventSlim(false);

			internal void complete()
			{
				done.Set();
			}

			/// <summary>
			/// Waits until the server has answered.
			/// </summary>
			public void execute()
			{
				done.Wait();
			}
		}

		public static Call method(Router_UserAction request)
		{
			return method(request, (Action<string, string, int>)null);
		}

		public static Call method(Router_UserAction request, Action<string> callback)
		{
			return method(request, (result, actionName, status) =>
			{
				if (callback != null)
					callback(result);
			});
		}

		public static Call method(Router_UserAction request, Action<string, string, int> callback)
		{
			Call call = new Call();
			int status;
			string result = GameServer.route(request, out status);
			call.complete();
			if (callback != null)
				callback(result, GameServer.action_name(request.action), status);
			return call;
		}
	}

	/// <summary>
	/// The server's state and the answer to each request.
	/// </summary>
	public static class GameServer
	{
		/// <summary>
		/// Result codes of the actions that change something.
		/// </summary>
		public const string OK = "0", INVALID_DATA = "1";

		/// <summary>
		/// Rank points of a new account, and the points from one rank to the next.
		/// </summary>
		public const int START_POINTS = 1000, RANK_STEP = 500;

		/// <summary>
		/// Rows of the ladder sent for one page.
		/// </summary>
		public const int LADDER_PAGE = 15;

		public sealed class Account
		{
			public string name;
			public string display_name;
			public string email;
			public byte[] salt;
			public byte[] password_hash;
			public int rank_points = START_POINTS;
			public int wins, losses;
			public bool banned;
			/// <summary>
			/// What the account's last ranked result made public for its challengers.
			/// </summary>
			public int representative = 1;
			public string spin_up_id = "";
			public string last_opponent = "";
			public int soft_currency;
		}

		public sealed class FeedbackEntry
		{
			public int id;
			public string author;
			public string text;
			public HashSet<string> likes = new HashSet<string>();
		}

		public sealed class Mail
		{
			public long id;
			public string sender, receiver, subject, body;
			public long sending_time_utc;
		}

		static readonly object serverLock = new object();
		static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		/// <summary>
		/// Friend requests as (from, to); friendships as both names in a pair.
		/// </summary>
		static readonly HashSet<Tuple<string, string>> requests = new HashSet<Tuple<string, string>>();
		static readonly HashSet<Tuple<string, string>> friendships = new HashSet<Tuple<string, string>>();
		/// <summary>
		/// Players blocked as (who blocks, whom): their requests to the one who blocks are refused.
		/// </summary>
		static readonly HashSet<Tuple<string, string>> blocks = new HashSet<Tuple<string, string>>();
		static readonly List<FeedbackEntry> feedbacks = new List<FeedbackEntry>();
		static readonly List<Mail> mails = new List<Mail>();
		static readonly HashSet<string> recorded_battles = new HashSet<string>();
		/// <summary>
		/// The input recordings sent with the ranked results, by "user.battle id".
		/// </summary>
		static readonly Dictionary<string, byte[]> battle_recordings = new Dictionary<string, byte[]>();
		static long last_mail_id;

		public static string action_name(int action)
		{
			switch (action)
			{
			case 3: return "feedback_list";
			case 4: return "ladder";
			case 5: return "friend_list";
			case 6: return "friend_request";
			case 7: return "friend_remove";
			case 8: return "friend_accept";
			case 9: return "post_message";
			case 10: return "battle_result";
			case 11: return "feedback_like";
			case 12: return "friend_block";
			case 13: return "friend_unblock";
			case 14: return "account_delete";
			case 15: return "battle_recording";
			case 20: return "challenger_data";
			case 21: return "three_opponents";
			case 29: return "public_table";
			case 111: return "rank_data";
			default: return "action_" + action;
			}
		}

		static byte[] hash(byte[] salt, string password)
		{
			using (SHA256 sha = SHA256.Create())
				return sha.ComputeHash(salt.Concat(Encoding.UTF8.GetBytes(password ?? "")).ToArray());
		}

		/// <summary>
		/// Creates an account; "0", or "1" when the name is taken or empty.
		/// </summary>
		public static string register(string name, string email, string password)
		{
			lock (serverLock)
			{
				if (string.IsNullOrEmpty(name) || accounts.ContainsKey(name))
					return INVALID_DATA;
				Account account = new Account();
				account.name = name;
				account.email = email;
				account.salt = new byte[16];
				RandomNumberGenerator.Fill(account.salt);
				account.password_hash = hash(account.salt, password);
				accounts[name] = account;
				return OK;
			}
		}

		/// <summary>
		/// True when the account exists and the password is its own.
		/// </summary>
		public static bool login(string name, string password)
		{
			lock (serverLock)
			{
				Account account;
				if (name == null || !accounts.TryGetValue(name, out account))
					return false;
				return CryptographicOperations.FixedTimeEquals(account.password_hash, hash(account.salt, password));
			}
		}

		/// <summary>
		/// Why the login is refused, null when the account exists and the password is its own.
		/// </summary>
		public static string login_error(string name, string password)
		{
			lock (serverLock)
			{
				if (name == null || !accounts.ContainsKey(name))
					return "No account is named " + name;
				return login(name, password) ? null : "Wrong password for " + name;
			}
		}

		/// <summary>
		/// The name of the account with this mail, null when none has it.
		/// </summary>
		public static string account_of_email(string email)
		{
			lock (serverLock)
			{
				foreach (Account account in accounts.Values)
					if (account.email == email)
						return account.name;
				return null;
			}
		}

		/// <summary>
		/// Gives the account a new password and e-mails it to the account, on the console; false when
		/// the account is unknown.
		/// </summary>
		public static bool reset_password(string name)
		{
			lock (serverLock)
			{
				Account account;
				if (name == null || !accounts.TryGetValue(name, out account))
					return false;
				byte[] random = new byte[6];
				RandomNumberGenerator.Fill(random);
				string password = Convert.ToBase64String(random);
				account.password_hash = hash(account.salt, password);
				Console.WriteLine("E-mail to " + name + ": Password reset, your new password: " + password);
				return true;
			}
		}

		/// <summary>
		/// Requests sent to the game's support: the sender's mail address and the text.
		/// </summary>
		public static readonly List<KeyValuePair<string, string>> support_requests = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// Files a request to the support from the account with this mail; false when no account has it.
		/// </summary>
		public static bool support_request(string email, string text)
		{
			lock (serverLock)
			{
				if (account_of_email(email) == null)
					return false;
				support_requests.Add(new KeyValuePair<string, string>(email, text));
				return true;
			}
		}

		/// <summary>
		/// Saves the account's display name; false when the account is unknown or the name empty.
		/// </summary>
		public static bool set_display_name(string name, string display_name)
		{
			lock (serverLock)
			{
				Account account;
				if (name == null || string.IsNullOrEmpty(display_name) || !accounts.TryGetValue(name, out account))
					return false;
				account.display_name = display_name;
				return true;
			}
		}

		/// <summary>
		/// Puts a mail in the receiver's box; its id, or -1 when the receiver is unknown.
		/// </summary>
		public static long send_mail(string sender, string receiver, string subject, string body)
		{
			lock (serverLock)
			{
				if (receiver == null || !accounts.ContainsKey(receiver))
					return -1;
				Mail mail = new Mail();
				mail.id = ++last_mail_id;
				mail.sender = sender;
				mail.receiver = receiver;
				mail.subject = subject;
				mail.body = body;
				mail.sending_time_utc = DateTime.UtcNow.Ticks;
				mails.Add(mail);
				return mail.id;
			}
		}

		/// <summary>
		/// The mails of the receiver, oldest first.
		/// </summary>
		public static List<Mail> mails_of(string receiver)
		{
			lock (serverLock)
				return mails.Where(m => m.receiver == receiver).OrderBy(m => m.sending_time_utc).ToList();
		}

		static Tuple<string, string> pair(string one, string other)
		{
			return string.CompareOrdinal(one, other) < 0 ? Tuple.Create(one, other) : Tuple.Create(other, one);
		}

		/// <summary>
		/// The ladder, the most rank points first.
		/// </summary>
		static List<Account> ladder()
		{
			return accounts.Values.Where(x => !x.banned).OrderByDescending(x => x.rank_points).ThenBy(x => x.name, StringComparer.Ordinal).ToList();
		}

		static int position_of(string name)
		{
			List<Account> rows = ladder();
			return rows.FindIndex(x => x.name == name) + 1;
		}

		/// <summary>
		/// The rank (1 up) that the rank points reach.
		/// </summary>
		static int rank_of(int points)
		{
			return Math.Max(1, points / RANK_STEP);
		}

		/// <summary>
		/// The rank of the account, 0 when there is no such account.
		/// </summary>
		public static int rank_of_account(string name)
		{
			lock (serverLock)
			{
				Account account;
				return name != null && accounts.TryGetValue(name, out account) ? rank_of(account.rank_points) : 0;
			}
		}

		static string ladder_row(Account account, int position)
		{
			return position + ";" + account.wins + ";" + account.name + ";" + account.losses + ";" + account.rank_points + ";" + rank_of(account.rank_points);
		}

		/// <summary>
		/// Answers a request; status 0 when answered, 1 when the user is unknown or the action is not
		/// served.
		/// </summary>
		public static string route(Router_UserAction request, out int status)
		{
			lock (serverLock)
			{
				status = 0;
				switch (request.action)
				{
				case 29:
					return public_table(request, out status);
				}
				string user = request.arg(0);
				Account me;
				if (!accounts.TryGetValue(user, out me))
				{
					status = 1;
					return INVALID_DATA;
				}
				switch (request.action)
				{
				case 3:
					return feedback_list(user);
				case 4:
					return ladder_page(request);
				case 5:
					return friend_list(user);
				case 6:
					return friend_request(user, request.arg(1));
				case 7:
					return friend_remove(user, request.arg(1));
				case 8:
					return friend_accept(user, request.arg(1));
				case 9:
					return post_message(request, user);
				case 10:
					return battle_result(request, me);
				case 11:
					return feedback_like(user, request.arg_int(1));
				case 12:
					return friend_block(user, request.arg(1));
				case 13:
					return blocks.Remove(Tuple.Create(user, request.arg(1))) ? OK : INVALID_DATA;
				case 14:
					return account_delete(user);
				case 15:
					return battle_recording(request, me);
				case 20:
					return challenger_data(request.arg(1));
				case 21:
					return three_opponents(me);
				case 111:
					return rank_data(me);
				default:
					status = 1;
					return INVALID_DATA;
				}
			}
		}

		/// <summary>
		/// One feedback a line: id, likes, text (its commas made spaces), 1 when the user liked it.
		/// </summary>
		static string feedback_list(string user)
		{
			StringBuilder answer = new StringBuilder();
			foreach (FeedbackEntry entry in feedbacks)
				answer.Append(entry.id).Append(',').Append(entry.likes.Count).Append(',').Append(entry.text.Replace(',', ' '))
					.Append(',').Append(entry.likes.Contains(user) ? "1" : "0").Append(Environment.NewLine);
			return answer.ToString();
		}

		/// <summary>
		/// Rows of the ladder "position;wins;name;losses;points;rank", one a line: the page from the
		/// start asked for (counted from 0; the client has already moved it in the direction it pages
		/// to), or the rows around a position (the mirror, and how many below and above it).
		/// </summary>
		static string ladder_page(Router_UserAction request)
		{
			List<Account> rows = ladder();
			int first, last;
			if (request.args.Length > 4)
			{
				int mirror = request.arg_int(1);
				first = mirror - request.arg_int(4);
				last = mirror + request.arg_int(5);
			}
			else
			{
				first = request.arg_int(1) + 1;
				last = first + LADDER_PAGE - 1;
			}
			StringBuilder answer = new StringBuilder();
			for (int position = Math.Max(1, first); position <= last && position <= rows.Count; position++)
				answer.Append(ladder_row(rows[position - 1], position)).Append(Environment.NewLine);
			return answer.ToString();
		}

		/// <summary>
		/// One connection of the user a line: name, rank, type (0 request to the user, 1 request of
		/// the user, 2 friends, 3 blocked by the user).
		/// </summary>
		static string friend_list(string user)
		{
			StringBuilder answer = new StringBuilder();
			foreach (Tuple<string, string> request in requests)
			{
				if (request.Item2 == user)
					answer.Append(request.Item1).Append(',').Append(rank_of(accounts[request.Item1].rank_points)).Append(",0").Append(Environment.NewLine);
				else if (request.Item1 == user)
					answer.Append(request.Item2).Append(',').Append(rank_of(accounts[request.Item2].rank_points)).Append(",1").Append(Environment.NewLine);
			}
			foreach (Tuple<string, string> friendship in friendships)
			{
				string other = friendship.Item1 == user ? friendship.Item2 : friendship.Item2 == user ? friendship.Item1 : null;
				if (other != null)
					answer.Append(other).Append(',').Append(rank_of(accounts[other].rank_points)).Append(",2").Append(Environment.NewLine);
			}
			foreach (Tuple<string, string> block in blocks)
				if (block.Item1 == user && accounts.ContainsKey(block.Item2))
					answer.Append(block.Item2).Append(',').Append(rank_of(accounts[block.Item2].rank_points)).Append(",3").Append(Environment.NewLine);
			return answer.ToString();
		}

		static string friend_request(string user, string other)
		{
			if (other == user || !accounts.ContainsKey(other) || friendships.Contains(pair(user, other)) || blocks.Contains(Tuple.Create(other, user)))
				return INVALID_DATA;
			// a request crossing one of the other player's makes them friends
			if (requests.Remove(Tuple.Create(other, user)))
			{
				friendships.Add(pair(user, other));
				return OK;
			}
			requests.Add(Tuple.Create(user, other));
			return OK;
		}

		/// <summary>
		/// Ends a friendship, or drops a request between the two.
		/// </summary>
		static string friend_remove(string user, string other)
		{
			bool removed = friendships.Remove(pair(user, other));
			removed |= requests.Remove(Tuple.Create(other, user));
			removed |= requests.Remove(Tuple.Create(user, other));
			return removed ? OK : INVALID_DATA;
		}

		static string friend_accept(string user, string other)
		{
			if (!requests.Remove(Tuple.Create(other, user)))
				return INVALID_DATA;
			friendships.Add(pair(user, other));
			return OK;
		}

		/// <summary>
		/// Refuses the other player's request and blocks his next ones.
		/// </summary>
		static string friend_block(string user, string other)
		{
			if (!accounts.ContainsKey(other))
				return INVALID_DATA;
			requests.Remove(Tuple.Create(other, user));
			blocks.Add(Tuple.Create(user, other));
			return OK;
		}

		/// <summary>
		/// The user likes a feedback once.
		/// </summary>
		static string feedback_like(string user, int id)
		{
			FeedbackEntry entry = feedbacks.Find(f => f.id == id);
			return entry != null && entry.likes.Add(user) ? OK : INVALID_DATA;
		}

		/// <summary>
		/// Deletes the user's account with its requests, friendships and blocks.
		/// </summary>
		static string account_delete(string user)
		{
			accounts.Remove(user);
			requests.RemoveWhere(r => r.Item1 == user || r.Item2 == user);
			friendships.RemoveWhere(f => f.Item1 == user || f.Item2 == user);
			blocks.RemoveWhere(b => b.Item1 == user || b.Item2 == user);
			return OK;
		}

		/// <summary>
		/// A feedback for everyone (target 0 with -1), or a message to a friend (the target).
		/// </summary>
		static string post_message(Router_UserAction request, string user)
		{
			string text = request.arg(1);
			if (string.IsNullOrEmpty(text))
				return INVALID_DATA;
			if (request.a == -1)
			{
				FeedbackEntry entry = new FeedbackEntry();
				entry.id = feedbacks.Count + 1;
				entry.author = user;
				entry.text = text;
				feedbacks.Add(entry);
				return OK;
			}
			string friend = Convert.ToString(request.c, CultureInfo.InvariantCulture);
			if (!friendships.Contains(pair(user, friend)))
				return INVALID_DATA;
			return send_mail(user, friend, text, text) < 0 ? INVALID_DATA : OK;
		}

		/// <summary>
		/// Records a ranked battle's result once per battle id: the damage dealt wins rank points and
		/// currency (one for each 100 damage); the answer is "currency,points,total points". The
		/// result's representative and spin-up id become the user's public battle data.
		/// </summary>
		static string battle_result(Router_UserAction request, Account me)
		{
			string battle_id = request.arg(7);
			if (!recorded_battles.Add(me.name + "." + battle_id))
				return "0,0," + me.rank_points;
			int damage = Math.Max(0, request.arg_int(3));
			int points = damage / 10;
			int currency = damage / 100;
			me.rank_points += points;
			me.soft_currency += currency;
			if (points > 0)
				me.wins++;
			else
				me.losses++;
			me.spin_up_id = request.arg(2);
			me.representative = request.arg_int(5);
			me.last_opponent = request.arg(6);
			return currency + "," + points + "," + me.rank_points;
		}

		/// <summary>
		/// Keeps the input recording (base64) of a ranked battle whose result was recorded, once:
		/// "0", or "1" when there is no such result, it already has one or the data is not base64.
		/// </summary>
		static string battle_recording(Router_UserAction request, Account me)
		{
			string key = me.name + "." + request.arg(1);
			byte[] data;
			if (!recorded_battles.Contains(key) || battle_recordings.ContainsKey(key))
				return INVALID_DATA;
			try
			{
				data = Convert.FromBase64String(request.arg(2));
			}
			catch (FormatException)
			{
				return INVALID_DATA;
			}
			if (data.Length == 0)
				return INVALID_DATA;
			battle_recordings[key] = data;
			return OK;
		}

		/// <summary>
		/// The recording kept for the user's ranked battle with that id, null when none.
		/// </summary>
		public static byte[] recording_of(string name, string battle_id)
		{
			lock (serverLock)
			{
				byte[] data;
				return battle_recordings.TryGetValue(name + "." + battle_id, out data) ? data : null;
			}
		}

		/// <summary>
		/// The three players nearest to the user in rank points (the user left out), one name a line.
		/// </summary>
		static string three_opponents(Account me)
		{
			StringBuilder answer = new StringBuilder();
			foreach (Account other in ladder().Where(x => x != me).OrderBy(x => Math.Abs(x.rank_points - me.rank_points)).ThenBy(x => x.name, StringComparer.Ordinal).Take(3))
				answer.Append(other.name).Append(Environment.NewLine);
			return answer.ToString();
		}

		/// <summary>
		/// The public battle data of a player, ';'-separated: [0] rank points, [4] name, [5]
		/// representative, [6] spin-up id, [7] costume, [8] difficulty, [9] milliseconds, [13]
		/// equipment, [24] actor offset, [25] battle map.
		/// </summary>
		static string challenger_data(string name)
		{
			Account other;
			if (!accounts.TryGetValue(name, out other))
				return "";
			string[] fields = new string[26];
			for (int i = 0; i < fields.Length; i++)
				fields[i] = "0";
			fields[0] = other.rank_points.ToString(CultureInfo.InvariantCulture);
			fields[1] = rank_of(other.rank_points).ToString(CultureInfo.InvariantCulture);
			fields[2] = other.wins.ToString(CultureInfo.InvariantCulture);
			fields[3] = other.losses.ToString(CultureInfo.InvariantCulture);
			fields[4] = other.name;
			fields[5] = other.representative.ToString(CultureInfo.InvariantCulture);
			fields[6] = other.spin_up_id;
			fields[8] = (1.0 + rank_of(other.rank_points) / 10.0).ToString(CultureInfo.InvariantCulture);
			fields[13] = "";
			return string.Join(";", fields);
		}

		/// <summary>
		/// 26 comma fields: [0] rank points, [1] rank, [2] wins, [3] losses, [4] currency, [10]
		/// ladder position, [20] -1 when banned, [22] points where the rank after next begins, [23]
		/// where this rank began, [24] where the next rank begins, [25]
		/// "wins;losses;battles;name;last opponent;0".
		/// </summary>
		static string rank_data(Account me)
		{
			int rank = rank_of(me.rank_points);
			string[] fields = new string[26];
			for (int i = 0; i < fields.Length; i++)
				fields[i] = "0";
			fields[0] = me.rank_points.ToString(CultureInfo.InvariantCulture);
			fields[1] = rank.ToString(CultureInfo.InvariantCulture);
			fields[2] = me.wins.ToString(CultureInfo.InvariantCulture);
			fields[3] = me.losses.ToString(CultureInfo.InvariantCulture);
			fields[4] = me.soft_currency.ToString(CultureInfo.InvariantCulture);
			fields[10] = position_of(me.name).ToString(CultureInfo.InvariantCulture);
			fields[20] = me.banned ? "-1" : "0";
			fields[22] = ((rank + 2) * RANK_STEP).ToString(CultureInfo.InvariantCulture);
			fields[23] = (rank * RANK_STEP).ToString(CultureInfo.InvariantCulture);
			fields[24] = ((rank + 1) * RANK_STEP).ToString(CultureInfo.InvariantCulture);
			fields[25] = me.wins + ";" + me.losses + ";" + (me.wins + me.losses) + ";" + me.name + ";" + me.last_opponent + ";0";
			return string.Join(",", fields);
		}

		/// <summary>
		/// The public row of a player: "name;party level;ladder position;win ratio;representatives;rank";
		/// no request tells this server the party level, so it is sent as 0.
		/// </summary>
		static string public_table(Router_UserAction request, out int status)
		{
			status = 0;
			Account other;
			if (!accounts.TryGetValue(request.arg(0), out other))
			{
				status = 1;
				return "";
			}
			float ratio = other.losses == 0 ? other.wins : (float)other.wins / other.losses;
			return other.name + ";0;" + position_of(other.name) + ";" + ratio.ToString(CultureInfo.InvariantCulture)
				+ ";" + other.representative + ";" + rank_of(other.rank_points);
		}
	}
}
