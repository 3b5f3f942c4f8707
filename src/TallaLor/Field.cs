using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// How the pictures of the save list are sampled: scaled pictures smoothly, others pixel for
	/// pixel, which draws without lag.
	/// </summary>
	internal static class Field
	{
		public static SamplerState sampler = SamplerState.PointClamp;

		public static void setupNoLag(bool scaled)
		{
			sampler = scaled ? SamplerState.LinearClamp : SamplerState.PointClamp;
		}
	}
}
