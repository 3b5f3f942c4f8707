/*
 * Keeps at most maxsize items by dropping the oldest when Add would exceed the cap, so with
 * maxsize 3, adding 1, 2, 3, 4 leaves 2, 3, 4. The cap holds only through this hiding Add.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public sealed class FixedList<T> : List<T>
{
	private int maxsize;
	[MethodImpl(MethodImplOptions.NoInlining)]
	public FixedList(int maxsize)
		: base(maxsize)
	{
		this.maxsize = maxsize;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public new void Add(T item)
	{
		if (Count >= maxsize)
		{
			RemoveAt(0);
		}
		base.Add(item);
	}
}
