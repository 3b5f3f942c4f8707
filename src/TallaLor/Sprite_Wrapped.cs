using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace TallaLor
{
	/// <summary>
	/// Sealed wrapped sprite. Its static constructor runs once for the type, and initialize is a
	/// sealed override, so subclasses cannot replace it.
	/// </summary>
	internal sealed class Sprite_Wrapped : Sprite
	{
		/// <summary>
		/// The screen area the picture is repeated over.
		/// </summary>
		private Rectangle viewport;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_Wrapped(Rectangle viewport) : base(viewport)
		{
		}

		/// <summary>
		/// Covers the whole screen.
		/// </summary>
		public Sprite_Wrapped() : this(new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height))
		{
		}

		/// <summary>
		/// The picture that is repeated.
		/// </summary>
		public Texture2D WrappedBitmap
		{
			get
			{
				return bitmap;
			}
			set
			{
				bitmap = value;
			}
		}

		/// <summary>
		/// This override can be called again after construction with a different viewport.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void initialize(Rectangle viewport)
		{
			base.initialize(viewport);
			this.viewport = viewport;
		}

		/// <summary>
		/// Starts again over the whole screen at depth z.
		/// </summary>
		public void initialize(int z)
		{
			initialize(new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height));
			this.z = z;
		}

		/// <summary>
		/// Repeats the picture over the viewport from its top-left corner. The visible flag is not
		/// read: the spriteset hides the parallax from the plain sprite draws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void Draw(int layer)
		{
			if (bitmap == null || _opacity == 0)
				return;
			Color color = new Color(255, 255, 255, (int)_opacity);
			for (int py = viewport.Top; py < viewport.Bottom; py += bitmap.Height)
				for (int px = viewport.Left; px < viewport.Right; px += bitmap.Width)
					Globals.Graphics.spriteBatch.Draw(bitmap, new Vector2(px, py), color);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Sprite_Wrapped()
		{
		}
	}
}
