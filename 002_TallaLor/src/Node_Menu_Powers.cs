using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Node_Menu_Powers : Node_Menu_MainMenu
    {
        /// <summary>
        /// Takes a ThreeNode, so the refresh is scoped to the node it is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refreshCureSkillsEnabledState(ThreeNode b)
        {
        }

    }
}
