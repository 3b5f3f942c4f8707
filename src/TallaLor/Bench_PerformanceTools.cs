/*
 * Update and Draw hooks for performance tools; both do nothing.
 */
namespace TallaLor
{
	#region Performance
	public static class Bench_PerformanceTools
	{
		public static void Update()
		{
		}
		
		public static void Draw()
		{
		}
	}
	#endregion
}
