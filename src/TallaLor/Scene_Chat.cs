/*
 * Chat scene that polls chat lines from the server every minute, keeps the newest in MessageList
 * and redraws them as a colored list with an input for posting. onMessagesReceived parses the
 * tab-separated replies, drops duplicates by index, sorts newest first and runs the result through
 * the sender and user filters. Posting runs on the thread pool and triggers a refresh. y_nav
 * tracks keyboard movement: going down past the list opens the input, and back closes the input
 * before it leaves the scene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using RPG;
using System.Linq;

namespace TallaLor
{
	internal sealed class Scene_Chat : Scene_Base
	{
		private Window_Command chat_window;
		public bool showRank = false;
		private Window_ChatInput input_window;
		private List <ChatMessage> MessageList;
		private Queue<ChatMessage> IncomingMessages;
		/// <summary>
		/// Counts the rows moved through; the input opens when it reaches maxMessageListSize + 4,
		/// which is 20 with the default size of 16.
		/// </summary>
		private int y_nav = -10;
		private int maxMessageListSize = 16;
		private int refreshTimer;
		private Regex reg;

		public Scene_Chat ()
		{
			IncomingMessages = new Queue<ChatMessage>();
			MessageList = new List<ChatMessage>();
			// Matches lines such as "[12] bob:hi" or "[Admin] bob:hi". Without the bracketed rank
			// both groups are empty, and onMessagesReceived then skips the line because the split
			// gives one field.
			reg = new Regex(@"\[(?<rank>\d+|Admin)\]\s*(?<text>.*)");

			Refresh ();
			chat_window = new Window_Command((int)PorportionValues.get_BattleMessages_wX(), (int)PorportionValues.get_BattleMessages_hY(enemy_global_height), (int)PorportionValues.get_BattleMessages_wW(), (int)PorportionValues.get_BattleMessages_hH(enemy_global_height), Color.Black);
			all_windows.Add(chat_window);
		}

		/// <summary>
		/// Height of the band over the top of the screen; the chat is below it.
		/// </summary>
		private int enemy_global_height = 0;

		/// <summary>
		/// The row of the list that was chosen when the input opened; -1 when none.
		/// </summary>
		private int previousSelectedIndex = -1;

		/// <summary>
		/// The pointer and the navigation it gives way to.
		/// </summary>
		private MouseCursor cursor
		{
			get
			{
				return Game1.mouse;
			}
		}

		private MouseCursor mouse_cursor
		{
			get
			{
				return Game1.mouse;
			}
		}

		/// <summary>
		/// Moves the navigation with the arrows: down through the list and past it to the input,
		/// up back from it.
		/// </summary>
		private void gestisci_navigazione(Vector2 origin, UIManager_Screen[] screens)
		{
			cursor.gestisci_navigazione(origin, screens);
			if (Input.repeat(RGSS_Keys.DOWN))
				y_nav++;
			else if (Input.repeat(RGSS_Keys.UP) && y_nav > 0)
				y_nav--;
		}

		/// <summary>
		/// The list window, on whose row the input opens; its row is kept until the input closes.
		/// </summary>
		private Window_Base gestisciIndici()
		{
			previousSelectedIndex = chat_window.selectedIndex;
			return chat_window;
		}

		/// <summary>
		/// The shown lines from first, at most count of them.
		/// </summary>
		private List<string> getAllStrings(int first, int count)
		{
			return MessageList.Skip(first).Take(count).Select(m => string.Format("{0}: {1}", m.userDisplayName, m.body)).ToList();
		}

		public sealed override void Update ()
		{
			base.Update ();
			if(chat_window.pointing_something && y_nav > 0)
			{
				cursor.gestisci_navigazione(new Vector2(-1, -1), null);
				chat_window.gestisci_navigazione(new Vector2(-1, chat_window.selectedIndex), new UIManager_Screen[]{UIManager_Screen.SCREEN_CHAT});
			}
			else if(y_nav - 1 > maxMessageListSize+3)
			{
				chat_window.gestisci_navigazione(new Vector2(-1, -1), null);
				cursor.gestisci_navigazione(new Vector2(0, 0), new UIManager_Screen[]{UIManager_Screen.SCREEN_CHAT});
			}
			if(input_window != null)
			{
				input_window.gestisci_navigazione(new Vector2(-2, -2), null);
				chat_window.gestisci_navigazione(new Vector2(-2, -2), null);
				if(input_window.line_accepted)
				{
					StartInput ();
				}
				if(!input_window.is_type_letter(mouse_cursor.CurrentPosition(), false) || Game1.mouse.TouchIsOutOfGameFrameBounds())
				{
					input_window.pointing_something = false;
				}
			}
			else
			{
				gestisci_navigazione (new Vector2(0, 0), new UIManager_Screen[]{UIManager_Screen.SCREEN_CHAT});
				// With the default size this fires when y_nav is 20.
				if(y_nav - 1 == maxMessageListSize+3)
				{
					StartInput();
				}
			}
			// A negative refreshTimer stops the countdown; Refresh sets it back to 0, so polling
			// repeats every 60000 ms of game time.
			if (refreshTimer >= 0)
				refreshTimer += (int)Globals.ElapsedGameTime.TotalMilliseconds;

			if (refreshTimer >= 60 * 1000)
			{
				Refresh();
			}

			//Text input
			if (input_window != null)
				input_window.Update();
			update_return_scene();
		}

		private void StartInput ()
		{
			var wX = (int)PorportionValues.get_BattleMessages_wX ();
			var wY = (int)PorportionValues.get_BattleMessages_hY (enemy_global_height);
			var wW = (int)PorportionValues.get_BattleMessages_wW ();
			var wH = (int)PorportionValues.get_BattleMessages_hH (enemy_global_height);
			// The input of the line sent before gives way to the new one.
			if (input_window != null)
			{
				all_windows.Remove(input_window);
				input_window.Dispose();
			}

			// While back_pressed is still set, the input is parented to a 1x1 placeholder, so no
			// list row is recorded as selected.
			if(back_pressed)	input_window = new Window_ChatInput(wX, wY, Math.Abs (wW - wX), Math.Abs (wH - wY), new Window_Base(0, 0, 1, 1), false, 140);
			else													input_window = new Window_ChatInput(wX, wY, Math.Abs (wW - wX), Math.Abs (wH - wY), gestisciIndici(), false, 140);
			input_window.onAccept += textInput_window_onAccept;
			all_windows.Add(input_window);
		}

		private void textInput_window_onAccept(string name)
		{
			if (string.IsNullOrEmpty(name)) return;

			ThreadPool.QueueUserWorkItem(e =>
			{
				try
				{
					ProcedureData data = Net_Chat.sendChatMessage(name);
					data.destroy();
					// Refresh runs from the pool thread after a post succeeds, so the new line
					// shows without waiting for the timer.
					Refresh();
				}
				catch
				{
					// On any exception, a local failure line with no sender is put at the top; it
					// is never sent to the server.
					MessageList.Insert(0, new ChatMessage(null, GameTexts.CHAT_FAIL_POST, 0, 0));
				}
			});
		}

		private void Refresh()
		{
			Net_Chat.getChatMessages(onMessagesReceived, CheckLora.userFilter.rankFilter);
			refreshTimer = 0;
		}

		private void onMessagesReceived(string response)
		{
			int count = MessageList.Count;
			int j = 0;

			// Each reply line must read index, tab, stamp, tab, text. A line with a different
			// number of non-empty fields, or a non-numeric index or stamp, is skipped.
			foreach (var match in response.Split(new string[1] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries))
			{
				++j;

				string[] parts = match.Split(new char[1] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

				int index;
				int stamp;
				if (parts.Length != 3 || int.TryParse(parts[0], out index) == false || int.TryParse(parts[1], out stamp) == false)
				{
					continue;
				}

				// Example: "[3] bob:see you:soon" gives content ["bob", "see you", "soon"], later
				// joined into sender bob and body "see you:soon".
				string[] content = reg.Match(parts[2]).Groups["text"].Value.Split(':');
				if (content.Length < 2)
				{
					continue;
				}

				// With these single-letter prefixes, the first field is treated as a command and
				// the remaining fields are joined back with ':' to be read as "name:body".
				if(new[] {"z", "v", "y", "x"}.Contains(content[0]))
				{
					Game1.challenge_sections.addSectionChallenge(content[0]);
					Game1.challenge_sections.Start();
					string temp = "";
					for(int i = 1; i < content.Length; i ++)
					{
						if(i > 1)	temp += ":";
						temp += content[i];
					}
					// Example: "z:bob:hi" registers section z and leaves content ["bob", "hi"].
					content = temp.Split(':');
				}
					
				Color color = Color.White;

				// The player's own lines are colored OrangeRed, matched by exact display name.
				if (content[0].Length > 0 && content[0] == Globals.scene.UserDisplayName)
				{
					color = Color.OrangeRed;
				}

				// a line already shown is not added again
				if (MessageList.Exists(m => m.index == index))
					continue;
				int rank;
				// rank stays 0 when the group is "Admin" or empty, since TryParse fails.
				int.TryParse(reg.Match(parts[2]).Groups["rank"].Value, out rank);
				ChatMessage message = new ChatMessage(content[0], string.Join(":", content.Skip(1)), stamp, rank);
				message.index = index;
				message.color = color;
				MessageList.Insert (0, message);


			}

			// Sorting newest first by timeStamp means the 50 kept below are the most recent.
			MessageList.Sort((a, b) => b.timeStamp.CompareTo(a.timeStamp));
			// Distinct compares ChatMessage by reference, since it overrides no equality.
			if(MessageList.Count > 50)	MessageList = MessageList.Distinct().Take(50).ToList();

			CheckLora.userFilter.maxPlayers = CheckLora.senderFilter.maxPlayers;
			// Takes the first maxPlayers filtered lines, which are the newest, and reverses them
			// so the oldest of these comes first in the queue.
			IncomingMessages = new Queue<ChatMessage>(CheckLora.senderFilter.Filter(MessageList, CheckLora.userFilter, showRank).Take(CheckLora.userFilter.maxPlayers).Reverse());
			MessageList = CheckLora.senderFilter.Filter(MessageList, CheckLora.userFilter, showRank);
			var contents = getAllStrings(0, CheckLora.senderFilter.maxPlayers);
			// With 0 or 1 line y_nav becomes -2, otherwise the count minus 3; for 10 lines it is
			// 7.
			y_nav = contents.Count <= 1 ? 1-3 : contents.Count - 3;
		}

		public sealed override Scene_Type scene_type
		{
			get { return Scene_Type.CHAT; }
		}
		public sealed override Screen_Type screen_type
		{
			get { return Screen_Type.CHAT;}
		}

		public sealed override void post_draw ()
		{
			if (MessageList.Count == 0)
			{
				var bc = GetBitmapOfString (GameTexts.CHAT_WAIT_NEWMESSAGES);
				bc.spriteBatch.Draw_Font1(0, Game1._temporary_component_bottom+enemy_global_height, GameTexts.CHAT_WAIT_NEWMESSAGES, Color.White);
				bc.draw_centered (0, 0, (int)w, (int)(h - Game1._temporary_component_bottom - enemy_global_height));
				return;
			}
			// The window is built again on every draw from the current MessageList.
			// The new list takes the old one's place, under the input that shares its rectangle.
			int place = all_windows.IndexOf(chat_window);
			chat_window.Dispose();
			chat_window = new Window_Command((int)PorportionValues.get_BattleMessages_wX(), (int)PorportionValues.get_BattleMessages_hY(enemy_global_height), (int)PorportionValues.get_BattleMessages_wW(), (int)PorportionValues.get_BattleMessages_hH(enemy_global_height), Color.Black);
			chat_window.oli = false;
			chat_window.dontChangeAppearance = true;
			foreach (ChatMessage msg in MessageList.Where(a=>a!=null))
			{
				var userName = msg.userDisplayName;
				var index = chat_window.items_ready.Count;
				if(!showRank)
				{
					chat_window.items_ready.Add(string.Format ("{0}: {1}", userName, msg.body));
				}
				else
				{
					// A line with no sender, such as the local failure line, gets no rank prefix
					// even when ranks are shown.
					if(!string.IsNullOrEmpty(msg.userDisplayName))
						userName = string.Format("[{0}] {1}", msg.rank, msg.userDisplayName);
					chat_window.items_ready.Add(string.Format ("{0}: {1}", userName, msg.body));
				}
				// changeIndexesFor gets the row index the line was added at, so each row takes its
				// own message's color.
				chat_window.changeIndexesFor(true, msg.color, index);
			}
			chat_window.Show();
			all_windows[place] = chat_window;

			base.post_draw();
		}

		protected sealed override void returnScene ()
		{
			if(input_window != null)
			{
				// back_pressed stays set until the next update, so an input that StartInput opens
				// in between uses the placeholder parent.
				back_pressed = true;
				all_windows.Remove(input_window);
				input_window.Dispose();
				input_window = null;
				Globals.RunOnNextUpdate(() => back_pressed = false);
				previousSelectedIndex = -1;
			}
			else
			{
				returnToBackGroundScene(false);
			}
		}

		/// <summary>
		/// Exposes userDisplayName and rank as the sender and sender_rank members of IChatLine, for
		/// the CheckLora filters that receive lists of these messages.
		/// </summary>
		private sealed class ChatMessage : CheckLora.IChatLine
		{
			public string sender
			{
				get
				{
					return userDisplayName;
				}
			}

			public int sender_rank
			{
				get
				{
					return rank;
				}
			}

			public string userDisplayName;
			public string body;
			public Color color;
			public int rank;
			public int index;
			private long _timestamp;
			public long timeStamp
			{
				get
				{
					return this._timestamp;
				}
				set
				{
					this._timestamp = value;
					// The value is read as DateTime ticks, and friendlyTime is refreshed on every
					// set, including the one in the constructor.
					this.friendlyTime = new DateTime(value).ToString("HH:mm:ss");
				}
			}

			public string friendlyTime;

			public ChatMessage (string userDisplayName, string body, long timeStamp, int rank)
			{
				this.userDisplayName = userDisplayName;
				this.body = body;
				this.timeStamp = timeStamp;
				this.rank = rank;
			}
		}
	}
}
