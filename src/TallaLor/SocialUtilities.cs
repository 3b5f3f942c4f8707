/*
 * Holds the player's online social state in static fields and wraps the server calls that fill it:
 * ladder pages, rank data, friend and feedback lists, friend requests, challenges and battle
 * results. Requests go through ServerHelper.method with a Router_UserAction whose first number
 * selects the server action. Each reply is handled in a callback that either parses comma- or
 * semicolon-separated text into the static fields or shows a QuestionBoxProcedureNode. Many flows
 * end by setting Globals.new_scene back to Scene_Ladder. Callers share state: nameToInteract must
 * be set before the friend-request methods run, and rpo is overwritten whenever rank data is
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework.Graphics;
using Configuration = TallaLor.Configuration;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using System.Linq;

namespace TallaLor
{
	internal static class SocialUtilities
	{
		/// <summary>
		/// Write-only: the value is stored in the platform user defaults under the key "RANK", and
		/// nothing here reads it back.
		/// </summary>
		public static int Rank 
		{
			set
			{
				Foundation.NSUserDefaults.StandardUserDefaults.SetInt(value, "RANK");
			}
		}

		public static int RankPoint; //punti in classifica (Rank point)
		/// <summary>
		/// rankDataTraduction sets this from field [0]; send_battle_result saves it and writes it
		/// back around its own downloadRankData call.
		/// </summary>
		public static int rpo; //Rank Point Original prima del risultato
	
		/// <summary>
		/// rankDataTraduction fills these three limits from fields [24], [22] and [23], replacing
		/// any value of 9999999 or more with 200000.
		/// </summary>
		public static int ActualRankLimit; //limiti del rank, punto di passaggio al rank successivo
		public static int NextRankLimit;
		public static int previousRankLimit;

		/// <summary>
		/// Set together with RankPoint in rankDataTraduction, and only when the reply does not mark
		/// the account as banned.
		/// </summary>
		public static int RP_Original; //backup

		/// <summary>
		/// Ladder position from field [10] of the rank data. Scene_Ladder asks for the page around
		/// it, and Window_Ladder compares it with each row's posizione to find the player's own
		/// row.
		/// </summary>
		public static int posInLadder = 0;
		/// <summary>
		/// Replaced by a new list on each successful parse_feedback_list call.
		/// </summary>
		public static List<Feedback> feedbackList; //lista di tutti i feedback attuali (fatta con callback)
		/// <summary>
		/// Rebuilt by parse_friend_list. InsertTextForSendMessage iterates it, so it must be filled
		/// before that method runs.
		/// </summary>
		public static List<FriendConnection> friendsList; //lista di tutti amici attuali
		/// <summary>
		/// Must be set before rimuoviAmico, accettaRichiesta or declinaRichiesta runs; all three
		/// send and match this name.
		/// </summary>
		public static string nameToInteract; //nome amico attualmente selezionato/editato per inviagli richieste  
		/// <summary>
		/// The ladder page currently shown. Scene_Ladder replaces it with each page it receives and
		/// compares its Count with the 15-row page size.
		/// </summary>
		public static List<Item_Classifica> classifica;


		/// <summary>
		/// Set from field [4] of the challenger data; StartRankedBattle sets it earlier from the
		/// name it is given.
		/// </summary>
		public static string opponentName;
		/// <summary>
		/// The currency and rank points from the reply to a battle result sent successfully.
		/// </summary>
		public static int doomstonesGained;
		public static int pointGained;
		public static string hashBattleId;

		public static List<Game_ChangeLog> changeLogList;

		private static string battleResult;


		/// <summary>
		/// Prompts for up to 80 characters and sends them as action 9 under the user's own name,
		/// with the callback appended to the sequence. Nothing is sent when the user is not logged
		/// in or the text trips the bad-word check; in that case a box is shown and answering it
		/// clears the selected question window.
		/// </summary>
		public static void InsertFeedbackText(ProcedureData data, ProcedureNodeCallback callback)
		{
			new MethodSequenceBuilderProcedureNode(true)
			{
				new QuestionBoxProcedureNode("Insert your message here (max 80 characters)", 1, 80, new Action<string>((string text) =>
				{
					if (!UserAccountInfo.UserLogged)
						return;
					if (StringExtensions.BadWordDetected(text))
					{
						new QuestionBoxProcedureNode("This doesn't look like an adventurer name to me", new Action<string>((string lol) =>
						{
							QuestionBoxProcedureNode.selected_window.clear();
							return;
						})).execute();
						return;
					}


					ServerHelper.method(new Router_UserAction(9,-1,0,0, UserAccountInfo.UserName, text));
				}))
			}.Append(callback).execute();
		}

		public static void InsertTextForSendMessage(ProcedureData data, ProcedureNodeCallback callback)
		{
			// Names are collected into a set first, so a friend listed more than once gets the
			// message only once.
			HashSet<string> friends = new HashSet<string>();

			foreach (FriendConnection fcon in SocialUtilities.friendsList)
			{
				friends.Add(fcon.name);
			}
			
			new MethodSequenceBuilderProcedureNode(true)
			{
				new QuestionBoxProcedureNode("Insert your message to your friends here: (max 80 characters)", 1, 80, new Action<string>((string text) =>
				{
					if (!UserAccountInfo.UserLogged)
						return;
					if (StringExtensions.BadWordDetected(text))
					{
						new QuestionBoxProcedureNode("This doesn't look like an adventurer name to me", new Action<string>((string lol) =>
						{
							QuestionBoxProcedureNode.selected_window.clear();
							return;
						})).execute();
						return;
					}
					
					// One-element array so the response lambda can write the result back; each
					// reply overwrites the last, so only one status is kept.
					string[] reply = {""};
					foreach (String s in friends)
					{
						// Each friend gets a separate action-9 call addressed to that name,
						// carrying the sender and the text.
						ServerHelper.method(new Router_UserAction(9,0,0, s, UserAccountInfo.UserName, text),
							(result, actionName, status) => { reply[0] = result; }).execute();
					}

					// An empty or unrecognised status matches no case, so no dialog is shown.
					switch (reply[0])
					{
						// Status 0 confirms and returns to the ladder scene. Statuses 1 to 4 show
						// an error box, and answering it clears the selected question window.
						case "0":
							new QuestionBoxProcedureNode("The message has been sent!").execute();
							Globals.new_scene = new Scene_Ladder();
							break;
						case "1":
							new QuestionBoxProcedureNode("Invalid data for a resource" + Environment.NewLine + "please try again", new Action<string>((string lol) =>
							{
								QuestionBoxProcedureNode.selected_window.clear();
								return;
							})).execute();
							break;

						case "2":
							new QuestionBoxProcedureNode("Invalid response from the server," + Environment.NewLine + "please try again", new Action<string>((string lol) =>
							{
								QuestionBoxProcedureNode.selected_window.clear();
								return;
							})).execute();
							break;

						case "3":
							new QuestionBoxProcedureNode("Internal server error"  + Environment.NewLine + "please try again", new Action<string>((string lol) =>
							{
								QuestionBoxProcedureNode.selected_window.clear();
								return;
							})).execute();
							break;

						case "4":
							new QuestionBoxProcedureNode("Connection issues fount,"  + Environment.NewLine + "please try again", new Action<string>((string lol) =>
							{
								QuestionBoxProcedureNode.selected_window.clear();
								return;
							})).execute();
							break;
					}
					
				}))
			}.Append(callback).execute();
		}

		/// <summary>
		/// Prompts for a name of up to 32 characters and sends a friend request as action 6.
		/// Entering the user's own name, or a name caught by the bad-word check, is refused before
		/// any call is made.
		/// </summary>
		public static void InsertNameForSendRequest(ProcedureData data, ProcedureNodeCallback callback)
		{
			new MethodSequenceBuilderProcedureNode(true)
			{
				new QuestionBoxProcedureNode("Insert the name of the friend you want to add to your friend list:", 1, 32, new Action<string>((string text) =>
				{
					if (!UserAccountInfo.UserLogged)
						return;
					if (StringExtensions.BadWordDetected(text))
					{
						new QuestionBoxProcedureNode("This doesn't look like an adventurer name to me",new Action<string>((string lol) =>
						{
							QuestionBoxProcedureNode.selected_window.clear();
							return;
						})).execute();
						return;
					}

					if (text == UserAccountInfo.UserName)
					{
						new QuestionBoxProcedureNode("Don't add yourself!", new Action<string>((string lol) =>
						{
							QuestionBoxProcedureNode.selected_window.clear();
							return;
						})).execute();
						return;
					}

						// The switch reads reply once the server has answered.
						string[] reply = {""};
						ServerHelper.method(new Router_UserAction(6,-1,0,0, UserAccountInfo.UserName, text),
							(result, actionName, status) => { reply[0] = result; }).execute();
						switch (reply[0])
						{
							// Only status 0 leaves for the ladder. The error codes keep the
							// current scene and show a box that has no answer handler.
							case "0":
								new QuestionBoxProcedureNode("Your request to " + text + " has been sent!").execute();
								Globals.new_scene = new Scene_Ladder();
								break;
							case "1":
								new QuestionBoxProcedureNode("Error (Invalid data for a resource)" + Environment.NewLine + "please try again later").execute();
								break;

							case "2":
								new QuestionBoxProcedureNode("Error (Invalid response from the server)." + Environment.NewLine + "please try again later").execute();
								break;

							case "3":
								new QuestionBoxProcedureNode("Error (Internal server error)" + Environment.NewLine + "please try again later").execute();
								break;

							case "4":
								new QuestionBoxProcedureNode(
									"Error (Connection issues found)," + Environment.NewLine + "please try again later").execute();
								break;
						}

				}))
			}.Append(callback).execute();
		}

		/// <summary>
		/// Fetches this user's feedback through action 3 and rebuilds feedbackList. On a non-zero
		/// status the callback gets false and the earlier list stays as it was; after parsing, it
		/// gets true.
		/// </summary>
		internal static void parse_feedback_list(ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(3, -1, 0, 0, UserAccountInfo.UserName,""), delegate(string result, string actionName, int status)
			{
				if (status != 0)
				{
					callback(false, data);
					return;
				}
				// The response is one feedback per line, split on Environment.NewLine; empty
				// lines, such as a trailing one, are skipped.
				string[] lines = result.Split(new string[]
				{
					Environment.NewLine
				}, StringSplitOptions.None);
				SocialUtilities.feedbackList = new List<Feedback>();
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					if (line != null && line != "")
					{
						string[] fields = line.Split(new string[]
						{
							","
						}, StringSplitOptions.None);
						// Each line must hold at least four comma fields: id, like count, text,
						// liked flag ("1" means liked). Fewer fields throw.
						int id = Convert.ToInt32(fields[0]);
						int likes = Convert.ToInt32(fields[1]);
						string feedback_text = fields[2];
						// For example, the line "12,3,Nice,1" becomes id 12 with 3 likes, text
						// "Nice" and liked true.
						SocialUtilities.feedbackList.Add(new Feedback(id, likes, feedback_text)
						{
							liked = (fields[3] == "1")
						});
					}
				}
				callback(true, data);
			}).execute();
		}

		/// <summary>
		/// Fetches the friend list through action 5. accettaRichiesta and declinaRichiesta send the
		/// same action and read its raw reply themselves.
		/// </summary>
		internal static void parse_friend_list(ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(5,0,0,0, UserAccountInfo.UserName,""), delegate(string result, string actionName, int status)
			{
				if (status != 0)
				{
					callback(false, data);
					return;
				}
				string[] lines = result.Split(new string[]
				{
					Environment.NewLine
				}, StringSplitOptions.None);
				// The list is rebuilt on every successful call; on a non-zero status the previous
				// list is left as it was.
				SocialUtilities.friendsList = new List<FriendConnection>();
				HashSet<string> senderRequestList = new HashSet<string>();
				Utility.for_each<string>(lines, delegate(string line)
				{
					if (line == null || line == "")
					{
						return;
					}
					// For example, "p1,1200,2" gives name p1, rank 1200 and type Friendship, the
					// value at index 2 of ConnectionType.
					string[] fields = line.Split(new string[]
					{
						","
					}, StringSplitOptions.None);
					// Each line is name, rank and the connection type.
					FriendConnection item = new FriendConnection(fields[0], (FriendConnection.ConnectionType)Convert.ToInt32(fields[2]), Convert.ToInt32(fields[1]));
					// Only the first line for a given name is kept; later duplicates are dropped.
					if (!senderRequestList.Contains(fields[0]))
					{
						SocialUtilities.friendsList.Add(item);
						senderRequestList.Add(fields[0]);
					}
				});
				callback(true, data);
			}).execute();
		}


		/// <summary>
		/// Asks for confirmation, then refreshes the friend list. nameToInteract is removed through
		/// action 7 only when the answer index is below 1 and the entry is a Friendship.
		/// parse_friend_list appears both in the outer sequence and at the head of the conditional
		/// branch, so the type check reads a freshly rebuilt list.
		/// </summary>
		internal static void rimuoviAmico(ProcedureData data, ProcedureNodeCallback callback)
		{
			new MethodSequenceBuilderProcedureNode(false)
			{
				// The conditional below reads how_answered from the procedure data to decide
				// whether the removal goes on.
				new QuestionBoxProcedureNode("Are you sure you want to remove " + SocialUtilities.nameToInteract + " from your friend list?", true),
				MethodProcedureNode.exec_add(SocialUtilities.parse_friend_list),
				new ConditionalProcedureNode((ProcedureData _data) => _data.how_answered < 1, MethodSequenceBuilderProcedureNode.method_sequence(new MethodProcedureNode(SocialUtilities.parse_friend_list), new MethodProcedureNode(delegate()
				{
					// If no entry matches nameToInteract, the index will not be valid for the
					// indexer below.
					int index = Utility.index_of<FriendConnection>(SocialUtilities.friendsList, (FriendConnection fe) => fe.name == SocialUtilities.nameToInteract);
					// Removal goes ahead only for an entry already marked Friendship.
					if (SocialUtilities.friendsList[index].type != FriendConnection.ConnectionType.Friendship)
					{
						return;
					}
					ServerHelper.method(new Router_UserAction(7, 0, 0, 0, UserAccountInfo.UserName, SocialUtilities.nameToInteract), delegate (string result, string actionName, int status)
					    {
						// The reply is parsed as an integer code. Codes 0 to 4 each show a success
						// or error box and return to the ladder; any other code changes nothing.
						switch (Convert.ToInt32(result))
						{
							case 0:
								new QuestionBoxProcedureNode("Rimossa corretamente").execute();
								Globals.new_scene = new Scene_Ladder();
								break;
							case 1:
								new QuestionBoxProcedureNode("Error (Invalid data for a resource)" + Environment.NewLine + "please try back later").execute();
								Globals.new_scene = new Scene_Ladder();
								break;
							case 2:
								new QuestionBoxProcedureNode("Error (Invalid response from the server)" + Environment.NewLine + "please try back later").execute();
								Globals.new_scene = new Scene_Ladder();
								break;
							case 3:
								new QuestionBoxProcedureNode("Error (Internal server error)"
								                             + Environment.NewLine + "please try back later").execute();
								Globals.new_scene = new Scene_Ladder();
								break;
							case 4:
								new QuestionBoxProcedureNode("Error (Connection issues found)"
								                             + Environment.NewLine + "please try back later").execute();
								Globals.new_scene = new Scene_Ladder();
								break;

						}
					}).execute();

				})))
			}.Append(callback).execute();
		}

		/// <summary>
		/// Reads the friend list again through action 5. It accepts the request of nameToInteract
		/// through action 8 only if a pending incoming request from that name is listed; otherwise
		/// it says no request was sent and returns to the ladder. A non-zero status from the list
		/// call ends without a message, and the callback argument is not invoked.
		/// </summary>
		public static void accettaRichiesta(ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(5,0,0,0, UserAccountInfo.UserName,""), delegate(string result, string actionName, int status)
			{
				if (status != 0)
				{
					return;
				}
				// Looks for the line of a request from nameToInteract to the user: name, rank, type 0.
				if (Array.Exists(result.Split('\n'), line => line.StartsWith(SocialUtilities.nameToInteract + ",") && line.EndsWith("," + (int)FriendConnection.ConnectionType.IncomingRequest)))
				{
					// For example, with nameToInteract "p1", the line "p1,1200,0" matches because
					// IncomingRequest is 0, while "p1,1200,2" does not.
					ServerHelper.method(new Router_UserAction(8, 0, 0, 0, UserAccountInfo.UserName, SocialUtilities.nameToInteract),delegate(string result1, string actionName1, int status1)
                    {
	                    switch (Convert.ToInt32(result1))
	                    {
		                    case 0:
			                    new QuestionBoxProcedureNode("Now you are friends with " + SocialUtilities.nameToInteract + "!").execute();
			                    Globals.new_scene = new Scene_Ladder();
			                    break;
		                    case 1:
								new QuestionBoxProcedureNode("Error (Invalid data for a resource)" + Environment.NewLine + "please try back later").execute();
			                    Globals.new_scene = new Scene_Ladder();
			                    break;
		                    case 2:
								new QuestionBoxProcedureNode("Error (Invalid response from the server)" + Environment.NewLine + "please try back later").execute();
			                    Globals.new_scene = new Scene_Ladder();
			                    break;
		                    case 3:
								new QuestionBoxProcedureNode("Error (Internal server error)" + Environment.NewLine + "please try back later").execute();
			                    Globals.new_scene = new Scene_Ladder();
			                    break;
		                    case 4:
								new QuestionBoxProcedureNode("Error (Connection issues found)" + Environment.NewLine + "please try back later").execute();
			                    Globals.new_scene = new Scene_Ladder();
			                    break;

	                    }
                    }).execute();
					return;
				}
			    	new QuestionBoxProcedureNode("This user didn't send you a friendship request").execute();
			    	Globals.new_scene = new Scene_Ladder();
			}).execute();
		}

		/// <summary>
		/// Declines through action 7, the same action rimuoviAmico uses to remove a friend, after
		/// the same check for a pending incoming request from nameToInteract.
		/// </summary>
		public static void declinaRichiesta(ProcedureData data, ProcedureNodeCallback callback)
		{
			ServerHelper.method(new Router_UserAction(5,0,0,0, UserAccountInfo.UserName,""), delegate(string result, string actionName, int status)
			{
				if (status != 0)
				{
					return;
				}
				// Same check as accettaRichiesta: only with a matching pending-request line is the
				// request declined through action 7.
				if (Array.Exists(result.Split('\n'), line => line.StartsWith(SocialUtilities.nameToInteract + ",") && line.EndsWith("," + (int)FriendConnection.ConnectionType.IncomingRequest)))
				{
					ServerHelper.method(new Router_UserAction(7, 0, 0, 0, UserAccountInfo.UserName, SocialUtilities.nameToInteract), delegate(string result1, string actionName1, int status1)
				    {
					    switch (Convert.ToInt32(result1))
					    {
						    case 0:
							    new QuestionBoxProcedureNode("Richiesta rimossa correttamente").execute();
							    Globals.new_scene = new Scene_Ladder();
							    break;
						    case 1:
								new QuestionBoxProcedureNode("Error (Invalid data for a resource)" + Environment.NewLine + "please try back later").execute();
							    Globals.new_scene = new Scene_Ladder();
							    break;
						    case 2:
								new QuestionBoxProcedureNode("Error (Invalid response from the server)" + Environment.NewLine + "please try back later").execute();
							    Globals.new_scene = new Scene_Ladder();
							    break;
						    case 3:
								new QuestionBoxProcedureNode("Error (Internal server error)" + Environment.NewLine + "please try back later").execute();
							    Globals.new_scene = new Scene_Ladder();
							    break;
						    case 4:
								new QuestionBoxProcedureNode("Error (Connection issues found)" + Environment.NewLine + "please try back later").execute();
							    Globals.new_scene = new Scene_Ladder();
							    break;
					    }
				    }).execute();
					return;
				}
			    
			    	// Reached when no matching request line exists; both branches end with the
			    	// ladder scene set.
			    	new QuestionBoxProcedureNode("This user didn't send you a friendship request").execute();
			    Globals.new_scene = new Scene_Ladder();
			}).execute();
		}
		
		/// <summary>
		/// Saves the result locally, registers a clone that carries its file name, and sends the
		/// result as action 10. On status 0 the reply gives the currency and rank points, the
		/// recording is uploaded as action 15, the rank data is refreshed, and the scene moves to
		/// Scene_SocialResult; Scene_Victory_Online is pushed on the next update when a victory
		/// result is waiting. Other statuses offer a retry, which calls this method again with the
		/// stored clone and no recording.
		/// </summary>
		internal static void send_battle_result(BattleResult result, Game_Gameplay_Recording recording)
		{
			long hashCode = 0;
			// GetHashCode gives an int, widened to long; it names the local save file and is sent
			// as the battle id.
			hashCode = result.GetHashCode();
			
			FileLogger.Log("Battleresult hashcode: " + hashCode);
			// File name pattern: "<user>.<hash>.save" inside battle_history_dir.
			string fileName = Path.Combine(FileManager.battle_history_dir, UserAccountInfo.UserName + "." + string.Concat(hashCode) + ".save");
			// For example, UserName "p1" with hash -42 saves to "p1.-42.save", because a negative
			// hash keeps its sign in the name.
			FileManager.Save(fileName, result);
			// The clone is registered with save_filename set, so the original result keeps its
			// field untouched.
			BattleResult result_clone = result.Clone();
			result_clone.save_filename = fileName;
			FileManager.register_online_battle_result(result_clone);
			FileManager.save_user_data();
				
			// The clone and file name are kept in static fields so that a retry from the failure
			// dialogs can send them again.
			SocialUtilities.battleResultClone = result_clone;
			SocialUtilities.battleFilenameClone = fileName;
			
			FileLogger.Log("Spinup Id" + result.hashSpinUpId);
			var iAsyncResult =
				ServerHelper.method(new Router_UserAction(10, 0, 0, 0, 
					UserAccountInfo.UserName, 
					"0", result.hashSpinUpId, result.damageDealt, UserAccountInfo.UserName, 
					result.representative, result.opponent,
					Convert.ToString(hashCode)), delegate(string response, string actionName, int status)
				{
					if (status == 0)
					{
						var info = response.Split(',');

						battleFilenameClone = fileName;

						FileLogger.Log("Battle Result response from server: " + response);

						// The reply's first field is the currency, added to SoftCurrency and saved
						// at once; the second the rank points gained.
						doomstonesGained = Convert.ToInt32(info[0]);
						// For example, the reply "25,14" adds 25 to SoftCurrency and sets
						// pointGained to 14.
						pointGained = Convert.ToInt32(info[1]);

						// Currency is added only on status 0, so a failed send grants none, as the
						// refusal message of the retry dialog says.
						UserAccountInfo.SoftCurrency += doomstonesGained;
						FileManager.save_user_data();
						// the battle's input goes with its result
						if (recording != null)
							ServerHelper.method(new Router_UserAction(15, 0, 0, 0, UserAccountInfo.UserName, Convert.ToString(hashCode), recording.to_base64()), text => onGameRecordingSent(result, text));
						// the rank points and the ladder position after the result; the points
						// before it stay for the victory's count
						int before = rpo;
						downloadRankData();
						rpo = before;
	                    
						Globals.new_scene = new Scene_SocialResult(-1); 
						// a won ranked battle shows its victory over the result
						if (Scene_Victory_Online.result != null)
						{
							Scene_Victory_Online.result.ranking_points = pointGained;
							Scene_Victory_Online.result.oppo = new BattleResult.Opponent { rp_on_victory = pointGained };
							Scene_Victory_Online.communication_success = true;
							// The push runs on the next update, after new_scene has been set just
							// above.
							Globals.RunOnNextUpdate(() => Globals.scene_stack_push(new Scene_Victory_Online()));
						}
						return;
					}
					// Statuses 1 and 3 show a retry prompt whose refusal warns that no currency
					// was given. Statuses 2 and 4 retry without that warning.
					if (status == 1 || status == 3)
					{
						
						new QuestionBoxProcedureNode("The server encountered an error while saving your battle result." + Environment.NewLine + "Try again?", true, new Action<int>(sendResultFailed_callback))
							.execute();
						return;
					}
					if (status == 2)
					{
						new QuestionBoxProcedureNode("Connection with the battle server has been lost" + Environment.NewLine + "Do you want to retry sending the battle result?", true, new Action<int>(sendResultFailed_callbackConfirm))
							.execute();
						return;
					}
					if (status == 4)
					{
						new QuestionBoxProcedureNode("Connection with the battle server has been lost" + Environment.NewLine + "Do you want to retry sending the battle result?", true, new Action<int>(sendResultFailed_callbackConfirm))
							.execute();
					}
					   
				});
		}

		private static void onGameRecordingSent(BattleResult result, string text)
		{
			// Only the first character of the text is parsed, so codes 0 to 9 are the only ones
			// read; an empty string throws.
			int error_code = (int)Convert.ToInt16(text[0].ToString());
			// For example, "3:busy" gives error code 3 and is reported, and "12" gives 1.
			if (error_code == 0)
			{
				return;
			}
			StringExtensions.SendErrorReport("onGameRecordingSent() error code = " + error_code + " error message = " + text);
			GeneralUtilities.on_battle_result_delegate = null;
		}
        
		/// <summary>
		/// Answer 1 sends the stored clone again; any other answer shows the note that no
		/// DoomStones were granted.
		/// </summary>
		private static void sendResultFailed_callback(int result)
		{
			if (result == 1)
			{
				SocialUtilities.send_battle_result_TryAgain(SocialUtilities.battleResultClone, battleFilenameClone);
				return;
			}
			new QuestionBoxProcedureNode("All right. However, please note that no DoomStones have been granted." + Environment.NewLine + "You can try again by replaying the battle.").execute();
		}

    
        /// <summary>
        /// The same retry as sendResultFailed_callback, but refusing shows nothing.
        /// </summary>
        private static void sendResultFailed_callbackConfirm(int result)
        {
            if (result == 1)
            {
                SocialUtilities.send_battle_result_TryAgain(SocialUtilities.battleResultClone, battleFilenameClone);
            }
        }

		/// <summary>
		/// Each retry runs send_battle_result in full: it saves a new file, registers a new clone
		/// and sends no recording.
		/// </summary>
		private static void send_battle_result_TryAgain(BattleResult result, string file_name)
		{
			// the result is sent again, kept in its file again
			send_battle_result(result, null);
		}

		private static void onBattleResultResponseReceived(string response)
		{
			GeneralUtilities.on_battle_result_delegate = null;
			string[] fields = response.Split(new char[]
			{
				','
			});
			// Reply fields: [0] rank and [1] status code. With status 0 and a confirmed dialog,
			// fields [3] to [6] are also read as floats in invariant culture.
			int rank = Convert.ToInt32(fields[0]);
			int status = Convert.ToInt32(fields[1]);
			switch (status)
			{
			case 0:
				// battleResult is the question text. A confirming answer (1) opens a second box
				// that lists the rank and the four point values.
				new QuestionBoxProcedureNode(battleResult, delegate(int answer)
				{
					if (answer == 1)
					{
						// For example, with the fields "7,0,x,10.5,20,30,4", the rank is 7, MIN
						// 10.5, MAX 20, TOP 30 and NUMBER 4; field [2] is never read.
						float points_min = Convert.ToSingle(fields[3], CultureInfo.InvariantCulture);
						float points_max = Convert.ToSingle(fields[4], CultureInfo.InvariantCulture);
						float points_top = Convert.ToSingle(fields[5], CultureInfo.InvariantCulture);
						float points_number = Convert.ToSingle(fields[6], CultureInfo.InvariantCulture);
						new QuestionBoxProcedureNode(string.Concat(new object[]
						{
							"Your rank: ",
							rank,
							Environment.NewLine,
							"Points MIN: ",
							points_min,
							Environment.NewLine,
							"Points MAX: ",
							points_max,
							Environment.NewLine,
							"Points TOP: ",
							points_top,
							Environment.NewLine,
							"Points NUMBER: ",
							points_number
						})).execute();
						return;
					}
				}).execute();
				return;
			// Statuses 1 and 2 share one box; any other status shows nothing.
			case 1:
			case 2:
				new QuestionBoxProcedureNode("The server could not record the battle result." + Environment.NewLine + "Please check your internet connection.", delegate(int answer)
				{
					if (answer == 1)
					{
					}
				}).execute();
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Requests the user's rank data as action 111 and hands a status-0 reply to
		/// rankDataTraduction. Any other status is ignored, and the rank fields keep their values.
		/// </summary>
		public static void downloadRankData()
		{
			ServerHelper.method(
				new Router_UserAction(111, -2, 0, 0, UserAccountInfo.UserName, "0", "0", "0", UserAccountInfo.UserName), 
				(result, actionName, status) =>
			{
				if (status != 0)
					return;

				SocialUtilities.rankDataTraduction(result);
			});
		}

		/// <summary>
		/// Parses the rank reply into the static rank fields: rank points, ladder position and the
		/// three rank limits. The other parsed values stay in locals, but their Convert calls still
		/// throw on non-numeric text. rpo and posInLadder are assigned during parsing, before the
		/// ban check, so a banned reply still updates them.
		/// </summary>
		public static void rankDataTraduction(string response)
		{
			int WINCOUNTER;
			int LOSECOUNTER;
			string user;
			string battle_reason = "";
			int BrokenweaponCounter;

			// An empty response is treated as a failure, and the player is sent back to the
			// ladder.
			if (response == "")
			{
				new QuestionBoxProcedureNode("Unauthorized operation or connection to server failed" + Environment.NewLine + "please try again later", new Action<int>((x) =>
				{
					Globals.new_scene = new Scene_Ladder();
				})).execute();
				return;
			}
			string[] fields = response.Split(new char[]
			{
				','
			});
			// At least 26 comma-separated fields are needed; [0] is the rank points and [10] the
			// ladder position.
			int rank_points = SocialUtilities.rpo = Convert.ToInt32(fields[0]);
			int num3 = Convert.ToInt32(fields[1]);
			int num4 = Convert.ToInt32(fields[2]);
			int num5 = Convert.ToInt32(fields[3]);
			int num6 = Convert.ToInt32(fields[4]);
			int num7 = Convert.ToInt32(fields[5]);
			int num8 = Convert.ToInt32(fields[6]);
			int num9 = Convert.ToInt32(fields[7]);
			int num10 = Convert.ToInt32(fields[8]);
			int num11 = Convert.ToInt32(fields[9]);
			int ladder_position = SocialUtilities.posInLadder = Convert.ToInt32(fields[10]);
			int num13 = Convert.ToInt32(fields[11]);
			int num14 = Convert.ToInt32(fields[12]);
			int num15 = Convert.ToInt32(fields[13]);
			int num16 = Convert.ToInt32(fields[14]);
			int num17 = Convert.ToInt32(fields[15]);
			int num18 = Convert.ToInt32(fields[16]);
			int num19 = Convert.ToInt32(fields[17]);
			int num20 = Convert.ToInt32(fields[18]);
			int num21 = Convert.ToInt32(fields[19]);
			int ban_state = Convert.ToInt32(fields[20]);
			int num23 = Convert.ToInt32(fields[21]);
			int next_rank_limit = Convert.ToInt32(fields[22]);
			int previous_rank_limit = Convert.ToInt32(fields[23]);
			int actual_rank_limit = Convert.ToInt32(fields[24]);
			
			// A limit of 9999999 or more is replaced by 200000. For example, 12000000 becomes
			// 200000 and 4500 stays 4500.
			if (actual_rank_limit < 9999999)
			{
				SocialUtilities.ActualRankLimit = actual_rank_limit;
			}
			else
			{
				SocialUtilities.ActualRankLimit = 200000;
			}
			if (next_rank_limit < 9999999)
			{
				SocialUtilities.NextRankLimit = next_rank_limit;
			}
			else
			{
				SocialUtilities.NextRankLimit = 200000;
			}

			if (previous_rank_limit < 9999999)
			{
				SocialUtilities.previousRankLimit = previous_rank_limit;
			}
			else
			{
				SocialUtilities.previousRankLimit = 200000;
			}
			
			// Field [25] holds sub-fields separated by ';'; [4] and [5] are read when there.
			var resInfo = fields[25].Split(';');

			// For example, "10;4;x;p1;timeout;2" gives 10 wins, 4 losses, user p1, reason
			// "timeout" and counter 2; resInfo[2] is skipped.
			WINCOUNTER = Convert.ToInt32(resInfo[0]);
			LOSECOUNTER = Convert.ToInt32(resInfo[1]);
			user = resInfo[3];
			if (resInfo.Length > 4)
				battle_reason = resInfo[4];
			if (resInfo.Length > 5)
				BrokenweaponCounter = Convert.ToInt32(resInfo[5]);
			
			// A value of -1 in field [20] shows "Banned" and returns before the rank points are
			// stored.
			if (ban_state == -1)
			{
				new QuestionBoxProcedureNode("Banned").execute();
				return;
			}

			SocialUtilities.RP_Original = rank_points;
			SocialUtilities.RankPoint = rank_points;

			SocialUtilities.RankPoint = rank_points;
		}

		/// <summary>
		/// Scene_Ladder passes the page start and a direction of 1 or -1. For a start of 30 going
		/// forward, the last two parameters are "30" and "1".
		/// </summary>
		internal static void request_classifica(int limit_down, int direction, Action<string> callback)
		{
			// Directions and limits are sent as decimal strings in the last action parameters.
			ServerHelper.method(new Router_UserAction(4, 0, 0, 0, UserAccountInfo.UserName, "" + limit_down, "" + direction), callback).execute();
		}

		/// <summary>
		/// Asks action 4 for the ladder around a position. limit_mirror goes where
		/// request_classifica puts the page start, the next two parameters are sent empty, and the
		/// two close limits follow.
		/// </summary>
		internal static void request_SpecificClassifica(
			int limit_mirror,
			int limit_close_down,
			int limit_close_up,
			Action<string> callback)
		{
			ServerHelper.method(new Router_UserAction(4,0,0,0, UserAccountInfo.UserName, "" + limit_mirror,"", "", "" + limit_close_down, "" + limit_close_up), callback).execute();
		}

		internal static void sendAchievCompletamento()
		{

		}
		
		public static void on_challenger_received(string name)
		{
			// The start scene is set to SWITCH and the old map file is removed before the
			// challenger download begins.
			GeneralUtilities.dSceneStart = (int)Scene_Type.SWITCH;
			FileManager.remove_file("mapdata0.dat");
			
			// DifficultyMultiplier starts at 3.0 and is replaced by field [8] of the challenger
			// data when that data arrives.
			GeneralUtilities.DifficultyMultiplier = 3.0;
			GeneralUtilities.use_map_file = false;

			// the rank points before the battle, which its result counts from
			downloadRankData();
			downloadChallegerData(name);
		}

		/// <summary>
		/// Requests the challenger's data as action 20. A non-zero status ends here, so this path
		/// reaches on_challengerData_received only with result true.
		/// </summary>
		public static void downloadChallegerData(string name)
		{
			ServerHelper.method(
				new Router_UserAction(20, 0, 0, 0, UserAccountInfo.UserName, name), 
				(result, actionName, status) =>
				{
					if (status != 0)
						return;

					SocialUtilities.on_challengerData_received(true, new ProcedureData(result));
				}).execute();
		}
		
		public static void on_challengerData_received(bool result, ProcedureData response)
		{
			// A false result shows an error box and leaves all rival and battle fields untouched.
			if (result != true)
			{
				new QuestionBoxProcedureNode("The network returned an error, or does not have this battle" + Environment.NewLine + "Please try again later", delegate(int task_finished_result)
					{
    		
				    }).execute();
				return;
			}
			string s = response.text;
			// The reply is ';'-separated: [4] name, [5] representative, [6] spin-up id, [7]
			// costume, [8] difficulty, [9] milliseconds, [13] equipment, [24] actor offset, [25]
			// map id.
			opponentName = s.Split(new char[] { ';' })[4];
			NetRival.FirstPlayerRepresentative = s.Split(new char[] { ';' })[5].ToInt32();
			NetRival.FirstPlayerSpinupID = s.Split(new char[] { ';' })[6];
			NetRival.FirstPlayerCostumeID = s.Split(new char[] { ';' })[7].ToInt32();
			GeneralUtilities.DifficultyMultiplier = s.Split(new char[] { ';' })[8].Replace(";", ",").ToDouble();
			GeneralUtilities.MilliSeconds = s.Split(new char[] { ';' })[9].ToInt32();
			int num2 = s.Split(new char[] { ';' })[0].ToInt32();
			// Field [1] is the rival's rank.
			NetRival.FirstPlayerRank = s.Split(new char[] { ';' })[1].ToInt32();
			// dSceneStart moves from SWITCH, set in on_challenger_received, to BATTLE once the
			// data is in.
			GeneralUtilities.dSceneStart = (int)Scene_Type.BATTLE;
			// A pending resolution change is applied before the battle assets are loaded.
			if (ScreenResolution.Next != ScreenResolution.Current)
			{
				ScreenResolution.Current = ScreenResolution.Next;
				ScreenResolution.set_resolution(Configuration.ResolutionWidth, Configuration.ResolutionHeight, false);
			}
			// Actors parses the whole reply string and set_from_actors copies it into the rival.
			// SetEquipment then applies field [13], with 4 as its first argument.
			Actors actors = new Actors();
			actors.convert_from_string_data(s);
			NetRival.set_from_actors(actors, -1);
			NetRival.SetEquipment(4, s.Split(new char[] { ';' })[13]);
			GeneralUtilities.mobile_battle_actor_offset = s.Split(new char[] { ';' })[24].ToInt32();
			OnlineBattleBack onlineBattleBack = new OnlineBattleBack(s.Split(new char[] { ';' })[25].ToInt32());
			// The map id, formatted invariantly, names the battle background texture loaded from
			// battle_backs_dir.
			string img_name = onlineBattleBack.MapId.ToStringInvariant();
			GeneralUtilities.setup_back_dimension(loader.get_texture(GeneralUtilities.battle_backs_dir, img_name));
			new QuestionBoxProcedureNode(string.Concat(new object[]
			{
					"You will face ",
					SocialUtilities.opponentName,
					".",
					Environment.NewLine,
					"Click Ok to start the battle ",
					Environment.NewLine,
					"You can check ",
					SocialUtilities.opponentName,
					" maneuvers in the Ladder Menu only after the battle is over."
			}),new Action<int>((x) =>
			{
				// Answering the box starts the challenge on the troop and then opens the battle
				// scene; the three-opponent path opens the battle without start_challenge.
				Globals.game_troop.start_challenge();
				Globals.new_scene = new Scene_Battle();
			})).execute();
		}
	
		/// <summary>
		/// The ranked battle against the player of that name (a friend challenged): his public data
		/// is downloaded and the battle begins against it.
		/// </summary>
		public static void StartRankedBattle(string name)
		{
			// opponentName is known at once and is later replaced by field [4] of the challenger
			// data.
			opponentName = name;
			on_challenger_received(name);
		}
		
		/// <summary>
		/// changeLogList, the battle-result fields and opponentNameList are left as they are.
		/// </summary>
		public static void clearAccountNetData()
		{
			// what the server told of the previous account is dropped
			friendsList = null;
			feedbackList = null;
			classifica = null;
			nameToInteract = null;
			opponentName = null;
			posInLadder = 0;
			RankPoint = 0;
			rpo = 0;
			RP_Original = 0;
			ActualRankLimit = 0;
			NextRankLimit = 0;
			previousRankLimit = 0;
		}
		
		/// <summary>
		/// Requests the public table of name, with the current user as the last parameter, and
		/// passes the raw reply to selectOnFinish.
		/// </summary>
		internal static void get_user_public_table(string name, Action<string> selectOnFinish)
		{
			ServerHelper.method(new Router_UserAction(29, 0, 0, 0, name, UserAccountInfo.UserName), selectOnFinish);
		}

		/// <summary>
		/// Asks the server for the three opponents of a ranked battle; their choice follows.
		/// </summary>
		internal static void request3opponents_versioned()
		{
			Globals.displayNetworkIndicator();
			// The reply goes to namesReceived, which hides the indicator shown here.
			ServerHelper.method(new Router_UserAction(21, 0, 0, 0, UserAccountInfo.UserName), namesReceived);
		}
		
		internal static void resetopponents()
		{

		}

		public static void selectOpponent(int which)
		{

		}
	
		/// <summary>
		/// The server's opponents, one name a line.
		/// </summary>
		internal static void namesReceived(string data)
		{
			Globals.hideNetworkIndicator();
			// Splitting on both '\n' and '\r' with empty entries removed accepts either line
			// ending, so "p1\r\np2\r\n" gives p1 and p2. A null reply counts as no names.
			List<string> names = new List<string>((data ?? "").Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
			if (names.Count == 0)
			{
				new QuestionBoxProcedureNode("No opponent is available now." + Environment.NewLine + "Please try again later").execute();
				return;
			}
			names3opp_completed(true, names);
		}

		/// <summary>
		/// Sets map 66, clears item_to_acquire, marks the battle as not a story battle and loads
		/// the battle background before opening Scene_ThreeOppSelection.
		/// </summary>
		private static void names3opp_completed(bool result, List<string> response)
		{
			GeneralUtilities.launch_map_by_id = 66;
			GeneralUtilities.item_to_acquire = null;
			GeneralUtilities.real_enemy_level = -1;
			GeneralUtilities.storyBattle = false;
			GeneralUtilities.map_background = -1;
			GeneralUtilities.load_battleback();
			// The name list is stored before the scene change, so the selection scene can read it.
			opponentNameList = response;
			Globals.new_scene = new Scene_ThreeOppSelection();
		}

		/// <summary>
		/// The same parsing as on_challengerData_received, except that the rival's rank is not read
		/// and the battle opens without start_challenge.
		/// </summary>
		private static void on_challengerData3Opp_received(bool result, ProcedureData response)
		{
			if (result != true)
			{
				new QuestionBoxProcedureNode("The network returned an error, or does not have this battle" + Environment.NewLine + "Please try again later", delegate(int task_finished_result)
					{
    		
				    }).execute();
				return;
			}
			string s = response.text;
			opponentName = s.Split(new char[] { ';' })[4];
			NetRival.FirstPlayerRepresentative = s.Split(new char[] { ';' })[5].ToInt32();
			NetRival.FirstPlayerSpinupID = s.Split(new char[] { ';' })[6];
			NetRival.FirstPlayerCostumeID = s.Split(new char[] { ';' })[7].ToInt32();
			GeneralUtilities.DifficultyMultiplier = s.Split(new char[] { ';' })[8].Replace(";", ",").ToDouble();
			GeneralUtilities.MilliSeconds = s.Split(new char[] { ';' })[9].ToInt32();
			int num2 = s.Split(new char[] { ';' })[0].ToInt32();
			GeneralUtilities.dSceneStart = (int)Scene_Type.BATTLE;
			if (ScreenResolution.Next != ScreenResolution.Current)
			{
				ScreenResolution.Current = ScreenResolution.Next;
				ScreenResolution.set_resolution(Configuration.ResolutionWidth, Configuration.ResolutionHeight, false);
			}
			Actors actors = new Actors();
			actors.convert_from_string_data(s);
			NetRival.set_from_actors(actors, -1);
			NetRival.SetEquipment(4, s.Split(new char[] { ';' })[13]);
			GeneralUtilities.mobile_battle_actor_offset = s.Split(new char[] { ';'})[24].ToInt32();
			OnlineBattleBack onlineBattleBack = new OnlineBattleBack(s.Split(new char[] { ';' })[25].ToInt32());
			string img_name = onlineBattleBack.MapId.ToStringInvariant();
			GeneralUtilities.setup_back_dimension(loader.get_texture(GeneralUtilities.battle_backs_dir, img_name));
			new QuestionBoxProcedureNode(string.Concat(new object[]
			{
					"You will face ",
					SocialUtilities.opponentName,
					".",
					Environment.NewLine,
					"Click Ok to start the battle ",
					Environment.NewLine,
					"You can check ",
					SocialUtilities.opponentName,
					" maneuvers in the Ladder Menu only after the battle is over."
			}),new Action<int>((x) =>
			{
				Globals.new_scene = new Scene_Battle();
			})).execute();
		}

		/// <summary>
		/// Mirrors UserAccountInfo.UserLogged.
		/// </summary>
		public static bool is_registered
		{
			get
			{
				return UserAccountInfo.UserLogged;
			}
		}

		internal static void AccountCreated(bool result, ProcedureData response)
		{
			// response.text must parse as an integer even when result is false; otherwise Convert
			// throws.
			int result_code = Convert.ToInt32(response.text);
			// Only result true together with code 0 logs the account in; any other combination
			// clears the net data without setting UserLogged.
			if (result && result_code == 0)
			{
				if (!UserAccountInfo.IsGuest)
				{
					string text = "";
					string userName = UserAccountInfo.UserName;
					// For a registered user the encrypted user name is stored as UserCharacter;
					// guests get "none" encrypted, and their password comes from data3.
					text = CryptoService.instance.encrypt(userName);
					string s = text;
					int character_index = Globals.game_party.members[0].character_index;
					
					UserAccountInfo.UserLogged = true;
					UserAccountInfo.UserName = userName;
					UserAccountInfo.UserType = "R";
					UserAccountInfo.UserCharacter = s;
					UserAccountInfo.UserRoleplayClass = character_index;
					UserAccountInfo.UserEncryptedPassword = CryptoService.instance.encrypt("none");
				}
				else
				{
					// For a guest, the name comes from response.temp_data rather than from
					// UserAccountInfo.
					string userName = response.temp_data;
					int character_index = Globals.game_party.members[0].character_index;
					
					UserAccountInfo.UserLogged = true;
					UserAccountInfo.UserName = userName;
					UserAccountInfo.UserType = "G";
					UserAccountInfo.UserCharacter = CryptoService.instance.encrypt("none");
					UserAccountInfo.UserRoleplayClass = character_index;
					UserAccountInfo.UserEncryptedPassword = CryptoService.instance.encrypt(response.data3);
				}
				// The checksum is regenerated after the account fields change and saved under the
				// key "PADDING".
				CryptoService.instance.generateChecksum();
				Foundation.NSUserDefaults.StandardUserDefaults.SetString(CryptoService.instance.checksum, "PADDING");
				// Data cached for any earlier account is cleared before the rank data of the new
				// one is requested.
				SocialUtilities.clearAccountNetData();
				SocialUtilities.downloadRankData(); //scarica i dati di rank dell'utente
				// The analytics event value is "Registered-R" for a registered user and
				// "Registered-G" for a guest.
				Flurry.Analytics.iOS.Flurry.LogEvent("User", new Dictionary<string, string> { { "User", "Registered-"+UserAccountInfo.UserType } });
				return;
			}
			else
			{
				if (!result)
				{
					DebugLogger.Log("Server no response");
				}
				else
				{
					DebugLogger.Log(result_code + " User already exists");
				}
				SocialUtilities.clearAccountNetData();
				return;
			}
		}

		public static bool classifica_changed;
		/// <summary>
		/// Written by send_battle_result and read by the two retry callbacks.
		/// </summary>
		private static BattleResult battleResultClone;
		private static string battleFilenameClone;
		/// <summary>
		/// Set by names3opp_completed before Scene_ThreeOppSelection opens.
		/// </summary>
		public static List<string> opponentNameList;
    }

	/// <summary>
	/// Pairs a user name with a connection type and rank for the friend lists.
	/// </summary>
	public struct FriendConnection
	{
		public string name;
		public FriendConnection.ConnectionType type;
		/// <summary>
		/// The numeric values, IncomingRequest 0 through Blocked 3, are what the server sends as
		/// the third field of a friend line.
		/// </summary>
		public enum ConnectionType
		{
			IncomingRequest,
			OutgoingRequest,
			Friendship,
			Blocked
		}
		public int rank;
		public FriendConnection(string name, FriendConnection.ConnectionType type, int rank)
		{
			this.name = name;
			this.type = type;
			this.rank = rank;
		}
	}

	/// <summary>
	/// One feedback entry: id, like count, text and whether this user liked it.
	/// </summary>
	public sealed class Feedback
	{
		public string testo;
		public int id;
		public int like_num;
		public bool liked;

		/// <summary>
		/// liked is not a constructor argument; parse_feedback_list sets it in an object
		/// initializer.
		/// </summary>
		public Feedback(int id, int like_num, string testo)
		{
			this.id = id;
			this.like_num = like_num;
			this.testo = testo;
		}
	}
}
