using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// A structure representing a segment in two dimensions.
	/// </summary>
	public struct Segment
	{
        /// <summary>
        /// The endpoints are accepted but not stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Segment(Vector2 a, Vector2 b)
		{
		}
	}

	/// <summary>
	/// A structure representing a square in two dimensions.
	/// </summary>
	public struct Square
	{
        /// <summary>
        /// Position and radius are accepted but not stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Square(Vector2 pos_ , float radius_)
		{
		}
	}
}
