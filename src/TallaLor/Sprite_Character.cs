using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using System.Xml.Serialization;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RPG;

namespace TallaLor
{
	/// <summary>
	/// Sealed map-character sprite with its own balloon sprite and dispose, update and Draw
	/// overrides.
	/// </summary>
	internal sealed class Sprite_Character : Sprite_Base
	{
		#region Fields
		private int balloon_duration;
		private int cw;
		private int ch;
		private int tile_id;
		private string character_name;
		private int character_index;
		private bool isFullSize;
		private Sprite balloon_sprite;
        private List<Moving_Sprite> moving_sprites;
        private List<Sprite_BattleCharacter> _targets;
		/// <summary>
		/// Static and shared by every map character, separate from
		/// Sprite_BattleCharacter.BALLOON_WAIT.
		/// </summary>
		public static int BALLOON_WAIT;
		public Game_Character character;
		private int balloon_id;

		/// <summary>
		/// This is a public method separate from the constructor, so it can be called again on an
		/// existing instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initialize(Rectangle viewport, Game_Character character)
		{
			initialize(viewport);
			this.character = character;
			balloon_duration = 0;
			character_name = null;
			update();
		}

		/// <summary>
		/// The cell of the character sheet shown now.
		/// </summary>
		private Rectangle src_rect;

		/// <summary>
		/// Where the sprite is sent to (a summon leaving the battle).
		/// </summary>
		public Vector2 targetPosition;
		#endregion Fields

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_Character(Rectangle viewport, Game_Character character) : base(viewport)
		{
			initialize(viewport, character);
		}

		public Sprite_Character(Game_Character character) : this(new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height), character)
		{
		}

		/// <summary>
		/// Runs once before the first Sprite_Character is created or any static member is read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Sprite_Character()
		{
			// Frames a balloon stays on its last picture before it goes.
			BALLOON_WAIT = 12;
		}
		#endregion Methods

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void dispose()
		{
			dispose_balloon();
			base.dispose();
		}

		/// <summary>
		/// Follows the character: its picture and cell, its place on the screen, depth, visibility,
		/// opacity and blend, and a new balloon when one is asked for.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void update()
		{
			base.update();
			update_bitmap();
			update_src_rect();
			x = character.screen_x;
			y = character.screen_y;
			z = character.screen_z;
			visible = !character.transparent;
			opacity = character.opacity;
			blend_type = character.blend_type;
			bush_depth = character.bush_depth;
			if (character.balloon_id != 0)
			{
				balloon_id = character.balloon_id;
				start_balloon();
				character.balloon_id = 0;
			}
			update_balloon();
		}

		/// <summary>
		/// A new sheet when the character's tile, file or index changed. A "$" name is one
		/// character of 3 patterns by 4 directions; other sheets hold 4 by 2 characters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_bitmap()
		{
			if (tile_id == character.tile_id && character_name == character.character_name && character_index == character.character_index)
				return;
			tile_id = character.tile_id;
			character_name = character.character_name;
			character_index = character.character_index;
			if (tile_id > 0)
			{
				// A tile of the B to E sheets, one sheet a 256 ids, as the map draws it.
				bitmap = Globals.tsbitmaps[5 + tile_id / 256];
				cw = ch = 32;
				return;
			}
			if (string.IsNullOrEmpty(character_name))
			{
				bitmap = null;
				return;
			}
			bitmap = Cache.Character(character_name, 0);
			if (bitmap == null)
				return;
			isFullSize = character_name.StartsWith("$") || character_name.StartsWith("!$");
			cw = bitmap.Width / (isFullSize ? 3 : 12);
			ch = bitmap.Height / (isFullSize ? 4 : 8);
		}

		/// <summary>
		/// The cell of the character's pattern (0 to 2, 3 shows 1) and direction (2, 4, 6, 8).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_src_rect()
		{
			if (bitmap == null)
				return;
			if (tile_id > 0)
			{
				src_rect = new Rectangle((tile_id % 8 + tile_id % 256 / 128 * 8) * 32, tile_id % 128 / 8 * 32, 32, 32);
				return;
			}
			int index = isFullSize ? 0 : character_index;
			int pattern = character.pattern < 3 ? character.pattern : 1;
			int sx = (index % 4 * 3 + pattern) * cw;
			int sy = (index / 4 * 4 + (character.direction - 2) / 2) * ch;
			src_rect = new Rectangle(sx, sy, cw, ch);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void start_balloon()
		{
			dispose_balloon();
			balloon_duration = 8 * 8 + BALLOON_WAIT;
			balloon_sprite = new Sprite();
			balloon_sprite.bitmap = Cache.LoadGraphic("System", "Balloon", true);
			balloon_sprite.z = z + 200;
			update_balloon();
		}

		/// <summary>
		/// Eight pictures of 32x32, 8 frames each, over the character's head; the last one stays
		/// BALLOON_WAIT frames.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_balloon()
		{
			if (balloon_duration > 0)
			{
				balloon_duration -= 1;
				if (balloon_duration > 0)
				{
					balloon_sprite.x = x;
					balloon_sprite.y = y - Communicate.ConvertSize(ch);
					balloon_sprite.z = z + 200;
				}
				else
				{
					dispose_balloon();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void dispose_balloon()
		{
			if (balloon_sprite != null)
			{
				balloon_sprite.dispose();
				balloon_sprite = null;
			}
		}
		#endregion Methods

		#region Properties
		public override sealed bool isAnimation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return base.isAnimation; }
		}
		#endregion Properties

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void Draw(int layer)
		{
			if (bitmap != null && visible && _opacity != 0)
			{
				// The sheet cell stands on the character's foot point, centred, at the map's scale.
				int w = Communicate.ConvertSize(cw), h = Communicate.ConvertSize(ch);
				Globals.Graphics.spriteBatch.Draw(bitmap, new Rectangle(x - w / 2, y - h, w, h), src_rect, new Color(255, 255, 255, (int)_opacity));
			}
			if (balloon_sprite != null && balloon_sprite.bitmap != null)
			{
				int frame = 7 - Math.Max((balloon_duration - BALLOON_WAIT) / 8, 0);
				Rectangle balloon_rect = new Rectangle(frame * 32, (balloon_id - 1) * 32, 32, 32);
				int size = Communicate.ConvertSize(32);
				Globals.Graphics.spriteBatch.Draw(balloon_sprite.bitmap, new Rectangle(balloon_sprite.x - size / 2, balloon_sprite.y - size, size, size), balloon_rect, Color.White);
			}
			base.Draw(layer);
		}
		#endregion Public Methods

		#region Timers
		protected List<EventHandler> OnTimerEnd;
		protected List<int> timers;
		#endregion Timers
	}
}
