using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// An on/off switch drawn in the menus: a track with a knob at its left (off) or right (on)
	/// end.
	/// </summary>
	internal sealed class Toggle
	{
		/// <summary>
		/// Height of the switch's track.
		/// </summary>
		public const int pump_arrow_height = 16;
		const int track_width = 32;

		private bool toggled;

		public Toggle Clone()
		{
			return new Toggle { toggled = this.toggled };
		}

		public void SetToggled()
		{
			toggled = true;
		}

		public void SetUntoggled()
		{
			toggled = false;
		}

		/// <summary>
		/// Draws the switch with its top left corner at position.
		/// </summary>
		public void draw(Vector2 position)
		{
			SpriteBatch batch = Globals.Graphics.spriteBatch;
			Texture2D pixel = Globals.Graphics.pixel;
			batch.Draw(pixel, new Rectangle((int)position.X, (int)position.Y, track_width, pump_arrow_height), toggled ? Color.LightGreen : Color.Gray);
			int knob = toggled ? track_width - pump_arrow_height : 0;
			batch.Draw(pixel, new Rectangle((int)position.X + knob, (int)position.Y, pump_arrow_height, pump_arrow_height), Color.White);
		}
	}

	/// <summary>
	/// The pictures that come with the game rather than with its content packs, by content path;
	/// each is loaded once.
	/// </summary>
	internal static class EmbeddedResources
	{
		static readonly System.Collections.Generic.Dictionary<string, Texture2D> loaded = new System.Collections.Generic.Dictionary<string, Texture2D>();

		public static Texture2D Load(string name)
		{
			Texture2D texture;
			if (!loaded.TryGetValue(name, out texture) || texture.IsDisposed)
				loaded[name] = texture = TextureLoader.LoadTexture_UI(name).Texture;
			return texture;
		}
	}
}
