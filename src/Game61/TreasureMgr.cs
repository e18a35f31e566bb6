/*
 * Drives six TreasureBar reels and a matching set of large icons shown for winning reels. Play
 * gives each reel its target and each TreasureShow the same index. Update then starts the reels
 * one after another, one every three frames, and Stop stops them in the same staggered order.
 * ShowTreasure and ResetTreasureShow switch between the win display and the normal state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class TreasureMgr : MonoBehaviour
    {
        public enum enuStatus
        {
            NoAction = 0,
            Run,
            Stop
        }

        /// <summary>
        /// Holds the four icon objects under one background slot, named with suffixes 25 to 28 like
        /// the reel sprites, and shows at most the one picked by Set.
        /// </summary>
        public class TreasureShow
        {
            GameObject[] m_Unit = new GameObject[4];

            int m_iIndex = -1;

            public TreasureShow(GameObject obj)
            {
                for (int i = 0; i < 4; i++)
                {
                    m_Unit[i] = obj.transform.Find("BounsGame_SlotIcon_" + (i + 25)).gameObject;
                    m_Unit[i].SetActive(false);
                }
                Reset();
            }

            public void Set(int index)
            {
                m_iIndex = index;
            }

            public void Show()
            {
                // Nothing shows when no index has been set since the last Reset.
                if(m_iIndex >= 0)
                {
                    m_Unit[m_iIndex].SetActive(true);
                }
            }

            public void Reset()
            {
                for (int i = 0; i < 4; i++)
                {
                    m_Unit[i].SetActive(false);
                }

                m_iIndex = -1;
            }
        }

        List<TreasureShow> m_TreasureShows = new List<TreasureShow>();

        [HideInInspector]
        public enuStatus m_enuStatus = enuStatus.NoAction;

        readonly int m_iCount = 6;
        readonly int m_iTick = 3;

        int m_iTimer = 0;
        
        public TreasureBar[] m_TreasureBar;

        int i;

        private void Awake()
        {
            //レバーの数
            for (i = 0; i < m_iCount; i++)
            {
                // Each reel gets one icon slot (three units) of height 111.
                m_TreasureBar[i].SetBar(1, 111, "icon_");
                m_TreasureBar[i].Reset();
                m_TreasureShows.Add(new TreasureShow(transform.Find("BGPanel/BG/Bg_icon_" + (i + 1).ToString("00")).gameObject));
            }
        }
        void Update()
        {
            if (m_enuStatus == enuStatus.NoAction)
                return;

            if (m_enuStatus == enuStatus.Run)
            {
                m_iTimer++;

                // Every third frame starts the next reel: frame 3 starts reel 0, frame 6 reel 1,
                // and so on up to frame 18 and reel 5, after which the manager goes idle.
                if (m_iTimer % m_iTick == 0)
                {
                    m_TreasureBar[m_iTimer / m_iTick - 1].SetRun();

                    if ((m_iTimer / m_iTick) == m_iCount)
                    {
                        m_enuStatus = enuStatus.NoAction;
                        m_iTimer = 0;
                    }
                }
            }
            else if (m_enuStatus == enuStatus.Stop)
            {
                m_iTimer++;

                if (m_iTimer % m_iTick == 0)
                {
                    m_TreasureBar[m_iTimer / m_iTick - 1].SetStop();

                    if ((m_iTimer / m_iTick) == m_iCount)
                    {
                        m_enuStatus = enuStatus.NoAction;
                        m_iTimer = 0;
                    }
                }
            }
        }

        /// <summary>
        /// data needs at least six entries, each from 0 to 3, since each is used both as a reel
        /// target and as an index into four icons.
        /// </summary>
        public void Play(List<int> data)
        {
            for (i = 0; i < m_iCount; i++)
            {
                //レバーにターゲットを与える
                m_TreasureBar[i].SetTarget(data[i]);

                m_TreasureShows[i].Set(data[i]);
            }

            m_iTimer = 0;
            m_enuStatus = enuStatus.Run;
        }

        public void Stop()
        {
            m_iTimer = 0;
            m_enuStatus = enuStatus.Stop;
        }

        //派手演出
        public void ShowTreasure(bool[] data)
        {
            for (i = 0; i < m_iCount; i++)
            {
                if (data[i])
                {
                    m_TreasureShows[i].Show();
                }

                // A winning reel hides its own resting icon under the large one; a losing reel is
                // dimmed.
                m_TreasureBar[i].SetMask(!data[i]);
            }
        }

        /// <summary>
        /// Undoes ShowTreasure: hides every large icon and restores the reel icons with no mask.
        /// </summary>
        public void ResetTreasureShow()
        {
            for (i = 0; i < m_iCount; i++)
            {
                m_TreasureShows[i].Reset();
                m_TreasureBar[i].ResetMask();
            }
        }

    }
}
