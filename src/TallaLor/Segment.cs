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
		public Vector2 start;
		public Vector2 end;
		/// <summary>
		/// The block the segment is an edge of; its height raises the wall drawn on the segment.
		/// </summary>
		public Square block;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Segment(Vector2 a, Vector2 b)
		{
			start = a;
			end = b;
			block = new Square();
		}

		public Segment(Point a, Vector2 b) : this(a.ToVector2(), b)
		{
		}

		/// <summary>
		/// True when the two segments cross; at is the crossing point.
		/// </summary>
		public static bool intersects(Segment s1, Segment s2, out Vector2 at)
		{
			at = Vector2.Zero;
			Vector2 r = s1.end - s1.start;
			Vector2 q = s2.end - s2.start;
			float denominator = r.X * q.Y - r.Y * q.X;
			if (denominator == 0)
				return false;
			Vector2 d = s2.start - s1.start;
			float t = (d.X * q.Y - d.Y * q.X) / denominator;
			float u = (d.X * r.Y - d.Y * r.X) / denominator;
			if (t < 0 || t > 1 || u < 0 || u > 1)
				return false;
			at = s1.start + t * r;
			return true;
		}
	}

	/// <summary>
	/// A structure representing a square in two dimensions.
	/// </summary>
	public struct Square
	{
		public Vector2 pos;
		public float radius;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Square(Vector2 pos_ , float radius_)
		{
			pos = pos_;
			radius = radius_;
		}

		/// <summary>
		/// The side of the square.
		/// </summary>
		public float height
		{
			get
			{
				return 2 * radius;
			}
		}
	}
}
