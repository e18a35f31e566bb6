/*
 * Coordinates five SlotBar columns as one reel set. Play and Stop only change state; Update then
 * starts and stops the bars, either all at once or one after another spaced by PlayTick and
 * StopTick frames. Each bar's onStopEnd feeds CheckBarStop, and when five notifications arrive
 * after Stop or WildMove, the player returns to NO_ACTION, which Play requires. SetSlotPlayer must
 * run first, then Init, and SetTarget before the bars stop.
 */
using UnityEngine;

namespace Game50
{
    public class SlotPlayer : MonoBehaviour
    {
        public enum enuStatus
        {
            NO_ACTION,
            PLAY,
            ROLL,
            STOP,
            IDLE,
            WILDDOWN,
        }
        [HideInInspector]
        public enuStatus m_enuStatus;
        /// <summary>
        /// The loops below assume at least five bars and five WildDownBars.
        /// </summary>
        public SlotBar[] m_BarList;
        public int IconBetween;
        public int IconsCount;
        public string IconName;
        public GameObject m_IconUnit;
        public GameObject m_WildDownUnit;
        public int Height;
        public int Width;
        public WildDownBar[] m_WildDownBars;
        public UIPanel[] m_SlotPanel;

        int i;
        int Timer = 0;
        int m_iIndex;
        /// <summary>
        /// Frames between staggered bar starts; 0 or less starts every bar on the same frame.
        /// </summary>
        public int PlayTick;
        /// <summary>
        /// Frames between staggered stops, counted after the previous bar reaches READYSTOP; 0 or
        /// less stops every bar at once.
        /// </summary>
        public int StopTick;
        /// <summary>
        /// Bar notifications since Stop or WildMove; the round ends at 5.
        /// </summary>
        int m_iStopCount;
        bool m_bFree;
        bool IsWildMove;
        void Update()
        {
            if (m_enuStatus == enuStatus.NO_ACTION)
                return;

            if (m_enuStatus == enuStatus.PLAY)
            {
                // Play presets Timer to PlayTick, so bar 0 starts on the first frame and each next
                // bar PlayTick frames later. The frame after the last start switches to ROLL.
                if (PlayTick > 0)
                {
                    if (m_iIndex >= m_BarList.Length)
                    {
                        m_iIndex = 0;
                        Timer = 0;
                        m_enuStatus = enuStatus.ROLL;
                        return;
                    }
                    else
                        if (Timer == PlayTick)
                    {
                        // Staggered starts use type -2 for free spins and -1 otherwise. The
                        // immediate-start branch uses the same types.
                        m_BarList[m_iIndex].SetRun(m_bFree ? -2 : -1);

                        m_iIndex++;
                        Timer = 0;
                    }
                    Timer++;
                }
                else {
                    for (i = 0; i < m_BarList.Length; i++)
                    {
                        m_BarList[i].SetRun(m_bFree ? -2 : -1);
                    }
                    Timer = 0;
                    m_enuStatus = enuStatus.ROLL;
                }
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                if (StopTick > 0)
                {
                    if (m_iIndex >= m_BarList.Length)
                    {
                        m_iIndex = 0;
                        Timer = 0;
                        m_enuStatus = enuStatus.IDLE;
                    }
                    else
                    {
                        // The current bar gets SetStop when Timer hits StopTick, which is at once
                        // for bar 0 because Stop presets Timer. The player then waits for that bar
                        // to enter READYSTOP before moving on.
                        if (Timer == StopTick)
                            m_BarList[m_iIndex].SetStop();
                        else if (Timer > StopTick && m_BarList[m_iIndex].m_enuStatus == SlotBar.enuStatus.READYSTOP)
                        {
                            m_iIndex++;
                            Timer = 0;
                        }
                        Timer++;
                    }

                }
                else {
                    for (i = 0; i < m_BarList.Length; i++)
                    {
                        m_BarList[i].SetStop();
                    }
                    Timer = 0;
                    m_enuStatus = enuStatus.IDLE;
                }
            }
            else if (m_enuStatus == enuStatus.IDLE)
            {
                // IDLE waits until every bar has raised onStopEnd.
                if (m_iStopCount == 5)
                {
                    m_enuStatus = enuStatus.NO_ACTION;

                }
            }
            else if (m_enuStatus == enuStatus.WILDDOWN)
            {
                if (m_iStopCount == 5)
                {

                    m_enuStatus = enuStatus.NO_ACTION;

                }
            }


        }

        void CheckBarStop()
        {
            m_iStopCount++;
        }

