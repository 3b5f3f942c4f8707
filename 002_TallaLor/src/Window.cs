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

		internal byte cursorAlpha;
		protected int t;
		private static Texture2D _gradient;
		internal Color fontColor;
		static internal Texture2D gradient {
			get {
				if (_gradient == null || _gradient.IsDisposed) {
					// Built lazily and rebuilt whenever the cached texture was disposed, so
					// callers never receive a disposed gradient.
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

		/// <summary>
		/// Rebuilds the shared gradient; the overload with false only disposes it, and the next
		/// read of gradient then lazily recreates it with the 128 stop instead of 96.
		/// </summary>
		public static void RemakeGradient() {
			RemakeGradient(true);
		}
		public static void RemakeGradient(bool b) {
			if (_gradient != null) {
				_gradient.Dispose();
				_gradient = null;
			}
			if (b) {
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
			this._z = 100;
			this._color = new Color(0, 0, 0, 0);
			this._backColor = new Color(192, 192, 192,128);
		}
		public virtual void initialize(Rectangle r) {
			t = 0;
		}
		public virtual void Dispose() {
		}
		#region various window UI & properties configuration

		public Rectangle cursor_rect {
			set {
				// Setting Rectangle.Empty hides the cursor; any other rectangle shows it, but the
				// rectangle's position and size are not stored here.
				hideCursor = value == Rectangle.Empty;
				// Outside combat the cursor color is recomputed on every set; in combat it is kept
				// once assigned, so a color set during battle survives later cursor moves.
				if (!Globals.game_temp.in_battle || cursorColor == default(Color))
					cursorColor = new Color(Color.SkyBlue.ToVector4() / 40 + Color.WhiteSmoke.ToVector4() / 3);
			}
		}
		public void setXY(int b, int d) {
			int currLeft = this.viewport.x;
			int diffLeft = b - currLeft;
			// Returns early when x already matches, so a call that changes only the y value has no
			// effect.
			if (currLeft == b) return;
			int currTop = this.viewport.y;
			int diffTop = d - currTop;
			this.current_X = (currLeft += diffLeft);
			this.current_Y = (currTop += diffTop);
		}
		public Point topLeftPoint {
			set {
				current_X=(int)value.X;
				current_Y=(int)value.Y;
			}
		}
		public int z { set => this._z = value ; }
		public byte opacity { set => this._color.A = value; }
		public byte back_opacity { set => this._backColor.A = value;}
		public int openness {
			set {
				// Openness is clamped to 0..255; in Normal transition mode the clamped value also
				// becomes the viewport width.
				value = (int)MathHelper.Clamp(value, 0, 255);
				_openness = value;
				if (this.transitionBehav == TransitionBehaviour.Normal) {
					this.current_Width = value;
				}
			}
		}
		#endregion
		#region update_and_draw

		private void update_base() {
			// Layer depths are multiples of z, so their order is background < border < content <
			// gauges < icons < faces < chars < text < cursor. For example z = 100 gives a gradient
			// at 100 and a cursor at 190.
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
				this.t++;
		}
		public virtual void Update() {
			this.update_base();
			if (this.transitionBehav == TransitionBehaviour.Normal){
					float openSpeed; float closeDecrement;
					// Below 255 the speeds come from the active helpers; otherwise they scale with
					// the width. For example oWidth 500 gives openSpeed 42 and closeDecrement 20.
					if (viewport.oWidth < 0xFF) {
						openSpeed = GetActiveOpenningSpeed();
						closeDecrement = GetActiveClosingSpeed();
				}
					else {
						openSpeed = 32 + viewport.oWidth/50;
						closeDecrement = (30 + viewport.oWidth/50)/2;
					}
					if (this.visible && this.active && openSpeed < 0xFF) {
						// The byte cast wraps any size above 255, so animated sizes must stay
						// within a byte.
						current_Width= (byte)MathHelper.Clamp(viewport.oWidth + openSpeed, viewport.width, viewport.oWidth);
						current_Height = (byte)MathHelper.Clamp(viewport.oHeight + openSpeed, viewport.height, viewport.oHeight);
					} else if (!this.visible && closeDecrement>= 0) {
						current_Width=(byte) MathHelper.Clamp(viewport.width - closeDecrement, viewport.oWidth, viewport.width);
						current_Height = (byte)MathHelper.Clamp(viewport.height - closeDecrement, viewport.oHeight, viewport.height);
					}
				if (!this.hideCursor)
					this.cursorAlpha = PathFinder.cos_wave(this.t);
				}
		}
		public virtual void Draw() {
			if (this.transitionBehav == TransitionBehaviour.Normal) {
				// Nothing is drawn while fully closed (openness 0).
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
			// Openness is rounded down to a multiple of 32 for the gradient source width. For
			// example 100 gives 96.
			int TransitionOpening = (_openness / g) * g;
			g = 128;
			src = new Rectangle(0, 0, TransitionOpening, viewport.height);
			Graphics.spritebatch.Draw(gradient, pos, src, this._backColor, 0, Vector2.Zero, SpriteEffects.None, this.layer_gradient);

			// The windowskin source y is the rounded openness mod 128 and its height is the
			// openness mod 128. For example openness 100 gives y 96 and height 100.
			src = new Rectangle(96, TransitionOpening%g, 32, _openness%g);
			// background Windowskin
			Graphics.spritebatch.Draw(windowskin, pos, src, _color, 0, Vector2.Zero, SpriteEffects.None, this.layer_content);
		}

		internal void Draw_Border() {
			Rectangle src,pos;
			// The border extends 2 pixels past the viewport on every side.
			pos = new Rectangle(viewport.x - 2,  viewport.y - 2, viewport.width + 4, viewport.height + 4);
			src = new Rectangle(64, 0, 32, 32);
			Graphics.spritebatch.Draw(windowskin, pos, src, borderColor, 0, Vector2.Zero, SpriteEffects.None, this.layer_border);
		}

		internal void Draw_Cursor(float y_plus) {
			Rectangle src,pos;
			// The cursor rectangle is offset by ox/oy inside the window and padded by 2 pixels on
			// each side.
			pos = new Rectangle(viewport.x+viewport.ox - 2, viewport.y+viewport.oy - 2, viewport.oWidth + 4, viewport.oHeight + 4);
			src = new Rectangle(64, 32, 32, 32);
			var col = this.cursorColor;
			col.A = cursorAlpha;
			Graphics.spritebatch.Draw(windowskin, pos, src,col,
				0, Vector2.Zero, SpriteEffects.None, this.layer_cursor);
			
		}
		#endregion
		#region  Transitions

		public static Color normalFontColor { set => Window._fontColor = value; }

		public Point target { set {
				current_X = (int)value.X;
				current_Y = ((int)value.Y);
			}
		}

		public static void InvalidateRTs()
		{
			// The old skin is disposed before reloading so the texture is not leaked when render
			// targets are rebuilt.
			if (Window.windowskin != null && !Window.windowskin.IsDisposed)
				Window.windowskin.Dispose();
			Window.windowskin = Resources.LoadTexture("Windowskin_Std");
			Window.iconNumbers=Resources.LoadTexture("Manager/BPG_Icon_Numero");
		}
		#endregion
		#region default get;set; & ViewportCommand

		public int current_X {
			set => this.viewport.x = value;
		}
		public int current_Y {
			set => this.viewport.y = value;
		}
		public int cursor_X {
			set => this.viewport.ox = value;
		}
		public int cursor_Y {
			set => this.viewport.oy = value;
		}
		public int current_Height {
			set => this.viewport.height = value;
		}
		public int current_Width {
			set => this.viewport.width = value;
		}
		public int cursor_Height {
			set => this.viewport.oHeight = value;
		}
		public int cursor_Width {
			set => this.viewport.oWidth = value;
		}
		#endregion
	}
}
