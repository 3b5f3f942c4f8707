namespace FormulaManager
{
	/// <summary>
	/// A part of a picture laid over the screen: its size, how it scrolls across, and the effect
	/// it is drawn with (0 none).
	/// </summary>
	internal sealed class Area
	{
		public int width;
		public int height;
		public int nParallaxX;
		public bool usesScrollRateX;
		public int nEffectType;
	}
}
