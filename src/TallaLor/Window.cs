/*
 * A base window that keeps its place and size in a viewport object, grows toward a target size
 * during Update, and draws a gradient background, a skin border and a cursor through the global
 * sprite batch. initialize records the starting rectangle and the size to open to. Update should
 * run before Draw, because Draw uses the layer depths Update derives from z, and the cursor alpha
 * follows the frame count Update advances. The skin, number icons and gradient textures are static
 * and shared by every window: InvalidateRTs reloads the skins and RemakeGradient replaces the
 * gradient.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
namespace TallaLor {
	internal partial class Window : IDisposable {

		#region properties

		public static Texture2D windowskin;
		public static Texture2D iconNumbers;

		public TransitionBehaviour transitionBehav;
		public bool active;
		public bool visible;
		public bool pause;
		protected float		layer_gradient;
		protected float		layer_border;
		protected float		layer_content;
		protected float		layer_gauge1;
		protected float		layer_gauge2;
		protected float		layer_gauge3;
		protected float		layer_icons;
		protected float		layer_faces;
		protected float		layer_chars;
		protected float		layer_text;
		protected float		layer_cursor;
		public int _z;
		public Color _color;
		public Color _backColor;
		private int _openness;
		static public bool suppress_scene_handling;

		#endregion

		#region RT

		internal int cursorAlpha;
		protected int update_count;
		private static Texture2D _gradient;
		internal Color fontColor;
		static internal Texture2D gradient {
			get {
				// Built on first read and again after disposal, so RemakeGradient(false) leaves it
				// null until the next read here.
				if (_gradient == null || _gradient.IsDisposed) {
					_gradient = RGSSGraphicsExt.DrawGradientTexture(new Microsoft.Xna.Framework.Graphics.GradientStop[] {
						new Microsoft.Xna.Framework.Graphics.GradientStop(Color.White.R / 255f,  0.0f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(        128 / 255f, 0.8f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(				0, 1.0f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(				0, 0.85f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(Color.White.R / 255f, 0.5f),
					},64,64);
				}
				return _gradient;
			}
		}

		public static void RemakeGradient() {
			RemakeGradient(true);
		}
		/// <summary>
		/// The shared gradient is disposed first. With rebuild false, the next read of gradient
		/// rebuilds it with the getter's stops, whose second stop differs from this method's.
		/// </summary>
		public static void RemakeGradient(bool rebuild) {
			if (_gradient != null) {
				_gradient.Dispose();
				_gradient = null;
			}
			if (rebuild) {
				_gradient = RGSSGraphicsExt.DrawGradientTexture(new Microsoft.Xna.Framework.Graphics.GradientStop[] {
						new Microsoft.Xna.Framework.Graphics.GradientStop(Color.White.R / 255f,  0.0f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(        96 / 255f, 0.8f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(				0, 1.0f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(				0, 0.85f),
						new Microsoft.Xna.Framework.Graphics.GradientStop(Color.White.R / 255f, 0.5f),
					},64, 64);
			}
		}

		private Color cursorColor;
		public bool hideCursor;
		public static Color borderColor;
		public Color _borderColor;
		private static Color _fontColor;
		public static Color disabledFontColor;
		public static Color disabledLightFontColor;

		#endregion
		public Window() {
			visible = true;
			active = true;
			this._z = 100;
			this._color = new Color(0, 0, 0, 0);
			this._backColor = new Color(192, 192, 192,128);
			// Windows start open and fully drawn, as in RGSS, with the cursor colour that the
			// cursor_rect setter gives.
			this._openness = 255;
			this.cursorAlpha = 255;
			this.cursorColor = new Color(Color.SkyBlue.ToVector4() / 40 + Color.WhiteSmoke.ToVector4() / 3);
		}
		public virtual void initialize(Rectangle r) {
			update_count = 0;
			this.x = r.X;
			this.y = r.Y;
			this.width = r.Width;
			this.height = r.Height;
			// The size the window opens to.
			this.viewport.oWidth = r.Width;
			this.viewport.oHeight = r.Height;
		}
		public virtual void Dispose() {
		}
		#region various window UI & properties configuration

		private Rect _cursor_rect = new Rect();
		public Rect cursor_rect {
			// The getter hands out this same Rect, so changing its fields in place skips the
			// setter and leaves hideCursor as it was.
			get => this._cursor_rect;
			set {
				// An empty rectangle hides the cursor; any other rectangle shows it.
				hideCursor = value.is_empty;
				this._cursor_rect = value;
				// The colour is reset outside battle, and in battle only when no colour has been
				// set yet.
				if (!Globals.game_temp.in_battle || cursorColor == default(Color))
					cursorColor = new Color(Color.SkyBlue.ToVector4() / 40 + Color.WhiteSmoke.ToVector4() / 3);
			}
		}
		public void setXY(int left, int top) {
			// The differences cancel out, so the result is x = left and y = top. For example, at
			// (10, 20), setXY(30, 20) finds a left difference of 20 and moves x to 30.
			int currLeft = this.viewport.x;
			int diffLeft = left - currLeft;
			// Returns early when x and y already match.
			if (currLeft == left && this.viewport.y == top) return;
			int currTop = this.viewport.y;
			int diffTop = top - currTop;
			this.x = (currLeft += diffLeft);
			this.y = (currTop += diffTop);
		}
		public Point topLeftPoint {
			set {
				x=(int)value.X;
				y=(int)value.Y;
			}
		}
		public int z { get => this._z; set => this._z = value ; }
		/// <summary>
		/// Opacity is the alpha of _color, which tints the skin background and starts at 0.
		/// back_opacity is the alpha of the gradient tint, which starts at 128.
		/// </summary>
		public byte opacity { get => this._color.A; set => this._color.A = value; }
		public byte back_opacity { get => this._backColor.A; set => this._backColor.A = value;}
		public int openness {
			get => this._openness;
			set {
				// Out-of-range values are clamped first. Setting 300 stores 255 and, for a Normal
				// transition, also sets the width to 255, so openness also acts as the window
				// width in pixels.
				value = (int)MathHelper.Clamp(value, 0, 255);
				_openness = value;
				if (this.transitionBehav == TransitionBehaviour.Normal) {
					this.width = value;
				}
			}
		}
		#endregion
		#region update_and_draw

		private void update_base() {
			// Each depth is z times a fixed factor, which keeps this order inside one window. With
			// the default z of 100, the gradient sits at 100, the border at 120, the contents at
			// 130 and the cursor at 190.
			layer_gradient = this._z    * 1f;
			layer_border   = this._z    * 1.2f;
			layer_content  = this._z    * 1.3f;
			layer_gauge1   = this._z    * 1.31f;
			layer_gauge2   = this._z    * 1.32f;
			layer_gauge3   = this._z    * 1.33f;
			layer_icons    = this._z    * 1.5f;
			layer_faces    = this._z    * 1.6f;
			layer_chars    = this._z    * 1.7f;
			layer_text     = this._z    * 1.8f;
			layer_cursor   = this._z    * 1.9f;
				this.update_count++;
		}
		public virtual void Update() {
			this.update_base();
			if (this.transitionBehav == TransitionBehaviour.Normal){
					float openSpeed; float closeDecrement;
					// Windows narrower than 255 move by a fraction of their target width. Wider
					// ones use integer formulas, so a target width of 400 opens by 32 + 8 = 40 and
					// closes by (30 + 8) / 2 = 19 each frame.
					if (viewport.oWidth < 0xFF) {
						openSpeed = GetActiveOpenningSpeed();
						closeDecrement = GetActiveClosingSpeed();
				}
					else {
						openSpeed = 32 + viewport.oWidth/50;
						closeDecrement = (30 + viewport.oWidth/50)/2;
					}
					if (this.visible && this.active && openSpeed < 0xFF) {
						// An opening window grows by openSpeed a frame up to the size it opens to.
						width= (int)MathHelper.Clamp(viewport.width + openSpeed, viewport.width, viewport.oWidth);
						height = (int)MathHelper.Clamp(viewport.height + openSpeed, viewport.height, viewport.oHeight);
					} else if (!this.visible && closeDecrement>= 0) {
						width=(int) MathHelper.Clamp(viewport.width - closeDecrement, viewport.oWidth, viewport.width);
						height = (int)MathHelper.Clamp(viewport.height - closeDecrement, viewport.oHeight, viewport.height);
					}
				if (!this.hideCursor)
					this.cursorAlpha = PathFinder.cos_wave(this.update_count);
				}
		}
		public virtual void Draw() {
			if (this.transitionBehav == TransitionBehaviour.Normal) {
				// A fully closed window, with openness 0, draws nothing.
				if (this._openness>0) {
					DrawBackGround();
					Draw_Border();
					if (!this.hideCursor) Draw_Cursor(0);
				}
			}
		}
		protected void DrawBackGround() {
			Rectangle src,pos;
			pos = new Rectangle(viewport.x,viewport.y,viewport.width,viewport.height);
			int g = 32;
			// Openness is rounded down to a multiple of 32 to choose how much of the gradient to
			// show: 255 gives 224 and 40 gives 32. The chosen strip is stretched over the whole
			// window.
			int TransitionOpening = (_openness / g) * g;
			g = 128;
			src = new Rectangle(0, 0, TransitionOpening, viewport.height);
			// The back colour's alpha is how much it covers; the sprite batch blends premultiplied.
			Globals.Graphics.spriteBatch.Draw(gradient, pos, src, Color.FromNonPremultiplied(this._backColor.ToVector4()), 0, Vector2.Zero, SpriteEffects.None, this.layer_gradient);

			// The skin strip starts at the rounded openness modulo 128 and is openness modulo 128
			// tall, so at openness 255 it starts at y 96 and is 127 tall. Its tint _color stays
			// fully transparent until opacity is raised.
			src = new Rectangle(96, TransitionOpening%g, 32, _openness%g);
			// background Windowskin
			Globals.Graphics.spriteBatch.Draw(windowskin, pos, src, _color, 0, Vector2.Zero, SpriteEffects.None, this.layer_content);
		}

		internal void Draw_Border() {
			Rectangle src,pos;
			// The border tile is stretched over the window grown by 2 pixels on every side. It is
			// tinted with the static borderColor, which all windows share.
			pos = new Rectangle(viewport.x - 2,  viewport.y - 2, viewport.width + 4, viewport.height + 4);
			src = new Rectangle(64, 0, 32, 32);
			Globals.Graphics.spriteBatch.Draw(windowskin, pos, src, borderColor, 0, Vector2.Zero, SpriteEffects.None, this.layer_border);
		}

		internal void Draw_Cursor(float y_plus) {
			Rectangle src,pos;
			// The cursor rectangle is placed inside the window and padded by 2 pixels on each side.
			if (cursor_rect.is_empty) return;
			pos = new Rectangle(viewport.x+cursor_rect.x - 2, viewport.y+cursor_rect.y - 2, cursor_rect.width + 4, cursor_rect.height + 4);
			src = new Rectangle(64, 32, 32, 32);
			var col = this.cursorColor;
			// The cursor keeps the RGB of its colour, and only its alpha is replaced by the value
			// Update computed.
			col.A = (byte)cursorAlpha;
			Globals.Graphics.spriteBatch.Draw(windowskin, pos, src,col,
				0, Vector2.Zero, SpriteEffects.None, this.layer_cursor);
			
		}
		#endregion
		#region  Transitions

		public static Color normalFontColor { set => Window._fontColor = value; }

		public Point target { set {
				x = (int)value.X;
				y = ((int)value.Y);
			}
		}

		public static void InvalidateRTs()
		{
			// The old skin is disposed before the reload. Both textures are looked up by UI asset
			// name and stored in the static fields that every window draws with.
			if (Window.windowskin != null && !Window.windowskin.IsDisposed)
				Window.windowskin.Dispose();
			Window.windowskin = TextureLoader.LoadTexture_UI("Windowskin_Std").Texture;
			Window.iconNumbers=TextureLoader.LoadTexture_UI("Manager/BPG_Icon_Numero").Texture;
		}
		#endregion
		#region default get;set; & ViewportCommand

		public int x {
			get => this.viewport.x;
			set => this.viewport.x = value;
		}
		public int y {
			get => this.viewport.y;
			set => this.viewport.y = value;
		}
		public int ox {
			get => this.viewport.ox;
			set => this.viewport.ox = value;
		}
		public int oy {
			get => this.viewport.oy;
			set => this.viewport.oy = value;
		}
		public int height {
			get => this.viewport.height;
			set => this.viewport.height = value;
		}
		public int width {
			get => this.viewport.width;
			set => this.viewport.width = value;
		}
		public int cursor_Height {
			// These two setters change the target width and height that Update opens the window
			// toward, which are the same values initialize records.
			set => this.viewport.oHeight = value;
		}
		public int cursor_Width {
			set => this.viewport.oWidth = value;
		}
		/// <summary>
		/// The window's place and size, its contents' scroll (ox, oy) and the size it opens to.
		/// </summary>
		internal readonly Window_Viewport viewport = new Window_Viewport();

		/// <summary>
		/// Opening takes 8 frames and closing 16 for windows narrower than 255.
		/// </summary>
		protected float GetActiveOpenningSpeed() {
			// Max keeps the step at least 1 pixel: a target width of 4 would give 0.5 but opens by
			// 1.
			return Math.Max(1, viewport.oWidth / 8f);
		}
		protected float GetActiveClosingSpeed() {
			return Math.Max(1, viewport.oWidth / 16f);
		}
		#endregion
	}

	/// <summary>
	/// Each Window owns one of these mutable holders, and the Window properties read and write its
	/// fields directly.
	/// </summary>
	internal sealed class Window_Viewport {
		public int x;
		public int y;
		public int width;
		public int height;
		public int ox;
		public int oy;
		public int oWidth;
		public int oHeight;
	}
}
