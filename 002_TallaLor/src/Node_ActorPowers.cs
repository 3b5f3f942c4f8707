using RPG;
using System.Runtime.CompilerServices;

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

        void draw_actor(int x, int y, ThreeNode b)
        {
            Window_Smart wnd = Window_Smart.current;
            wnd.draw_actor_name(actor, x, y, 160);
            wnd.draw_actor_class(actor, x + 170, y);
            wnd.draw_actor_mp(actor, x + 300, y, 150);
        }

        /// <summary>
        /// The member's power slots, by kind.
        /// </summary>
        private void on_populate_actor(ThreeNode b)
        {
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
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void on_populate_slot_node(ThreeNode b)
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void AddSkill(Game_Actor a, RPG.Skill b, bool c)
            {
                
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void action(ThreeNode b, int d)
            {
            }
            /// <summary>
            /// Static, so one dim color is shared by every Node_PowerConfig instance.
            /// </summary>
            internal static Microsoft.Xna.Framework.Color dimColor;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void check_for_expansion_arrow(ThreeNode b, int d, int e)
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void equipSkill(ThreeNode b, int d)
            {
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected void uneqipSkill(ThreeNode b, int d)
            {
            }
        }

        sealed class Node_SlotBar : Node_Menu
        {
            /// <summary>
            /// cur and tot are kept as separate ints, so the bar keeps both raw values rather than
            /// a precomputed ratio.
            /// </summary>
            int cur, tot;
        }
    }
}
