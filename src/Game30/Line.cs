/*
 * Unity component holding a line's position, start, amount, color and score, all overwritten
 * together by initLine without checking their values.
 */
using UnityEngine;

namespace Game30
{
    public class Line : MonoBehaviour
    {
        public void initLine( int linePos, int startPos, long amount, long color, long score )
		{
			m_iLinePos = linePos;
			m_iStartPos = startPos;
			m_iAmount = amount;
			m_iColor = color;
            m_iScore = score;
		}

		public int m_iLinePos;
        public int m_iStartPos;
        public long m_iAmount;
        public long m_iColor;
        public long m_iScore;
	}
}
