namespace TallaLor
{
	using System;
	using System.Collections.Generic;
	
	using Microsoft.Xna.Framework.Graphics;
	
	
	
	public sealed class GraphicsManagement
	{
		public	int								frame_count		= 0;
		public	int								frame_rate		= 60;
		public	bool							fadingIn		= false;
		public	bool							fadingOut		= false;
		public	int								fadeTimer		= 0;
		public	int								fadeLength		= 0;
		private	int								waitTimer		= 0;
		public	bool							waiting			= false;
		
		internal int							transitionTimer;
		internal int							transitionDuration;
		internal bool							transitioning;
		
		
		public byte fadeAmount
		{
			get
			{
				// Rises from 0 to 255 as the fade-out timer advances. When not fading out the
				// value is 255, as it is for a zero fade length, which has no frames to run.
				if (fadingOut && fadeLength > 0) return (byte)(255 * fadeTimer / fadeLength);
				
				return 0xFF;
			}
		}
		
		/// <summary>
		/// Direction of the fade: 1 out, -1 in, 0 none. Setting the other sign turns the fade
		/// around from where it is.
		/// </summary>
		public int fade_movement
		{
			get { return fadingOut ? 1 : fadingIn ? -1 : 0; }
			set
			{
				fadingOut = value > 0;
				fadingIn = value < 0;
			}
		}
		
		public bool can_pause
		{
			get
			{
				return !fadingOut && !fadingIn && !waiting && !transitioning;
			}
		}
		
		
		internal void Update()
		{
			// A pending wait takes priority, so fades stop advancing while waiting.
			if (waitTimer > 0)
			{
				--waitTimer;
				waiting		= waitTimer > 0;
			}
			
			else if (fadingOut)
			{
				if (++fadeTimer >= fadeLength)
				{
					fadingOut				= false;
					fadeTimer		= 0;
				}
			}
			else if (fadingIn)
			{
				// Fade-in counts the timer down from its length to 0.
				if (--fadeTimer <= 0)
				{
					fadingIn				= false;
					fadeTimer		= 0;
				}
			}
		}
		
		
		
		/// <summary>
		/// Starting either fade cancels the other and resets the timer.
		/// </summary>
		internal void fadeout(int duration)
		{
			fadingIn		= false;
			fadingOut		= true;
			fadeLength		= duration;
			fadeTimer		= 0;
		}
		
		internal void fadein(int duration)
		{
			fadingIn		= true;
			fadingOut		= false;
			fadeLength		= duration;
			fadeTimer		= fadeLength;
		}
		
		internal void wait(int duration)
		{
			waiting			= duration > 0;
			waitTimer		= duration;
		}
		
		
		private				Action				fade_delegate;
		private				RenderTarget2D		currentTarget;
		
		private				MySpriteBatch		_spriteBatch;
		private				BasicEffect			_effect;
		
		/// <summary>
		/// The sprite batch the game draws with, made on the game's device at first use.
		/// </summary>
		public MySpriteBatch spriteBatch
		{
			get
			{
				if (_spriteBatch == null)
				{
					_spriteBatch = new MySpriteBatch(Game1.Instance1.GraphicsDevice);
					// The picture cache loads onto the same device.
					if (RPG.Cache.Device == null) RPG.Cache.Device = _spriteBatch.GraphicsDevice;
				}
				return _spriteBatch;
			}
		}
		
		/// <summary>
		/// MonoGame's built-in effect, for the 3D parts of the battle.
		/// </summary>
		public BasicEffect effect
		{
			get
			{
				if (_effect == null) _effect = new BasicEffect(spriteBatch.GraphicsDevice);
				return _effect;
			}
		}
		
		/// <summary>
		/// Size of the screen the game draws on.
		/// </summary>
		public int width
		{
			get { return spriteBatch.GraphicsDevice.Viewport.Width; }
		}
		
		public int height
		{
			get { return spriteBatch.GraphicsDevice.Viewport.Height; }
		}
		
		/// <summary>
		/// Layer depth of the sprites drawn in the light pass.
		/// </summary>
		public float lightlayer = 0f;
		
		/// <summary>
		/// Which colour grading the sprites' shader does: Hue turns the hue, Lut looks colours up in
		/// gradeMap. None: this build has no compiled shader, so sprites draw with the batch's own
		/// effect and the grade parameters are only kept.
		/// </summary>
		public enum ShaderName
		{
			None,
			Hue,
			Lut,
		}
		
		public ShaderName ShaderCanUse = ShaderName.None;
		
		/// <summary>
		/// The colour-grading shader's parameters (mto, hue, screenEffect, hue1, lut, manip).
		/// </summary>
		public ShaderEffect gradeEffect = new ShaderEffect(BlendState.AlphaBlend);
		
		/// <summary>
		/// The look-up texture of the Lut grading.
		/// </summary>
		public Texture2D gradeMap;
		
		/// <summary>
		/// The additive sprite shader that DrawAdditive draws through.
		/// </summary>
		public ShaderEffect spriteEffect = new ShaderEffect(BlendState.Additive);
		
