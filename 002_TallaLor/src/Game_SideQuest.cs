using System;
using System.Collections.Generic;
namespace TallaLor
{
	/// <summary>
	/// One quest goal: a kind, a target id and a required count.
	/// </summary>
	sealed class Sidequest_Objective {
		internal enum Objective_Type {
			kill_tag,
			kill,
			item,
			weapon,
			armor,
			explore
		}
		internal Objective_Type type;
		internal int target = 0;
		internal int count = 0;
		internal Sidequest_Objective(Objective_Type type, int target, int count)
		{
			this.type = type;
			this.target = target;
			this.count = count;
		}
		internal int done {
			get {
				// Reading progress always throws for every objective type.
				throw new InvalidOperationException("Sidequest Objective Type "+type+" not supported");
			}
		}
	}
	struct Sidequest_Reward {
		internal enum RewardType {
			gold,
			item,
			weapon,
			armor
		}
		internal RewardType type;
		internal int count;
		internal int id;
		internal int icon_id;
		internal Sidequest_Reward(Sidequest_Reward.RewardType type, int count, int id, int icon_id)
		{
			this.type = type;
			this.count = count;
			this.id = id;
			this.icon_id = icon_id;
		}
	}
	sealed class Game_Sidequest {
		int _id;
		public string description;
		public string description_loc;
		public int id;
		public int level;
		public bool isEnabled {
			get {
				return false;
			}
		}
		public bool completed;
		public List<Sidequest_Objective> goals;
		public List<Sidequest_Reward> rewards;
		/// <summary>
		/// Quests form a chain where each quest has at most one child and one parent.
		/// </summary>
		public Game_Sidequest child;
		public Game_Sidequest parent;
		public Game_Sidequest(string description, string description_loc, List<Sidequest_Objective> goals, List<Sidequest_Reward> rewards)
		{
			this.description = description;
			this.description_loc = description_loc;
			this.goals = goals;
			this.rewards = rewards;
		}
		/// <summary>
		/// Links both ways. An earlier child of this quest, or an earlier parent of the given
		/// quest, is overwritten without unlinking.
		/// </summary>
		public void Chain(Game_Sidequest quest) {
			this.child = quest;
			quest.parent = this;
		}
	}
}
