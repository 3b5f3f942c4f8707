/*
 * Checks that enemy, weapon and skill records survive a binary write and read on one shared
 * stream, and that the scope and occasion numbers of items and skills turn into the right target
 * and usability flags. The round trip writes the three records in order, reads them back in the
 * same order and then writes the copies again. A field that is written but not read, or read out
 * of order, shows up as a wrong value, a leftover byte or a byte mismatch.
 */
using System.Collections.Generic;
using System.IO;
using RPG;
using Xunit;

public class RpgItemTests
{
	[Fact]
	public void EnemyWeaponAndSkillRoundTrip()
	{
		var enemy = new Enemy { id = 4, name = "Slime", might = 7, level = 2.5f, element_ranks = new Table(3), tags = new List<string> { "goo" },
			drop_items = new[] { new Enemy.DropItem(new BinaryReader(new MemoryStream(new byte[20]))) { item_id = 9, chance = 3 } },
			actions = new[] { new Enemy.Action { kind = 1, skill_id = 12, rating = 5 } } };
		enemy.element_ranks[2, 0, 0] = 4;
		var weapon = new Weapon { id = 2, name = "Sword", price = 50, element_set = new[] { 1, 3 }, animation_id = 8, animation_effect = "slash" };
		var skill = new Skill { id = 6, scope = 2, element_set = new[] { 5 }, tags = new[] { "fire" }, SpecialEffect = SkillSpecialEffect.NoHate, auto_cast = new Enemy.Action { skill_id = 6 } };

		var bytes = new MemoryStream();
		var w = new BinaryWriter(bytes);
		enemy.binary_write(w); weapon.binary_write(w); skill.binary_write(w);
		var r = new BinaryReader(new MemoryStream(bytes.ToArray()));
		var e2 = new Enemy(); e2.binary_read(r);
		var w2 = new Weapon(); w2.binary_read(r);
		var s2 = new Skill(); s2.binary_read(r);

		// The reader ending exactly at the written length shows that the three reads together use
		// every byte.
		Assert.Equal(bytes.Length, r.BaseStream.Position);
		Assert.Equal(("Slime", 7, 2.5f, 4, "goo"), (e2.name, e2.might, e2.level, e2.element_ranks[2, 0, 0], e2.tags[0]));
		Assert.Equal((9, 3), (e2.drop_items[0].item_id, e2.drop_items[0].chance));
		// Only kind was set to 1, so the skill flag read back is derived from that kind.
		Assert.True(e2.actions[0].skill);
		Assert.Equal(("Sword", 50, "slash"), (w2.name, w2.price, w2.animation_effect));
		Assert.Equal(new[] { 1, 3 }, w2.element_set);
		Assert.Equal((2, "fire", 6), (s2.scope, s2.tags[0], s2.auto_cast.skill_id));
		// The NoHate special effect that was set comes back as the no_hate flag.
		Assert.True(s2.no_hate);
		var again = new MemoryStream();
		w = new BinaryWriter(again);
		e2.binary_write(w); w2.binary_write(w); s2.binary_write(w);
		// Writing the copies again must give the same bytes, so nothing is lost or reordered in
		// either direction.
		Assert.Equal(bytes.ToArray(), again.ToArray());
	}

	[Fact]
	public void ScopeAndOccasionDecideTargets()
	{
		// Scope 1 with occasion 1 means one opponent, picked by the player, usable in battle only.
		var one_enemy = new Item { scope = 1, occasion = 1 };
		Assert.True(one_enemy.for_opponent && one_enemy.for_one && one_enemy.need_selection && one_enemy.battle_ok);
		Assert.False(one_enemy.for_friend || one_enemy.for_all || one_enemy.menu_ok);
		// Scope 10 with occasion 2 means all dead allies, with no selection, usable from the menu
		// only.
		var dead_allies = new Skill { scope = 10, occasion = 2 };
		Assert.True(dead_allies.for_friend && dead_allies.for_dead_friend && dead_allies.for_all && dead_allies.menu_ok);
		Assert.False(dead_allies.for_opponent || dead_allies.need_selection || dead_allies.battle_ok);
		Assert.True(new Skill { scope = 5 }.for_random && new Skill { scope = 11 }.for_user && new Skill { scope = 3 }.dual);
	}
}
