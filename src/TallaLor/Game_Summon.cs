/*
 * Builds a battler that fights for another battler, called the caster. The first constructor makes
 * a near copy of the caster. It loads data by the caster's actor id, then takes dozens of the
 * caster's fields, many by reference, copies attribute slots 1 to 8 one by one, and clones the
 * type array. For an enemy caster it also takes the AI and kill state. The second constructor
 * starts from given enemy data and copies only a few fields; it gets its own action and a tenth of
 * the caster's qliphoth. Afterwards, level falls back to the caster's, while names, base
 * attributes, element set and tags come from the enemy data the summon holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RPG;
using RPG.UI;

namespace TallaLor
{
    /// <summary>
    /// Summoned ally that copies most of its state from the caster.
    /// </summary>
    public sealed class Game_Summon : Game_Battler, IBinarizable
    {
        /// <summary>
        /// Set last in both constructors; the level getter reads it whenever _level is 0.
        /// </summary>
        public Game_Battler summoning_battler;

        public sealed override int level
        {
            // For example, with _level 0 and a caster at level 12 this returns 12. After level = 5
            // it returns 5, and setting level back to 0 brings the fallback back.
            get { return _level == 0 && summoning_battler != null ? summoning_battler.level : _level; }
            set { _level = value; }
        }

        public Game_Summon(Game_Battler battler, Game_Unit unit) : base(unit)
        {
            // initialize runs before anything is copied, so the values assigned below are the ones
            // that remain.
            initialize();
            // Many of these assignments share references with the caster rather than copying them,
            // so changes to the lists affect both.
            action = battler.action;
            attackAnimation = battler.attackAnimation;
            attackOrder = battler.attackOrder;
            attackSound = battler.attackSound;
            // battlePose is built from this summon's own battlerX, battlerY and battlerZControl,
            // read before constructor loads any data.
            battlePose = new float[3] { battlerX, battlerY, battlerZControl };
            // The data is taken from the caster's actor ID, but enemy is then replaced by the
            // caster's.
            constructor(battler.actor_id);
            // damage is a new Damage object and is not shared with the caster. For each part index
            // below Realizing_parts it is filled with the caster's HP damage, MP damage and
            // element entries.
            damage = new Damage();
            for (int i = 0; i < damage.Realizing_parts; i++)
            {
                damage[RPG.Damage.Attribute.Hp_damage, i] = battler.damage[RPG.Damage.Attribute.Hp_damage, i];
                damage[RPG.Damage.Attribute.Mp_damage, i] = battler.damage[RPG.Damage.Attribute.Mp_damage, i];
                damage[RPG.Damage.Attribute.Element, i] = battler.damage[RPG.Damage.Attribute.Element, i];
            }
            damageAnimationPart = battler.damageAnimationPart;
            damageGraphic = battler.damageGraphic;
            damageInfo = battler.damageInfo;
            damageOrder = battler.damageOrder;
            damagePose = battler.damagePose;
            damageReaction = battler.damageReaction;
            doSuccessiveAttack = battler.doSuccessiveAttack;
            element_id = battler.element_id;
            // This replaces the enemy data that constructor loaded, so the base_* getters and
            // attribute setters below work against the caster's enemy data.
            enemy = battler.enemy;
            enemys_targets_battlers = battler.enemys_targets_battlers;
            graphic = battler.graphic;
            // Runs after enemy is set, so the half-HP and half-MP it assigns use the maxhp and
            // maxmp the summon has at this point.
            increase_stats(battler);
            levelEffect = battler.levelEffect;
            levelUp = battler.levelUp;
            LevelSound = battler.LevelSound;
            max_hit = battler.max_hit;
            // name and loc_name both return this _name as it is, with no localization.
            _name = battler.name;
            nameEffect = battler.nameEffect;
            his_attacker_order = battler.his_attacker_order;
            required_qliphoth = battler.required_qliphoth;
            required_etherbullet = battler.required_etherbullet;
            required_angelsbullet = battler.required_angelsbullet;
            use_energyexitorcism = battler.use_energyexitorcism;
            his_restSkill = battler.his_restSkill;
            skill_restCease = battler.skill_restCease;
            // The rest counters are reset here instead of being copied.
            rest_penalty_timer = 1;
            rest_regen_count = 0;
            ethertypeapplictions = battler.ethertypeapplictions;
            frame = battler.frame;
            his_skillsApplicationTimer = battler.his_skillsApplicationTimer;
            his_slot_uses_number = battler.his_slot_uses_number;
            hitEffect = battler.hitEffect;
            improvable = battler.improvable;
            is_afraid = battler.is_afraid;
            is_attacking = battler.is_attacking;
            is_berserk = battler.is_berserk;
            is_busy = battler.is_busy;
            is_entropied = battler.is_entropied;
            is_heavy_blind = battler.is_heavy_blind;
            is_hurt = battler.is_hurt;
            is_hurt_okay = battler.is_hurt_okay;
            is_recharged = battler.is_recharged;
            is_stuned = battler.is_stuned;
			is_overtaked = battler.is_overtaked;
            is_backguard = battler.is_backguard;
			assign_overtake = battler.assign_overtake;
            max_parts_damage = battler.max_parts_damage;
            orbitProjectile = battler.orbitProjectile;
            order = battler.order;
            original_status_effect_for_replace = battler.original_status_effect_for_replace;
            soulwrath = battler.soulwrath;
            spiritThrough = battler.spiritThrough;
            hasSpiritThrough = battler.hasSpiritThrough;
            special_power_up_qliphoth_time = battler.special_power_up_qliphoth_time;
            // The caster is kept both as origin_battler here and as summoning_battler at the end
            // of the constructor.
            origin_battler = battler;
            qliphoth_transfer = battler.qliphoth_transfer;
            qliphoth_transfer_timer = battler.qliphoth_transfer_timer;
            // The full qliphoth is taken here, unlike the second constructor, which takes 10%.
            _qliphoth_power = battler.qliphoth_power;
            __qliphoth_power = battler.__qliphoth_power;
            // The bullet counts go through set_bullets rather than being assigned field by field.
            set_bullets(battler.ether_bullet, battler.angels_bullet);
            transImmunity = battler.transImmunity;
            last_action = battler.last_action;
            rigorous_stance = battler.rigorous_stance;
            rigorous_stance_effect = battler.rigorous_stance_effect;
            ward_save = battler.ward_save;
            effected = battler.effected;
            had_attacked = battler.had_attacked;

            _skills_cost_qliphoths = battler._skills_cost_qliphoths;
            buffs = battler.buffs;
            critical_parts_order = battler.critical_parts_order;
            damageAnimationPartMatrix = battler.damageAnimationPartMatrix;
            damageAnimationSoundPlayed = battler.damageAnimationSoundPlayed;
            data = battler.data;
            ember_bullets = battler.ember_bullets;
            holy_strength = battler.holy_strength;
            invisible = battler.invisible;
            is_guarding = battler.is_guarding;
            last_other_log = battler.last_other_log;
            last_send_log = battler.last_send_log;
            miss_hit_repeat = battler.miss_hit_repeat;
            passive_skills = battler.passive_skills;
            pendulum_state = battler.pendulum_state;
            qliphoth_gauge_refered = battler.qliphoth_gauge_refered;
            qliphoth_hurt = battler.qliphoth_hurt;
            revenge_target_name = battler.revenge_target_name;
            revenge_target_position = battler.revenge_target_position;
            revenge_attack_locked = battler.revenge_attack_locked;
            revenge_flanders_hpdmg = battler.revenge_flanders_hpdmg;
            revenge_flanders_mpdmg = battler.revenge_flanders_mpdmg;
            spiritThrough_timer = battler.spiritThrough_timer;
            state_changes = battler.state_changes;
            state_immune_brignt = battler.state_immune_brignt;
            state_immune_causal = battler.state_immune_causal;
            state_reverb = battler.state_reverb;
            status_turns = battler.status_turns;
            strengthen_counter = battler.strengthen_counter;
            synchronization = battler.synchronization;
            tarot_lives = battler.tarot_lives;
            tarot_multicast = battler.tarot_multicast;
            tarot_multicast_timer = battler.tarot_multicast_timer;
            tarot_temperance = battler.tarot_temperance;
            tarot_temperance_timer = battler.tarot_temperance_timer;
            temp_tarot_multicast = battler.temp_tarot_multicast;
            temp_tarot_temperance = battler.temp_tarot_temperance;
            temp_was_changed_due_to_help_without_guard = battler.temp_was_changed_due_to_help_without_guard;
            ube_light_position = battler.ube_light_position;
            ube_name = battler.ube_name;
            ube_name_tag = battler.ube_name_tag;
            // These copies come after increase_stats, so for indexes 1 to 8 they overwrite what it
            // wrote, LUK included if LUK falls in that range.
            attributes[1] = battler.attributes[1];
            attributes[2] = battler.attributes[2];
            attributes[3] = battler.attributes[3];
            attributes[4] = battler.attributes[4];
            attributes[5] = battler.attributes[5];
            attributes[6] = battler.attributes[6];
            attributes[7] = battler.attributes[7];
            attributes[8] = battler.attributes[8];
            // type is cloned, so the summon's type can change without changing the caster's.
            type = (int[])battler.type.Clone();
            wound = battler.wound;
            wound_turns = battler.wound_turns;
            wound_attacker = battler.wound_attacker;
            wound_critical = battler.wound_critical;
            link_battler = battler.link_battler;
            link_type = battler.link_type;
            tachiefade = battler.tachiefade;

            // Only enemy casters carry AI and kill data to copy.
            if(battler is Game_Enemy)
            {
                Game_Enemy enemy_caster = (battler as Game_Enemy);
                ai_data.ai_id = enemy_caster.ai_data.ai_id;
                // ai_type gets the same ai_id as ai_data.
                ai_type = enemy_caster.ai_data.ai_id;
                enemy = enemy_caster.enemy;
                killed = enemy_caster.killed;
                location = enemy_caster.location;
                used_npower = enemy_caster.used_npower;
            }
            
            summoning_battler = battler;
            // ais is set only when the caster has actordata; otherwise it keeps whatever
            // initialize left.
            if(summoning_battler.actordata != null)
            {
                // The AI is picked from the caster's actor data for this summon's enemy ID.
                ais = summoning_battler.actordata.ais.ai_for(enemy.id);
            }
        }
        /// <summary>
        /// Summon made from given enemy data; it gets 10% of the caster's qliphoth, e.g. 250
        /// becomes 25.
        /// </summary>
        public Game_Summon(RPG.Enemy s, Game_Battler battler, Game_Unit unit)
            : base(unit)
        {
            // Unlike the first constructor, this copies only a handful of fields, so most battle
            // state keeps the values from initialize.
            initialize();
            constructor(battler.actor_id);
            // enemy is set after constructor, so s, not the actor's data, backs the base
            // attributes, element set and tags.
            this.enemy = s;
            // Copies the caster's attributes and sets HP and MP to half of the maximums computed
            // with s in place.
            increase_stats(battler);

            element_id = battler.element_id;
            soulwrath = battler.soulwrath;
            his_restSkill = battler.his_restSkill;
            skill_restCease = battler.skill_restCease;
            // The summon gets its own action instead of sharing the caster's.
            action = new Game_BattleAction(this);
            // The cast truncates, so 255 gives 25.5 and then 25.
            qliphoth_power = (int)((battler.qliphoth_power - 0) * 0.1f);
            summoning_battler = battler;
        }

        /// <summary>
        /// Worked example with power 250, where power / 100 is 2: an ordinary attribute of 10
        /// becomes 10 + 10 * 2 = 30, LUK 10 becomes Max(0, 10 - 20) = 0, and HEA is set to maxhp /
        /// 2 whatever the power. Below 100 the other attributes stay as they are, but HEA is still
        /// replaced.
        /// </summary>
        private void increase_stats(int power)
        {
            foreach (int att in Enum.GetValues(typeof(Attribute)))
            {
                // power / 100 is integer division, so any power below 100 leaves the attributes
                // unchanged.
                attributes[att] = !att.Equals((int)Attribute.LUK) ? att.Equals((int)Attribute.HEA) ? (int)(att.Equals((int)Attribute.HEA) ? maxhp / 2 : attributes[att] + attributes[att] * (power / 100)) : (int)(att.Equals((int)Attribute.HEA) ? maxhp / 2 : attributes[att] + attributes[att] * (power / 100)) : Math.Max(0, attributes[att] - attributes[att] * (power / 100));
            }
            // Assigned after the loop, so HP and MP use the maximums as they stand after the
            // attributes changed.
            _hp = maxhp / 2;
            _mp = maxmp / 2;
        }

        /// <summary>
        /// Copies the caster's attributes except LUK, which is fixed at 1; HP and MP start at half
        /// of their maximums.
        /// </summary>
        private void increase_stats(Game_Battler battler)
        {
            attributes[Attribute.AGI] = battler.attributes[Attribute.AGI];
            attributes[Attribute.CHA] = battler.attributes[Attribute.CHA];
            attributes[Attribute.CON] = battler.attributes[Attribute.CON];
            attributes[Attribute.HEA] = battler.attributes[Attribute.HEA];
            // LUK is not copied from the caster.
            attributes[Attribute.LUK] = 1;
            attributes[Attribute.MIG] = battler.attributes[Attribute.MIG];
            attributes[Attribute.RFX] = battler.attributes[Attribute.RFX];
            attributes[Attribute.SKI] = battler.attributes[Attribute.SKI];
            _hp = maxhp / 2;
            _mp = maxmp / 2;
        }

        /// <summary>
        /// This is the caster's name, captured by the first constructor; the second constructor
        /// never assigns _name.
        /// </summary>
        internal sealed override string name
        {
            get { return _name; }
        }
        public sealed override string loc_name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// These read the enemy data the summon holds: the caster's enemy after the first
        /// constructor, the given data after the second.
        /// </summary>
        internal sealed override int base_mig { get { return enemy.might; } }
        internal sealed override int base_luk { get { return enemy.luck; } }
        internal sealed override int base_cha { get { return enemy.charisma; } }
        internal sealed override int base_ski { get { return enemy.skill; } }
        internal sealed override int base_hea { get { return enemy.health; } }
        internal sealed override int base_cons { get { return enemy.constitution; } }
        internal sealed override int base_rfx { get { return enemy.reflex; } }
        internal sealed override int base_agi { get { return enemy.agility; } }

        /// <summary>
        /// Only the offset from the data value is stored. For example, with enemy.might at 20,
        /// setting mig to 25 stores 5.
        /// </summary>
        internal sealed override int mig { set { base_attribute_mod[Attribute.MIG] = value - enemy.might; } }
        internal sealed override int luk { set { base_attribute_mod[Attribute.LUK] = value - enemy.luck; } }
        internal sealed override int cha { set { base_attribute_mod[Attribute.CHA] = value - enemy.charisma; } }
        internal sealed override int ski { set { base_attribute_mod[Attribute.SKI] = value - enemy.skill; } }
        internal sealed override int hea { set { base_attribute_mod[Attribute.HEA] = value - enemy.health; } }
        internal sealed override int cons { set { base_attribute_mod[Attribute.CON] = value - enemy.constitution; } }
        internal sealed override int rfx { set { base_attribute_mod[Attribute.RFX] = value - enemy.reflex; } }
        internal sealed override int agi { set { base_attribute_mod[Attribute.AGI] = value - enemy.agility; } }
        public sealed override void perform_collapse()
        {
            base.perform_collapse();
        }
        /// <summary>
        /// The element set always comes from the enemy data; the summon keeps no separate set of
        /// its own.
        /// </summary>
        internal sealed override List<int> element_set { get { return enemy.Element_set; } }
        /// <summary>
        /// Tags come from the enemy data the summon holds.
        /// </summary>
        public sealed override IEnumerable<string> tags { get { return enemy.tags; } }
    }
}
