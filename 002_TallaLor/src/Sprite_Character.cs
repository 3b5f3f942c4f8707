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
		}
		#endregion Fields

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_Character(Rectangle viewport, Game_Character c) : base(viewport)
		{
		}

		/// <summary>
		/// Runs once before the first Sprite_Character is created or any static member is read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Sprite_Character()
		{
		}
		#endregion Methods

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void dispose()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void update()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_bitmap()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_src_rect()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void start_balloon()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_balloon()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void dispose_balloon()
		{
		}
		#endregion Methods

		#region Properties
		public override sealed bool isAnimation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}
		#endregion Properties

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void Draw(int layer)
		{
		}
		#endregion Public Methods

		#region Timers
		protected List<EventHandler> OnTimerEnd;
		protected List<int> timers;
		#endregion Timers
	}
}
