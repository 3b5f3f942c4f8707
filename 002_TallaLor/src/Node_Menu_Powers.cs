using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Node_Menu_Powers : Node_Menu_MainMenu
    {
        /// <summary>
        /// The powers page: a row for each party member, who opens his power slots.
        /// </summary>
        public Node_Menu_Powers() : base("Powers", 2)
        {
            on_populate = on_populate_powers;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void on_populate_powers(ThreeNode b)
        {
            foreach (Game_Actor actor in Globals.game_party.members)
            {
                Node_ActorPowers node = new Node_ActorPowers(actor);
                node.on_populate += refreshCureSkillsEnabledState;
                b.add_child(node);
            }
        }

        /// <summary>
        /// Takes a ThreeNode, so the refresh is scoped to the node it is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refreshCureSkillsEnabledState(ThreeNode b)
        {
        }

    }
}
