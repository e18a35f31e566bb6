using System.Collections.Generic;

namespace Torvarex
{
    public class CBonusDataItem
    {
        public bool m_bOpen;
        public int m_iType;
        /// <summary>
        /// Starts empty so an unset record still has a usable list.
        /// </summary>
        public List<int> m_aryBonusData = new List<int>();
        /// <summary>
        /// constructor 구현
        /// </summary>
		public CBonusDataItem()
        {

        }

        /// <summary>
	    /// 보너스 정보 설정
	    /// </summary>
	    /// <param name="b">오픈?</param>
	    /// <param name="data">데이터</param>
	    /// <param name="type">0:기본. 1:천수관음</param>
        public void setBonusData(bool b, List<int> data, int type)
        {
            m_bOpen = b;
            // Keeps the caller's list itself, not a copy; passing null replaces the empty default.
            m_aryBonusData = data;
            m_iType = type;
        }
    }
}
