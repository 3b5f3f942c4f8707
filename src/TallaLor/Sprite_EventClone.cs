using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The sprite of a cloned event: the event's own character sprite at the place the clone put it.
	/// A clone whose event was not found draws nothing.
	/// </summary>
	internal sealed class Sprite_EventClone : Sprite_Base
	{
		private Game_EventClone clone;
		private Sprite_Character sprite;

		public Sprite_EventClone(Game_EventClone clone)
		{
			this.clone = clone;
			if (clone.cloned_event != null)
				sprite = new Sprite_Character(clone.cloned_event);
			update();
		}

		/// <summary>
		/// The priority type of the cloned event: below, level with or above the characters.
		/// </summary>
		public int priority_type
		{
			get
			{
				return clone.cloned_event != null ? clone.cloned_event.priority_type : 0;
			}
		}

		public override void update()
		{
			base.update();
			if (sprite == null)
				return;
			sprite.update();
			bitmap = sprite.bitmap;
			x = sprite.x;
			y = sprite.y;
			z = sprite.z;
			visible = sprite.visible;
			_opacity = sprite._opacity;
			blend_type = sprite.blend_type;
		}

		public override void dispose()
		{
			if (sprite != null)
				sprite.dispose();
			base.dispose();
		}

		public override void Draw(int layer)
		{
			if (sprite != null)
				sprite.Draw(layer);
			base.Draw(layer);
		}
	}
}
