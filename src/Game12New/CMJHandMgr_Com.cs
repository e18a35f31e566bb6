/*
 * Shows the computer opponent's hand mirrored: slot 0 sits at the right, and meld groups are laid
 * out from the right edge going left. PlayDeal reveals one of 13 tiles per frame through Update
 * and then stops, and PlaySwitch shrinks the base while Update regrows it after 15 frames.
 * PlayDraw and PlayDiscard work immediately. Discarding re-lays the hand through SetHandMJ and
 * plays the sound for the last discard. Faces come from m_Main.m_DataMgr.m_ComData.m_listHand,
 * with index 13 as the drawn tile.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    public class CMJHandMgr_Com : MonoBehaviour
    {
        public Game12New.Game12Main m_Main;
        public UIWidget m_wiMJBase;
        public CMahjong[] m_MJs = new CMahjong[13];
        public CMahjong m_DrawMJ;
        public CMJGroup[] m_MJGroups = new CMJGroup[4];
        private UISprite m_spListen;
        private int m_iGroupIndex = 0;

        //階段:0關閉、1發牌、2切換
        private int m_iStep = 0;
        /// <summary>
        /// Frame counter for the current step, reset by PlayDeal and PlaySwitch.
        /// </summary>
        private int m_iTickTime = 0;

        //===================================================
        //主執行續
        //===================================================
        void Update()
        {
            //關閉
            if (m_iStep == 0)
            {
                return;
            }
            //發牌
            else if (m_iStep == 1)
            {
                // Ticks 0 to 12 reveal one tile per frame. Tick 13 ends the deal, and unlike the
                // player's hand no face-down flip follows.
                if (m_iTickTime < 13)
                {
                    m_MJs[m_iTickTime].gameObject.SetActive(true);
                }
                else
                {
                    m_iStep = 0;
                    return;
                }
                    

                m_iTickTime++;
            }
            //切換
            else if (m_iStep == 2)
            {
                if (m_iTickTime == 15)
                {
                    // Grows the base back from 0 to 1, the reverse of the shrink in PlaySwitch.
                    CWidgetTween.PlayScale(m_wiMJBase, 0 ,1, 10);
                    
                    m_iStep = 0;
                    return;
                }
                m_iTickTime++;
            }
        }
        
        /// <summary>
        /// 發牌
        /// </summary>
        public void PlayDeal()
        {
            // Uses depth 3, where the player's hand uses 4.
            SetDepth(3);

            for (int i = 0; i < 13; i++)
            {
                m_MJs[i].SetMahjong(m_Main.m_DataMgr.m_ComData.m_listHand[i].名稱, true);
                // Uses x = INT_MJ_WIDTH * (12 - i), so slot 0 is rightmost and slot 12 sits at 0.
                m_MJs[i].SetPos(Game12Main.INT_MJ_WIDTH * (12 - i), 0);
                m_MJs[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < m_MJGroups.Length; i++)
            {
                m_MJGroups[i].gameObject.SetActive(false);
            }
            m_DrawMJ.gameObject.SetActive(false);

            m_iTickTime = 0;
            m_iStep = 1;
        }

        public void PlayDraw()
        {
            // Reads hand entry 13, so the computer's hand data must hold 14 entries when this is
            // called.
            m_DrawMJ.SetMahjong(m_Main.m_DataMgr.m_ComData.m_listHand[13].名稱, true);
            m_DrawMJ.gameObject.SetActive(true);
        }

        public void PlayDiscard()
        {
            m_DrawMJ.gameObject.SetActive(false);
            SetHandMJ(m_Main.m_DataMgr.m_ComData.m_listHand, true);
            // Plays the tile sound for the most recent discard after the hand is re-laid.
            m_Main.PlayMJSound(m_Main.m_DataMgr.m_ComData.GetLastSea());
        }
        
        /// <summary>
        /// Follows the same entry rules as the player's SetHandMJ, but uses mirrored x positions
        /// and makes no dora calls.
        /// </summary>
        public void SetHandMJ(List<MGObject> MGObjs, bool bStand = true)
        {
            m_iGroupIndex = 0;

            for (int i = 0, nGroupW = 0; i < MGObjs.Count; i++)
            {
                MGObject mg = MGObjs[i];

                //最右邊為抽牌牌
                if (i == 13)
                {
                    m_DrawMJ.SetMahjong(mg.名稱, bStand);
                }
                //非組合
                else if (mg.狀態 == 0)
                {
                    m_MJs[i].SetMahjong(mg.名稱, bStand);
                    m_MJs[i].SetPos(Game12Main.INT_MJ_WIDTH * (12 - i), 0);
                }
                //組合
                else
                {
                    string sNmae = MGObjs[i].名稱 + MGObjs[i + 1].名稱 + MGObjs[i + 2].名稱;

                    m_MJGroups[m_iGroupIndex].SetGroup(mg.狀態, sNmae);
                    // Groups are placed leftward from 13 * INT_MJ_WIDTH + 40. Each group's right
                    // edge sits 5 units left of the previous group, so the second group moves left
                    // by the first group's iGroupW + 5.
                    m_MJGroups[m_iGroupIndex].SetPos(Game12Main.INT_MJ_WIDTH * 13 + 40 - m_MJGroups[m_iGroupIndex].iGroupW - nGroupW, 0);
                    nGroupW += m_MJGroups[m_iGroupIndex].iGroupW + 5;
                    m_iGroupIndex++;

                    m_MJs[i].gameObject.SetActive(false);
                    m_MJs[i + 1].gameObject.SetActive(false);
                    m_MJs[i + 2].gameObject.SetActive(false);


                    i += 2;
                }
            }

            for (int i = m_iGroupIndex; i < m_MJGroups.Length; i++)
            {
                m_MJGroups[i].gameObject.SetActive(false);
            }

            // Any list shorter than 14 entries hides the drawn tile.
            if(MGObjs.Count < 14)
            {
                m_DrawMJ.gameObject.SetActive(false);
            }
        }

        public void SetDepth(int iDepth)
        {
            for (int i = 0, max = m_MJs.Length; i < max; i++)
            {
                m_MJs[i].SetDepth(iDepth);
            }
            for (int i = 0, max = m_MJGroups.Length; i < max; i++)
            {
                m_MJGroups[i].SetDepth(iDepth);
            }
            m_DrawMJ.SetDepth(iDepth);

            if (m_spListen == null)
            {
                // The computer's listen sprite is fetched on first use and then cached.
                m_spListen = m_Main.m_GamePanel.m_goListen_Com.GetComponent<UISprite>();
            }
            m_spListen.depth = iDepth;
        }

        public void PlaySwitch()
        {
            for (int i = 0, max = m_MJs.Length; i < max; i++)
            {
                // Only the faces change here. Dora flags are not touched, because this hand never
                // sets them.
                m_MJs[i].SetMahjong("00", true);
            }
            for (int i = 0, max = m_MJGroups.Length; i < max; i++)
            {
                m_MJGroups[i].gameObject.SetActive(false);
            }

            CWidgetTween.PlayScale(m_wiMJBase, 1, 0, 10);
            m_iTickTime = 0;
            m_iStep = 2;
        }
    }
}
