namespace TallaLor
{
	using System;
	
	using Microsoft.Xna.Framework.Graphics;
	
	
	
	public sealed class GraphicsManagement
	{
		public	int								frame_count		= 0;
		public	int								frame_rate		= 0;
		public	bool							fadingIn		= false;
		public	bool							fadingOut		= false;
		public	int								fadeTimer		= 0;
		public	int								fadeLenght		= 0;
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
				// value is 255. A zero fade length would divide by zero.
				if (fadingOut) return (byte)(255 * fadeTimer / fadeLenght);
				
				return 0xFF;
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
				if (++fadeTimer >= fadeLenght)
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
			fadeLenght		= duration;
			fadeTimer		= 0;
		}
		
		internal void fadein(int duration)
		{
			fadingIn		= true;
			fadingOut		= false;
			fadeLenght		= duration;
			fadeTimer		= fadeLenght;
		}
		
		internal void wait(int duration)
		{
			waiting			= true;
			waitTimer		= duration;
		}
		
		
		private				Action				fade_delegate;
		private				RenderTarget2D		currentTarget;
		
		
		public void SetRenderTarget(RenderTarget2D target)
		{
			Ext_2D.batch.GraphicsDevice.SetRenderTarget(target);
			
			currentTarget	= target;
		}
		
		public void SetTexture(object texture)
		{
			// Draws the texture straight to the back buffer, then restores whichever target was
			// active before.
			SetRenderTarget(null);
			
			Ext_2D.batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.AnisotropicClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise);
			Ext_2D.batch.Draw((Texture2D)texture, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
			Ext_2D.batch.End();
			
			SetRenderTarget(currentTarget);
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
}
