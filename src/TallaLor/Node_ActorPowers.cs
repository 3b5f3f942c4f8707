using RPG;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;

namespace TallaLor
{
    sealed class Node_ActorPowers : Node_Menu
    {
        internal Game_Actor actor;

        /// <summary>
        /// A party member on the powers page: his name, class and MP.
        /// </summary>
        public Node_ActorPowers(Game_Actor actor)
        {
            this.actor = actor;
            SetValue(actor.name);
            SetDraw(draw_actor);
            on_populate = on_populate_actor;
        }

        void draw_actor(int x, int y, ThreeNode node)
        {
            Window_Smart wnd = Window_Smart.current;
            wnd.draw_actor_name(actor, x, y, 160);
            wnd.draw_actor_class(actor, x + 170, y);
            wnd.draw_actor_mp(actor, x + 300, y, 150);
        }

        /// <summary>
        /// The member's power slots by kind (active, passive, item), then the cure skills that he
        /// can use from the menu on an ally.
        /// </summary>
        private void on_populate_actor(ThreeNode node)
        {
            foreach (Game_Class.Slot.Type type in new[] { Game_Class.Slot.Type.Active, Game_Class.Slot.Type.Passive, Game_Class.Slot.Type.Item })
                node.add_child(new Node_SlotBar(actor, type));
            foreach (int id in actor.skills)
            {
                RPG.Skill skill = Database.skills_data.GetData()[id];
                if (skill.menu_ok && skill.for_friend && skill.base_damage < 0)
                    node.add_child(new ThreeNode(skill, draw_cure, null) { on_populate = on_populate_targets });
            }
        }

        /// <summary>
        /// A cure skill: its name (grey when it cannot be used now) and its MP cost.
        /// </summary>
        void draw_cure(int x, int y, ThreeNode node)
        {
            Window_Smart wnd = Window_Smart.current;
            RPG.Skill skill = (RPG.Skill)node.value;
            wnd.draw_item_name(skill, x, y, node.enabled);
            wnd.draw_text(x + 300, y, 120, Window_Base.WLH, skill.mp_cost + " " + Database.system_data.GetData().terms.mp_a, node.enabled ? wnd.normal_color : Color.Gray);
        }

        /// <summary>
        /// The allies the cure skill can be used on.
        /// </summary>
        void on_populate_targets(ThreeNode node)
        {
            foreach (Game_Actor member in Globals.game_party.members)
                node.add_child(new ThreeNode(member, draw_target, use_cure) { leaf = true });
        }

        void draw_target(int x, int y, ThreeNode node)
        {
            Window_Smart wnd = Window_Smart.current;
            Game_Actor member = (Game_Actor)node.value;
            wnd.draw_actor_name(member, x, y, 160);
            wnd.draw_actor_hp(member, x + 170, y, 150);
            wnd.draw_actor_hp_gauge(member, x + 170, y, 150);
            wnd.draw_actor_mp(member, x + 340, y, 150);
            wnd.draw_actor_mp_gauge(member, x + 340, y, 150);
        }

        /// <summary>
        /// The cure skill of node is used on the ally at index: it costs the member its MP and heals
        /// the ally by the skill's power; a skill that cannot be used now, or a fallen ally, is
        /// refused.
        /// </summary>
        void use_cure(ThreeNode node, int index)
        {
            RPG.Skill skill = (RPG.Skill)node.value;
            Game_Actor target = (Game_Actor)node.children[index].value;
            if (!actor.skill_can_use(skill.id) || target.dead)
            {
                AudioFile.Sound.play_buzzer();
                return;
            }
            AudioFile.Sound.play_decision();
            actor.mp -= skill.mp_cost;
            target.make_damage(skill.base_damage, skill.name);
        }

        /// <summary>
        /// Nested and sealed, so this node is reachable only inside Node_ActorPowers and cannot be
        /// subclassed.
        /// </summary>
        sealed class Node_PowerConfig : Node_Menu
        {
            Game_Actor actor;
            Game_Class game_Class;
            /// <summary>
            /// Slot is a type nested in Game_Class. It is held next to the Game_Class and actor it
            /// is configured against.
            /// </summary>
            Game_Class.Slot slot;

            /// <summary>
            /// One power slot of the member's class: its skill, empty, or the level that opens it.
            /// </summary>
            public Node_PowerConfig(Game_Actor actor, Game_Class.Slot slot)
            {
                this.actor = actor;
                this.game_Class = actor.game_class;
                this.slot = slot;
                SetValue(slot.skill == 0 ? "" : Database.skills_data.GetData()[slot.skill].name);
                SetDraw(draw_slot);
                enabled = slot.unlocked;
            }

            void draw_slot(int x, int y, ThreeNode node)
            {
                Window_Smart wnd = Window_Smart.current;
                if (slot.skill != 0)
                    wnd.draw_item_name(Database.skills_data.GetData()[slot.skill], x, y);
                else
                    wnd.draw_text(x + 24, y, 200, Window_Base.WLH, slot.unlocked ? "-" : Database.system_data.GetData().terms.level_a + " " + slot.level_to_unlock, dimColor);
            }

