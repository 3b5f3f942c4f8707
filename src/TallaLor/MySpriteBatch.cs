/*
 * Wraps the XNA SpriteBatch and hides its Begin, End, Draw and DrawString with versions that do
 * nothing while the static RENDERER_ACTIVE switch is off. These versions also log and report any
 * exception instead of letting it propagate. Each Begin records its arguments through
 * SetBeginState, so the shader draw can end the current batch, draw one sprite with another blend
 * state and restart the batch with the recorded settings. End reports the draw count to
 * RendererManager, building the label in a pooled StringBuilder. Because the members use new
 * rather than override, they run only through a MySpriteBatch-typed reference; a call through a
 * SpriteBatch reference reaches the base methods directly.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SsgLibrary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using TallaLor;

namespace TallaLor
{
	public sealed partial class MySpriteBatch : SpriteBatch
	{
		/// <summary>
		/// Off, Begin, End and the draws make no batch: nothing reaches the device.
		/// </summary>
		public static bool RENDERER_ACTIVE = true;

		/// <summary>
		/// Draws made since the last Begin.
		/// </summary>
		int count;

		/// <summary>
		/// Holds one builder. End pops it and pushes it back within the same call, so a second Pop
		/// while it is out would find the stack empty and throw InvalidOperationException.
		/// </summary>
		static readonly Stack<StringBuilder> string_pool_builders = new Stack<StringBuilder>(new[] { new StringBuilder() });

		/// <summary>
		/// Last Begin arguments, written only by SetBeginState; Deferred stands until the first
		/// Begin.
		/// </summary>
		SpriteSortMode beginSortMode = SpriteSortMode.Deferred;
		BlendState beginBlendState;
		SamplerState beginSamplerState;
		DepthStencilState beginDepthStencilState;
		RasterizerState beginRasterizerState;
		Effect beginEffect;
		/// <summary>
		/// Nullable because the short Begin overloads record null, meaning no transform was given.
		/// </summary>
		Matrix? beginTransformMatrix;

		/// <summary>
		/// The windows draw at layer depths of z times 1 to 1.9 (100 to 190 for z 100), past the
		/// 0..1 that the device clips to, so the batches draw with depth clipping off.
		/// </summary>
		static readonly RasterizerState unclipped = new RasterizerState { DepthClipEnable = false };

		public MySpriteBatch(GraphicsDevice graphicsDevice)
			: base(graphicsDevice)
		{
		}

		/// <summary>
		/// Conditional drops the call and its argument from non-DEBUG builds, so the assert(false)
		/// lines in the catch blocks stop only debug builds.
		/// </summary>
		[Conditional("DEBUG")]
		static void assert(bool condition)
		{
			Debug.Assert(condition);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Begin()
        {
            // Reset even while the renderer is off.
            count = 0;
            // State is recorded before the switch is checked, so it always matches the last Begin
            // call.
            SetBeginState(SpriteSortMode.Deferred, null, null, null, unclipped, null, null);
            // The short overloads always use the unclipped rasterizer; callers cannot choose
            // another.
            if (RENDERER_ACTIVE == true) base.Begin(SpriteSortMode.Deferred, null, null, null, unclipped);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            count = 0;
            SetBeginState(sortMode, blendState, null, null, unclipped, null, null);
            if (RENDERER_ACTIVE == true) base.Begin(sortMode, blendState, null, null, unclipped);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect, Matrix transformMatrix)
        {
            count = 0;
            SetBeginState(sortMode, blendState, samplerState, depthStencilState, rasterizerState, effect, transformMatrix);
            // Unlike the short overloads, this passes the caller's rasterizerState, so depth
            // clipping is switched off here only if the caller passes unclipped.
            if (RENDERER_ACTIVE == true) base.Begin(sortMode, blendState, samplerState, depthStencilState, rasterizerState, effect, transformMatrix);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void End()
        {
            // The switch has to keep the same value from Begin to End, since base.Begin and
            // base.End are both skipped only when it is false.
            if (RENDERER_ACTIVE == true)
            {
                StringBuilder sb = string_pool_builders.Pop();
                sb.Clear();
                sb.Append("SpriteBatch:<");
                sb.Append(count);
                sb.Append(">");
                // A count of 12 produces the label SpriteBatch:<12>.
                RendererManager.count(sb.ToString());
                string_pool_builders.Push(sb);

                base.End();
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            // A failing draw is logged with its destination, stops debug builds, and is then shown
            // through the main menu's error display; the frame goes on.
            try
            {
                if (RENDERER_ACTIVE == true) base.Draw(texture, destinationRectangle, color);
            }
            catch (Exception exc)
            {
                $"destination {destinationRectangle}".print();

                assert(false);
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Vector2 position, Color color)
        {
            try
            {
                // This overload has no assert, so a failure here does not stop debug builds
                // either.
                if (RENDERER_ACTIVE == true) base.Draw(texture, position, color);
            }
            catch (Exception exc)
            {
                $"position {position}".print();

                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.Draw(texture, destinationRectangle, sourceRectangle, color);
            }
            catch (Exception exc)
            {
                $"destination {destinationRectangle}".print();

                assert(false);
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.Draw(texture, position, sourceRectangle, color);
            }
            catch (Exception exc)
            {
                $"position {position}".print();

                assert(false);
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.Draw(texture, destinationRectangle, sourceRectangle, color, rotation, origin, effects, layerDepth);
            }
            catch (Exception exc)
            {
                $"destination {destinationRectangle} : sequence {rotation}, {origin}, {layerDepth}".print();

                assert(false);
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
            }
            catch (Exception exc)
            {
                $"position {position} : sequence {rotation}, {origin}, {layerDepth}".print();

                assert(false);
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
            }
            catch (Exception exc)
            {
                $"position {position} : sequence {rotation}, {origin}, {layerDepth}".print();

                assert(false);
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.DrawString(spriteFont, text, position, color);
            }
            catch (Exception exc)
            {
                $"position {position} : text {text.Replace("\n", "").Replace("\r", "")}".print();

                // The log above strips newlines to keep the text on one line; the overload below
                // logs the text as given.
                Scene_MainMenu.display_error(exc);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public new void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            try
            {
                if (RENDERER_ACTIVE == true) base.DrawString(spriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
            }
            catch (Exception exc)
            {
                $"position {position} : sequence {text}, {rotation}, {origin}, {layerDepth}".print();

                Scene_MainMenu.display_error(exc);
            }
        }

		/// <summary>
		/// Called by every Begin overload, so the shader draw can restart the batch exactly as it
		/// was begun.
		/// </summary>
		void SetBeginState(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect, Matrix? transformMatrix)
		{
			beginSortMode = sortMode;
			beginBlendState = blendState;
			beginSamplerState = samplerState;
			beginDepthStencilState = depthStencilState;
			beginRasterizerState = rasterizerState;
			beginEffect = effect;
			beginTransformMatrix = transformMatrix;
		}

		/// <summary>
		/// Sprite draw of the tilted view: x_rotation tips the sprite back around the screen's x
		/// axis (its height shrinks by the cosine), y_rotation around the y axis (its width). z is
		/// the sprite's own order, which the order of the calls already gives.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth, float z, float x_rotation, float y_rotation)
		{
			// Angles are in radians. An x_rotation of π/3 has cosine 0.5, so a 64-pixel-tall
			// source draws 32 pixels tall; π/2 flattens it to about 0, and angles past π/2 give a
			// negative scale.
			Vector2 scale = new Vector2((float)Math.Cos(y_rotation), (float)Math.Cos(x_rotation));
			// Goes through the hiding overload, so the switch check and the error handling apply.
			Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
		}

		/// <summary>
		/// Sprite draw through a shader: the batch so far is ended, this sprite is drawn in a batch
		/// of its own with the shader's blend, and the batch is begun again as it was. The
		/// destination is moved by offset; x_rotation and y_rotation tilt it as in the draw above.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Draw(Texture2D texture, ShaderEffect effect, Rectangle destinationRectangle, Rectangle sourceRectangle, Vector2 origin, float rotation, Vector2 offset, Color color, SpriteEffects effects, float layerDepth, float z, float x_rotation, float y_rotation)
		{
			// Returns before touching the base batch, which has not been begun while the switch is
			// off.
			if (RENDERER_ACTIVE == false)
				return;
			try
			{
				// Ends the running batch first, so everything queued so far is drawn with the
				// original blend before this sprite.
				base.End();
				// Only the blend state changes; the other settings are the recorded ones, and the
				// recorded Effect, not the shader, is passed as the effect.
				base.Begin(beginSortMode, effect.blendState, beginSamplerState, beginDepthStencilState, beginRasterizerState, beginEffect, beginTransformMatrix);
				// A 64x32 destination over a 32x32 source with no rotation gives scale (2, 1); an
				// x_rotation of π/3 makes it (2, 0.5).
				Vector2 scale = new Vector2(destinationRectangle.Width * (float)Math.Cos(y_rotation) / sourceRectangle.Width, destinationRectangle.Height * (float)Math.Cos(x_rotation) / sourceRectangle.Height);
				// base.Draw puts the origin at the position, so adding origin times scale puts the
				// source's top-left corner at the destination corner plus offset. For a
				// destination at (100, 50), offset zero, origin (16, 16) and scale (2, 1), the
				// position is (132, 66).
				Vector2 position = new Vector2(destinationRectangle.X + offset.X, destinationRectangle.Y + offset.Y) + origin * scale;
				base.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
				// Flushes the one-sprite batch before the original blend returns.
				base.End();
				// Restarts with the recorded blend state; count is not reset here, unlike in
				// Begin.
				base.Begin(beginSortMode, beginBlendState, beginSamplerState, beginDepthStencilState, beginRasterizerState, beginEffect, beginTransformMatrix);
			}
			catch (Exception exc)
			{
				$"destination {destinationRectangle} : sequence {rotation}, {origin}, {layerDepth}".print();

				assert(false);
				Scene_MainMenu.display_error(exc);
			}
		}

		/// <summary>
		/// The only member that increases count. It has the shape of an event handler, and its
		/// sender and value are ignored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void CountBatch(object sender, float e)
        {
            count++;
        }
    }
}
