using System.Collections.Generic;

namespace Game46
{
    /// <summary>
    /// The bonus of one spin: its 15 target icons and the pick rounds played on them.
    /// </summary>
    public class BonusGameData
    {
        public List<int> ListIcons = new List<int>();
        public List<SBonusRound> ListRounds = new List<SBonusRound>();
    }
}
