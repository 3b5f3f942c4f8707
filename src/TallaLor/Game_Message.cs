using System;
using System.Collections.Generic;
using System.IO;

namespace TallaLor
{
	/// <summary>
	/// The text an event shows, with its face and window placement. Busy while lines wait to be shown;
	/// the message window empties texts when it closes.
	/// </summary>
	public sealed class Game_Message : IBinarizable
	{
		public List<string> texts = new List<string>();
		public string face_name = "";
		public int face_index;
		public int background;
		public int position = 2;

		public int pause_seconds;
		public Messages_Manager.CloseMode close_mode = Messages_Manager.CloseMode.UserClose;
		public string[] choices;
		public Action<int> choice_proc;
		/// <summary>
		/// Counts the messages set: the window shows a new one in place of the one it took up.
		/// </summary>
		public int serial;

		public bool busy {
			get { return texts.Count > 0; }
		}

		/// <summary>
		/// Shows these lines in place of the message showing, closed as close_mode says after
		/// pause_seconds.
		/// </summary>
		public void setText(List<string> text, int pause_seconds, Messages_Manager.CloseMode closeMode)
		{
			terminateMessage();
			serial++;
			texts.AddRange(text);
			this.pause_seconds = pause_seconds;
			close_mode = closeMode;
		}

		/// <summary>
		/// Offers the choices under the text; proc gets the index of the one picked.
		/// </summary>
		public void setupChoice(string[] choices, Action<int> proc)
		{
			this.choices = choices;
			choice_proc = proc;
		}

		/// <summary>
		/// Adds a line to the lines shown.
		/// </summary>
		public void add_instant_text(string text)
		{
			texts.Add(text);
		}

		/// <summary>
		/// Adds a line telling what the party gained (experience, equipment) to the lines shown.
		/// </summary>
		public void experienceText(string text)
		{
			add_instant_text(text);
		}

		/// <summary>
		/// Empties the message; the next one waits for the player unless setText says otherwise.
		/// </summary>
		public void terminateMessage()
		{
			texts.Clear();
			choices = null;
			choice_proc = null;
			pause_seconds = 0;
			close_mode = Messages_Manager.CloseMode.UserClose;
		}

		public void binary_write(BinaryWriter b)
		{
			b.Write(face_name);
			b.Write(face_index);
			b.Write(background);
			b.Write(position);
			b.Write(texts.Count);
			foreach (string t in texts)
				b.Write(t);
		}

		public void binary_read(BinaryReader b)
		{
			face_name = b.ReadString();
			face_index = b.ReadInt32();
			background = b.ReadInt32();
			position = b.ReadInt32();
			texts = new List<string>();
			for (int n = b.ReadInt32(); n > 0; n--)
				texts.Add(b.ReadString());
		}
	}
}
