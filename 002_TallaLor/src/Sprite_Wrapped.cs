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
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_Wrapped(Rectangle viewport) : base(viewport)
		{
		}

		/// <summary>
		/// This override can be called again after construction with a different viewport.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void initialize(Rectangle viewport)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void Draw(int layer)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Sprite_Wrapped()
		{
		}
	}
}
