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
		/// Downloads the player's mails into the mailbox.
		/// </summary>
		internal static Procedure download_mails(ProcedureCallback callback)
		{
			return start("download_mails", new ProcedureData(), callback, Message_TotalRequest, Globals.game_mailbox.parse_messages_list);
		}
	}
}
