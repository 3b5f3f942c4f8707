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
        /// Two overloads differ only by the extra int type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LightSource(Vector2 position, float height, DecayMode decay, Color color, int size, Game_Character character) : this(position, height, decay, color, size, 0, character)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LightSource(Vector2 position, float height, DecayMode decay, Color color, int size, int type, Game_Character character)
		{
			sprite = new Sprite();
			sprite.x = (int)position.X;
			sprite.y = (int)position.Y;
			this.height = height;
			this.decay = decay;
			this.color = color;
			this.size = size;
			this.type = type;
			this.character = character;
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
