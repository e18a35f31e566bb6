/*
 * Shows twelve face-down wall tiles in two rows of six. The top row is drawn above the second row.
 * Init creates the tiles on first use and later only turns them face-down again. SetBaby writes
 * face values onto the first tiles, and SetDepth reapplies the row depth offsets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    public class CMJWall : MonoBehaviour
    {
        public CGamePanel m_GamePanel;
        private UIWidget m_Widget;
        private List<CMahjong> m_listMJ = new List<CMahjong>();

        void Awake()
        {
            m_Widget = GetComponent<UIWidget>();
        }

        public void Init()
        {
            //沒有牌建立
            if(m_listMJ.Count == 0)
            {
                CMahjong MJ;
                // Index 0 to 5 form the top row at y = 0. Index 6 to 11 form the row below it, one
                // INT_MJ_HEIGHT down.
                for(int i = 0; i < 12; i++)
                {
                    MJ = NGUITools.AddChild(gameObject, m_GamePanel.m_PrefabMJ).GetComponent<CMahjong>();
                    MJ.SetMahjong("00", false);
                    
                    MJ.SetPos((i % 6) * Game12Main.INT_MJ_WIDTH, -(i / 6) * Game12Main.INT_MJ_HEIGHT);

                    // The second row gets depth + 1 and the top row depth + 3, so top-row tiles
                    // draw over the row beneath them.
                    if(i >= 6)
                    {
                        MJ.SetDepth(m_Widget.depth + 1);
                    }
                    else
                    {
                        MJ.SetDepth(m_Widget.depth + 3);
                    }

                    m_listMJ.Add(MJ);
                }
            }
            //有牌只需改圖
            else
            {
                for (int i = 0, max = m_listMJ.Count; i < max; i++)
                {
                    m_listMJ[i].SetMahjong("00", false);
                }
            }
        }

        /// <summary>
        /// Overwrites faces starting from the first tile. It needs Init to have run first, and at
        /// most twelve entries fit.
        /// </summary>
        public void SetBaby(List<int> listBaby)
        {
            for (int i = 0, max = listBaby.Count; i < max; i++)
            {
                m_listMJ[i].SetMahjong(listBaby[i].ToString("D2"), false);
            }
        }

        public void SetDepth(int iDepth)
        {
            // Uses the same offsets as Init: +3 for the top row and +1 for the second row.
            for(int i = 0, max = m_listMJ.Count; i < max; i++)
            {
                if(i >= 6)
                {
                    m_listMJ[i].SetDepth(iDepth + 1);
                }
                else
                {
                    m_listMJ[i].SetDepth(iDepth + 3);
                }
            }
        }
        
    }
}
