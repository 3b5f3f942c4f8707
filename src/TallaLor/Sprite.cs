/*
 * Keeps one picture's screen position, depth, visibility, opacity, mirror and rotation, and queues
 * it on the shared sprite batch through the shared grading effect in Globals.Graphics. Every draw
 * path returns early when the bitmap is missing or the sprite is hidden. It then writes the
 * effect's mode, hue, greyscale or hit-flash, hue1 and LUT parameters before calling the batch.
 * Draw also advances the static BattleHueDegree on each call. DrawAdditive zeroes _opacity after
 * it draws, while DrawClone and the DrawAt overloads go through DrawInstant, which zeroes it
 * first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	internal partial class Sprite
	{
		#region declaration

		/// <summary>
		/// x and y are the screen pixels of the sprite's corner in Draw and DrawAdditive. z starts
		/// at 100 from initialize; the draw methods take depth from their own z argument, which
		/// callers such as Spriteset_Battle fill from this field.
		/// </summary>
		public int x;
		public int y;
		public int z;
		
		public int bush_depth;
		public Texture2D bitmap;
		
		private float _zoom_x;
		private float _zoom_y;
		public bool visible;
		SpriteEffects _spriteEffect;
		private Boolean _mirror;
		/// <summary>
		/// At 0, Draw and DrawAdditive return without drawing. DrawAdditive sets it to 0 after each
		/// draw and DrawInstant at its start, so after either one the sprite stays out of those two
		/// until opacity is set again.
		/// </summary>
		public byte _opacity;
		public int blend_type;
		
		public float rotation;

		/// <summary>
		/// Strength of the hit flash: (0,1] shows it in screen mode 1, [2,3] in mode 2 at HueHit-2.
		/// </summary>
		public float HueHit;
		/// <summary>
		/// DrawAdditive and DrawInstant send this as the shader's hue1; Draw always sends 1.0
		/// instead.
		/// </summary>
		public float HueHitProper = 1.0f;

		/// <summary>
		/// The battle's hue turn in degrees (0 to 360), shared by every sprite.
		/// </summary>
		public static int BattleHueDegree;

		/// <summary>
		/// The hues the Lut grading mixes in.
		/// </summary>
		public List<float> HuesList = new List<float>();
		#endregion

		#region Accessors
		/// <summary>
		/// RGSS angle in degrees, kept as the rotation in radians.
		/// </summary>
		public float angle
		{
			set
			{
				rotation = MathHelper.ToRadians(value);
			}
		}

		/// <summary>
		/// x, y and z as one point.
		/// </summary>
		public Vector3 position
		{
			get
			{
				return new Vector3(x, y, z);
			}
			set
			{
				x = (int)value.X;
				y = (int)value.Y;
				z = (int)value.Z;
			}
		}

		/// <summary>
		/// Where the sprite is on the screen: x and y are screen pixels.
		/// </summary>
		public Vector2 Screen_Position
		{
			get
			{
				return new Vector2(x, y);
			}
		}

		public float zoom_x
		{
			set
			{
				_zoom_x = value;
			}
		}

		public float zoom_y
		{
			set
			{
				_zoom_y = value;
			}
		}

		public SpriteEffects spriteEffect
		{
			get
			{
				return _spriteEffect;
			}
		}

		public Boolean mirror
		{
			set
			{
				_mirror = value;
				// This sets the effect that the spriteEffect getter returns; the draw methods of
				// this class do not pass it to the batch, while Sprite_Base's animation cells do.
				_spriteEffect = value ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
			}
		}

		public Color bitmapColor
		{
			set
			{
			}
		}

		public byte opacity
		{
			set
			{
				_opacity = value;
			}
		}

		public int height
		{
			get
			{
				return bitmap.Height;
			}
		}

		public int width
		{
			get
			{
				return bitmap.Width;
			}
		}
		#endregion

		#region Constructors

		public Sprite() {
			// initialize is virtual, so a subclass override runs here, before the subclass
			// constructor body; bitmap and _mirror are then set again after it returns.
			initialize();
			bitmap = null;
			_mirror = false;
		}

		public Sprite(Rectangle viewport) {
			initialize(viewport);
			bitmap = null;
			_mirror = false;
		}
		#endregion

		#region Methods

		public virtual void initialize()
		{
			bitmap = null;
			visible = true;
			_mirror = false;
			_zoom_x = 1;
			_zoom_y = 1;
			rotation = 0;
			_opacity = 255;
			blend_type = 0;
			z = 100;

			bush_depth = 0;
		}

		public virtual void initialize(Rectangle viewport)
		{
			bitmap = null;
			visible = true;
			_mirror = false;
			_zoom_x = 1;
			_zoom_y = 1;
			rotation = 0;
			_opacity = 255;
			blend_type = 0;
			z = 100;

			bush_depth = 0;
		}

		public virtual void dispose()
		{
			return;
		}

		public virtual void update()
		{
			return;
		}

		
		public virtual void Draw(int z)
		{
			if (bitmap == null)
				return;

			if (!(visible))
				return;

			if (this._opacity == 0)
				return;

			Vector2 Position = new Vector2(x, y);
			// Bitmaps wider than 32 pixels are drawn from their top-left 64x64 region, for example
			// the first cell of a 128x128 sheet; narrower ones are drawn whole.
			Rectangle location = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			if (bitmap.Width > 32)
			{
				location.Width = 64;
				location.Height = 64;
			}

			// Integer halves: a 64x64 region gives (32, 32), and a 31-wide bitmap gives 15. The
			// same vector is added to (x, y) and passed as the origin.
			var center = new Vector2(location.Width / 2, location.Height / 2);

			float x_rotation = 0;
			float y_rotation = 0;

			if (Globals.game_system.Slanted)
			{
				x_rotation = 0.78f;
				y_rotation = 0;
			}
			else
			{
				x_rotation = 0;
				y_rotation = 0;
			}

			Vector3 hue_vector = new Vector3(0, 0, 0);
			Vector3 shader_mode = new Vector3(0, 0, 0);

			// Hue mode puts the degree in hue.y and sets mto.x; Lut mode sends 2, the HuesList
			// count and the degree, and sets mto.y. Any other shader leaves both vectors at zero.
			if (Globals.Graphics.ShaderCanUse == GraphicsManagement.ShaderName.Hue)
			{
				hue_vector = new Vector3(0, BattleHueDegree, 0);
				shader_mode = new Vector3(1, 0, 0);
			}
			else if (Globals.Graphics.ShaderCanUse == GraphicsManagement.ShaderName.Lut)
			{
				hue_vector = new Vector3(2, HuesList.Count, BattleHueDegree);
				shader_mode = new Vector3(0, 1, 0);
			}

			Vector3 screenEffect;

			if (Globals.game_system.Grayscale)
			{
				screenEffect = new Vector3(0, 1, 0);
			}
			else
			{
				screenEffect = new Vector3(0, 0, 0);
			}

			// One effect object serves every sprite, so each draw writes every parameter it needs;
			// a value left by the previous sprite would otherwise stay in force.
			Globals.Graphics.gradeEffect.Parameters["mto"].SetValue(shader_mode);
			Globals.Graphics.gradeEffect.Parameters["hue"].SetValue(hue_vector);
			Globals.Graphics.gradeEffect.Parameters["screenEffect"].SetValue(screenEffect);
			Globals.Graphics.gradeEffect.Parameters["hue1"].SetValue(1.0f);
			Globals.Graphics.gradeEffect.Parameters["lut"].SetValue(Globals.Graphics.gradeMap);
			Globals.Graphics.gradeEffect.Parameters["manip"].SetValue(HuesList.ToArray());

			// The field is static, so it advances once per Draw call of any sprite: ten sprites
			// drawn in a frame move it ten degrees. Once it reaches 361 it drops to 0, so it stays
			// within 0 to 360.
			BattleHueDegree++;
			if (BattleHueDegree >= 361)
			{
				BattleHueDegree = 0;
			}


			Globals.Graphics.spriteBatch.Draw(bitmap, Position + center, location, new Color(255, 255, 255, (int)this._opacity), rotation, center, 0, Globals.Graphics.lightlayer, z, x_rotation, y_rotation);
		}

		public void DrawAdditive(int z)
		{
			// Checking for settings as per Ruby's script
			if (bitmap == null)
				return;

			if (!(visible))
				return;

			if (_opacity == 0)
				return;
			
			Vector2 Position = new Vector2(this.x,this.y);
			Rectangle location = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			if (bitmap.Width > 32)
			{
				location.Width = 64;
				location.Height = 64;
			}

			var center = new Vector2(location.Width / 2, location.Height / 2);

			float x_rotation = 0;
			float y_rotation = 0;

			if (Globals.game_system.Slanted)
			{
				x_rotation = 0.78f;
				y_rotation = 0;
			}
			else
			{
				x_rotation = 0;
				y_rotation = 0;
			}

			Vector3 hue_vector = new Vector3(0, 0, 0);
			Vector3 shader_mode = new Vector3(0, 0, 0);
			Vector3 screenEffect;

			if (Globals.game_system.Grayscale)
			{
				screenEffect = new Vector3(0, 1, 0);
			}
			else
			{
				screenEffect = new Vector3(0, 0, 0);
			}

			// This replaces the greyscale setting. HueHit 0.5 gives (0, 1, 0.5) and HueHit 2.5
			// gives (0, 2, 0.5); 0, 1.5 or anything above 3 keeps the earlier value.
			if (HueHit > 0 && HueHit <= 1)
			{
				screenEffect = new Vector3(0, 1, HueHit);
			}
			else if (HueHit >= 2 && HueHit <= 3)
			{
				screenEffect = new Vector3(0, 2, HueHit - 2);
			}


			Globals.Graphics.gradeEffect.Parameters["mto"].SetValue(shader_mode);
			Globals.Graphics.gradeEffect.Parameters["hue"].SetValue(hue_vector);
			Globals.Graphics.gradeEffect.Parameters["screenEffect"].SetValue(screenEffect);
			Globals.Graphics.gradeEffect.Parameters["hue1"].SetValue(HueHitProper);
			Globals.Graphics.gradeEffect.Parameters["lut"].SetValue(Globals.Graphics.gradeMap);

			if (bitmap != null)
			{
				Globals.Graphics.SpriteAdditiveEffect(this);
				// The destination rectangle is twice the source size at (x, y), so a 64x64 region
				// covers 128x128 pixels; SpriteAdditiveEffect receives this sprite just before.
				Globals.Graphics.spriteBatch.Draw(bitmap, Globals.Graphics.spriteEffect, new Rectangle(Position.Xi(), Position.Yi(), location.Width * 2, location.Height * 2), location, center, rotation, new Vector2(-32, -32), new Color(255, 255, 255, (int)this._opacity), 0, 0, z, x_rotation, y_rotation);
				_opacity = 0;
			}
		}

		protected void createPos(float w, float h, float z)
		{
		}

		/// <summary>
		/// Draws at the given position with the given tint instead of x, y and _opacity. It does
		/// not test _opacity, which it sets to 0 first.
		/// </summary>
		public void DrawInstant(Vector2 position, float z, Color tint)
		{
			_opacity = 0;

			// Checking for settings as per Ruby's script
			if (bitmap == null)
				return;

			if (!(visible))
				return;
			
			Rectangle location = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// This path uses a 96-pixel threshold and a 102x102 region: a 200-wide bitmap gives
			// center (51, 51), and a 96-wide one is drawn whole.
			if (bitmap.Width > 96)
			{
				location.Width = 102;
				location.Height = 102;
			}

			var center = new Vector2(location.Width / 2, location.Height / 2);

			float x_rotation = 0;
			float y_rotation = 0;

			if (Globals.game_system.Slanted)
			{
				x_rotation = 0.78f;
				y_rotation = 0;
			}
			else
			{
				x_rotation = 0;
				y_rotation = 0;
			}

			Vector3 hue_vector = new Vector3(0, 0, 0);
			Vector3 shader_mode = new Vector3(0, 0, 0);
			Vector3 screenEffect;

			if (Globals.game_system.Grayscale)
			{
				screenEffect = new Vector3(0, 1, 0);
			}
			else
			{
				screenEffect = new Vector3(0, 0, 0);
			}

			if (HueHit > 0 && HueHit <= 1)
			{
				screenEffect = new Vector3(0, 1, HueHit);
			}
			else if (HueHit >= 2 && HueHit <= 3)
			{
				screenEffect = new Vector3(0, 2, HueHit - 2);
			}

			Globals.Graphics.gradeEffect.Parameters["mto"].SetValue(shader_mode);
			Globals.Graphics.gradeEffect.Parameters["hue"].SetValue(hue_vector);
			Globals.Graphics.gradeEffect.Parameters["screenEffect"].SetValue(screenEffect);
			Globals.Graphics.gradeEffect.Parameters["hue1"].SetValue(HueHitProper);
			Globals.Graphics.gradeEffect.Parameters["lut"].SetValue(Globals.Graphics.gradeMap);

			if (bitmap != null)
			{
				Globals.Graphics.spriteBatch.Draw(bitmap, position, location, tint, rotation, center, 0, Globals.Graphics.lightlayer, z, x_rotation, y_rotation);
			}
		}

		public void DrawClone(Vector2 position, float z, byte alpha)
		{
			// Checking for settings as per Ruby's script
			if (bitmap == null)
				return;
			
			// Runs 21 times, i from 0 to 20: the grey level falls from 255 to 55 in steps of 10
			// and z rises by 10, so i = 3 draws with tint (225, 225, 225, alpha) at z + 30. The
			// tint is built before the call because DrawInstant zeroes _opacity on entry.
			for (int i = 0; i <= 20; i++)
			{
				_opacity = (byte)(255 - (i * 10));
				var z_step = i * 10;
				DrawInstant(position, z + z_step, new Color((int)_opacity, (int)_opacity, (int)_opacity, alpha));
			}
		}

		public void DrawAt(Vector2 position, float z, byte alpha)
		{
			DrawInstant(position, z, new Color(255, 255, 255, (int)alpha));
		}

		public void DrawAt(Vector2 position, float z, bool mirror, Color tint)
		{
			DrawInstant(position, z, tint);
		}

		public void DrawAt(Vector2 position, float z, bool mirror, Color tint, float x_offset, float y_offset)
		{
			DrawInstant(new Vector2(position.X + x_offset, position.Y + y_offset), z, tint);
		}
		#endregion
	}
}
