using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Node_Menu_Status : Node_Menu_MainMenu
    {
        /// <summary>
        /// Static flag shared by every Node_Menu_Status instance and visible to other classes in
        /// the assembly.
        /// </summary>
        public static bool on_status_changing;
        sealed class Node_Status : Node_Menu
        {
            /// <summary>
            /// Each status node is tied to an actor by id, not by a Game_Actor reference.
            /// </summary>
            int actor_id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void action(ThreeNode b, int d)
            {
                
            }

            sealed class Node_Status_Description : Node_Menu
            {
                /// <summary>
                /// The description node keeps its own actor_id, separate from its enclosing
                /// Node_Status.
                /// </summary>
                int actor_id;
            }
        }
    }
}
