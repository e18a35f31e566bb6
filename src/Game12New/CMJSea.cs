/*
 * Lays out a discard pile as a pool of tile views that grows on demand, ten tiles per row. The
 * player's pile fills rightward with new rows going down. The computer's pile fills leftward with
 * new rows going up. SetSea rebuilds the visible pile from a list of tile numbers, and views
 * beyond the list are hidden but kept for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    public class CMJSea : MonoBehaviour
    {
        public CGamePanel m_GamePanel;
        public bool m_bSelf = true;
        private UIWidget m_Widget;
        private List<CMahjong> m_listMJ = new List<CMahjong>();
        /// <summary>
        /// Index of the last shown discard. -1 means none are shown.
        /// </summary>
        private int m_iSeaIndex = -1;

        void Awake()
        {
            m_Widget = GetComponent<UIWidget>();
        }

        public void Init()
        {
            m_iSeaIndex = -1;
            // With the index at -1 this loop starts at 0, so it hides every pooled view.
            for(int i = m_iSeaIndex + 1, max = m_listMJ.Count; i < max; i++)
            {
                m_listMJ[i].gameObject.SetActive(false);
            }
        }

        public void SetSea(List<int> listSea)
        {
            //沒棄牌
            if(listSea.Count == 0)
            {
                for(int i = 0, max = m_listMJ.Count; i < max; i++)
                {
                    m_listMJ[i].gameObject.SetActive(false);
                }

                return;
            }

            // Restarting at -1 makes the list overwrite the pile from its first position.
            m_iSeaIndex = -1;
            for(int i = 0, max = listSea.Count; i < max; i++)
            {
                AddSeaMJ(listSea[i]);
            }
        }

        private void AddSeaMJ(int iNum)
        {
            m_iSeaIndex++;

            // Creates views until the pool reaches the current index. Once created, a view is
            // never removed.
            while(m_listMJ.Count <= m_iSeaIndex)
            {
                CMahjong MJ;
                int i = m_listMJ.Count;

                MJ = NGUITools.AddChild(gameObject, m_GamePanel.m_PrefabMJ).GetComponent<CMahjong>();
                
                //玩家
                //從左下規劃，開新列
                if (m_bSelf)
                {
                    // Column i % 10 and row i / 10. For example, i = 23 goes to column 3 of the
                    // third row.
                    MJ.SetPos((i % 10) * Game12Main.INT_MJ_WIDTH, -(i / 10) * Game12Main.INT_MJ_FULL_H);
                }
                //從右上規劃，開新列
                //電腦
                else
                {
                    MJ.SetPos(-(i % 10) * Game12Main.INT_MJ_WIDTH, (i / 10) * Game12Main.INT_MJ_FULL_H);
                }
                m_listMJ.Add(MJ);
            }
        
            // D2 gives two-digit faces, for example 5 becomes "05".
            m_listMJ[m_iSeaIndex].SetMahjong(iNum.ToString("D2"), false);
            m_listMJ[m_iSeaIndex].SetDepth(m_Widget.depth + 1);
            m_listMJ[m_iSeaIndex].gameObject.SetActive(true);

            //剩下的牌關閉
            for (int i = m_iSeaIndex + 1, max = m_listMJ.Count; i < max; i++)
            {
                m_listMJ[i].gameObject.SetActive(false);
            }
        }
    }
}
