using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// Counts the renderer's reports (such as "SpriteBatch:&lt;draws&gt;" at each batch end) by their text.
	/// </summary>
	public static class RendererManager
	{
		public static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

		public static void count(string report)
		{
			int n;
			counts.TryGetValue(report, out n);
			counts[report] = n + 1;
		}
	}
}
