using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;
using Configuration = TallaLor.Configuration;

namespace TallaLor
{
	internal sealed class Scene_Credits : Scene_Base
	{
		protected float progress
		{
			get
			{
				// progress rises by 100 every 60 update calls after start_t, so the credits end
				// (progress >= 100) after 60 updates.
				return 100f * (UpdateCalls - this.start_t) / 60f;
			}
		}

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.MENU;
			}
		}
	
		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.CREDITS;
			}
		}

		protected sealed override void returnScene()
		{
			if (back_to_chapter_select)
			{
			}
			else
			{
				Globals.new_scene = scene_to_go;
			}

		}

		public Scene_Credits()
		{
		}

		/// <summary>
		/// Credits that go on to scene_to_go when they end.
		/// </summary>
		public Scene_Credits(Scene_Base scene_to_go)
		{
			this.scene_to_go_after = scene_to_go;
		}

		/// <summary>
		/// Where the credits go when they end; the scene below them when none is given.
		/// </summary>
		Scene_Base scene_to_go_after;

		/// <summary>
		/// Set to go back to the chapter selection instead of scene_to_go.
		/// </summary>
		public bool back_to_chapter_select;

		/// <summary>
		/// Set once the credits are leaving.
		/// </summary>
		bool goOut;

		/// <summary>
		/// Volume of the music behind the credits.
		/// </summary>
		float s_background_volume
		{
			get
			{
				return _s_background_volume;
			}
			set
			{
				_s_background_volume = value;
				Globals.game_set.audio.SetBGMVol((int)value);
			}
		}
		float _s_background_volume = 100f;

		/// <summary>
		/// Opacity of the credit lines and of the title behind them: it rises when the credits
		/// begin and falls when they leave.
		/// </summary>
		readonly CreditsFade creditLines1 = new CreditsFade();

		sealed class CreditsFade
		{
			public byte opacity;

			/// <summary>
			/// The opacity scaled to the range 0..max.
			/// </summary>
			public int opacit(int max)
			{
				return opacity * max / 255;
			}
		}

		/// <summary>
		/// The batch, view and opacity the credits are drawn with.
		/// </summary>
		readonly DrawData data = new DrawData();

		sealed class DrawData
		{
			public MySpriteBatch batch
			{
				get
				{
					return Globals.Graphics.spriteBatch;
				}
			}

			public Viewport viewport
			{
				set
				{
					batch.GraphicsDevice.Viewport = value;
				}
			}

			public byte opacity
			{
				get
				{
					return Globals.Graphics.opacity;
				}
			}
		}

		public sealed override void start()
		{
			base.start();
			if (scene_to_go_after == null)
				scene_to_go_after = Globals.previous_scene;
			creditLines = Sprites.Title.credits.Split(new char[]
			{
				'\n'
			});
			title = loader.get_texture(Configuration.title_dir, Sprites.Title.title);
		}

		public sealed override void post_start()
		{
			loader.background_load_directory(Configuration.credits_dir);
		}

		public sealed override void Update()
		{
			
			base.Update();
			// Any exit key, any exit button, or the timer closes the scene; goOut makes sure this
			// happens only once.
			if (((Input.Press(new Keys[4]
			{
				Keys.A,
				Keys.B,
				Keys.LeftAlt,
				Keys.RightAlt
			}) || Input.Press(new Buttons[4]
			{
				Buttons.Back,
				Buttons.B,
				Buttons.X,
				Buttons.Start
			})) || progress >= 100f) && !goOut)
			{
				goOut = true;
				scene_to_go = scene_to_go_after;
				SoundManager.play_cursor_cancel();
				this.close_scene();
				// The volume is set to 0 here, then lowered by 5 per frame and kept from going
				// below zero.
				s_background_volume = 0f;
			}
			if (goOut)
			{
				s_background_volume -= 5f;
				if (s_background_volume < 0f)
				{
					s_background_volume = 0f;
				}
			}
			creditLines1.opacity = (byte)MathHelper.Clamp(creditLines1.opacity + (goOut ? -15 : 15), 0, 255);
		}
        
		public sealed override void draw()
		{
			base.draw();

			
			data.batch.Begin();

			if (title != null)
			{
				data.viewport = new Viewport(0, 0, GeneralUtilities.core_width,
					GeneralUtilities.core_height);
				data.batch.Draw(title, new Rectangle(0, 0, GeneralUtilities.core_width, GeneralUtilities.core_height),
					new Color(creditLines1.opacit(100), creditLines1.opacit(100),
						creditLines1.opacit(100),
						0));
			}

			DrawCredits();

			data.batch.End();
			DebugLogger.Log(data.opacity);
		}
		
		public sealed override void post_draw()
		{
			this.close_scene_update();
		}
		
        private void DrawCredits()
        {
	        int height = GraphicsProvider.GetMenuTitleSpriteBatchJustifiedHeight();
	        int gap = GeneralUtilities.scale_integer(5);
	        int line_height = (int)(1f * height + GeneralUtilities.scale_integer(2));
	        // The credits scroll upward: the first line starts at the bottom edge and rises as progress
	        // grows.
	        var center = (int) (GeneralUtilities.core_height - progress);
	        for (int i = 0; i < this.creditLines.Length; i++)
	        {
		        var line = this.creditLines[i];
		        
		        // Each entry moves the next one down by its line count times the line height, plus
		        // a 5-unit scaled gap.
		        int entry_height = StringExtensions.CountLines(line) * line_height;
		        
		        GraphicsProvider.draw_xly(line, new Vector2(GeneralUtilities.core_width / 2f, center), ReferencePoint.Down, creditLines1.opacit(81), 150);
		        
		        center += entry_height + gap;
	        }
        }

		private float start_t;
		
		private string[] creditLines;
        
		private Texture2D title;
        
    }
}
