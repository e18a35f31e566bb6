/*
 * Holds one parsed round: the per-field entries, two 15-cell masks marking bonus and free
 * positions, flags for each, the bonus data, nested free rounds and a total. The constructor
 * creates the list and clears both masks.
 */
using System.Collections.Generic;

namespace Game35
{
    //存放資料
    public class CMission
    { 
        public List<CSingleField> subs;
        public bool[] bonusLocation;
        public bool[] freeLocation;
        public bool haveBonus;
        public bool haveFree;
        public CSingleBonus bonus;
        public List<CMission> freeGames;
        public long totalBounty;
        /// <summary>
        /// bonus and freeGames stay null here until a parser fills them.
        /// </summary>
        public CMission() {
            subs = new List<CSingleField>();                    
            bonusLocation = new bool[15];
            freeLocation = new bool[15];
            for (int i = 0; i < 15; i++)
            {
                freeLocation[i] = false;
                bonusLocation[i] = false;
            }
        }        
    }
}
