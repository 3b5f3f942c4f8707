// Jobs 6 (party), 7 (actors) and 8 (battle), through a new game as the title's New Game starts it,
// and the encounter on the field that opens the battle over the map.
using System.Linq;
using System.Reflection;
using RPG;
using TallaLor;
using Xunit;

/// <summary>
/// The constructor starts a new game for every test, so party, gold and actors always begin from
/// the database values.
/// </summary>
[Collection("Game")]
public class PartyBattleTests
{
	readonly GameFixture game;

	public PartyBattleTests(GameFixture game)
	{
		this.game = game;
		Globals.game_temp.in_battle = false;
		LoadSaveUtilities.start_new_game();
	}

	static Game_Party Party { get { return Globals.game_party; } }

	/// <summary>
	/// The player steps on the field (map 2) with one step left to the encounter, as the map
	/// screen of a new game runs it.
	/// </summary>
	void StepIntoEncounter()
	{
		Globals.new_scene = new Scene_Map();
		game.Frames(1);
		Game_Player player = Globals.game_player;
		player.reserve_transfer(2, 3, 3, 6);
		game.Frames(2);
		// Set after the transfer frames so that the next step starts the encounter; 40 frames let
		// the step finish and the battle open.
		player.encounter_count = 1;
		player.move_right();
		game.Frames(40);
	}

	[Fact]
	public void Party_HoldsItsRosterGoldAndItems_AndAutoEquipsABetterWeapon()
	{
		Assert.Equal(new[] { 1, 2 }, Party.actors);
		Party.remove_actor(2);
		Assert.Equal(new[] { 1 }, Party.actors);
		Party.add_actor(2);
		// Adding actor 2 a second time leaves a single entry.
		Party.add_actor(2);
		Assert.Equal(new[] { 1, 2 }, Party.actors);
		Party.gain_gold(50);
		Party.lose_gold(20);
		// 50 gained minus 20 lost gives 30.
		Assert.Equal(30, Party.gold);
		Party.gain_item(Database.items_data.GetData()[1], 3);
		Party.lose_item(Database.items_data.GetData()[1], 1);
		Assert.True(Party.has_item(1, 2));
		// 3 gained minus 1 lost leaves 2 of item 1.
		Assert.False(Party.has_item(1, 3));
		// A sword (attack +6) goes to Lia, whose staff (+5) goes back to the stock.
		Party.gain_item(Database.weapons_data.GetData()[1], 1);
		Party.autoequip_party();
		Assert.Equal(1, Globals.game_actors[2].weapon_id);
		Assert.True(Party.has_weapon(2, 1));
		Assert.False(Party.has_weapon(1, 1));
	}

	[Fact]
	public void Party_AutoEquipFillsAnEmptyWeaponSlot_AndTheLastMemberCanLeave()
	{
		Game_Actor lia = Party.actor(1);
		// Passing null empties weapon slot 0; autoequip must fill it with weapon 2.
		lia.change_equip(0, null, false);
		Party.gain_item(Database.weapons_data.GetData()[2], 1);
		Party.autoequip_party();
		Assert.Equal(2, lia.weapon_id);
		Party.remove_actor(2);
		// Removing both members leaves an empty roster without error.
		Party.remove_actor(1);
		Assert.Empty(Party.actors);
	}

	[Fact]
	public void Unlocks_CopyTo_FillsTheOtherSet()
	{
		var from = new Party_Unlocks { enemies = new[] { 1 }, kills = new SDictionary<string, int> { { "Slime", 3 } }, quests = new SDictionary<string, int>() };
		var to = new Party_Unlocks { kills = new SDictionary<string, int> { { "Slime", 0 } }, quests = new SDictionary<string, int>() };
		// CopyTo must overwrite the target's kill count of 0 with 3 and give it the source's
		// enemies.
		from.CopyTo(ref to);
		Assert.Equal(new[] { 1 }, to.enemies);
		Assert.Equal(3, to.kills["Slime"]);
	}

