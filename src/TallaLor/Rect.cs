namespace TallaLor
{
	/// <summary>
	/// A rectangle whose parts are set one by one (RGSS Rect), e.g. a window's cursor rectangle.
	/// </summary>
	internal sealed class Rect
	{
		public int x;
		public int y;
		public int width;
		public int height;

		public Rect()
		{
		}

		public Rect(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Sets every part to 0; an empty rectangle is not drawn.
		/// </summary>
		public void empty()
		{
			x = y = width = height = 0;
		}

		public bool is_empty
		{
			get { return width <= 0 || height <= 0; }
		}

		/// <summary>
		/// The rectangle from one corner to the other.
		/// </summary>
		public Rect(Microsoft.Xna.Framework.Vector2 from, Microsoft.Xna.Framework.Vector2 to)
			: this((int)from.X, (int)from.Y, (int)(to.X - from.X), (int)(to.Y - from.Y))
		{
		}

		public bool Contains(Microsoft.Xna.Framework.Vector2 point)
		{
			return point.X >= x && point.X < x + width && point.Y >= y && point.Y < y + height;
		}

		/// <summary>
		/// Rectangles with the same parts are equal, so a set holds each one once.
		/// </summary>
		public override bool Equals(object obj)
		{
			Rect r = obj as Rect;
			return r != null && r.x == x && r.y == y && r.width == width && r.height == height;
		}

		public override int GetHashCode()
		{
			return ((x * 31 + y) * 31 + width) * 31 + height;
		}
	}
}
