using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// Named level curves for the enemies' "level" modifier.
	/// </summary>
	internal static class LevelCurveLoader
	{
		internal static readonly Dictionary<string, LevelCurve> curves = new Dictionary<string, LevelCurve>();
	}

	/// <summary>
	/// A level curve: the level for each step n, the last one for any step past its end.
	/// </summary>
	internal sealed class LevelCurve
	{
		private readonly int[] levels;

		internal LevelCurve(int[] levels)
		{
			this.levels = levels;
		}

		internal int parse(int n)
		{
			if (levels.Length == 0)
				return n;
			return levels[System.Math.Max(0, System.Math.Min(n, levels.Length - 1))];
		}
	}

	/// <summary>
	/// Named stat presets for the enemies' "stat_preset" modifier: one row of attribute values
	/// (mig ... agi) for each base level.
	/// </summary>
	internal static class StatPreset
	{
		internal static readonly Dictionary<string, List<int[]>> chart = new Dictionary<string, List<int[]>>();
	}
}