	[Fact]
	public void Actor_GainsLevelsByExperience_ChangesEquipment_ClassLevelAndKnowsItsSkill()
	{
		Game_Actor aldo = Party.actor(0);
		Assert.Equal(1, aldo.level);
		// Gaining exactly exp_list[3] lands on level 3's threshold.
		aldo.gain_exp(aldo.exp_list[3], false);
		Assert.Equal(3, aldo.level);
		Assert.Contains(1, aldo.skills_id);
		int attack = aldo.attackattribute();
		aldo.change_equip_by_id(0, 2);
		Assert.Equal(2, aldo.weapon_id);
		Assert.NotEqual(attack, aldo.attackattribute());
		aldo.game_class.change_cLevel(2, true);
		Assert.Equal(2, aldo.game_class.Level);
		Assert.Equal(aldo.game_class.c_Exp_list[2], aldo.game_class.cExp);
		// One class level gained, one level-up.
		Assert.Equal(4, aldo.level);
		Assert.Equal(aldo.maxhp / 2, aldo.hp);
	}

	[Fact]
	public void Encounter_OpensTheTroopsBattle_AndVictoryGivesTheExperience()
	{
		StepIntoEncounter();
		Assert.IsType<Scene_Battle>(Globals.scene);
		Assert.Equal(new[] { 1, 1, 2 }, Globals.game_troop.members.Select(e => e.enemy_id));
		int exp = Party.actor(0).exp;
		// Each enemy takes damage equal to its hp; one frame must move to the victory scene, and
		// 150 frames let it hand out experience.
		foreach (Game_Enemy e in Globals.game_troop.members)
			e.make_damage(e.hp, "");
		game.Frames(1);
		Assert.IsType<D2_Scene_NewVictory>(Globals.scene);
		game.Frames(150);
		// Each of the three enemies with each of the two members: 6 * (2 * 1 + 12).
		Assert.Equal(exp + 84, Party.actor(0).exp);
		// The private returnScene leaves victory for the map and must clear in_battle.
		typeof(D2_Scene_NewVictory).GetMethod("returnScene", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Globals.scene, null);
		Assert.IsType<Scene_Map>(Globals.scene);
		Assert.False(Globals.game_temp.in_battle);
	}

	[Fact]
	public void EnemyAction_AimsAtALivingMember_AndBeingHitRaisesItsThreatToward_TheAttacker()
	{
		Globals.game_troop.setup(1);
		Game_Enemy slime = Globals.game_troop.members[0];
		// With actor 0 down, the random target must be actor 1, the only living member.
		Party.actor(0).make_damage(Party.actor(0).hp, "");
		slime.action.decide_random_target(slime.enemy.actions[0]);
		Assert.True(slime.action.attack);
		Assert.Same(Party.actor(1), slime.action.target);
		slime.execute_damage(Party.actor(1));
		// Being hit by actor 1 raises hate at index 1 to 1, while index 0 stays at 0.
		Assert.Equal(1f, slime.hate[1]);
		Assert.Equal(0f, slime.hate[0]);
	}

	[Fact]
	public void Action_ADownedMembersAttackIsNotValid()
	{
		Game_Actor aldo = Party.actor(0);
		aldo.action.set_attack();
		Assert.True(aldo.action.valid);
		aldo.make_damage(aldo.hp, "");
		Assert.False(aldo.action.valid);
	}

	[Fact]
	public void Enemy_HasTheHpOfItsRecord_ASlimeTakesTwoBlowsOfLia()
	{
		Globals.game_troop.setup(1);
		Game_Enemy slime = Globals.game_troop.members[0];
		// The first hit from actor 1 leaves the slime alive, and the second kills it.
		slime.execute_damage(Party.actor(1));
		Assert.False(slime.dead);
		slime.execute_damage(Party.actor(1));
		Assert.True(slime.dead);
	}

	// Faults in the rules these rest on.

	[Fact]
	public void NewGame_AfterAPlayedOne_StartsFromAFreshPartyAndActors()
	{
		Party.gain_gold(100);
		Party.gain_item(Database.items_data.GetData()[2], 1);
		Party.actor(0).gain_exp(500, false);
		LoadSaveUtilities.start_new_game();
		Assert.Equal(0, Party.gold);
		Assert.False(Party.has_item(2, 1));
		Assert.Equal(1, Party.actor(0).level);
		Assert.Equal(0, Party.actor(0).exp);
	}

