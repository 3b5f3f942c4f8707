using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using TallaLor;

namespace TallaLor
{
	/// <summary>
	/// A procedure step receives data and must call the callback with success and its output.
	/// </summary>
	public delegate void ProcedureMethod(ProcedureData data, ProcedureNodeCallback callback);
	public delegate void ProcedureNodeCallback(bool success, ProcedureData data = null);
	public delegate void ProcedureCallback(bool success, ProcedureData data);
	/// <summary>
	/// Decides from a step's result whether to go on.
	/// </summary>
	public delegate bool ProcedureCondition(bool success, ProcedureData data);

	public enum ObstacleGenMode
	{
		OFF,
		AUTO,
		EVENTNAME,
	}
}

namespace TallaLor.Factories
{
	public static class EventFactory
	{
		/// <summary>
		/// Returns the filtered events ordered by property, highest first when reverse.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<Game_Event>
			get_from_base(Func<Game_Event, Boolean> filter
						, Func<Game_Event, int> property
						, Boolean reverse = false)
		{
			var buff = new List<Game_Event>();
			// Reverse negates the key, so for values 3 and 5 it ranks 5 first.
			foreach (var each in Globals.game_map.events.Values
															.Where(x => filter(x))
															.OrderBy(x => reverse ? -property(x) : property(x)))
			{
				buff.Add(each);
			}
			return buff;
		}
	}
}
