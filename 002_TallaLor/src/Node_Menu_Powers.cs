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
        /// Takes a ThreeNode, so the refresh is scoped to the node it is given: the cure skills
        /// of a member's powers are grey when he cannot use them now (too little MP, or he
        /// cannot move).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void refreshCureSkillsEnabledState(ThreeNode b)
        {
            Game_Actor actor = ((Node_ActorPowers)b).actor;
            foreach (ThreeNode node in b.children)
            {
                RPG.Skill skill = node.value as RPG.Skill;
                if (skill != null)
                    node.enabled = actor.skill_can_use(skill.id);
            }
        }

    }
}
