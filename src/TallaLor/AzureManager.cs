// Stand-in for the game's Azure server client: each call is answered at once by the server stand-in (GameServer, SsgLibraryAPI, IAPManager in stubs/) from the state it keeps.
using System;
using System.Collections.Generic;
using SsgLibrary;

namespace TallaLor
{
	internal static class AzureManager
	{
		/// <summary>
		/// Key of the error a failed call leaves in its data.
		/// </summary>
		const string ERROR = "error_message";

		/// <summary>
		/// Answer of a query: OK, or ERROR: and the message.
		/// </summary>
		const string QUERY_OK = "OK", QUERY_ERROR = "ERROR:";

		/// <summary>
		/// The password reset of the account that has this mail address: the new one is mailed.
		/// </summary>
		internal static void AzureManagerUploadMail(string email)
		{
			GameServer.reset_password(GameServer.account_of_email(email));
		}

		/// <summary>
		/// Files a support request from the mail address; on failure the data gets the error.
		/// </summary>
		internal static void AzureManagerEmailSupport_ARM(string email, ProcedureData data, Action<bool> callback)
		{
			bool success = GameServer.support_request(email, "Support requested for the account of " + email);
			if (!success)
				data[ERROR] = "No account has the e-mail address " + email;
			callback(success);
		}

		/// <summary>
		/// Registers the account named by its mail address with the password.
		/// </summary>
		internal static void AzureManagerReq_RegisterDevice_Email_ARM(string email, string hpass, int kind, Action<bool> callback)
		{
			callback(GameServer.register(email, email, hpass) == GameServer.OK);
		}

		/// <summary>
		/// A query to the server: "playername/save" with "display name,playerjson" saves the
		/// logged-in account's display name.
		/// </summary>
		internal static void AzureManegerCall_SaveQueryDll(string query, string data, string extra, Action<string> callback)
		{
			if (query != "playername/save")
			{
				callback(QUERY_ERROR + "Unknown query " + query);
				return;
			}
			string display_name = data.Split(',')[0];
			callback(GameServer.set_display_name(UserAccountInfo.UserName, display_name) ? QUERY_OK : QUERY_ERROR + "The display name could not be saved");
		}

		/// <summary>
		/// The error message of a query's answer, null when it went well.
		/// </summary>
		internal static string controllaErroreCompleto(string result)
		{
			if (result == QUERY_OK)
				return null;
			if (result != null && result.StartsWith(QUERY_ERROR))
				return result.Substring(QUERY_ERROR.Length);
			return "Invalid response from the server";
		}

		/// <summary>
		/// Registers the account with its name, mail address and password; on failure the data
		/// gets the error.
		/// </summary>
		internal static void AzureManagerReq_Register_ARM(string user, string email, string hpass, ProcedureData data, Action<bool> callback)
		{
			bool success = GameServer.register(user, email, hpass) == GameServer.OK;
			if (!success)
				data[ERROR] = "The name " + user + " cannot be registered";
			callback(success);
		}

		/// <summary>
		/// Logs in: true when the password is the account's own; else the data gets the server's
		/// reason.
		/// </summary>
		internal static void AzureManagerReq_ARM(string username, string pass, Action<bool> callback, ProcedureData data = null)
		{
			string error = GameServer.login_error(username, pass);
			bool success = error == null;
			if (success)
			{
				UserAccountInfo.UserLogged = true;
				UserAccountInfo.UserName = username;
				UserAccountInfo.IsGuest = false;
			}
			else if (data != null)
				data[ERROR] = error;
			callback(success);
		}

		internal static void AzureManagerResetPassword_ARM(string user, Action<bool> callback)
		{
			callback(GameServer.reset_password(user));
		}

		internal static void AzureManagerResetPasswordNoUsername_ARM(string email, Action<bool> callback)
		{
			callback(GameServer.reset_password(GameServer.account_of_email(email)));
		}

		/// <summary>
		/// The dates of the player's saves on the save service, kept as the slots' web dates.
		/// </summary>
		internal static void AzureManagerGetSavetime_ARM(Action<bool> callback)
		{
			SsgLibraryAPI.getSaveTimeScheduled((success, data) =>
			{
				LoadSaveUtilities.ApplySaveTime(data);
				callback(success);
			});
		}

