/*
 * One round of a mission: the 15 values shown, the positions held into the next round, the winning
 * results, their pay and a reveal flag.
 */
using System.Collections.Generic;

namespace Game35
{
    public class CSingleField
    {
        public CSingleField()
        {
            for(int i = 0; i < 15; ++i)
            {
                fields[i] = 0;
                hold[i] =  false;
            }
        }
        public int[] fields = new int[15];
    
        public bool needReveal;
        public List<CResult> results;
        public long bounty;
        public bool[] hold = new bool[15];
    }
}
