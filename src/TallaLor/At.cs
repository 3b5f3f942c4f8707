using System;
using System.Collections;

namespace TallaLor
{
	/// <summary>
	/// Runs a step on the next frame and its end on the frame after, through the coroutines; the
	/// actor to put back as leader is kept here while a temporary leader stands.
	/// </summary>
	internal static class At
	{
		internal static int actor_id_to_set = -1;

		internal static void run(Action step, Action onEnd)
		{
			CoroutineManager.Add(steps(step, onEnd));
		}

		static IEnumerator steps(Action step, Action onEnd)
		{
			step();
			yield return null;
			onEnd();
		}
	}
}
