namespace TallaLor
{
	/// <summary>
	/// The account, friend and mail procedures made of the steps: each is started at once and tells
	/// its callback the result with the data handed on.
	/// </summary>
	static partial class ProcFactory
	{
		static Procedure start(string name, ProcedureData data, ProcedureCallback callback, params ProcedureMethod[] steps)
		{
			Procedure procedure = new Procedure(name);
			Procedure.ProcedureNode[] nodes = new Procedure.ProcedureNode[steps.Length];
			for (int i = 0; i < steps.Length; i++)
				nodes[i] = new Procedure.ProcedureNode(name + "." + steps[i].Method.Name, steps[i], null);
			procedure.add_steps(nodes);
			procedure.input_data = data;
			procedure.callback = callback;
			procedure.run();
			return procedure;
		}

		/// <summary>
		/// Logs in with the name and the password.
		/// </summary>
		internal static Procedure login(string user, string pass, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["user"] = user;
			data["pass"] = pass;
			return start("login", data, callback, Proc_OperationInProgress, User_Login);
		}

		/// <summary>
		/// Logs in again with the account last logged in.
		/// </summary>
		internal static Procedure recover_session(ProcedureCallback callback)
		{
			return start("recover_session", new ProcedureData(), callback, User_RecoverSessionData, User_Login);
		}

		/// <summary>
		/// Registers the account named by its mail address, then logs in with it.
		/// </summary>
		internal static Procedure register(string email, string pass, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["email"] = email;
			data["hpass"] = pass;
			data["user"] = email;
			data["pass"] = pass;
			return start("register", data, callback, User_Register, User_Login);
		}

		/// <summary>
		/// Registers the account with its name, mail address and password, then logs in with it.
		/// </summary>
		internal static Procedure register_no_browser(string user, string email, string pass, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["user"] = user;
			data["email"] = email;
			data["hpass"] = pass;
			data["pass"] = pass;
			return start("register_no_browser", data, callback, User_Register_NoBrowser, User_Login);
		}

		/// <summary>
		/// Mails a new password to the account of that name.
		/// </summary>
		internal static Procedure reset_password(string user, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["user"] = user;
			return start("reset_password", data, callback, User_ResetPassword);
		}

		/// <summary>
		/// Mails a new password to the account found by its mail address.
		/// </summary>
		internal static Procedure reset_password_by_email(string email, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["email"] = email;
			return start("reset_password_by_email", data, callback, User_ResetPasswordNoUsername);
		}

		internal static Procedure logout(ProcedureCallback callback)
		{
			return start("logout", new ProcedureData(), callback, User_LogOut);
		}

		/// <summary>
		/// Asks the player of that name to be friends.
		/// </summary>
		internal static Procedure send_friend_request(string friendname, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["friendname"] = friendname;
			return start("send_friend_request", data, callback, Frinds_SendRequest);
		}

		/// <summary>
		/// A step about another player (friendaccount in the data), with the values given.
		/// </summary>
		static Procedure with_friend(string name, string friend, ProcedureCallback callback, ProcedureMethod step, string key = null, object value = null)
		{
			ProcedureData data = new ProcedureData();
			data["friendaccount"] = friend;
			if (key != null)
				data[key] = value;
			return start(name, data, callback, step);
		}

		/// <summary>
		/// What the player does about another one: accept or refuse his request, refuse it and
		/// block him, unblock him, withdraw the own request to him, end the friendship.
		/// </summary>
		internal enum FriendStep { Accept, Refuse, RefuseAndBlock, Unblock, Withdraw, Remove }

		static readonly ProcedureMethod[] friend_steps = { Frinds_AcceptReq, Friends_DeclineReq, Friends_RefuseLockInRequest, Friends_UnlockUser, Frinds_DeleteRequest, Friends_Remove };

		internal static Procedure friend_action(FriendStep step, string friend, ProcedureCallback callback)
		{
			return with_friend("friend_action." + step, friend, callback, friend_steps[(int)step]);
		}

		/// <summary>
		/// Sends the text to the friend's mailbox.
		/// </summary>
		internal static Procedure send_friend_mail(string friend, string text, ProcedureCallback callback)
		{
			return with_friend("send_friend_mail", friend, callback, sendFriend, "text", text);
		}

		/// <summary>
		/// Downloads count feedbacks from the first into SocialUtilities.feedbackList.
		/// </summary>
		internal static Procedure download_feedbacks(int first, int count, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["first"] = first;
			data["count"] = count;
			return start("download_feedbacks", data, callback, Feedback_TotalRequest);
		}

		internal static Procedure like_feedback(int id, ProcedureCallback callback)
		{
			ProcedureData data = new ProcedureData();
			data["feedback_id"] = id;
			return start("like_feedback", data, callback, Feedback_like);
		}

		/// <summary>
		/// Saves the game in the selected slot and uploads it to the save service; the data gets
		/// the dates of the player's saves there, the uploaded one first.
		/// </summary>
		internal static Procedure upload_save(ProcedureCallback callback)
		{
			return start("upload_save", new ProcedureData(), callback, Save_Send);
		}

		/// <summary>
		/// Downloads the player's mails into the mailbox.
		/// </summary>
		internal static Procedure download_mails(ProcedureCallback callback)
		{
			return start("download_mails", new ProcedureData(), callback, Message_TotalRequest, Globals.game_mailbox.parse_messages_list);
		}
	}
}
