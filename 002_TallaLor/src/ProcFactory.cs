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
            private byte[] data = null;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Save()
            {
                //save our bytes into the routine
                data = Config.Save();
                if (data != null)
                {
                    string path = Utils.azureDataFolder + DungeonGame.save_path + "Savegame_" + ((HBTemp.selected_saveslot ?? 0) + Config.MAX_USER_SLOT) + ".nsg";
                    Utils.Save_compressed(data, path);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Load()
            {
                //player data loading routine
                byte[] data = null;
                string path = Utils.azureDataFolder + DungeonGame.save_path + "Savegame_" + ((HBTemp.selected_saveslot ?? 0) + Config.MAX_USER_SLOT) + ".nsg";
                data = Utils.Load_compressed(path);
                Config.Load(data);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Proc_passThrough(ProcedureData b, ProcedureNodeCallback d)
        {
            d(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Proc_OperationInProgress(ProcedureData b, ProcedureNodeCallback d)
        {
            d(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void publicData_process_matchmaking(ProcedureData b, ProcedureNodeCallback d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PublicData_processForBattle(ProcedureData b, ProcedureNodeCallback d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PublicData_DownloadBlob(ProcedureData b, ProcedureNodeCallback d)
        {
            string path = (string)b["user.blobpath"];
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void reset_pass_NoUsername_completed(ProcedureData b, ProcedureNodeCallback d)
        {
            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;

            var email = def.StringForKey("email_res");
            AzureManager.AzureManagerUploadMail(email);
            d(true);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_EmailSupportRequest(ProcedureData b, ProcedureNodeCallback d)
        {
            string username = (string)b["email.email"];

            AzureManager.AzureManagerEmailSupport_ARM(username, b,
                delegate (bool success)
                {
                    if (success)
                    {
                        d(true);
                    }
                    else
                    {
                        string msg = (string)b["error_message"];
                        e_showstuff(msg, d);
                    }
                });
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Ping(ProcedureData b, ProcedureNodeCallback d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Register_NoBrowser(ProcedureData b, ProcedureNodeCallback d)
        {
            string user = (string)b["user"];
            string email = (string)b["email"];
            string hpass = (string)b["hpass"];

            AzureManager.AzureManagerReq_Register_ARM(user, email, hpass, b,
                delegate (bool success)
                {
                    if (success)
                        d(true);
                    else
                        e_showstuff((string)b["error_message"], d);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Register(ProcedureData b, ProcedureNodeCallback d)
        {
            string email = (string)b["email"];
            string hpass = (string)b["hpass"];

            AzureManager.AzureManagerReq_RegisterDevice_Email_ARM(email, hpass, 2, (success) => { d(success); });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_RecoverSessionData(ProcedureData b, ProcedureNodeCallback d)
        {
            // the account last logged in, as User_Login kept it
            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;
            b["user"] = def.StringForKey(Utils.Username);
            b["pass"] = CryptoService.instance.decrypt(def.StringForKey("pass_res"));
            d(b["user"] != null && b["pass"] != null, b);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_leggiUtentePass(string b, ProcedureData d, ProcedureNodeCallback e)
        {
            e(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_LoginNoLoop(ProcedureData b, ProcedureNodeCallback d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreSalvaDisplayName(string b, ProcedureData d, ProcedureNodeCallback e)
        {
            string pj = UserAccountInfo.DisplayName + ",playerjson";
            AzureManager.AzureManegerCall_SaveQueryDll("playername/save", pj, "none", delegate (string result)
            {
                string ritorno = AzureManager.controllaErroreCompleto(result);
                if (ritorno == null)
                {
                    e(true);
                    return;
                }

                // riscontrato un errore
                string msgtoshow = ritorno;
                e_showstuff(msgtoshow, e);
            });
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_Login(ProcedureData b, ProcedureNodeCallback d)
        {
            string username = (string)b["user"];
            string pass = (string)b["pass"];

            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;
            def.SetString(username, Utils.Username);
            Config.Username = username;

            def.SetString(CryptoService.instance.encrypt(pass), "pass_res");
            b["hpass"] = pass;

            AzureManager.AzureManagerReq_ARM(username, pass,
                delegate (bool success)
                {
                    if (success)
                    {
                        d(true);
                    }
                    else
                    {
                        string msg = (string)b["error_message"];
                        if (msg == null)
                        {
                            d(false);
                            return;
                        }

                        if ("display_name_null_error_1" == msg)
                        {
                            controllaErroreSalvaDisplayName(null, b, (suc, data) => { e_showstuff_pre(msg, suc, d); });
                            return;
                        }

                        // Ho riscontrato degli errori...account non recuperabile ecc....
                        e_showstuff(msg, d);
                    }
                }, b); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_LoginNested(ProcedureData b, Action<string> d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_controllaErroreLoginContinua(string b, ProcedureData d, ProcedureNodeCallback e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WaitForMessage()
        {
            Thread.Sleep(5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_LogOut(ProcedureData b, ProcedureNodeCallback d)
        {
            // the session ends and is no more recovered
            NSUserDefaults def = NSUserDefaults.StandardUserDefaults;
            def.SetString(null, Utils.Username);
            def.SetString(null, "pass_res");
            UserAccountInfo.UserLogged = false;
            UserAccountInfo.UserName = null;
            UserAccountInfo.IsGuest = false;
            SocialUtilities.clearAccountNetData();
            d(true, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_ResetPassword(ProcedureData b, ProcedureNodeCallback d)
        {
            string user = (string)b["user"];

            AzureManager.AzureManagerResetPassword_ARM(user,
                delegate (bool success)
                { 
                  d(success);                  
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void User_ResetPasswordNoUsername(ProcedureData b, ProcedureNodeCallback d)
        {
            string email = (string)b["email"];

            AzureManager.AzureManagerResetPasswordNoUsername_ARM(email,
                delegate (bool success)
                {
                    if (success)
                    {
                        d(true);                        
                    }
                    else
                    {
                        string msg = (string)b["error_message"];
                        if (msg == null)
                        {
                            d(false);
                            return;
                        }

                        // Ho riscontrato degli errori...account non recuperabile ecc....
                        e_showstuff(msg, d);
                    }
                });
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Update_Savetime(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerGetSavetime_ARM(
                delegate (bool success)
                {
                    d(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_GetLastTime_New(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerGetSavetime_ARM(
                delegate (bool success)
                {
                    d(success);
                });                
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_GetLastTime_Old(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerGetSavetime_ARM(
                delegate (bool success)
                {
                    d(success);
                }); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_GetLast(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerGetSave_ARM(
                delegate (bool success)
                {
                    d(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_Send(ProcedureData b, ProcedureNodeCallback d)
        {
            Player.SaveStuff(false);
            string nomefile = Player.savegameFile();
            string nomefile_json = Player.savegameFile_json();
            byte[] data = Utils.Load_compressed(nomefile);
            string jsonsave = Utils.LoadJsonCompleteInterval(Utils.azureDataFolder + nomefile_json, Config.ToNelloJSON_Complete());
                       
            b["save"] = data;
            b["json"] = jsonsave;
            AzureManager.AzureManagerRequestSave_ARM( jsonsave, nomefile, data, b, 
                delegate(bool success)
                {
                    d(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Save_SupportSend(ProcedureData b, ProcedureNodeCallback d)
        {
            string email = (string)b["email"];
            AzureManager.AzureManagerSupportRequestSave_ARM(HBTemp.selected_saveslot ?? 0, email, b,
                delegate(bool success)
                {
                    d(success);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void changeLog_TotalRequest(int b, int d, int e, Action<string> i)
        {
            // page b of the change log into SocialUtilities.changeLogList; i gets the count of all entries
            Net_Change_log.request_change_logs(b);
            ProcedureNode query = new ProcedureNode();
            query.Add(Net_Change_log.SCREEN_COUNT, Net_Change_log.POST_COUNT);
            query.Add(Net_Change_log.SCREEN_CHANGE_LOGS, Net_Change_log.POST_CHANGE_LOGS, null, (logs) =>
            {
                SocialUtilities.changeLogList = new System.Collections.Generic.List<Game_ChangeLog>();
                foreach (ProcedureNode entry in logs.Children())
                {
                    int id = 0, category = 0;
                    string content = "";
                    foreach (ProcedureNode field in entry.Children())
                    {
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
            i(new ProcedureResult(data).get_success() ? data.firstNode().Data : null);
            data.destroy();
            query.destroy();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Feedback_TotalRequest(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerDownloadFeedback((int)b["first"], (int)b["count"]);
            d(SocialUtilities.feedbackList != null, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Feedback_like(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerUserAction(11, 0, b["feedback_id"], b, d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Feedback_send(ProcedureData b, ProcedureNodeCallback d)
        {
            d(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_UnlockUser(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerUserAction(13, 0, b["friendaccount"], b, d);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_RefuseLockInRequest(ProcedureData b, ProcedureNodeCallback d)
        {
            string friendid = (string)b["friendaccount"];

            AzureManager.AzureManagerUserAction(12, 0, friendid, b, d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_TotalListRequest(ProcedureData b, ProcedureNodeCallback d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_SendRequest(ProcedureData b, ProcedureNodeCallback d)
        {
            string username = (string)b["friendname"];

            AzureManager.AzureManagerSendFriendRequest(username, b, d);     
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_DeleteRequest(ProcedureData b, ProcedureNodeCallback d)
        {
            string friendid = (string)b["friendaccount"];

            AzureManager.AzureManagerRemoveToFriendRequests(friendid, b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Frinds_AcceptReq(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerUserAction(8, 0, b["friendaccount"], b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_DeclineReq(ProcedureData b, ProcedureNodeCallback d)
        {
            Frinds_DeleteRequest(b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Friends_Remove(ProcedureData b, ProcedureNodeCallback d)
        {
            Frinds_DeleteRequest(b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void sendFriend(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerUserAction(9, b["friendaccount"], b["text"], b, d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Game_RequestPurchases(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerRequestPurchases(b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Game_RestorePurchases(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.AzureManagerSaveRestorePurchases(b, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Message_TotalRequest(ProcedureData b, ProcedureNodeCallback d)
        {
            AzureManager.getTotalMessageFromServer( b, d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreContinua(string b, ProcedureData d, ProcedureNodeCallback e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreContinuaOpponent(string b, ProcedureData d, ProcedureNodeCallback e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void controllaErroreContinuaResetPass(string b, ProcedureData d, ProcedureNodeCallback e)
        {
        }
    }
}
