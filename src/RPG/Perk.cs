/*
 * A perk item with a rank level, an RP cost and a list of effects, each a type plus integer
 * parameters. binary_read and binary_write mirror each other: level, cost, effect count, then per
 * effect its type, parameter count and parameters. Counts, types, level and cost are single bytes
 * and parameters 16-bit integers, so values must fit those widths to round-trip.
 */
using System;
using System.IO;

namespace RPG
{
	public sealed class Perk : BaseItem, IBinarizable
	{
		#region Sottoclassi
		/// <summary>
		/// Each value is stored as one byte, so the enum must stay below 256.
		/// </summary>
		public enum EffectType
		{
			Resources = 1,
			IcreasedTheft,
			CheaperSkills,
			StrongerStates,
			StartingTokens,
			MorePerkResources,
			StateImmunity,
			RitornoDiFiamma,
			SkillFailChance,
			StartingSummon,
			ResourceRecycling,
			InitiativeBoost,
			AnonimousClasses,
			ElementChange,
			DeathSkill,
			ChainReaction,
			StrongerStateRemovals,
			StateChange,
			PriceySkills,
			IncreasedWeaknesses,
			skillOnSkill,
			SkillModifier,
			SkillListById,
			SkillListByQuery,
			AlternativeCostumes,
			PerkSubstitution,
			CharModifier,
			EnemyEquippedPower,
			CopyPerk,
			ResourceView,
			ResourceBonus,
			PerkEliminationWithCost,
			SkillPreTurn,
			EnemyResourceModifier,
			NoPreview,
			SummonsNotDead,
			MPtoHP,
			SleepAfterTouch,
			FriendUpgrated,
			UnknownPerks,
			PerkEliminationWithMinorLevel,
			CharUpgradeWithLowHP_or_MP,
			PartyMemberLost,
			CasterBleeding,
		}

		public sealed class PerkEffect
		{
			public EffectType type;
			public int[] parameters;
		}

		#endregion
		public int rank_level;
		public int rp_cost;
		public PerkEffect[] effects;
		public Perk parent;
		
		public sealed override void binary_read(BinaryReader reader)
		{
			// Unchecked byte casts in binary_write truncate, so a level of 300 reads back as 44.
			rank_level	= reader.ReadByte();
			rp_cost		= reader.ReadByte();
			effects = new PerkEffect[reader.ReadByte()];
			int cnt;
			for (int k=0; k<effects.Length; ++k)
			{
				PerkEffect pe = new PerkEffect();
				pe.type = (EffectType)reader.ReadByte();
				cnt = reader.ReadByte();
				pe.parameters = new int[cnt];
				// Parameters are signed 16-bit, so 40000 reads back as -25536.
				for (int i=0; i<cnt; ++i)
					pe.parameters[i] = reader.ReadInt16();
				effects[k] = pe;
			}
			// parent is not in the stream, so a read perk starts with none.
			parent = null;	// now in EditablePerks
		}

		public sealed override void binary_write(BinaryWriter writer)
		{
			writer.Write((byte)rank_level);
			writer.Write((byte)rp_cost);
			// effects and every parameters array must be non-null, with at most 255 entries.
			writer.Write((byte)effects.Length);
			for (int k=0; k<effects.Length; ++k)
			{
				writer.Write((byte)effects[k].type);
				writer.Write((byte)effects[k].parameters.Length);
				for (int i=0; i<effects[k].parameters.Length; ++i)
					writer.Write((Int16)effects[k].parameters[i]);
			}
		}
	}

	
}
