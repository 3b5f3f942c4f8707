using System.Runtime.CompilerServices;

using System.Xml.Serialization;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// Sealed full-screen picture sprite bound to one Game_Picture.
	/// </summary>
	internal sealed class Sprite_Picture : Sprite_Base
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
			this.picture = picture;
			update();
		}

		/// <summary>
		/// The picture of that number (1 to 50) on the current screen, map or battle.
		/// </summary>
		public Sprite_Picture(int number) : this(new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height), Globals.game_set.screen.pictures[number - 1])
		{
		}
		#endregion Methods

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void dispose()
		{
			base.dispose();
			bitmap = null;
		}

		/// <summary>
		/// Takes the picture's file, place, zoom, opacity, blend, angle and tone. The picture is
		/// drawn from its top-left corner (origin 0) or its centre (origin 1).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void update()
		{
			base.update();
			if (picture_name != picture.name)
			{
				picture_name = picture.name;
				bitmap = picture_name == "" ? null : Cache.LoadGraphic("Pictures", picture_name, true);
			}
			if (bitmap == null)
			{
				visible = false;
				return;
			}
			visible = true;
			x = (int)picture.x;
			y = (int)picture.y;
			if (picture.origin == 1)
			{
				x -= (int)(bitmap.Width * picture.zoom_x / 200f);
				y -= (int)(bitmap.Height * picture.zoom_y / 200f);
			}
			z = picture.number;
			zoom_x = picture.zoom_x / 100f;
			zoom_y = picture.zoom_y / 100f;
			opacity = (byte)picture.opacity;
			blend_type = picture.blend_type;
			angle = (float)picture.angle;
			tone = picture.tone;
		}

		/// <summary>
		/// The whole picture, zoomed, turned by its angle about its top-left corner.
		/// </summary>
		public sealed override void Draw(int layer)
		{
			if (bitmap == null || !visible || _opacity == 0)
				return;
			Globals.Graphics.spriteBatch.Draw(bitmap, new Vector2(x, y), null, new Color(255, 255, 255, (int)_opacity), rotation, Vector2.Zero, new Vector2(picture.zoom_x / 100f, picture.zoom_y / 100f), SpriteEffects.None, 0);
			base.Draw(layer);
		}
		#endregion Public Methods
	}
}
