/*
 * Front end to the single game message window. ShowMessage and ShowErrorMessage hand text to
 * Globals.game_message at once. The EnqueueMessage overloads instead add a UserMessage to a static
 * first-in-first-out queue, which Update drains. Update has to run once per frame and shows at
 * most one queued entry per call: it passes the entry's text, pause and close mode to setText,
 * then its choices and callback to setupChoice when a callback is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using RPG;

namespace TallaLor
{
	public static class Messages_Manager
	{
		/// <summary>
		/// Static, so every caller shares one order of messages; entries leave only through Update.
		/// </summary>
		private static Queue<UserMessage> messageQueue = new Queue<UserMessage>();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void TerminateMessage()
		{
			Globals.game_message.terminateMessage();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ShowMessage(string message)
		{
			Globals.game_message.setText(
					new List<string>() { message },
					0,
					Messages_Manager.CloseMode.AutoClose
				);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ShowMessage(string message, int pause_seconds, CloseMode closeMode)
		{
			Globals.game_message.setText(
					new List<string>() { message },
					pause_seconds,
					closeMode
				);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ShowMessage(List<string> message, int pause_seconds, CloseMode closeMode, int delay)
		{
			Globals.game_message.setText(
					message,
					pause_seconds,
					closeMode
				);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EnqueueMessage(string message)
		{
			messageQueue.Enqueue(
					new UserMessage()
					{
						text = new List<string>() { message },
						pause_seconds = 0,
						closeMode = Messages_Manager.CloseMode.AutoClose
					}
				);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EnqueueMessage(string message, int pause_seconds, CloseMode closeMode)
		{
			messageQueue.Enqueue(
					new UserMessage()
					{
						text = new List<string>() { message },
						pause_seconds = pause_seconds,
						closeMode = closeMode
					}
				);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EnqueueMessage(List<string> message, int pause_seconds, CloseMode closeMode)
		{
			messageQueue.Enqueue(
					new UserMessage()
					{
						text = message,
						pause_seconds = pause_seconds,
						closeMode = closeMode
					}
				);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EnqueueMessage(List<string> message, int pause_seconds, CloseMode closeMode, string[] choices, Action<int> proc)
		{
			messageQueue.Enqueue(
					new UserMessage()
					{
						text = message,
						pause_seconds = pause_seconds,
						closeMode = closeMode,
						choices = choices,
						proc = proc
					}
				);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EnqueueMessage(List<string> message, int pause_seconds, CloseMode closeMode, string[] choices, Action<int> proc, int position)
		{
			messageQueue.Enqueue(
					new UserMessage()
					{
						text = message,
						pause_seconds = pause_seconds,
						closeMode = closeMode,
						choices = choices,
						proc = proc,
						position = position
					}
				);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Update()
		{
			if (messageQueue.Count > 0)
			{
				UserMessage data = messageQueue.Peek();
				// With delay 2, the head entry waits through two Update calls (2 to 1, then 1 to
				// 0) and shows on the third; every entry behind it waits as well.
				if (data.delay == 0)
				{
					var g_messages = Globals.game_message;

					// Dequeue returns the same object that Peek gave.
					data = messageQueue.Dequeue();
					g_messages.setText(data.text, data.pause_seconds, data.closeMode);
					// Choices are set up only when a callback exists, so choices enqueued without
					// a callback are never shown.
					if (data.proc != null)
						g_messages.setupChoice(data.choices, data.proc);
				}
				else
					data.delay--;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AddMessageChoices(string[] choices, Action<int> proc)
		{
			Globals.game_message.setupChoice(choices, proc);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowConnectionError(int retry)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowOperationInProgress()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowErrorMessage(String message)
        {
			// Errors skip the queue and wait for the player to close them, so they appear ahead of
			// any queued message.
			ShowMessage(message, 0, CloseMode.UserClose);
        }

		/// <summary>
		/// A class rather than a struct, so the delay decrement in Update changes the entry that is
		/// still in the queue.
		/// </summary>
		private sealed class UserMessage
		{
			public List<string> text;
			public int pause_seconds;
			public CloseMode closeMode;
			public string[] choices;
			public Action<int> proc;
			public int delay;
			public int position;
		}

		public enum CloseMode
		{
			AutoClose = 0,
			UserClose = 1,
			CodeClose = 2,
		}
    }
}
