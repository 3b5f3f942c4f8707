using System.Collections.Generic;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// The battle's queue of battler animations: each one waits its ticks (drawn frames), then its
	/// battler's sprite plays the animation of that name on the targets' sprites, and the next
	/// waits the gap given after it.
	/// </summary>
	internal sealed class Sprite_ActionQueue
	{
		sealed class QueuedAction
		{
			public Game_Battler battler;
			public List<Game_Battler> targets;
			public string animation;
			public System.Action done;
			public int tick;
			public int wait;
		}

		readonly List<QueuedAction> queue = new List<QueuedAction>();

		/// <summary>
		/// "Active" while an air strike plays; the enemies then stay where they are.
		/// </summary>
		public string air_strike_status = "";

		/// <summary>
		/// Plays the animation at the next draw.
		/// </summary>
		public void just_add(Game_Battler battler, List<Game_Battler> targets, string animation)
		{
			just_add(battler, targets, animation, null, 0);
		}

		/// <summary>
		/// Plays the animation after tick draws; done runs when it starts.
		/// </summary>
		public void just_add(Game_Battler battler, List<Game_Battler> targets, string animation, System.Action done, int tick)
		{
			queue.Add(new QueuedAction { battler = battler, targets = targets, animation = animation, done = done, tick = tick });
		}

		/// <summary>
		/// Queues the animation after the ones before it: it starts tick draws after them, and the
		/// next waits wait draws more.
		/// </summary>
		public void queue_action(Game_Battler battler, List<Game_Battler> targets, string animation, int wait, int tick)
		{
			queue.Add(new QueuedAction { battler = battler, targets = targets, animation = animation, tick = tick, wait = wait });
		}

		public int Count
		{
			get { return queue.Count; }
		}

		/// <summary>
		/// One draw of the battle: the first queued animation counts down, and starts when its
		/// ticks are over; its gap then passes to the next one.
		/// </summary>
		public void before_draw_members(Spriteset_Battle spriteset)
		{
			if (queue.Count == 0)
				return;
			QueuedAction first = queue[0];
			if (first.tick > 0)
			{
				first.tick--;
				return;
			}
			queue.RemoveAt(0);
			if (queue.Count > 0)
				queue[0].tick += first.wait;
			AnimatiOne an;
			if (first.battler != null && first.battler.sprite != null && first.animation != null && Cache.AnimatiOnes.TryGetValue(first.animation, out an))
			{
				List<Sprite_BattleCharacter> target_sprites = new List<Sprite_BattleCharacter>();
				if (first.targets != null)
					foreach (Game_Battler target in first.targets)
						if (target.sprite != null)
							target_sprites.Add(target.sprite);
				first.battler.sprite.start_animation(an, target_sprites);
			}
			if (first.done != null)
				first.done();
		}
	}
}
