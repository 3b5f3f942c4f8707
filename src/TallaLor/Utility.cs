using System;
using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// Small helpers for writing lists out.
	/// </summary>
	internal static class Utility
	{
		/// <summary>
		/// The number of items, as written before them in a binary stream.
		/// </summary>
		internal static int binary_length<T>(ICollection<T> items)
		{
			return items.Count;
		}

		/// <summary>
		/// True when both the texts and the numbers are the same.
		/// </summary>
		internal static bool is_same(string text, string other_text, int number, int other_number)
		{
			return text == other_text && number == other_number;
		}

		/// <summary>
		/// Index of the first item that matches, -1 when none does.
		/// </summary>
		internal static int index_of<T>(List<T> items, Predicate<T> match)
		{
			return items.FindIndex(match);
		}

		internal static void for_each<T>(IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
				action(item);
		}
	}
}
