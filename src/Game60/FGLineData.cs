/*
 * Mutable record of four public fields; the position list starts null until assigned.
 */
using System.Collections.Generic;

namespace Game60
{
    public class FGLineData
    {
        public int m_iLineIndex;
        public int m_nIcon;
        public long m_lScore;
        public List<int> m_listIconPosIndex;
    }
}
