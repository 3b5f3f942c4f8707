/*
 * Steps every registered IEnumerator once per Update and drops those that have finished. Finished
 * coroutines are collected into a second list and removed after the loop, because removing from
 * coroutines while foreach enumerates it would throw InvalidOperationException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class CoroutineManager
{
	private static List<IEnumerator> coroutines;

	private static List<IEnumerator> routinesToRemove;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Add(IEnumerator enumerator)
	{
		coroutines.Add(enumerator);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Update()
	{
		foreach (IEnumerator coroutine in coroutines)
		{
			if (!coroutine.MoveNext())
			{
				routinesToRemove.Add(coroutine);
			}
		}
		CleanUp();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void CleanUp()
	{
		foreach (IEnumerator item in routinesToRemove)
		{
			coroutines.Remove(item);
		}
		routinesToRemove.Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static CoroutineManager()
	{
		coroutines = new List<IEnumerator>();
		routinesToRemove = new List<IEnumerator>();
	}
}
