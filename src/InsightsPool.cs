/*
 * Keeps a shared, static queue of messages, each holding an exception and a table of string
 * parameters, plus a flag named errorReported. Nothing in this file fills the queue, reads it or
 * sets the flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
public static class InsightsPool
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	static InsightsPool() {
	}

	public static Queue<InsightsMessage> MessageQueue;

	public static bool errorReported;

	public sealed class InsightsMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public InsightsMessage(Exception exception) {
		}

		/// <summary>
		/// The setter is private, so only InsightsMessage itself can replace the dictionary. Other
		/// code can still change its entries.
		/// </summary>
		public Dictionary<string, string> Parameters {
			get { return parameters; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set { parameters = value; }
		}

		private Dictionary<string, string> parameters;

		public Exception Exception {
			get { return exception; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set { exception = value; }
		}

		private Exception exception;
	}
}
