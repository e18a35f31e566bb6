/*
 * Plain data holders with no logic: CGameData groups a list of NormalGameData entries with its own
 * win, money, free and bonus fields.
 */
namespace Game46
{
    using System.Collections.Generic;

    public class NormalGameData
    {
        public long IWinMoney;
        public int IFullType;
        /// <summary>
        /// The lists start empty rather than null, so callers can add to them at once.
        /// </summary>
        public List<int> ListIcons = new List<int>();
        public List<SLineData> ListLineData = new List<SLineData>();
        public List<int> ListWild = new List<int>();
    }

    public class CGameData
    {
        public BonusGameData m_BonusData;
        public int m_iServerWin = 0;
        public int m_iServerPlayerMoney = 0;
        public long m_iWinMoney = 0;
        public int m_iFreeNum = 0;
        public bool m_bBonus = false;
        /// <summary>
        /// This list also starts empty, so it is never null.
        /// </summary>
        public List<NormalGameData> m_NormalDatas = new List<NormalGameData>();
        public List<int> m_listFree = new List<int>();
        public List<int> m_listBonus = new List<int>();
    }
}
