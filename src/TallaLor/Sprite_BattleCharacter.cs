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
		public Sprite_BattleCharacter(Rectangle viewport, Game_BattleCharacter character, Game_Battler battler) : base(viewport)
		{
			this.battler = battler;
			initialize(viewport, character);
		}

		/// <summary>
		/// The battler over the whole screen, drawn from its battler picture; an actor from the
		/// character sheet that his data names.
		/// </summary>
		public Sprite_BattleCharacter(Game_Battler battler) : this(new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height), battler is Game_Actor ? new Game_BattleCharacter(((Game_Actor)battler).character_name, ((Game_Actor)battler).character_index) : null, battler)
		{
		}

		/// <summary>
		/// Takes the battle character (a sheet of cells; null draws the battler's own picture),
		/// links the sprite to its battler and takes the battler's place in its party as idx.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initialize(Rectangle viewport, Game_BattleCharacter character)
		{
			initialize(viewport);
			this.character = character;
			uses_character_graphics = character != null;
			moving_sprites = new List<Moving_Sprite>();
			gpm_list = new List<GameplayMessage>();
			_targets = new List<Sprite_BattleCharacter>();
			SummonedCharacters = new Dictionary<Game_Summon, Sprite_Base>();
			character_name = null;
			if (battler != null)
			{
				battler.sprite = this;
				idx = battler.index;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void dispose()
		{
			foreach (Moving_Sprite moving_sprite in moving_sprites)
			{
				moving_sprite.dispose();
			}
			moving_sprites.Clear();
			foreach (Sprite_Base summon in SummonedCharacters.Values)
			{
				summon.dispose();
			}
			SummonedCharacters.Clear();
			if (battler != null && battler.sprite == this)
			{
				battler.sprite = null;
			}
			base.dispose();
		}

		/// <summary>
		/// A new picture when the name changed: the battle character's sheet ("$" names hold one
		/// character of 3 patterns by 4 directions, others 4 by 2 characters), else the battler's
		/// picture from Battlers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_bitmap()
		{
			string name = uses_character_graphics ? character.character_name : battler.battler_name;
			int index = uses_character_graphics ? character.character_index : 0;
			if (name == character_name && index == character_index)
				return;
			character_name = name;
			character_index = index;
			if (string.IsNullOrEmpty(name))
			{
				bitmap = null;
				return;
			}
			if (uses_character_graphics)
			{
				bitmap = Cache.Character(name, battler != null ? battler.battler_hue : 0);
				if (bitmap == null)
					return;
				isFullSize = name.StartsWith("$") || name.StartsWith("!$");
				cw = bitmap.Width / (isFullSize ? 3 : 12);
				ch = bitmap.Height / (isFullSize ? 4 : 8);
			}
			else
			{
				bitmap = Cache.LoadGraphic("Battlers", name, true);
				if (bitmap == null)
					return;
				cw = bitmap.Width;
				ch = bitmap.Height;
			}
		}

		/// <summary>
		/// The cell shown: for a battle character its pattern facing left (enemies) or right
		/// (actors); a battler picture is shown whole.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_src_rect()
		{
			if (bitmap == null)
				return;
			if (!uses_character_graphics)
			{
				src_rect = new Rectangle(0, 0, cw, ch);
				return;
			}
			int index = isFullSize ? 0 : character_index;
			int pattern = character.pattern < 3 ? character.pattern : 1;
			int direction = battler is Game_Actor ? 6 : 4;
			src_rect = new Rectangle((index % 4 * 3 + pattern) * cw, (index / 4 * 4 + (direction - 2) / 2) * ch, cw, ch);
		}

		/// <summary>
		/// Places the sprite. order -1 is an actor: it stands at column place (64 pixels each, from
		/// x 32), its row (y) kept. For an enemy, dims above 0 lays it out: slot is its height in the
		/// enemy column (a third of it in pixels), place lifts it, order is its index, and every next
		/// enemy stands a step to the left. With dims 0 the layout stays and the enemy that the
		/// current choice (place, from 1) points at steps forward.
		/// </summary>
		internal void setPos(int slot, int dims, float place, int order)
		{
			if (order < 0)
			{
				x = (int)place * 64 + 32;
				return;
			}
			if (dims > 0)
			{
				idx = order;
				home_x = Globals.Graphics.width - 96 - order * 48;
				home_y = 64 + slot / 3 + (int)place;
				x = home_x;
				y = home_y;
			}
			else
			{
				x = (int)place - 1 == idx ? home_x - 16 : home_x;
				y = home_y;
			}
		}

		/// <summary>
		/// The enemy layout place that setPos keeps.
		/// </summary>
		private int home_x;
		private int home_y;
		private Rectangle src_rect;

		/// <summary>
		/// Place of the sprite among its own side (party index, or the enemy's layout index).
		/// </summary>
		public int idx;
		/// <summary>
		/// Height the enemy sprite rises from.
		/// </summary>
		public float startY;
		/// <summary>
		/// Frames of the return after an action; from 22 the enemy stops updating.
		/// </summary>
		public int return_tick;
		/// <summary>
		/// The sprites of the battlers this one summoned.
		/// </summary>
		public Dictionary<Game_Summon, Sprite_Base> SummonedCharacters;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void update_src()
		{
		}

		/// <summary>
		/// This overload takes an explicit repeat count. The overload below it takes no count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void start_animation(AnimatiOne animation, List<Sprite_BattleCharacter> _targets, int repeat)
		{
			this._targets = _targets;
			running_animation = animation;
			animation_repeat = repeat;
			animation_home = new Vector3(x, y, z);
			animation_time = 0;
			running_events = new List<AnimationEvent>();
			PrepareEvent(animation.events, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void start_animation(AnimatiOne animation, List<Sprite_BattleCharacter> _targets)
		{
			start_animation(animation, _targets, 1);
		}

		/// <summary>
		/// Copies the sequence's events, idle, their times moved by TimeOffset seconds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PrepareEvent(List<AnimationEvent> events, int TimeOffset)
		{
			foreach (AnimationEvent evt in events)
			{
				AnimationEvent copy = new AnimationEvent();
				copy.keyname = evt.keyname;
				copy.name = evt.name;
				copy.startTime = evt.startTime + TimeOffset;
				copy.endTime = evt.endTime + TimeOffset;
				copy.type = evt.type;
				copy.state = EventState.Idle;
				copy.startPosRelativeTo = evt.startPosRelativeTo;
				copy.endPosRelativeTo = evt.endPosRelativeTo;
				copy.startRot = evt.startRot;
				copy.endRot = evt.endRot;
				copy.animationIndex = evt.animationIndex;
				copy.damageMultiplier = evt.damageMultiplier;
				copy.targetIndex = evt.targetIndex;
				copy.zoom = evt.zoom;
				running_events.Add(copy);
			}
		}

		/// <summary>
		/// The battle sequence being played, its events, the seconds since it began, the times it
		/// is still to play and where the sprite stood when it began.
		/// </summary>
		private AnimatiOne running_animation;
		private List<AnimationEvent> running_events;
		private float animation_time;
		private int animation_repeat;
		private Vector3 animation_home;
		/// <summary>
		/// The move under way: from, to, and the event that drives it.
		/// </summary>
		private Vector3 move_from;
		private Vector3 move_to;
		private AnimationEvent move_event;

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
		/// <summary>
		/// A 60th of a second of the sequence: events start at their start time and end at their end
		/// time, a move goes on between the two; when every event is over the sequence ends.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void follow_events()
		{
			animation_time += 1f / 60;
			bool running = false;
			foreach (AnimationEvent evt in running_events)
			{
				if (evt.state == EventState.Idle && animation_time >= evt.startTime)
				{
					evt.state = EventState.Running;
					start_animation_event(evt);
				}
				if (evt.state == EventState.Running)
				{
					if (evt == move_event)
					{
						float length = evt.endTime - evt.startTime;
						float t = length <= 0 ? 1 : MathHelper.Clamp((animation_time - evt.startTime) / length, 0, 1);
						position = Vector3.Lerp(move_from, move_to, t);
					}
					if (animation_time >= evt.endTime)
					{
						evt.state = EventState.Terminated;
						end_animation_event(evt);
					}
				}
				if (evt.state != EventState.Terminated)
					running = true;
			}
			if (!running)
				end_animation();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void end_animation_event(AnimationEvent evt)
		{
			if (evt == move_event)
			{
				position = move_to;
				move_event = null;
			}
			Moving_Sprite icon;
			if (event_icons.TryGetValue(evt, out icon))
			{
				icon.dispose();
				moving_sprites.Remove(icon);
				event_icons.Remove(evt);
			}
			if (evt.type == EventType.StartEvade)
			{
				foreach (Sprite_BattleCharacter target in _targets)
					target.x -= target.battler is Game_Actor ? -16 : 16;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void start_animation_event(AnimationEvent evt)
		{
			switch (evt.type)
			{
				case EventType.Move: ProcessMove(evt); break;
				case EventType.Return: ProcessReturn(evt); break;
				case EventType.DealDamage: ProcessDealDamage(); break;
				case EventType.StartEvade: ProcessStartEvade(); break;
				case EventType.WeaponDisplay: ProcessWeaponDisplay(evt); break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void recPosition(int distance)
		{
		}

		/// <summary>
		/// The item or skill the coming sequence uses: its icon is the one shown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void setup_animation(UsableItem item)
		{
			inuse_icon_index = item.icon_index;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessStartAnimation(AnimationEvent frame)
		{
		}


		/// <summary>
		/// The targets step back 16 pixels until the event ends.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessStartEvade()
		{
			foreach (Sprite_BattleCharacter target in _targets)
				target.x += target.battler is Game_Actor ? -16 : 16;
		}

		/// <summary>
		/// The hit lands: the action's effects on each target, then the further effects.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessDealDamage()
		{
			foreach (Sprite_BattleCharacter target in _targets)
			{
				if (action1EffectsProc != null)
					action1EffectsProc(target.battler);
				if (action2EffectsProc != null)
					foreach (dealDamageDelegate effect in action2EffectsProc)
						effect(target.battler);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWeaponThrow(AnimationEvent frame)
		{
		}

		/// <summary>
		/// The icon in use circles the battler with a trail: from startRot degrees, turning to
		/// endRot by the event's end; it goes when the event ends.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWeaponDisplay(AnimationEvent frame)
		{
			float length = frame.endTime - frame.startTime;
			float speed = length <= 0 ? 0 : (frame.endRot - frame.startRot) / length;
			Moving_Sprite icon = new Moving_Sprite(frame.name, new Vector3(x + 32, y - ch / 2, z + 1), frame.startRot, speed);
			icon.moveType = MovementType.SURROUND;
			icon.posType = PositionType.WALK;
			icon.parent = this;
			icon.trail = new StarTrailGenerator(icon, 1f, weapon_icon_index);
			moving_sprites.Add(icon);
			event_icons[frame] = icon;
		}

		/// <summary>
		/// The icons that weapon display events put up, by event.
		/// </summary>
		private Dictionary<AnimationEvent, Moving_Sprite> event_icons = new Dictionary<AnimationEvent, Moving_Sprite>();
		/// <summary>
		/// Seconds the orbiting icons have turned for.
		/// </summary>
		private float moving_time;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWeaponAttack(AnimationEvent frame)
		{
		}

		/// <summary>
		/// Goes back to where the sequence began, by the event's end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessReturn(AnimationEvent frame)
		{
			move_from = position;
			move_to = animation_home;
			move_event = frame;
		}

		/// <summary>
		/// Goes to the place the event names (its end reference), by the event's end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessMove(AnimationEvent frame)
		{
			move_from = position;
			move_to = position;
			ChangeRef(ref move_to, frame.endPosRelativeTo, frame);
			move_event = frame;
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
		/// <summary>
		/// Hero: where the sequence began; Target: in front of the event's target (48 pixels
		/// towards this side); TargetParty: in front of the middle of the targets; others leave
		/// the vector as it is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ChangeRef(ref Vector3 vector, RelativeTo relative_to, AnimationEvent frame)
		{
			int facing = battler is Game_Actor ? 1 : -1;
			switch (relative_to)
			{
				case RelativeTo.Hero:
					vector = animation_home;
					break;
				case RelativeTo.Target:
					if (_targets.Count > 0)
					{
						Sprite_BattleCharacter target = _targets[Math.Min(Math.Max(frame.targetIndex, 0), _targets.Count - 1)];
						vector = new Vector3(target.x + 48 * facing, target.y, z);
					}
					break;
				case RelativeTo.TargetParty:
					if (_targets.Count > 0)
					{
						Vector3 sum = Vector3.Zero;
						foreach (Sprite_BattleCharacter target in _targets)
							sum += new Vector3(target.x, target.y, 0);
						vector = new Vector3(sum.X / _targets.Count + 48 * facing, sum.Y / _targets.Count, z);
					}
					break;
			}
		}

		/// <summary>
		/// The sequence is over: again while repeats are left, else the sprite stands where it
		/// began.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void end_animation()
		{
			if (--animation_repeat > 0)
			{
				animation_time = 0;
				running_events.Clear();
				PrepareEvent(running_animation.events, 0);
				return;
			}
			running_events = null;
			running_animation = null;
			move_event = null;
			position = animation_home;
		}
		#endregion Public Methods

		#region Properties

		/// <summary>
		/// Get-only auto property, so it can only be assigned in a constructor or initializer.
		/// </summary>
		public int weapon_icon_index
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return inuse_icon_index; }
		}

		public sealed override bool isAnimation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return base.isAnimation || running_events != null; }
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

		/// <summary>
		/// Follows the battler: picture and cell, opacity and blend of the battle character, hidden
		/// battlers unseen; then the orbiting icons and the summons.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void update()
		{
			base.update();
			if (battler == null)
				return;
			update_bitmap();
			update_src_rect();
			if (uses_character_graphics)
			{
				opacity = character.opacity;
				blend_type = character.blend_type;
			}
			// A battler picture shows whole again each frame, as DrawAdditive spends the opacity.
			else
				opacity = 255;
			if (battler.hidden)
				visible = false;
			moving_time += 1f / 60;
			foreach (Moving_Sprite moving_sprite in moving_sprites)
			{
				moving_sprite.update(moving_time);
			}
			foreach (Sprite_Base summon in SummonedCharacters.Values)
			{
				summon.update();
			}
			if (running_events != null)
			{
				follow_events();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void uprs()
		{
		}

		/// <summary>
		/// The cell standing on (x, y), centred; mirror turns it round. Then the orbiting icons, the
		/// summons and the animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override sealed void Draw(int layer)
		{
			if (bitmap != null && visible && _opacity != 0)
			{
				Globals.Graphics.spriteBatch.Draw(bitmap, new Vector2(x, y), src_rect, new Color(255, 255, 255, (int)_opacity), rotation, new Vector2(cw / 2, ch), 1f, spriteEffect, 0);
			}
			foreach (Moving_Sprite moving_sprite in moving_sprites)
			{
				moving_sprite.Draw(layer);
			}
			foreach (Sprite_Base summon in SummonedCharacters.Values)
			{
				summon.Draw(summon.z);
			}
			base.Draw(layer);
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
