/*
 * Plain data holders with no behavior: a mission holds a long score and a list of LineData, each
 * an int index plus a list of ints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetro
{
    public class SingleMission
    {
        public long m_iSingleMissionWinScore = 0;
        /// <summary>
        /// Initialized to an empty list, so it is non-null unless reassigned.
        /// </summary>
        public List<LineData> m_listSingleMissionLineData = new List<LineData>();
    }

    public class LineData
    {
        public int m_iLineIndex = 0;
        public List<int> m_listIconIndex = new List<int>();
    }
}
