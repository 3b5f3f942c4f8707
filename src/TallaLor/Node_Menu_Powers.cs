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
        private void on_populate_powers(ThreeNode node)
        {
            foreach (Game_Actor actor in Globals.game_party.members)
            {
                Node_ActorPowers actor_node = new Node_ActorPowers(actor);
                actor_node.on_populate += refreshCureSkillsEnabledState;
                node.add_child(actor_node);
            }
        }

        /// <summary>
        /// Takes a ThreeNode, so the refresh is scoped to the node it is given: the cure skills
        /// of a member's powers are grey when he cannot use them now (too little MP, or he
        /// cannot move).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refreshCureSkillsEnabledState(ThreeNode actor_node)
        {
            Game_Actor actor = ((Node_ActorPowers)actor_node).actor;
            foreach (ThreeNode node in actor_node.children)
            {
                RPG.Skill skill = node.value as RPG.Skill;
                if (skill != null)
                    node.enabled = actor.skill_can_use(skill.id);
            }
        }

    }
}
