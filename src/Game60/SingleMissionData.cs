/*
 * Plain data holders with no logic: a mission carries two score totals, a rate, and two separate
 * LineData lists, each entry pairing a line index with icon indexes.
 */
using System.Collections.Generic;

namespace Game60
{
    public class LineData
    {
        public int m_iLineIndex;
        public List<int> m_listIconIndex = new List<int>();
    }

    public class SingleMission
    {
        //此任务的奖励点数
        public long m_iWinScore = 0;
        /// <summary>
        /// 奖励附加點數
        /// </summary>
        public long m_iWinAdditionScore = 0;
        public int m_iRate = 0;
        /// <summary>
        /// Both lists start empty rather than null, so callers can add entries directly.
        /// </summary>
        public List<LineData> m_listSingleMissionLineData3X5 = new List<LineData>();
        public List<LineData> m_listSingleMissionLineData3X3 = new List<LineData>();
    };
}
