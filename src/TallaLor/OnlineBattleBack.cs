/*
 * Holds a battle background's map id, name and description; unlockedBattleBacks returns a new
 * empty array on each read.
 */
using System.Collections.Generic;

namespace TallaLor
{
    public sealed class OnlineBattleBack
    {
        public static IEnumerable<OnlineBattleBack> unlockedBattleBacks => new OnlineBattleBack[0];
        public int MapId;
        public string name;
        public string description;

        public OnlineBattleBack(int mapId)
        {
            MapId = mapId;
        }
    }
}
