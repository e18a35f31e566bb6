/*
 * Value structs for bonus progress (sides, level, score, level-up and max-level flags) and for a
 * line's icon, data list, bool arrays, score and count.
 */
using System.Collections.Generic;

namespace Game45
{
	public struct BonusData
	{
		public int m_iOutSide;
		public int m_iInSide;
		public int m_iLevel;
		public long m_iScore;
		public bool m_bIsLevelUp;
		public bool m_bIsMaxLevel;
	}

	public struct LineData
	{
		public int m_Icon;
		public List<int> m_Data;
		public bool[] m_bIconsDataMap;
		public long m_Score;
		public bool[] m_bLineIsRatio;
		public int LineCount;
	}
} // namespace Game45
