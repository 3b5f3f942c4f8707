using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace TallaLor
{
	/// <summary>
	/// Curve a light's intensity can follow with distance.
	/// </summary>
	internal enum DecayMode
	{
		Linear,
		Exponential,
		Bubble,
		Cosine
	}

	/// <summary>
	/// A structure representing a Light Source.
	/// </summary>
	internal struct LightSource
	{
        /// <summary>
        /// Two overloads differ only by the extra int t.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LightSource(Vector2 p, float r, DecayMode d, Color c, int s, Game_Character g)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LightSource(Vector2 p, float r, DecayMode d, Color c, int s, int t, Game_Character g)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}
	}
}
