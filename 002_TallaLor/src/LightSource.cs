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
		/// Stands where the light is: its position, and on the screen.
		/// </summary>
		public Sprite sprite;
		public Color color;
		/// <summary>
		/// How far the light reaches.
		/// </summary>
		public float height;
		public DecayMode decay;
		public int size;
		public int type;
		/// <summary>
		/// The character the light belongs to.
		/// </summary>
		public Game_Character character;

        /// <summary>
        /// Two overloads differ only by the extra int t.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LightSource(Vector2 p, float r, DecayMode d, Color c, int s, Game_Character g) : this(p, r, d, c, s, 0, g)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LightSource(Vector2 p, float r, DecayMode d, Color c, int s, int t, Game_Character g)
		{
			sprite = new Sprite();
			sprite.x = (int)p.X;
			sprite.y = (int)p.Y;
			height = r;
			decay = d;
			color = c;
			size = s;
			type = t;
			character = g;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			if (sprite != null)
				sprite.dispose();
			sprite = null;
		}
	}
}