            /// <summary>
            /// The skills that the member knows (learned or taken out of a slot) and that fit the
            /// slot's kind, but none that sits in another slot.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void on_populate_slot_node(ThreeNode node)
            {
                node.clear();
                foreach (int id in actor.skills.Union(game_Class._skillsInventory).ToList())
                {
                    RPG.Skill skill = Database.skills_data.GetData()[id];
                    if ((int)slot.type == System.Math.Max((int)Game_Class.Slot.Type.Active, skill.slot) && !game_Class.all_slots.Any(s => s != slot && s.skill == id))
                        AddSkill(actor, skill, slot.skill == id);
                }
            }

            /// <summary>
            /// A skill row: choosing it takes it out of the slot when in_slot (it is the slot's), else
            /// puts it in.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void AddSkill(Game_Actor actor, RPG.Skill skill, bool in_slot)
            {
                add_child(new ThreeNode(skill, draw_skill, in_slot ? (Scene_NewInterface.ActionHandler)unequipSkill : equipSkill) { leaf = true });
            }

            void draw_skill(int x, int y, ThreeNode node)
            {
                Window_Smart wnd = Window_Smart.current;
                RPG.Skill skill = (RPG.Skill)node.value;
                wnd.draw_item_name(skill, x, y);
                wnd.draw_text(x + 300, y, 160, Window_Base.WLH, slot.skill == skill.id ? Vocab.pow_unequip : Vocab.pow_equip, dimColor);
            }

            /// <summary>
            /// Chosen in its bar, the slot lists the skills that fit it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void action(ThreeNode parent, int index)
            {
                on_populate_slot_node(this);
            }
            /// <summary>
            /// Static, so one dim color is shared by every Node_PowerConfig instance.
            /// </summary>
            internal static Microsoft.Xna.Framework.Color dimColor = Color.Silver;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void check_for_expansion_arrow(ThreeNode b, int d, int e)
            {
            }
            /// <summary>
            /// Puts the skill at index in the slot (the slot's skill taken out first), through
            /// the class's equip_skill, which fills the first free slot of the kind: the skill is
            /// moved from there to this slot.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void equipSkill(ThreeNode node, int index)
            {
                int id = ((RPG.Skill)node.children[index].value).id;
                if (slot.skill != 0)
                    take_out();
                game_Class.equip_skill(actor.actor_id, id, slot.type);
                Game_Class.Slot placed = game_Class.all_slots.FirstOrDefault(s => s.skill == id);
                if (placed != null && placed != slot && slot.skill == 0)
                {
                    slot.skill = id;
                    placed.skill = 0;
                }
                on_populate_slot_node(node);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void unequipSkill(ThreeNode node, int index)
            {
                take_out();
                on_populate_slot_node(node);
            }

            /// <summary>
            /// The slot's skill goes back to the class's inventory and the slot is empty.
            /// </summary>
            void take_out()
            {
                game_Class._skillsInventory.Add(slot.skill);
                slot.skill = 0;
            }
        }

        sealed class Node_SlotBar : Node_Menu
        {
            /// <summary>
            /// cur and tot are kept as separate ints, so the bar keeps both raw values rather than
            /// a precomputed ratio.
            /// </summary>
            int cur, tot;

            /// <summary>
            /// The slots of one kind of the member's class: used of total, as a bar; chosen, it
            /// lists them.
            /// </summary>
            public Node_SlotBar(Game_Actor actor, Game_Class.Slot.Type type)
            {
                Game_Class gc = actor.game_class;
                cur = type == Game_Class.Slot.Type.Active ? gc.power_slots_used_active : type == Game_Class.Slot.Type.Passive ? gc.power_slots_used_passive : gc.power_slots_used_items;
                tot = type == Game_Class.Slot.Type.Active ? gc.power_slots_total_active : type == Game_Class.Slot.Type.Passive ? gc.power_slots_total_passive : gc.power_slots_total_items;
                SetValue(type.ToString());
                SetDraw(draw_bar);
                on_populate = node =>
                {
                    foreach (Game_Class.Slot slot in gc.all_slots.Where(s => s.type == type))
                        node.add_child(new Node_PowerConfig(actor, slot));
                };
            }

            void draw_bar(int x, int y, ThreeNode node)
            {
                Window_Smart wnd = Window_Smart.current;
                wnd.draw_text(x, y, 120, Window_Base.WLH, name, wnd.system_color);
                wnd.draw_gauge(x + 120, y, 200, tot == 0 ? 0 : (float)cur / tot, wnd.mp_gauge_color1, wnd.mp_gauge_color2);
                wnd.draw_text(x + 340, y, 80, Window_Base.WLH, cur + "/" + tot, wnd.normal_color, RGSS_VAChar.Right);
            }
        }
    }
}