        public void SetSlotPlayer()
        {
            for (i = 0; i < 5; i++)
            {
                // The row pitch is icon height plus spacing, and each bar reports its stop through
                // CheckBarStop.
                m_BarList[i].SetBar(IconsCount, m_IconUnit, Height + IconBetween, IconName, m_WildDownBars[i]);
                m_BarList[i].onStopEnd = CheckBarStop;
                m_WildDownBars[i].Init(4, Height, m_WildDownUnit);
            }
        }

        public void Init(int[][] data)
        {

            for (i = 0; i < 5; i++)
            {
                m_BarList[i].InitIcon(data[i]);
                m_BarList[i].Reset();
            }

            m_enuStatus = enuStatus.NO_ACTION;
        }

        /// <summary>
        /// Shifts each bar vertically by half an icon for each shown row beyond IconsCount-1. With
        /// Height 150 and IconsCount 4, four shown rows give y 75 and three give 0. The first two
        /// panels' clip heights follow bars 0 and 1.
        /// </summary>
        public void SetBarIconsCount(int[] data)
        {
            float f = 0;
            for (i = 0; i < 5; i++)
            {
                f = m_BarList[i].transform.localPosition.x;
                m_BarList[i].transform.localPosition = new Vector2(f, Height / 2 * (data[i] - IconsCount + 1));
            }
            m_SlotPanel[0].baseClipRegion = new Vector4(0, 0, 900, Height * data[0]);
            m_SlotPanel[1].baseClipRegion = new Vector4(0, 0, 900, Height * data[1]);
            
        }

        public void ResetLongData(int[][] data)
        {
            for (i = 0; i < 5; i++)
            {
                m_BarList[i].ResetLongData(data[i]);
            }
        }

        /// <summary>
        /// Ignored unless the player is idle.
        /// </summary>
        public void Play(bool free)
        {
            if (m_enuStatus == enuStatus.NO_ACTION)
            {
                m_bFree = free;
                m_enuStatus = enuStatus.PLAY;
                Timer = PlayTick;
            }
        }

        public void SetTarget(int[][] data)
        {
            for (i = 0; i < 5; i++)
            {
                m_BarList[i].SetTarget(data[i]);
            }
        }

        /// <summary>
        /// Ignored unless the reels are rolling; it clears the stop count that IDLE waits on.
        /// </summary>
        public void Stop()
        {
            if (m_enuStatus == enuStatus.ROLL)
            {
                m_enuStatus = enuStatus.STOP;
                m_iIndex = 0;
                Timer = StopTick;
                m_iStopCount = 0;
            }
        }

        /// <summary>
        /// Enters IDLE and resets the count before asking each bar. Bars with nothing to slide
        /// report at once, so the count still reaches 5. Returns whether any bar slides.
        /// </summary>
        public bool WildMove()
        {
            m_enuStatus = enuStatus.IDLE;
            m_iStopCount = 0;
            IsWildMove = false;
            for (i = 0; i < 5; i++)
            {
                if (m_BarList[i].WildMove(7.5f))
                    IsWildMove = true;
            }
            return IsWildMove;
        }

        public void SetSpecialIconInvisible(bool[][] data, int[][] data2)
        {
            for (i = 0; i < 5; i++)
            {
                m_BarList[i].SetSpecialIconInvisible(data[i], data2[i]);
            }
        }

        public void SetAniIconInvisible(int[][] data)
        {
            for (i = 0; i < 5; i++)
            {
                m_BarList[i].SetAniIconInvisible(data[i]);
            }
        }

        public void ResetIconVisible()
        {
            for (i = 0; i < 5; i++)
            {
                m_BarList[i].ResetIconVisible();
            }
        }

        public void SetBarIcon(int bar, int index, int data)
        {
            m_BarList[bar].SetIcon(index, data);
        }

        /// <summary>
        /// Deactivating a bar also halts its Update until ResetSlotWork reactivates it.
        /// </summary>
        public void SetBarIdle(int bar)
        {
            m_BarList[bar].gameObject.SetActive(false);
        }

        public void ResetSlotWork()
        {
            for (i = 0; i < 5; i++)
            {
                m_BarList[i].gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// A lockicon of 0 or more gives the bar a spin list mixed with that icon and makes it stop
        /// straight onto its targets; negative values use the general list.
        /// </summary>
        public void SetBarRun(int bar, int lockicon)
        {
            m_BarList[bar].SetRun(lockicon);
        }
        public void SetBarStop(int bar)
        {
            m_BarList[bar].SetStop();
        }

        public void SetWildDownWork(bool work)
        {
            for (i = 0; i < 5; i++)
            {
                m_WildDownBars[i].gameObject.SetActive(work);
            }
        }
    }
}
