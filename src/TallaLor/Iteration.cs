using System;
using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// Walks over the events of a map, one walk per helper slot: the events, how many were set
	/// up (refreshed) and whether the walk is over (done). active_slot is the slot in use, -1 for none.
	/// </summary>
	internal static class Iteration
	{
		const int SLOTS = 4;

		public static int active_slot = -1;
		public static IEnumerable<Game_Event>[] events = new IEnumerable<Game_Event>[SLOTS];
		public static int[] refreshed = new int[SLOTS];
		public static int[] done = new int[SLOTS];

		internal static void reset()
		{
			active_slot = -1;
			Array.Clear(events, 0, SLOTS);
			Array.Clear(refreshed, 0, SLOTS);
			Array.Clear(done, 0, SLOTS);
		}

		/// <summary>
		/// Sets up again (refreshes) every event of the slot's walk; nothing for -1.
		/// </summary>
		internal static void setupEventUpon(int slot)
		{
			if (slot < 0 || events[slot] == null)
				return;
			foreach (Game_Event e in events[slot])
			{
				e.refresh();
				refreshed[slot]++;
			}
			done[slot] = 1;
		}
	}

	/// <summary>
	/// Waits that the map's scripts leave for when a scene returns.
	/// </summary>
	internal static class Sheets
	{
		internal static readonly Child_Wait script0_instantiated_child_wait = new Child_Wait();

		internal sealed class Child_Wait
		{
			public bool armed;

			/// <summary>
			/// Arms the wait; the action returned ends it.
			/// </summary>
			internal Action arm()
			{
				armed = true;
				return thatTime;
			}

			internal void thatTime()
			{
				armed = false;
			}
		}
	}
}
