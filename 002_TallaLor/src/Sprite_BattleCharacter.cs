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
	/// Sealed battle sprite. No subclass can override its sealed overrides of dispose, update, Draw
	/// or isAnimation.
	/// </summary>
	internal sealed class Sprite_BattleCharacter : Sprite_Base
	{
		#region Events
		public dealDamageDelegate action1EffectsProc;
		public List<dealDamageDelegate> action2EffectsProc;
		#endregion Events

		#region Fields
		/// <summary>
		/// Static, so one value is shared by every battle sprite rather than set per fighter.
		/// </summary>
		public static int BALLOON_WAIT;
		public Game_BattleCharacter character;
		public Game_Battler battler;
		public String enemyName;
		/// <summary>
		/// Static, so a single shadow texture is shared by all battle sprites. Disposing it from
		/// one instance affects the rest.
		/// </summary>
		public static Texture2D shadow;
		// rpgm
		private bool jumping;
		private int cw;
		private int ch;
		private string character_name;
		private int character_index;
		// internals
		private bool isFullSize = false;
		// primary animation
		private bool following_path;
		private float path_duration;
		private List<Moving_Sprite> moving_sprites;
		private List<GameplayMessage> gpm_list;
		private List<Sprite_BattleCharacter> _targets;
		private bool uses_character_graphics;
		protected int moveTime;
		private int standard_animation_id;
		private float floatTime;
		private bool staying;
		private float rotSpeed;
		public int inuse_icon_index;
		private bool action_for_random;
		private bool action_dual;
		#endregion Fields

		#region Public Methods
		/// <summary>
		/// NoInlining keeps this as its own call frame, so the JIT or AOT compiler never folds it
		/// into a caller. The same holds for every method marked this way in these files.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sprite_BattleCharacter(Rectangle viewport, Game_BattleCharacter co, Game_Battler bc) : base(viewport)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initialize(Rectangle viewport, Game_BattleCharacter co)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void dispose()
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
		public void update_src()
		{
		}

		/// <summary>
		/// This overload takes an explicit repeat count. The overload below it takes no count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void start_animation(AnimatiOne an, List<Sprite_BattleCharacter> _targets, int repeat)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void start_animation(AnimatiOne an, List<Sprite_BattleCharacter> _targets)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PrepareEvent(List<AnimationEvent> events, int TimeOffset)
		{
		}

		/// <summary>
		/// Static, so it can read and change only the events list and its arguments, never this
		/// sprite's fields.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void PrepareEventTiming(List<AnimationEvent> events, int TimeOffset)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PrepareAnimation(List<AnimationEvent> events, int TimeOffset)
		{
		}
		/// <summary>
		/// Static like PrepareEventTiming, so it has no access to instance state.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void PrepareWeaponDisplay(List<AnimationEvent> events, int TimeOffset)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PrepareExplosionWave(List<AnimationEvent> events, int TimeOffset)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void follow_events()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void end_animation_event(AnimationEvent evt)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void start_animation_event(AnimationEvent evt)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void recPosition(int distance)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void setup_animation(UsableItem ua)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessStartAnimation(AnimationEvent frame)
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessStartEvade()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessDealDamage()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWeaponThrow(AnimationEvent frame)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWeaponDisplay(AnimationEvent frame)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWeaponAttack(AnimationEvent frame)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessReturn(AnimationEvent frame)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessMove(AnimationEvent frame)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimationOnFakeTarget(AnimationEvent frame, Animation cf)
		{
		}

		/// <summary>
		/// The vector is passed by ref, so any change is written back to the caller's Vector3.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ChangeRef(ref Vector3 vector, AnimationEvent frame, List<Sprite_BattleCharacter> _targets)
		{
		}

		/// <summary>
		/// This overload picks its reference through a RelativeTo value instead of a target list.
		/// Like the first, it writes into the caller's vector.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ChangeRef(ref Vector3 vector, RelativeTo reltt, AnimationEvent frame)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void end_animation()
		{
		}
		#endregion Public Methods

		#region Properties

		/// <summary>
		/// Get-only auto property, so it can only be assigned in a constructor or initializer.
		/// </summary>
		public int weapon_icon_index
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public sealed override bool isAnimation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void start_animation(Animation _the_animation, bool mirror, int repeat)
		{
		}
		#endregion Properties

		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_basic()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void update()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void uprs()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void Draw(int layer)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void cleanup()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Collapse()
		{
		}
		#endregion Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawFaceAt(Vector2 position, float scale, bool collapsing, Color color, float opacity, float jump)
		{
		}

		/// <summary>
		/// The static constructor runs once per type before the first use, so shared fields such as
		/// shadow, BALLOON_WAIT and trailColors get their values there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Sprite_BattleCharacter()
		{
		}

		#region Timers
		/// <summary>
		/// Handler list kept beside the timers list under the Timers region.
		/// </summary>
		protected List<EventHandler> OnTimerEnd;
		protected List<int> timers;
		#endregion Timers

		private bool trailing;
		private List<float> trailRot;
		/// <summary>
		/// Static, so every trailing sprite draws from one color array.
		/// </summary>
		private static Color[] trailColors;
		public int event_x;
		public int event_y;
		public static int T_030;
	}
}