		/// <summary>
		/// Downloads the save of the selected slot and loads it.
		/// </summary>
		internal static void AzureManagerGetSave_ARM(Action<bool> callback)
		{
			SsgLibraryAPI.getSaveDataScheduled(HBTemp.selected_player_id, HBTemp.selected_saveslot, (success, data) =>
			{
				LoadSaveUtilities.on_save_downloaded(success, data);
				callback(success);
			});
		}

		/// <summary>
		/// Uploads the save file's bytes as the selected slot's save; the data gets the dates of
		/// the player's saves.
		/// </summary>
		internal static void AzureManagerRequestSave_ARM(string json, string file, byte[] save, ProcedureData data, Action<bool> callback)
		{
			if (save == null)
			{
				data[ERROR] = "The save file " + file + " could not be read";
				callback(false);
				return;
			}
			data.setObject(1, SsgLibraryAPI.store(HBTemp.selected_player_id, HBTemp.selected_saveslot ?? 0, save, DateTime.UtcNow, false));
			callback(true);
		}

		/// <summary>
		/// Asks the support to look at the save of the slot, for the account with the mail address.
		/// </summary>
		internal static void AzureManagerSupportRequestSave_ARM(int slot, string email, ProcedureData data, Action<bool> callback)
		{
			bool success = GameServer.support_request(email, "Save of slot " + slot + " of " + HBTemp.selected_player_id);
			if (!success)
				data[ERROR] = "No account has the e-mail address " + email;
			callback(success);
		}

		/// <summary>
		/// Downloads the feedback list, count entries from the first, into SocialUtilities.feedbackList.
		/// </summary>
		internal static void AzureManagerDownloadFeedback(int first, int count)
		{
			SocialUtilities.parse_feedback_list(new ProcedureData(), (success, data) =>
			{
				if (success && SocialUtilities.feedbackList != null)
				{
					int from = Math.Min(Math.Max(0, first), SocialUtilities.feedbackList.Count);
					SocialUtilities.feedbackList = SocialUtilities.feedbackList.GetRange(from, Math.Min(Math.Max(0, count), SocialUtilities.feedbackList.Count - from));
				}
			});
		}

		internal static void AzureManagerSendFriendRequest(string friendname, ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(6, -1, 0, 0, UserAccountInfo.UserName, friendname), (result, actionName, status) =>
			{
				callback(status == 0 && result == GameServer.OK, data);
			});
		}

		internal static void AzureManagerRemoveToFriendRequests(string friendaccount, ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(7, 0, 0, 0, UserAccountInfo.UserName, friendaccount), (result, actionName, status) =>
			{
				callback(status == 0 && result == GameServer.OK, data);
			});
		}

		/// <summary>
		/// An action of the user on the server about a target (a friend, a feedback), with its
		/// argument: success when the server answers OK.
		/// </summary>
		internal static void AzureManagerUserAction(int action, object target, object argument, ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(action, 0, 0, target, UserAccountInfo.UserName, argument), (result, actionName, status) =>
			{
				callback(status == 0 && result == GameServer.OK, data);
			});
		}

		/// <summary>
		/// The products bought, in the data's first object (a list of product ids).
		/// </summary>
		internal static void AzureManagerRequestPurchases(ProcedureData b, ProcedureNodeCallback d)
		{
			b.setObject(1, new List<string>(IAPManager.purchased));
			d(true, b);
		}

		/// <summary>
		/// Restores the purchases: the products the store confirmed, in the data's first object.
		/// </summary>
		internal static void AzureManagerSaveRestorePurchases(ProcedureData b, ProcedureNodeCallback d)
		{
			AzureManagerRequestPurchases(b, d);
		}

		/// <summary>
		/// The logged-in player's mails, in the data's text, one a line.
		/// </summary>
		internal static void getTotalMessageFromServer(ProcedureData data, ProcedureNodeCallback callback)
		{
			if (!UserAccountInfo.UserLogged)
			{
				callback(false, data);
				return;
			}
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (GameServer.Mail mail in GameServer.mails_of(UserAccountInfo.UserName))
				text.Append(Net_Mail.to_line(mail.id, mail.sender, mail.receiver, mail.subject, mail.body, mail.sending_time_utc)).Append('\n');
			data.text = text.ToString();
			callback(true, data);
		}
	}
}
