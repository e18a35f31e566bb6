/*
 * Decides which action buttons the player gets and shows the bar only when at least one of them is
 * enabled. Each check asks Judger about the hand in m_Main.m_DataMgr.m_PlayerData. CheckDraw runs
 * after the player's own draw, CheckComDiscard after the opponent discards, and CheckAfterGun
 * after a gun. The gun and eat options found are stored in m_DataMgr.m_listGun and m_listEat, and
 * CDataMgr.GetEatIndex reads m_listEat by position. Awake creates the Judger, so these checks rely
 * on the object having been active once.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Game12New
{
    /// <summary>
    /// 處理按鈕管理器
    /// </summary>
    public class CButtonBar : MonoBehaviour
    {
        public Game12Main m_Main;
        public UIButton m_btnGoal;
        public UIButton m_btnListen;
        public UIButton m_btnGun;
        public UIButton m_btnBump;
        public UIButton m_btnEat;
        private Judger m_Judger;

        /// <summary>
        /// Shows or hides the whole bar through the GameObject's active flag; each button keeps its
        /// own isEnabled state.
        /// </summary>
        public bool IsShow
        {
            get
            {
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// 檢查摸牌後是否有足夠按鈕
        /// 接牌/槓/聽 都有狀態的話顯示
        /// </summary>
        public void CheckDraw()
        {
            // Becomes true as soon as any button is enabled, and decides IsShow at the end.
            bool iShow = false;
            string namePattern = string.Empty; // 判斷胡牌 未用到但參數為必要
            #region Check Btn
            
            string listenInfo = string.Empty;
            #region Goal
            // null is passed as the extra tile, unlike CheckComDiscard, which passes the discarded
            // tile there.
            if (m_Judger.判斷胡牌(m_Main.m_DataMgr.m_PlayerData.m_listHand, new List<MGObject>(), null, ref namePattern) > 0)
            {
                iShow = true;
                m_btnGoal.isEnabled = true;
            }
            else
            {
                m_btnGoal.isEnabled = false;
            }
            #endregion
            // In auto-play neither listen nor gun is offered, but goal still is.
            if (m_Main.m_GamePanel._bAutoPlay)
            {
                m_btnListen.isEnabled = false;
                m_btnGun.isEnabled = false;
            }
            else
            {
                #region Listen
                bool bListen = false;
                // 聽牌 檢測手牌狀態
                int i = 0;
                // Scans positions 0, 3, 6 and 9, one per three-tile block. The first block whose
                // tile is not 我杠 ends the scan, and if that tile is not 手牌 either, i becomes 13
                // and the listen check is skipped. Example: 我杠 at 0 and 手牌 at 3 leave i at 3; four
                // 我杠 blocks leave i at 12.
                for (; i < 12; i += 3)
                {
                    if (m_Main.m_DataMgr.m_PlayerData.m_listHand[i].m_狀態 != MGObject.MG_STATUS.我杠)
                    {
                        if (m_Main.m_DataMgr.m_PlayerData.m_listHand[i].m_狀態 != MGObject.MG_STATUS.手牌)
                        {
                            i = 13;
                        }
                        break;
                    }
                }
                if (i != 13)
                {
                    listenInfo = string.Empty;
                    // Tries each index from i to the end; the first non-empty string from 判斷聽牌
                    // enables listen and stops the search.
                    for (int j = i; j < m_Main.m_DataMgr.m_PlayerData.m_listHand.Count; j++)
                    {
                        listenInfo = m_Judger.判斷聽牌(m_Main.m_DataMgr.m_PlayerData.m_listHand, j);
                        if (listenInfo != string.Empty)
                        {
                            bListen = true;
                            break;
                        }
                    }
                }
                if (bListen)
                {
                    iShow = true;
                    m_btnListen.isEnabled = true;
                }
                else
                {
                    m_btnListen.isEnabled = false;
                }

                //杠判断
                m_Main.m_DataMgr.m_listGun.Clear();
                // The previous list is emptied, then the field is replaced by the list the Judger
                // returns.
                m_Main.m_DataMgr.m_listGun = m_Judger.GetGunSelf(m_Main.m_DataMgr.m_PlayerData.m_listHand);
                if (m_Main.m_DataMgr.m_listGun.Count != 0)
                {
                    iShow = true;
                    m_btnGun.isEnabled = true;
                }
                else
                {
                    m_btnGun.isEnabled = false;
                }
                #endregion
            }

            #region Bump Eat
            //碰判断
            m_btnBump.isEnabled = false;
            //吃判断
            m_btnEat.isEnabled = false;
            #endregion
            
            #endregion
            // Bump and eat are always off after the player's own draw, so only goal, listen or gun
            // can make the bar show.
            IsShow = iShow;
        }

        /// <summary>
        /// 檢查敵人打出牌後，我家能不能GOAL、吃、碰、槓
        /// </summary>
        /// <param name="iTarget"></param>
        public void CheckComDiscard(int iTarget)
        {
            // Clears every button first, so only what this check finds is enabled.
            CloseBtn();
            bool iShow = false;
            #region Check Btn
            string namePattern = string.Empty;
            // The discarded number is wrapped as a 手牌 MGObject and passed as the extra argument to
            // 判斷胡牌.
            MGObject obj = new MGObject();
            obj.編號 = iTarget;
            obj.狀態 = MGObject.MG_STATUS.手牌;
            if (m_Judger.判斷胡牌(m_Main.m_DataMgr.m_PlayerData.m_listHand, new List<MGObject>(), obj, ref namePattern) > 0)
            {
                iShow = true;
                m_btnGoal.isEnabled = true;
            }
            // Check Gun
            if (m_Main.m_DataMgr.m_PlayerData.GetSeaCount() < 20)
            {
                if (!m_Main.m_GamePanel._bAutoPlay)
                {
                    if (m_Judger.GetGun(m_Main.m_DataMgr.m_PlayerData.m_listHand, iTarget) != 0)
                    {
                        m_btnGun.isEnabled = true;
                        iShow = true;
                    }

                    m_Main.m_DataMgr.m_listEat.Clear();
                    // m_listEat now holds the eat options for iTarget, which GetEatIndex later
                    // picks by position.
                    m_Main.m_DataMgr.m_listEat = m_Judger.GetEat(m_Main.m_DataMgr.m_PlayerData.m_listHand, iTarget);
                    if (m_Main.m_DataMgr.m_listEat.Count != 0)
                    {
                        m_btnEat.isEnabled = true;
                        iShow = true;
                    }
                    if (m_Judger.GetBump(m_Main.m_DataMgr.m_PlayerData.m_listHand, iTarget) > 0)
                    {
                        m_btnBump.isEnabled = true;
                        iShow = true;
                    }
                }
            }
            #endregion
            IsShow = iShow;
        }

        /// <summary>
        /// 開槓後檢查
        /// </summary>
        public void CheckAfterGun()
        {
            // After a gun only goal can be offered; every other button is turned off.
            bool iShow = false;
            // 檢查Goal
            string namePattern = string.Empty;
            if (m_Judger.判斷胡牌(m_Main.m_DataMgr.m_PlayerData.m_listHand, new List<MGObject>(), null, ref namePattern) > 0)
            {
                m_btnGoal.isEnabled = true;
                iShow = true;
            }
            else
            {
                m_btnGoal.isEnabled = false;
            }

            m_btnGun.isEnabled = false;
            m_btnListen.isEnabled = false;
            m_btnBump.isEnabled = false;
            m_btnEat.isEnabled = false;
            IsShow = iShow;
        }

        public void CloseBtn()
        {
            m_btnGoal.isEnabled = false;
            m_btnListen.isEnabled = false;
            m_btnGun.isEnabled = false;
            m_btnBump.isEnabled = false;
            m_btnEat.isEnabled = false;
        }


        /// <summary>
        /// 檢查是否聽牌
        /// </summary>
        /// <param name="listObj"></param>
        /// <returns></returns>
        public bool IsListen(List<MGObject> listObj)
        {
            // Asks 判斷聽牌 with index 13, the 14th position in the list.
            string listenInfo = m_Judger.判斷聽牌(listObj, 13);
            return listenInfo != string.Empty;
        }

        #region MonoBehavior Callback
        private void Awake()
        {
            // The Judger is created here, so no check works before Awake has run.
            m_Judger = new Judger();
        }
        #endregion
    }
}
