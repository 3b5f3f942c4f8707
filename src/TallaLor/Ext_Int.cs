using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaLor
{
	public static class Ext_Int
	{
		/// <summary>
		/// Whether the value lies from min to max, both included.
		/// </summary>
		public static bool is_between(this int value, int min, int max)
		{
			return value >= min && value <= max;
		}

		/// <summary>
		/// The ints from low to high, both included, none above the value itself.
		/// </summary>
		public static IEnumerable<int> between(this int value, int low, int high)
		{
			return Enumerable.Range(low, Math.Max(0, Math.Min(high, value) - low + 1));
		}
	}
}
