/*
 * Serializable record holding a wild type, a data index (default -1), and an integer list.
 */
using System.Collections.Generic;

namespace Game53
{
    [System.Serializable]
    public class WildData
    {
        public WildType m_Type;
        public int m_iDataIndex = -1;
        public List<int> m_iBase = new List<int>();
    }
}
