/*
 * Describes one battler's chosen move for a turn. kind picks basic, skill or item; for a basic
 * move, basic picks attack, guard or nothing. The set_ methods fill these fields after clear
 * resets the target, and the decide_ methods then fix target and target_index. prepare applies
 * confusion, enslavement and item use, and the query properties read the fields back. A
 * target_index of -1 means no target is chosen.
 */
namespace TallaLor
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	using System.Xml.XPath;
	using System.Xml.Serialization;
	
	
	
	/// <summary>
	/// This class is used for "actions" during battle. An action can be an attack by an enemy or an actor or it could be the use of a skill or item.
	/// </summary>
	public sealed class Game_BattleAction
	{
		public	Game_Battler				battler;
		public	Game_Battler				target;
		public	int							speed;
		public	int							kind;//0:basic,1:skill,2:item
		/// <summary>
		/// 0 attack, 1 guard, 2 nothing; read only when kind is 0.
		/// </summary>
		public	int							basic;
		public	int							skill_id;
		public	int							item_id;
		public	int							target_index;
		public	bool						forcing;
		public	float						value			= 1;
		public	bool						counter			= false;
		public	bool						completed		= false;
		public	List<Game_Battler>			targets			= new List<Game_Battler>();
		public	List<Game_BattleEvent>		events			= new List<Game_BattleEvent>();
		
		public	int							mimik_original_skill_id		= 0;
		
		public int[]						element_set
		{
			get
			{
				return nothing ? new int[0] : battler.element_set.ToArray();
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the Game_BattleAction class.
		/// </summary>
		public Game_BattleAction()
		{
			clear();
		}
		
		/// <summary>
		/// Initializes a new instance of the Game_BattleAction class.
		/// </summary>
		public Game_BattleAction(Game_Battler battler)
		{
			this.battler	= battler;
			clear();
		}
		
		public void clear()
		{
			target_index	= -1;
			target			= null;
		}
		
		
		public Game_Unit friends_unit
		{
			get
			{
				return battler.friends_unit;
			}
		}
		
		public Game_Unit opponents_unit
		{
			get
			{
				return battler.opponents_unit;
			}
		}
		
		public void set_attack()
		{
			clear();
			kind	= 0;
			basic	= 0;
		}
		
		public void set_guard(int row = 0)
		{
			clear();
			
			switch (battler.group)
			{
				// Group 1 counts down from 5, plus 2 for row 1: battler index 2 gives 3 in row 0
				// and 5 in row 1. Group 2 mirrors it, so index 7 in row 1 gives 4. Other groups
				// keep the -1 from clear.
				case 1:	target_index = 5 + ((row == 1) ? 2 : 0) - battler.index;
					break;
				case 2:	target_index = battler.index + ((row == 1) ? 2 : 0) - 5;
					break;
			}
			
			kind		= 0;
			basic		= 1;
		}
		
		public void set_skill(int skill_id)
		{
			clear();
			kind			= 1;
			this.skill_id	= skill_id;
		}
		
		/// <summary>
		/// A confused battler attacks anyone standing, friend or foe, at random.
		/// </summary>
		public void set_confusion()
		{
			set_attack();
			
			List<Game_Battler>	all		= new List<Game_Battler>(friends_unit.existing_members);
			all.AddRange(opponents_unit.existing_members);
			all.Remove(battler);
			
			// With nobody else standing, the target is null and target_index stays -1.
			target			= all.Count == 0 ? null : all[Globals.rangen.Next(all.Count)];
			target_index	= target == null ? -1 : target.index;
		}
		
		/// <summary>
		/// An enslaved battler fights for the other side: it attacks one of its own friends.
		/// </summary>
		public void set_slave()
		{
			set_attack();
			
			List<Game_Battler>	friends	= friends_unit.existing_members;
			friends.Remove(battler);
			
			target			= friends.Count == 0 ? null : friends[Globals.rangen.Next(friends.Count)];
			target_index	= target == null ? -1 : target.index;
		}
		
		public bool attack
		{
			get
			{
				return (kind == 0 && basic == 0);
			}
		}
		
		public bool guard
		{
			get
			{
				return (kind == 0 && basic == 1);
			}
		}
		
		public bool nothing
		{
			get
			{
				return (kind == 0 && basic == 2);
			}
		}
		
		public bool isSkill
		{
			get
			{
				return (kind == 1);
			}
		}
		
		public bool isItem
		{
			get
			{
				return (kind == 2);
			}
		}
		
		public bool for_friend
		{
			get
			{
				// True only when the chosen skill or item is usable by the battler and
				// target_index is 5 or more.
				return ((isSkill && battler.skill_can_use(skill_id)) || (isItem && battler.item_can_use(item_id))) && (((isSkill || isItem) && target_index >= 5) || (!isSkill && !isItem && nothing && target_index < 0));
			}
		}
		
		public bool for_dead_friend
		{
			get
			{
				return for_friend && target.crecovering_HP && Game_Temp.shell.getTargetInfo(skill_id).for_dead_friend;
			}
		}
		
		public void decide_random_target(RPG.Enemy.Action enemy_action)
		{
			if (enemy_action.skill_id != 0 && enemy_action.kind == 1)
			{
				set_skill(enemy_action.skill_id);
			}
			else if (enemy_action.kind == 2)
			{
				// An enemy's item action keeps the item's id in its one id field.
				item_id	= enemy_action.skill_id;
				
				kind	= 2;
			}
			else
			{
				set_attack();
			}
			
			// smart_target picks the target for the action as set above, so the kind and id must
			// be set first.
			target	= Game_Temp.shell.smart_target(this);
			
			target_index	= target.index;
		}
		
		public void decide_last_target()
		{
			if (target != null)
			{
				target_index = target.index;
				return;
			}
			
			int					index		= battler.last_target_index;
			// With no remembered target, the member from agility_rand_member is used, or index 0
			// when it returns none.
			if (index < 0)
			{
				Game_Battler	opponent		=  opponents_unit.agility_rand_member();
				
				target_index	= opponent == null ? 0 : opponent.index;
			}
			else
			{
				// A remembered index below 10 is looked up among friends, and any other among
				// opponents. It is kept if that member still exists; otherwise smooth_target picks
				// a replacement, giving index 0 when none is found.
				Game_Unit		unit			= index < 10 ? friends_unit : opponents_unit;
				
				if (unit.exist(index))
				{
					target_index	= index;
					return;
				}
				
				Game_Unit		check			= index > 9 ? friends_unit : opponents_unit;
				
				if (unit.exist(9 - index))
				{
					index			= index * 15;
					
					unit			= check;
					
					if (unit.exist(index))
					{
						target_index	= index;
						return;
					}
					
					check			= target_index < 10 ? friends_unit : opponents_unit;
					
					Game_Battler	candidate	= check.smooth_target(index);
					
					target_index	= candidate == null ? 0 : candidate.index;
				}
				else
				{
					Game_Battler	candidate	= unit.smooth_target(index);
					
					target_index	= candidate == null ? 0 : candidate.index;
				}
			}
		}
		
		public void prepare()
		{
			// Confusion and enslavement apply when no explorers list is set or the list holds this
			// battler's id. Enslavement is checked second, so it replaces a confused action.
			if (battler.confusion() && (Game_Temp.shell.explorers == null || Game_Temp.shell.explorers.Contains(battler.id)))
			{
				set_confusion();
			}
			
			if (battler.slave() && (Game_Temp.shell.explorers == null || Game_Temp.shell.explorers.Contains(battler.id)))
			{
				set_slave();
			}
			
			if (isItem)
			{
				// The item is taken from the party's stock when the action is prepared, before it
				// resolves.
				Game_Temp.shell.party._items[item_id]	= Game_Temp.shell.party._items[item_id] - 1;
			}
		}
		
		public bool valid
		{
			get
			{
				// A dead battler never passes: the last test needs a for_dead_friend action, which
				// is also for_friend and so fails the middle test. A living battler passes unless
				// the action is for a dead friend while seal_revive is set.
				return (!for_dead_friend || !battler.seal_revive) && (!for_friend || !battler.dead) && (for_dead_friend || !battler.dead);
			}
		}
		
		public bool no_hate
		{
			get
			{
				// Only skills 98, 99 and 133 are flagged; basic actions and items never are.
				return (kind == 1 && (skill_id == 98 || skill_id == 99 || skill_id == 133));
			}
		}
	}
}
