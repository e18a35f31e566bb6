/*
 * Holds the data shared during a round: the player's and the opponent's hands, the eat and gun
 * options found by CButtonBar, and a few values kept between steps. GetEatIndex maps a chosen eat
 * option back to positions in the player's hand. SwitchCard copies the player's hand into the
 * opponent's slots and hides the free tiles unless the player is listening.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// 資料管理器
    /// </summary>
    public class CDataMgr
    {
        public CMJData m_PlayerData;
        public CMJData m_ComData;
        public List<int> m_listBaby = new List<int>();
        public int m_iTempDraw;
        public string m_sListen = string.Empty;
        public List<Judger.SGunData> m_listGun = new List<Judger.SGunData>();
        public List<Judger.SEatData> m_listEat = new List<Judger.SEatData>();

        public CDataMgr()
        {
            m_PlayerData = new CMJData();
            m_ComData = new CMJData();
        }

        //===========================================================
        //  取得吃牌牌組的Index，來實現排牌
        //===========================================================
        public List<int> GetEatIndex(int iSelect)
        {
            // Returns null when iSelect is at or past the end of m_listEat.
            if (m_listEat.Count <= iSelect)
            {
                return null;
            }
            // Each entry is the index of the first 手牌 tile with that number, or -1 if none is
            // left; when iEatA equals iEatB, both entries point to the same tile.
            var returnList = new List<int>() { 
                m_PlayerData.GetIndexByNum(m_listEat[iSelect].iEatA), 
                m_PlayerData.GetIndexByNum(m_listEat[iSelect].iEatB) 
            };
            return returnList;
        }

        #region 切換手牌資料方法
        /// <summary>
        /// 將玩家手牌切換到敵方手牌
        /// </summary>
        /// <param name="bPlayerListen">玩家是否有聽牌</param>
        public void SwitchCard(bool bPlayerListen)
        {
            // 手牌只有13(CMJData SetHand有裡面初始)
            for (int i = 0; i < 13; i++)
            {
                // Each slot gets its own copy of the player's tile, so setting 編號 to 0 leaves the
                // player's hand as it is.
                m_ComData.m_listHand[i] = new MGObject { 編號 = m_PlayerData.m_listHand[i].編號, 狀態 = m_PlayerData.m_listHand[i].狀態 };
                if (!bPlayerListen)
                {
                    // Only 手牌 and 我杠 tiles are blanked, and other blocks keep their numbers. The
                    // loop writes indices 0 to 12 of the existing list, so m_ComData's hand must
                    // already hold 13 tiles.
                    if(m_ComData.m_listHand[i].狀態 == MGObject.MG_STATUS.手牌 || m_ComData.m_listHand[i].狀態 == MGObject.MG_STATUS.我杠)
                        m_ComData.m_listHand[i].編號 = 0;
                }
            }
        }
        #endregion

        public string GetLog_Player()
        {
            // Starts with the sea count and a space, then appends each tile's 名稱 in hand order
            // with no separator.
            string str = m_PlayerData.GetSeaCount() + " ";
            for(int i=0; i<m_PlayerData.m_listHand.Count; i++)
            {
                str += m_PlayerData.m_listHand[i].名稱;
            }
            return str;
        }

    }
}
