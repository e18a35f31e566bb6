using System.Collections.Generic;

namespace Game11
{
    /// <summary>One scored bingo line: its score, its cells and its kind (0-4 rows, 5-9 columns, 10-11 diagonals, 12 corners).</summary>
    public class BingoLineInfo
    {
        public int m_iScore;
        public List<DisplayUnit> m_listDiskplayerUnit;
        public int m_iLineType;

        public BingoLineInfo(int iScore, List<DisplayUnit> listUnit, int iLineType)
        {
            m_iScore = iScore;
            m_listDiskplayerUnit = listUnit;
            m_iLineType = iLineType;
        }
    }
}
