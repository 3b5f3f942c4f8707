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
		/// <summary>
		/// Progress so far, capped at count: what the party holds of the target item, weapon or
		/// armour, whether the target area is explored, or the kills of the target enemy.
		/// </summary>
		internal int done {
			get {
				Game_Party party = Globals.game_party;
				int n;
				switch (type) {
					case Objective_Type.item: party._items.TryGetValue(target, out n); break;
					case Objective_Type.weapon: party._weapons.TryGetValue(target, out n); break;
					case Objective_Type.armor: party._armors.TryGetValue(target, out n); break;
					case Objective_Type.explore: n = party.unlocks.areas != null && target < party.unlocks.areas.Length && party.unlocks.areas[target] ? count : 0; break;
					case Objective_Type.kill: case Objective_Type.kill_tag:
						n = 0;
						if (party.unlocks.enemies != null)
							foreach (int e in party.unlocks.enemies)
								if (e == target) n++;
						break;
					default:
						throw new InvalidOperationException("Sidequest Objective Type "+type+" not supported");
				}
				return Math.Min(n, count);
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
	/// <summary>
	/// The difficulty levels; Game_Options._difficulty holds one as an int.
	/// </summary>
	public enum Difficulties {
		Easy,
		Normal,
		Hard
	}
	/// <summary>
	/// The difficulty that a quest's label number stands for.
	/// </summary>
	static class difficulty_label {
		internal static Difficulties get(int label) {
			return (Difficulties)label;
		}
	}
	public sealed class Game_Sidequest {
		int _id;
		/// <summary>
		/// The quest's name, its key in the party's kills and quests maps.
		/// </summary>
		public string name;
		/// <summary>
		/// The difficulty label number of this quest, and the difficulty it stands for.
		/// </summary>
		public int label;
		public Difficulties difficulty { get { return difficulty_label.get(label); } }
		/// <summary>
		/// The kills the quest asks for.
		/// </summary>
		public int _amount;
		/// <summary>
		/// What completing it unlocks: "Weapon", "Armor", "Skill" or "Item", and its id.
		/// </summary>
		public string reward_type;
		public int reward_key;
		bool enabled;
		public string description;
		public string description_loc;
		public int id;
		public int level;
		public bool isEnabled {
			get {
				return enabled;
			}
		}
		public bool completed;
		internal List<Sidequest_Objective> goals;
		internal List<Sidequest_Reward> rewards;
		/// <summary>
		/// Quests form a chain where each quest has at most one child and one parent.
		/// </summary>
		public Game_Sidequest child;
		public Game_Sidequest parent;
		internal Game_Sidequest(string description, string description_loc, List<Sidequest_Objective> goals, List<Sidequest_Reward> rewards)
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
		/// <summary>
		/// Sets the quests of this name and difficulty label enabled or not; running also starts
		/// them (state 1 in the party's sidequest states).
		/// </summary>
		internal static void activate(string name, int label, bool running, bool enabled = false)
		{
			if (Globals.game_sidequests == null)
				return;
			Game_Party party = Globals.game_party;
			for (int i = 0; i < Globals.game_sidequests.Count; i++) {
				Game_Sidequest q = Globals.game_sidequests[i];
				if (q.name != name || q.label != label)
					continue;
				q.enabled = enabled;
				if (running) {
					while (party.sidequest_state.Count <= i) party.sidequest_state.Add(-1);
					party.sidequest_state[i] = 1;
				}
			}
		}
	}
}
