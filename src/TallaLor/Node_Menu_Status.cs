/*
 * Builds the status page. Its populate handler adds one Node_Status per party member and
 * identifies each member by actor id, not by object. A row draws two lines, looking the actor up
 * in Globals.game_actors on every draw, so it always shows the current values. Choosing a row
 * replaces that row's children with a single non-selectable description node. The description
 * reuses the same two-line drawing and adds the eight attributes and the equipment beside them.
 */
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Node_Menu_Status : Node_Menu_MainMenu
    {
        public static bool on_status_changing;

        /// <summary>
        /// The status page: a row for each party member.
        /// </summary>
        public Node_Menu_Status() : base(Database.system_data.GetData().terms.status, 14)
        {
            on_populate = on_populate_status;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_status(ThreeNode node)
        {
            foreach (Game_Actor actor in Globals.game_party.members)
                node.add_child(new Node_Status(actor.actor_id));
        }

        sealed class Node_Status : Node_Menu
        {
            /// <summary>
            /// Only the id is kept, and both drawing methods resolve it through Globals.game_actors
            /// on each call.
            /// </summary>
            int actor_id;

            public Node_Status(int actor_id)
            {
                this.actor_id = actor_id;
                SetValue(Globals.game_actors[actor_id].name);
                SetDraw(draw_status);
                // draw_actor_status fills two rows, at y and at y + WLH, and the 8 extra pixels
                // space one member's row from the next.
                sub_menu_item_height = Window_Base.WLH * 2 + 8;
            }

            /// <summary>
            /// Name, class and level; HP and MP with their gauges and the EXP against the next level.
            /// </summary>
            void draw_status(int x, int y, ThreeNode node)
            {
                draw_actor_status(Window_Smart.current, Globals.game_actors[actor_id], x, y);
            }

            /// <summary>
            /// Static so that Node_Status_Description can draw the same block; its first row is
            /// name, class at +170 and level at +300, and its second is HP, MP and EXP.
            /// </summary>
            static void draw_actor_status(Window_Smart wnd, Game_Actor actor, int x, int y)
            {
                wnd.draw_actor_name(actor, x, y, 160);
                wnd.draw_actor_class(actor, x + 170, y);
                wnd.draw_text(x + 300, y, 120, Window_Base.WLH, Database.system_data.GetData().terms.level_a + " " + actor.level);
                y += Window_Base.WLH;
                wnd.draw_actor_hp(actor, x, y, 150);
                wnd.draw_actor_hp_gauge(actor, x, y, 150);
                wnd.draw_actor_mp(actor, x + 170, y, 150);
                wnd.draw_actor_mp_gauge(actor, x + 170, y, 150);
                wnd.draw_text(x + 340, y, 60, Window_Base.WLH, "EXP", wnd.system_color);
                // The "EXP" label spans x+340 to x+400, so the value starting at x+380 overlaps
                // its last 20 pixels.
                wnd.DrawActorEXPt(actor, x + 380, y, Window_Base.WLH);
            }

            /// <summary>
            /// Chosen, the member shows his description.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void action(ThreeNode parent, int index)
            {
                // Without the clear, every new choice of the row would add one more description
                // under it.
                clear();
                add_child(new Node_Status_Description(actor_id));
            }

            sealed class Node_Status_Description : Node_Menu
            {
                int actor_id;

                public Node_Status_Description(int actor_id)
                {
                    this.actor_id = actor_id;
                    SetValue(Globals.game_actors[actor_id].name);
                    SetDraw(draw_description);
                    leaf = true;
                    selectable = false;
                    // The drawing takes 11 rows: 3 for the status block and a blank row, then 8
                    // attribute rows, with the equipment beside the attributes. The 13 rows leave
                    // 2 spare.
                    sub_menu_item_height = Window_Base.WLH * 13;
                }

                /// <summary>
                /// The status row, then the parameters and the equipment side by side.
                /// </summary>
                void draw_description(int x, int y, ThreeNode node)
                {
                    Window_Smart wnd = Window_Smart.current;
                    Game_Actor actor = Globals.game_actors[actor_id];
                    draw_actor_status(wnd, actor, x, y);
                    // Moves past the two status rows plus one blank row.
                    y += Window_Base.WLH * 3;
                    int[] values = { actor.mig, actor.luk, actor.cha, actor.ski, actor.hea, actor.cons, actor.rfx, actor.agi };
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Index i is shown under the name of attribute i + 1, so the array order
                        // above must match the enum's values 1 to 8: mig is labelled with
                        // attribute 1 and agi with attribute 8.
                        wnd.draw_text(x, y + i * Window_Base.WLH, 120, Window_Base.WLH, ((Game_Battler.Attribute)(i + 1)).ToString(), wnd.system_color);
                        wnd.draw_text(x + 120, y + i * Window_Base.WLH, 60, Window_Base.WLH, values[i].ToString(), wnd.normal_color, RGSS_VAChar.Right);
                    }
                    RPG.System.Terms terms = Database.system_data.GetData().terms;
                    string[] slots = { terms.weapon, terms.armor1, terms.armor2, terms.armor3, terms.armor4 };
                    // Draws no more than the five slot labels, even when the actor has more slots;
                    // with fewer slots, only that many rows are drawn.
                    for (int i = 0; i < actor.equip.m_slots && i < slots.Length; i++)
                    {
                        wnd.draw_text(x + 240, y + i * Window_Base.WLH, 110, Window_Base.WLH, slots[i], wnd.system_color);
                        // An empty slot still shows its label, but no item name.
                        if (!(actor.equip[i].item is RPG.None))
                            wnd.draw_item_name(actor.equip[i].item, x + 350, y + i * Window_Base.WLH);
                    }
                }
            }
        }
    }
}
