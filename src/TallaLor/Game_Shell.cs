using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// The running game as battle actions and lights reach it (Game_Temp.shell): the party, the
	/// characters of the current map or battle, the battlers that exploring limits, skill target
	/// info and the choice of a target.
	/// </summary>
	internal sealed class Game_Shell
	{
		/// <summary>
		/// Ids of the battlers that confusion and slave states act on; null means all of them.
		/// </summary>
		internal List<int> explorers;

		internal Game_Party party { get { return Globals.game_party; } }

		/// <summary>
		/// The events of the current map or battle, by id.
		/// </summary>
		internal SDictionary<int, Game_Event> character { get { return Globals.game_set.events; } }

		/// <summary>
		/// The skill's record, which tells whom it targets.
		/// </summary>
		internal RPG.Skill getTargetInfo(int skill_id)
		{
			return Database.skills_data.GetData()[skill_id];
		}

		/// <summary>
		/// A target for the action at random among those it can aim at: a fallen friend for a
		/// reviving skill, a living friend for one aimed at friends, else a living opponent.
		/// </summary>
		internal Game_Battler smart_target(Game_BattleAction action)
		{
			if (action.isSkill && getTargetInfo(action.skill_id).for_dead_friend)
				return action.friends_unit.random_dead_target;
			if (action.for_friend)
				return action.friends_unit.random_target;
			return action.opponents_unit.random_target;
		}
	}
}
