using System.Runtime.CompilerServices;

using System.Xml.Serialization;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// Sealed full-screen picture sprite bound to one Game_Picture.
	/// </summary>
	internal sealed class Sprite_Picture : Sprite
	{
		#region Fields
		private Game_Picture picture;
		private Color tone;
		/// <summary>
		/// The picture name is stored apart from the Game_Picture it belongs to.
		/// </summary>
		private string picture_name;
		#endregion Fields

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_Picture(Rectangle viewport, Game_Picture picture) : base(viewport)
		{
		}
		#endregion Methods

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void dispose()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void update()
		{
		}
		#endregion Public Methods
	}
}
