/*
 * Holds a minimap's open flag, how far it has opened, and three textures named for the map, a
 * cross and a flag.
 */
using System.Runtime.CompilerServices;

using System.Xml.Serialization;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	internal sealed class Sprite_Minimap : Sprite
	{
		#region Fields
		private bool minimap_open;
		private float minimapOpennes;
		Texture2D miniMap;
		Texture2D cross;
		Texture2D flag;
		#endregion Fields

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void dispose()
		{
		}

		/// <summary>
		/// The body is empty and does not call the base, so the base Sprite update never runs for
		/// this sprite.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void update()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void Draw(int layer)
		{
		}
		#endregion Public Methods

		#region Methods
		/// <summary>
		/// The coordinates are not stored, so no pin is kept.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void add_pin(int m_x, int m_y)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_Minimap()
		{
		}

		#endregion Methods
	}
}
