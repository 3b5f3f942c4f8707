using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// A window's drawing surface (RGSS Bitmap). What is drawn into it while a scene is drawn goes
	/// straight to the sprite batch at the owner window's place; what is drawn at another time is
	/// kept and drawn with the window every frame until clear().
	/// </summary>
	internal sealed class Bitmap
	{
		public int width;
		public int height;
		/// <summary>
		/// The window the surface belongs to; its place (less ox, oy) is the surface's origin.
		/// </summary>
		public Window owner;
		/// <summary>
		/// Index of the font in Globals.Fonts.
		/// </summary>
		public int font;
		public float layer;
		public Color font_color = Color.White;
		/// <summary>
		/// A picture shown behind the surface's drawings until it is disposed.
		/// </summary>
		public Texture2D blt_picture;
		/// <summary>
		/// Where the next text goes, for text drawn piece by piece.
		/// </summary>
		public int text_draw_x;
		public int text_draw_y;
		public int draw_text_y;

		readonly List<Action<Vector2>> kept = new List<Action<Vector2>>();

		public Bitmap(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		Vector2 origin
		{
			get {
				if (owner == null) return Vector2.Zero;
				return new Vector2(owner.x - owner.ox, owner.y - owner.oy);
			}
		}

		SpriteFont Font
		{
			get { return Globals.Fonts[font]; }
		}

		internal void put(Action<Vector2> draw)
		{
			if (Globals.Graphics.drawing)
				draw(origin);
			else
				kept.Add(draw);
		}

		/// <summary>
		/// Draws what is kept, at the owner's place.
		/// </summary>
		public void Draw()
		{
			Vector2 o = origin;
			if (blt_picture != null && !blt_picture.IsDisposed)
				Globals.Graphics.spriteBatch.Draw(blt_picture, new Rectangle((int)o.X, (int)o.Y, width, height), null, Color.White * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, SpriteEffects.None, layer);
			foreach (var draw in kept)
				draw(o);
		}

		public void clear()
		{
			kept.Clear();
			text_draw_x = 0;
			text_draw_y = 0;
		}

		public Vector2 MeasureString(string text)
		{
			return Font.MeasureString(text);
		}

		public void fill_rect(int x, int y, int width, int height, Color color)
		{
			float depth = layer;
			put(o => Globals.Graphics.spriteBatch.Draw(Globals.Graphics.pixel, new Rectangle((int)o.X + x, (int)o.Y + y, width, height), null, color * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, SpriteEffects.None, depth));
		}

		/// <summary>
		/// Copies the source part of a texture to (x, y), tinted by the tone.
		/// </summary>
		public void blt(int x, int y, Texture2D source, Rectangle src_rect, float layer, MyTone tone)
		{
			Color tint = new Color(
				(int)MathHelper.Clamp(255 + tone.red, 0, 255),
				(int)MathHelper.Clamp(255 + tone.green, 0, 255),
				(int)MathHelper.Clamp(255 + tone.blue, 0, 255));
			put(o => Globals.Graphics.spriteBatch.Draw(source, new Rectangle((int)o.X + x, (int)o.Y + y, src_rect.Width, src_rect.Height), src_rect, tint * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, SpriteEffects.None, layer));
		}

		public void draw_text(int x, int y, int width, int height, string text)
		{
			draw_text(x, y, width, height, text, RGSS_VAChar.Left);
		}

		public void draw_text(int x, int y, int width, int height, string text, int align)
		{
			draw_text(x, y, width, height, text, align, font_color);
		}

		/// <summary>
		/// Draws the text in the box, aligned left, centred or right, and centred vertically.
		/// </summary>
		public void draw_text(int x, int y, int width, int height, string text, int align, Color color)
		{
			if (string.IsNullOrEmpty(text)) return;
			SpriteFont f = Font;
			float depth = layer;
			put(o => {
				Vector2 size = f.MeasureString(text);
				float left = align == RGSS_VAChar.Center ? (width - size.X) / 2 : align == RGSS_VAChar.Right ? width - size.X : 0;
				Vector2 at = new Vector2((int)(o.X + x + left), (int)(o.Y + y + (height - size.Y) / 2));
				Globals.Graphics.spriteBatch.DrawString(f, text, at, color * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, 1f, SpriteEffects.None, depth);
			});
		}

		/// <summary>
		/// Text at (x, y) in the surface's font colour.
		/// </summary>
		public void drawText(string text, int x, int y)
		{
			draw_text(x, y, width - x, (int)Font.LineSpacing, text);
		}

		/// <summary>
		/// Text at (x, y) scaled so that a line is size pixels high.
		/// </summary>
		public void drawText(string text, int x, int y, int size)
		{
			if (string.IsNullOrEmpty(text)) return;
			SpriteFont f = Font;
			Color color = font_color;
			float depth = layer;
			put(o => Globals.Graphics.spriteBatch.DrawString(f, text, new Vector2(o.X + x, o.Y + y), color * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, size / (float)f.LineSpacing, SpriteEffects.None, depth));
		}

		public void drawText(string text, int x, int y, int width, int height, int align)
		{
			draw_text(x, y, width, height, text, align);
		}

		/// <summary>
		/// Draws what another surface keeps at (x, y) of this one; with stretch it is scaled to
		/// this surface's size.
		/// </summary>
		public void drawImage(Bitmap image, int x, int y, bool stretch)
		{
			put(o => {
				Vector2 at = o + new Vector2(x, y);
				if (image.blt_picture != null && !image.blt_picture.IsDisposed)
					Globals.Graphics.spriteBatch.Draw(image.blt_picture, new Rectangle((int)at.X, (int)at.Y, stretch ? width : image.width, stretch ? height : image.height), null, Color.White * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, SpriteEffects.None, layer);
				foreach (var draw in image.kept)
					draw(at);
			});
		}

		/// <summary>
		/// The opacity the surface's pictures are drawn with by draw_no_clear's callers.
		/// </summary>
		public int opacity = 255;

		/// <summary>
		/// The source part of a texture into the destination box, over what is there.
		/// </summary>
		public void draw_no_clear(Texture2D image, Rect dest, Rect src, Color color)
		{
			float depth = layer;
			put(o => Globals.Graphics.spriteBatch.Draw(image, new Rectangle((int)o.X + dest.x, (int)o.Y + dest.y, dest.width, dest.height), new Rectangle(src.x, src.y, src.width, src.height), color * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, SpriteEffects.None, depth));
		}

		/// <summary>
		/// The text in the box; a text wider than it scrolls right to left across it, once every
		/// scrolling_time frames.
		/// </summary>
		public void FillPartPicture(string text, Rect rect, int scrolling_time)
		{
			if (string.IsNullOrEmpty(text)) return;
			float over = Font.MeasureString(text).X - rect.width;
			int shift = over > 0 && scrolling_time > 0 ? (int)(over * (Globals.Graphics.frame_count % scrolling_time) / scrolling_time) : 0;
			draw_text(rect.x - shift, rect.y, rect.width + shift, Math.Min(rect.height, (int)Font.LineSpacing), text);
		}

		/// <summary>
		/// A texture at (x, y) of the surface, at its own size.
		/// </summary>
		public void drawImage(Texture2D image, int x, int y)
		{
			float depth = layer;
			put(o => Globals.Graphics.spriteBatch.Draw(image, new Vector2(o.X + x, o.Y + y), null, Color.White * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, 1f, SpriteEffects.None, depth));
		}

		/// <summary>
		/// With dimmed, darkens the whole surface by half.
		/// </summary>
		public void drawDim(bool dimmed)
		{
			if (dimmed)
				fill_rect(0, 0, width, height, new Color(0, 0, 0, 128));
		}

		/// <summary>
		/// The source part of a texture over the whole surface, scrolled by (teleportationX,
		/// teleportationY), at opacity percent (100 and over is opaque).
		/// </summary>
		public void drawImageWithOpacityAndScroll(Texture2D image, int opacity, int teleportationX, int teleportationY, Rectangle sourceRect)
		{
			float depth = layer;
			float alpha = MathHelper.Clamp(opacity / 100f, 0, 1);
			put(o => Globals.Graphics.spriteBatch.Draw(image, new Rectangle((int)o.X + teleportationX, (int)o.Y + teleportationY, width, height), sourceRect, Color.White * alpha * (Globals.Graphics.opacity / 255f), 0, Vector2.Zero, SpriteEffects.None, depth));
		}
	}
}
