/*
 * Procedure steps for login, account, save, feedback and friend requests. Each step reads its
 * inputs from a ProcedureData bag by string key, calls AzureManager, and reports to the
 * ProcedureNodeCallback it was given. On failure, several steps read "error_message" from the same
 * bag, which they also hand to the AzureManager call, and pass that text with the callback to
 * e_showstuff. User_Login stores the user name and the encrypted password in NSUserDefaults;
 * User_RecoverSessionData reads them back and User_LogOut clears them, so these three must keep
 * using the same keys. PlusMode_Data and changeLog_TotalRequest run synchronously.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

using TallaLor;

using Foundation;

namespace TallaLor
{
    static partial class ProcFactory
    {
        private static bool User_is_handling_passError = false;
        private static string User_threadshared_result = null;

        // gestione particolare: se è uno slot di tipo plus viene eseguito su un file a parte e serve una routine speciale per farlo (per tenere i dati separati
        //dagli slot normali)
        public sealed class PlusMode_Data
        {
            /// <summary>
            /// Holds the bytes from the last Save call; Load uses its own local buffer and never
            /// updates this field.
            /// </summary>
            private byte[] data = null;

            /// <summary>
            /// Serializes Config and writes the compressed result to the plus-slot file, whose name
            /// Load must rebuild the same way.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Save()
            {
                //save our bytes into the routine
                data = Config.Save();
                // A null result from Config.Save writes nothing, so any earlier file at that path
                // is left as it was.
                if (data != null)
                {
                    // A null selected slot counts as 0, and MAX_USER_SLOT is added to it. For
                    // example, slot 1 with a MAX_USER_SLOT of 5 gives "Savegame_6.nsg". Plus files
                    // are therefore numbered from MAX_USER_SLOT upward.
                    string path = Utils.azureDataFolder + DungeonGame.save_path + "Savegame_" + ((HBTemp.selected_saveslot ?? 0) + Config.MAX_USER_SLOT) + ".nsg";
                    Utils.Save_compressed(data, path);
                }
            }

            /// <summary>
            /// Reads back the file Save writes; the path expression must stay identical to the one
            /// in Save.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Load()
            {
                //player data loading routine
                byte[] data = null;
                string path = Utils.azureDataFolder + DungeonGame.save_path + "Savegame_" + ((HBTemp.selected_saveslot ?? 0) + Config.MAX_USER_SLOT) + ".nsg";
                data = Utils.Load_compressed(path);
                // Whatever Load_compressed returns is passed to Config.Load without a null check.
                Config.Load(data);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Proc_passThrough(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Reports success at once without reading or changing the data bag.
            callback(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Proc_OperationInProgress(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Reports success at once, like Proc_passThrough.
            callback(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void publicData_process_matchmaking(ProcedureData data, ProcedureNodeCallback callback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PublicData_processForBattle(ProcedureData data, ProcedureNodeCallback callback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PublicData_DownloadBlob(ProcedureData data, ProcedureNodeCallback callback)
        {
            string path = (string)data["user.blobpath"];
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void reset_pass_NoUsername_completed(ProcedureData data, ProcedureNodeCallback callback)
        {
            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;

            // The address comes from the "email_res" defaults key, which no step in this class
            // writes.
            var email = def.StringForKey("email_res");
            AzureManager.AzureManagerUploadMail(email);
            // Success is reported right after the upload call, because that call takes no
            // completion handler.
            callback(true);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_EmailSupportRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The value under "email.email" is what gets passed as the username argument.
            string username = (string)data["email.email"];

            AzureManager.AzureManagerEmailSupport_ARM(username, data,
                delegate (bool success)
                {
                    if (success)
                    {
                        callback(true);
                    }
                    else
                    {
                        string msg = (string)data["error_message"];
                        // The failure text is read from the bag only inside the handler, after the
                        // AzureManager call has had the bag.
                        e_showstuff(msg, callback);
                    }
                });
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Ping(ProcedureData data, ProcedureNodeCallback callback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Register_NoBrowser(ProcedureData data, ProcedureNodeCallback callback)
        {
            string user = (string)data["user"];
            string email = (string)data["email"];
            string hpass = (string)data["hpass"];

            // Registers with the user, email and hpass values taken from the bag; a failure shows
            // "error_message" as the other steps do.
            AzureManager.AzureManagerReq_Register_ARM(user, email, hpass, data,
                delegate (bool success)
                {
                    if (success)
                        callback(true);
                    else
                        e_showstuff((string)data["error_message"], callback);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Register(ProcedureData data, ProcedureNodeCallback callback)
        {
            string email = (string)data["email"];
            string hpass = (string)data["hpass"];

            // Unlike User_Register_NoBrowser, the outcome is forwarded as is: no error text is
            // read and nothing is shown.
            AzureManager.AzureManagerReq_RegisterDevice_Email_ARM(email, hpass, 2, (success) => { callback(success); });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_RecoverSessionData(ProcedureData data, ProcedureNodeCallback callback)
        {
            // the account last logged in, as User_Login kept it
            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;
            // Utils.Username is the defaults key that User_Login writes and User_LogOut clears.
            data["user"] = def.StringForKey(Utils.Username);
            data["pass"] = CryptoService.instance.decrypt(def.StringForKey("pass_res"));
            // Success requires both a stored user and a decrypted password, so after User_LogOut
            // this reports false. The bag is returned with the recovered values.
            callback(data["user"] != null && data["pass"] != null, data);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_leggiUtentePass(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
            callback(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_LoginNoLoop(ProcedureData data, ProcedureNodeCallback callback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreSalvaDisplayName(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
            // The payload is the display name followed by ",playerjson"; a name of "Hero" sends
            // "Hero,playerjson". The response argument is not used.
            string pj = UserAccountInfo.DisplayName + ",playerjson";
            AzureManager.AzureManegerCall_SaveQueryDll("playername/save", pj, "none", delegate (string result)
            {
                string ritorno = AzureManager.controllaErroreCompleto(result);
                // A null from controllaErroreCompleto means no error was found, so success is
                // reported and nothing is shown.
                if (ritorno == null)
                {
                    callback(true);
                    return;
                }

                // riscontrato un errore
                string msgtoshow = ritorno;
                e_showstuff(msgtoshow, callback);
            });
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Login(ProcedureData data, ProcedureNodeCallback callback)
        {
            string username = (string)data["user"];
            string pass = (string)data["pass"];

            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;
            // The name and the encrypted password are stored before the request is sent, so they
            // stay in defaults even when the login fails.
            def.SetString(username, Utils.Username);
            Config.Username = username;

            def.SetString(CryptoService.instance.encrypt(pass), "pass_res");
            // The plain password is also kept under "hpass", the key the register steps read.
            data["hpass"] = pass;

            AzureManager.AzureManagerReq_ARM(username, pass,
                delegate (bool success)
                {
                    if (success)
                    {
                        callback(true);
                    }
                    else
                    {
                        string msg = (string)data["error_message"];
                        // With no error text, failure is reported silently, without calling
                        // e_showstuff.
                        if (msg == null)
                        {
                            callback(false);
                            return;
                        }

                        // This one message first triggers a display-name save. Its success, with
                        // the message and the original callback, goes to e_showstuff_pre; the
                        // save's result argument is ignored.
                        if ("display_name_null_error_1" == msg)
                        {
                            controllaErroreSalvaDisplayName(null, data, (suc, result) => { e_showstuff_pre(msg, suc, callback); });
                            return;
                        }

                        // Ho riscontrato degli errori...account non recuperabile ecc....
                        e_showstuff(msg, callback);
                    }
                }, data); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_LoginNested(ProcedureData b, Action<string> d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_controllaErroreLoginContinua(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WaitForMessage()
        {
            // Blocks the calling thread for 5 milliseconds.
            Thread.Sleep(5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_LogOut(ProcedureData data, ProcedureNodeCallback callback)
        {
            // the session ends and is no more recovered
            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;
            // Clearing both keys is what makes a later User_RecoverSessionData fail.
            def.SetString(null, Utils.Username);
            def.SetString(null, "pass_res");
            UserAccountInfo.UserLogged = false;
            UserAccountInfo.UserName = null;
            UserAccountInfo.IsGuest = false;
            SocialUtilities.clearAccountNetData();
            // The bag is returned unchanged beside the success flag.
            callback(true, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_ResetPassword(ProcedureData data, ProcedureNodeCallback callback)
        {
            string user = (string)data["user"];

            // The outcome is forwarded directly; no error text is read or shown.
            AzureManager.AzureManagerResetPassword_ARM(user,
                delegate (bool success)
                { 
                  callback(success);                  
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_ResetPasswordNoUsername(ProcedureData data, ProcedureNodeCallback callback)
        {
            string email = (string)data["email"];

            AzureManager.AzureManagerResetPasswordNoUsername_ARM(email,
                delegate (bool success)
                {
                    if (success)
                    {
                        callback(true);                        
                    }
                    else
                    {
                        // On failure the handling matches User_Login: with no text, a silent
                        // false; otherwise the text goes to e_showstuff.
                        string msg = (string)data["error_message"];
                        if (msg == null)
                        {
                            callback(false);
                            return;
                        }

                        // Ho riscontrato degli errori...account non recuperabile ecc....
                        e_showstuff(msg, callback);
                    }
                });
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Update_Savetime(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The bag is not used; only the success flag of the savetime request is forwarded.
            AzureManager.AzureManagerGetSavetime_ARM(
                delegate (bool success)
                {
                    callback(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_GetLastTime_New(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Makes the same savetime request as Update_Savetime and Save_GetLastTime_Old and
            // forwards only its success.
            AzureManager.AzureManagerGetSavetime_ARM(
                delegate (bool success)
                {
                    callback(success);
                });                
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_GetLastTime_Old(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Same request and forwarding as Save_GetLastTime_New.
            AzureManager.AzureManagerGetSavetime_ARM(
                delegate (bool success)
                {
                    callback(success);
                }); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_GetLast(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Requests the save itself; the bag is not read and only success is forwarded.
            AzureManager.AzureManagerGetSave_ARM(
                delegate (bool success)
                {
                    callback(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_Send(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The save is written first so that the file read below holds the current state.
            Player.SaveStuff(false);
            string nomefile = Player.savegameFile();
            string nomefile_json = Player.savegameFile_json();
            byte[] save = Utils.Load_compressed(nomefile);
            // The JSON is read from azureDataFolder plus the JSON file name, with
            // Config.ToNelloJSON_Complete() as the second argument.
            string jsonsave = Utils.LoadJsonCompleteInterval(Utils.azureDataFolder + nomefile_json, Config.ToNelloJSON_Complete());
                       
            // Both payloads are also left in the bag, which goes with them to the upload call.
            data["save"] = save;
            data["json"] = jsonsave;
            AzureManager.AzureManagerRequestSave_ARM( jsonsave, nomefile, save, data, 
                delegate(bool success)
                {
                    callback(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_SupportSend(ProcedureData data, ProcedureNodeCallback callback)
        {
            string email = (string)data["email"];
            // A null slot counts as 0. The raw slot is sent here, with no MAX_USER_SLOT offset as
            // in PlusMode_Data.
            AzureManager.AzureManagerSupportRequestSave_ARM(HBTemp.selected_saveslot ?? 0, email, data,
                delegate(bool success)
                {
                    callback(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void changeLog_TotalRequest(int page, int d, int e, Action<string> on_count)
        {
            // the page of the change log into SocialUtilities.changeLogList; on_count gets the count of all entries
            Net_Change_log.request_change_logs(page);
            ProcedureNode query = new ProcedureNode();
            // The count screen is added first. On success, its value is what firstNode() yields
            // for on_count below.
            query.Add(Net_Change_log.SCREEN_COUNT, Net_Change_log.POST_COUNT);
            query.Add(Net_Change_log.SCREEN_CHANGE_LOGS, Net_Change_log.POST_CHANGE_LOGS, null, (logs) =>
            {
                // Each parse replaces the shared list, so entries from an earlier page do not
                // remain.
                SocialUtilities.changeLogList = new System.Collections.Generic.List<Game_ChangeLog>();
                foreach (ProcedureNode entry in logs.Children())
                {
                    // Fields missing from an entry keep these defaults: id 0, category 0 and empty
                    // content.
                    int id = 0, category = 0;
                    string content = "";
                    foreach (ProcedureNode field in entry.Children())
                    {
                        // A non-numeric id or category makes int.Parse throw. If a key appears
                        // twice, the later value wins. Fields "7", "2" and "text" give
                        // Game_ChangeLog(7, (Category)2, "text").
                        if (field.Key == Net_Change_log.POST_CHANGE_LOG_ID)
                            id = int.Parse(field.Data);
                        else if (field.Key == Net_Change_log.POST_CHANGE_LOG_CATEGORY)
                            category = int.Parse(field.Data);
                        else if (field.Key == Net_Change_log.POST_CONTENT)
                            content = field.Data;
                    }
                    SocialUtilities.changeLogList.Add(new Game_ChangeLog(id, (Game_ChangeLog.Category)category, content));
                }
            });
            ProcedureData data = Net_Change_log.parse_change_logs(query, null);
            // On failure on_count receives null instead of a count string.
            on_count(new ProcedureResult(data).get_success() ? data.firstNode().Data : null);
            // Both the parsed data and the query are destroyed after on_count returns, so the
            // callback must not hold on to either.
            data.destroy();
            query.destroy();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Feedback_TotalRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The unboxing casts throw if "first" or "count" is missing or not stored as an int.
            AzureManager.AzureManagerDownloadFeedback((int)data["first"], (int)data["count"]);
            // Success depends on whether SocialUtilities.feedbackList is non-null once the call
            // returns, not on a result from the call itself.
            callback(SocialUtilities.feedbackList != null, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Feedback_like(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The like, unlock, refuse, accept and friend-text steps all go through
            // AzureManagerUserAction and differ only in their first argument and the bag values
            // they pass.
            AzureManager.AzureManagerUserAction(11, 0, data["feedback_id"], data, callback);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Feedback_send(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Reports success without sending anything.
            callback(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_UnlockUser(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The bag value under "friendaccount" is passed as it is, without a string cast.
            AzureManager.AzureManagerUserAction(13, 0, data["friendaccount"], data, callback);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_RefuseLockInRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
            string friendid = (string)data["friendaccount"];

            // The friend id is cast to string here, unlike in Friends_UnlockUser.
            AzureManager.AzureManagerUserAction(12, 0, friendid, data, callback);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_TotalListRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_SendRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
            string username = (string)data["friendname"];

            // The name under "friendname", the bag and the callback go straight to AzureManager,
            // which decides the outcome.
            AzureManager.AzureManagerSendFriendRequest(username, data, callback);     
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_DeleteRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
            string friendid = (string)data["friendaccount"];

            // Friends_DeclineReq and Friends_Remove both go through here, so all three act the
            // same.
            AzureManager.AzureManagerRemoveToFriendRequests(friendid, data, callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_AcceptReq(ProcedureData data, ProcedureNodeCallback callback)
        {
            AzureManager.AzureManagerUserAction(8, 0, data["friendaccount"], data, callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_DeclineReq(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Declining a request does the same as deleting it.
            Frinds_DeleteRequest(data, callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_Remove(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Removing a friend uses the same delete call as declining a request.
            Frinds_DeleteRequest(data, callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void sendFriend(ProcedureData data, ProcedureNodeCallback callback)
        {
            // Unlike the other user actions, the friend account is the second argument and the
            // bag's "text" the third.
            AzureManager.AzureManagerUserAction(9, data["friendaccount"], data["text"], data, callback);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Game_RequestPurchases(ProcedureData b, ProcedureNodeCallback d)
        {
            // The bag and the callback go straight to AzureManager, which reports the outcome.
            AzureManager.AzureManagerRequestPurchases(b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Game_RestorePurchases(ProcedureData b, ProcedureNodeCallback d)
        {
            // Delegates fully, like Game_RequestPurchases.
            AzureManager.AzureManagerSaveRestorePurchases(b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Message_TotalRequest(ProcedureData data, ProcedureNodeCallback callback)
        {
            // The outcome is reported by getTotalMessageFromServer through the given callback.
            AzureManager.getTotalMessageFromServer( data, callback);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreContinua(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreContinuaOpponent(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreContinuaResetPass(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
        }
    }
}