		/// <summary>
		/// Sets the additive shader for one sprite: its opacity, and its RGSS blend type (2
		/// subtracts, the others add).
		/// </summary>
		internal void SpriteAdditiveEffect(Sprite sprite)
		{
			spriteEffect.Parameters["opacity"].SetValue(sprite._opacity / 255f);
			spriteEffect.blendState = sprite.blend_type == 2 ? ShaderEffect.Subtractive : BlendState.Additive;
		}
		
		
		/// <summary>
		/// True while the scene on top is drawn (Globals.Draw); a window's surface draws straight
		/// to the sprite batch then, and keeps what it is given otherwise.
		/// </summary>
		public bool drawing;
		
		/// <summary>
		/// Width of the visible part of the screen.
		/// </summary>
		public int vw
		{
			get { return width; }
		}
		
		/// <summary>
		/// A size on the screen.
		/// </summary>
		public struct Scale
		{
			public int width;
			public int height;
		}
		
		/// <summary>
		/// The screen size of a sprite of size pixels drawn zoomed to zoomed pixels in the 854
		/// wide frame.
		/// </summary>
		public Scale spriteZoom(int size, int zoomed)
		{
			int side = (int)Math.Round(size * (zoomed / (float)size) * spriteratio_x);
			return new Scale { width = side, height = side };
		}
		
		/// <summary>
		/// The height of the visible part; the whole viewport here.
		/// </summary>
		public int vh
		{
			get { return height; }
		}
		
		/// <summary>
		/// Screen pixels per sprite pixel across: the screen against the 854 wide render target.
		/// </summary>
		public float spriteratio_x
		{
			get { return width / 854f; }
		}
		
		private				Stack<byte>			opacities		= new Stack<byte>();
		
		/// <summary>
		/// Opacity of the viewport activated last, 255 when none is.
		/// </summary>
		public byte opacity
		{
			get { return opacities.Count == 0 ? (byte)255 : opacities.Peek(); }
		}
		
		/// <summary>
		/// A region drawn at the given opacity while it is active.
		/// </summary>
		public OpacityViewport getViewport(byte opacity)
		{
			return new OpacityViewport(this, opacity);
		}
		
		public sealed class OpacityViewport : IDisposable
		{
			readonly GraphicsManagement owner;
			readonly byte value;
			bool active;
			
			public OpacityViewport(GraphicsManagement owner, byte value)
			{
				this.owner = owner;
				this.value = value;
			}
			
			public void activate()
			{
				if (active) return;
				owner.opacities.Push(value);
				active = true;
			}
			
			public void deactivate()
			{
				if (!active) return;
				owner.opacities.Pop();
				active = false;
			}
			
			public void Dispose()
			{
				deactivate();
			}
		}
		
		private				Texture2D			_pixel;
		
		/// <summary>
		/// A 1x1 white texture, stretched to fill rectangles.
		/// </summary>
		public Texture2D pixel
		{
			get
			{
				if (_pixel == null || _pixel.IsDisposed)
				{
					_pixel = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
					_pixel.SetData(new[] { Microsoft.Xna.Framework.Color.White });
				}
				return _pixel;
			}
		}
		
		public void SetRenderTarget(RenderTarget2D target)
		{
			spriteBatch.GraphicsDevice.SetRenderTarget(target);
			
			currentTarget	= target;
		}
		
		public void SetTexture(object texture)
		{
			// Draws the texture straight to the back buffer, then restores whichever target was
			// active before.
			RenderTarget2D	previousTarget	= currentTarget;
			SetRenderTarget(null);
			
			spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.AnisotropicClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise);
			spriteBatch.Draw((Texture2D)texture, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
			spriteBatch.End();
			
			SetRenderTarget(previousTarget);
		}
		
		
		public void MakeClassesGraphics(SpriteBatch batch)
		{
		}
		
		public void CopyClassGraphics(SpriteBatch batch, int i, int j)
		{
		}
		
		public void CopyNetBattleClassGraphics(SpriteBatch batch, int i, int j)
		{
		}
	}
	
	internal static class GraphicStates
	{
	}
	
	/// <summary>
	/// A shader as the sprites use it: its named parameters and the blend it draws with. The .fx
	/// shaders are not in this build (MonoGame's effect compiler needs Windows), so the values are
	/// kept for whatever reads them and the batch draws with its own effect and this blend.
	/// </summary>
	public sealed class ShaderEffect
	{
		public static readonly BlendState Subtractive = new BlendState
		{
			ColorBlendFunction = BlendFunction.ReverseSubtract,
			AlphaBlendFunction = BlendFunction.ReverseSubtract,
			ColorSourceBlend = Blend.SourceAlpha,
			AlphaSourceBlend = Blend.SourceAlpha,
			ColorDestinationBlend = Blend.One,
			AlphaDestinationBlend = Blend.One,
		};
		
		public sealed class Parameter
		{
			public object value;
			
			public void SetValue(object value)
			{
				this.value = value;
			}
		}
		
		public sealed class ParameterCollection
		{
			readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
			
			public Parameter this[string name]
			{
				get
				{
					Parameter p;
					if (!parameters.TryGetValue(name, out p)) parameters[name] = p = new Parameter();
					return p;
				}
			}
		}
		
		public readonly ParameterCollection Parameters = new ParameterCollection();
		public BlendState blendState;
		
		public ShaderEffect(BlendState blendState)
		{
			this.blendState = blendState;
		}
	}
}
