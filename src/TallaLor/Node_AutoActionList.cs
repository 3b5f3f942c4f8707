/*
 * Declares a sealed Node_Menu subclass with a flag and a party member as fields, an override of
 * the choice action, and two handlers shaped like the menu's populate and choice handlers.
 */
using System.Runtime.CompilerServices;
using RPG;

namespace TallaLor
{
    sealed class Node_AutoActionList : Node_Menu
    {
        bool populated;
        Game_Actor actor;
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void action(ThreeNode parent, int index)
        {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void on_populate_battleAutoconfig(ThreeNode node)
        {
        }
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void aggiungiAction(ThreeNode node, int index)
        {
        }
    }
}