	[Fact]
	public void Experience_LevelIsTheLastThresholdReached_AndHugeGainsStopBelowTheCap()
	{
		Game_Actor lia = Party.actor(1);
		lia.gain_exp(1, false);
		Assert.Equal(1, lia.level);
		// One point short of exp_list[4] gives level 3, the last threshold reached.
		lia.gain_exp(lia.exp_list[4] - lia.exp - 1, false);
		Assert.Equal(3, lia.level);
		// Two gains of 10 million must stop at max_level - 1.
		lia.gain_exp(10000000, false);
		lia.gain_exp(10000000, false);
		Assert.Equal(Game_Actor.max_level - 1, lia.level);
	}

	[Fact]
	public void Actor_StatesOfItsRestEntry_AreReadBetweenTwoThresholds()
	{
		Game_Actor aldo = Party.actor(0);
		aldo.gain_exp(1, false);
		// The actor's set must hold one more state than its class's set.
		Assert.Equal(aldo.game_class.plus_state_set.Count + 1, aldo.plus_state_set.Count);
	}

	[Fact]
	public void LevelUpPoints_ALevelChangeAfterPointsWereGiven_ReplaysTheLevelsAndEnds()
	{
		Game_Actor lia = Party.actor(1);
		Rest rest = Database.actors_data.GetData()[2].rest;
		int[] plus = rest.param_plus;
		// A point for a one-level gain, two for more, to spend on HP.
		rest.param_plus = new[] { 1, 2, (int)Rest.Type.HP };
		try
		{
			lia.gain_exp(lia.exp_list[2], false);
			lia.gain_exp(lia.exp_list[4] - lia.exp, false);
			Assert.Equal(4, lia.level);
			lia.level_down();
			Assert.Equal(3, lia.level);
			// After the level is lowered, the points must not go below zero.
			Assert.True(lia.levelup_points >= 0);
		}
		finally
		{
			// The database record is shared by later tests, so its values are restored.
			rest.param_plus = plus;
		}
	}

	[Fact]
	public void PowerSlots_EmptiedByType_GiveTheSkillBack_AndAutoEquipFillsALockedSlotsKind()
	{
		Game_Actor lia = Party.actor(1);
		Game_Class gc = lia.game_class;
		// Aldo's skill, which Lia does not learn herself.
		gc.equip_skill(2, 1, Game_Class.Slot.Type.Active);
		gc.equip_skill(2, 0, Game_Class.Slot.Type.Active);
		// After the two equip_skill calls, skill 1 sits in the inventory and is not among Lia's
		// skills; autoequip_skills must take it out of the inventory and make it hers again.
		Assert.Equal(new[] { 1 }, gc._skillsInventory);
		Assert.DoesNotContain(1, lia.skills);
		gc.autoequip_skills();
		Assert.Empty(gc._skillsInventory);
		Assert.Contains(1, lia.skills);
	}

	[Fact]
	public void Troop_ANewEncounterHoldsOnlyItsMembers_AndAStandingSummonKeepsTheBattleOn()
	{
		Globals.game_troop.setup(1);
		StepIntoEncounter();
		Game_Troop troop = Globals.game_troop;
		// The earlier setup must leave nothing behind: the encounter's troop holds only its own
		// three members.
		Assert.Equal(3, troop.members.Count);
		Game_Summon summon = new Game_Summon(Database.enemies_data.GetData()[2], troop.members[2], troop);
		troop.add_summon(summon);
		foreach (Game_Enemy e in troop.members)
			e.make_damage(e.hp, "");
		game.Frames(1);
		// While the summon stands, the battle goes on even though every member has 0 hp; once it
		// is removed, the next frame reaches victory.
		Assert.IsType<Scene_Battle>(Globals.scene);
		troop.remove_summon(summon);
		game.Frames(1);
		Assert.IsType<D2_Scene_NewVictory>(Globals.scene);
	}
}
