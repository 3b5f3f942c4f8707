namespace TallaLor
{
	/// <summary>
	/// Bounds taken from sorted tables of values (such as an EXP list).
	/// </summary>
	internal static class IntArrayExtensions
	{
		/// <summary>
		/// The value held between the table's entries first and last (last taken at most as the last
		/// entry), both moved by offset.
		/// </summary>
		internal static int Bound(this int[] table, int first, int last, int offset, int value)
		{
			int low = table[first] + offset;
			int high = table[System.Math.Min(last, table.Length - 1)] + offset;
			return System.Math.Max(low, System.Math.Min(high, value));
		}

		/// <summary>
		/// The table's entries from index start to index end (inside the table), each held between
		/// low and high.
		/// </summary>
		internal static int[] relativeBound(this int[] table, int low, int high, int start, int end)
		{
			end = System.Math.Min(end, table.Length - 1);
			int[] part = new int[System.Math.Max(0, end - start + 1)];
			for (int i = 0; i < part.Length; i++)
				part[i] = System.Math.Max(low, System.Math.Min(high, table[start + i]));
			return part;
		}

		/// <summary>
		/// The last entry.
		/// </summary>
		internal static int Back(this int[] values)
		{
			return values[values.Length - 1];
		}
	}
}
