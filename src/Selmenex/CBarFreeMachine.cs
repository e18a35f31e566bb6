/*
 * Drives a free-game reel strip by wrapping a CBarManager. Play and TurboPlay reset the counters,
 * give every bar unit the same auto-stop tick and speed, and start the strip. The stop-tick
 * setters then stagger when each unit halts. Start must run first, because it initialises
 * m_LongBar with this machine and subscribes OnBarStop to its finish event. Each finish event goes
 * straight to the owning CFreeGame, and tick, which the owner must call every step, raises
 * OnBarStart on m_Main fifteen ticks after a play begins. Most other public methods pass icon
 * alpha, scale, lock and sprite changes to m_LongBar unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

using NorleZo;

namespace Selmenex
{
    public class CBarFreeMachine : MonoBehaviour
    {
        /// <summary>
        /// Raised by SetExpectStopTick with the stop tick of the unit at position index. It is
        /// skipped when nothing is subscribed.
        /// </summary>
        public delegate void FUNDEF_Expect(int index);
        public event FUNDEF_Expect m_funExpect;

        public CFreeGame m_Main;
        public CBarManager m_LongBar;

        /// <summary>
        /// Gap in ticks between the stop times of neighbouring units in the staggered stop
        /// schedules.
        /// </summary>
        public int iBarStopTick = 5;

        /// <summary>
        /// Count of finish events since the last forward to m_Main. OnBarStop resets it on every
        /// event.
        /// </summary>
        private int iStopCount = 0;


        /// <summary>
        /// Counts tick calls since Play or TurboPlay. At 15 the start callback fires.
        /// </summary>
        private int iTime = 0;
        /// <summary>
        /// True from Play or TurboPlay until tick has fired OnBarStart once.
        /// </summary>
        private bool m_bPlay = false;

        [HideInInspector]
        public bool m_bTurboMode = false;

        [HideInInspector]
        public bool m_bSpecialMode = true;

        // Use this for initialization
        void Start()
        {
            m_LongBar.Init(this);
            // Without this subscription m_Main would never learn that the strip has stopped.
            m_LongBar.m_funFinish += OnBarStop;
            setSpecialIcon(true);
        }

        /// <summary>
        /// Fills all 20 target slots with icon id 20 and assigns them as the bonus target.
        /// </summary>
        public void SetInitFreeMachine()
        {
            List<int> listIcons = new List<int>();
            for (int i = 0; i < 20; i++)
            {
                listIcons.Add(20);
            }

            setIninIcon(listIcons);
        }

        /// <summary>
        /// Copies exactly the first 20 entries and ignores any extra ones. List.CopyTo throws
        /// ArgumentException when listIcons has fewer than 20.
        /// </summary>
        public void setIninIcon(List<int> listIcons)
        {
            int[] aryFinIcon = new int[20];

            listIcons.CopyTo(0, aryFinIcon, 0, 20);

            m_LongBar.AssignBonusTarget(aryFinIcon);
        }

        /// <summary>
        /// Resets the mode flag and counters so tick counts from zero. Each unit gets auto-stop
        /// tick 150 and speed 70, and the manager starts with mode 0.
        /// </summary>
        public void Play()
        {
            m_bTurboMode = false;
            iStopCount = 0;
            iTime = 0;
            m_bPlay = true;
            for (int i = 0; i < m_LongBar.m_listBarUnit.Count; i++)
            {
                m_LongBar.m_listBarUnit[i].m_iAutoStopTick = 150;
                m_LongBar.m_listBarUnit[i].m_fRunSpeed = 70;
            }

           

            m_LongBar.play(0, null);
        }

        /// <summary>
        /// Same per-unit values as Play, but it sets m_bTurboMode and starts the manager with mode
        /// 1.
        /// </summary>
        public void TurboPlay()
        {
            m_bTurboMode = true;
            iStopCount = 0;
            iTime = 0;
            m_bPlay = true;
            for (int i = 0; i < m_LongBar.m_listBarUnit.Count; i++)
            {
                m_LongBar.m_listBarUnit[i].m_iAutoStopTick = 150;
                m_LongBar.m_listBarUnit[i].m_fRunSpeed = 70;
            }

            m_LongBar.play(1, null);
        }

        public void Stop()
        {
            m_LongBar.allStop();
        }

        /// <summary>
        /// Same 20-entry copy rule as setIninIcon, but the array goes to the manager's SetTarget
        /// instead of AssignBonusTarget.
        /// </summary>
        public void SetTarget(List<int> listIcons)
        {
            int[] aryFinIcon = new int[20];

            listIcons.CopyTo(0, aryFinIcon, 0, 20);

            m_LongBar.SetTarget(aryFinIcon);

        }

        /// <summary>
        /// Also stores bTurbo in m_bTurboMode. In turbo mode iTick is replaced with 10 and set on
        /// units 0 to 3 only, so the strip needs at least four units. Otherwise unit i stops at
        /// iTick + i * iBarStopTick: with iTick 30 and iBarStopTick 5 the units stop at 30, 35, 40
        /// and so on.
        /// </summary>
        public void SetAutoStopTick(int iTick, bool bTurbo = false)
        {
            m_bTurboMode = bTurbo;
            int iListBarUnitCount = m_LongBar.m_listBarUnit.Count;
            if (m_bTurboMode)
            {
                iTick = 10;
                if (iTick == 10)
                {
                    ((CBarUnit)m_LongBar.m_listBarUnit[0]).SetAutoStopTick(iTick);
                    ((CBarUnit)m_LongBar.m_listBarUnit[1]).SetAutoStopTick(iTick);
                    ((CBarUnit)m_LongBar.m_listBarUnit[2]).SetAutoStopTick(iTick);
                    ((CBarUnit)m_LongBar.m_listBarUnit[3]).SetAutoStopTick(iTick);

                }
                else
                {
                    for (int i = 0; i < iListBarUnitCount; i++)
                    {
                        ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(iTick);
                    }
                }
            }
            else
            {
                for (int i = 0; i < iListBarUnitCount; i++)
                {
                    ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(iTick + i * iBarStopTick);
                }
            }

        }

        /// <summary>
        /// Units 0 to indexBonus stop at Tick + i * iBarStopTick, and the later units at ExpectTick
        /// + i * (iBarStopTick + 2). Example with Tick 20, ExpectTick 60, iBarStopTick 5, index 1,
        /// indexBonus 2 and five units: units 0 to 2 stop at 20, 25 and 30, m_funExpect receives
        /// 25, and units 3 and 4 stop at 81 and 88. indexBonus must be below the unit count, and
        /// the event fires only when index lies in 0 to indexBonus.
        /// </summary>
        public void SetExpectStopTick(int Tick, int ExpectTick, int index, int indexBonus)
        {
            for (int i = 0; i < indexBonus + 1; i++)
            {
                ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(Tick + i * iBarStopTick);

                if (i == index)
                {
                    if (m_funExpect != null)
                    {
                        m_funExpect(Tick + i * iBarStopTick);
                    }
                }
            }

            for (int i = indexBonus + 1; i < m_LongBar.m_listBarUnit.Count; i++)
            {
                if (i + 1 == m_LongBar.m_listBarUnit.Count)
                {
                    ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(ExpectTick + i * (iBarStopTick + 2));
                }
                else
                {
                    ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(ExpectTick + i * (iBarStopTick + 2));
                }
            }
        }

        public void SetStop()
        {
        }

        public CSlotUnit GetSlotUnit(int index)
        {
            return m_LongBar.GetSlotUnit(index);
        }

        public void PlayStopSoundOnce()
        {
        }

        /// <summary>
        /// This method and the three below pass the index and flag lists through with a fixed alpha
        /// of 0.01.
        /// </summary>
        public void setIconAlpha(List<int> ary, List<bool> bAry)
        {
            m_LongBar.setIconAlpha(0.01f, ary, bAry);
        }

        public void setFreeIconAlpha(List<int> ary, List<bool> bAry)
        {
            m_LongBar.setFreeIconAlpha(0.01f, ary, bAry);
        }

        public void setFreeIconAddAlpha(List<int> ary, List<bool> bAry)
        {
            m_LongBar.setFreeIconAddAlpha(0.01f, ary, bAry);
        }

        public void setLuckyWheelAlpha(List<int> ary, List<bool> bAry)
        {
            m_LongBar.setLuckyWheelAlpha(0.01f, ary, bAry);
        }

        /// <summary>
        /// The flag list has 17 entries with only position 16 true, so only that slot gets alpha
        /// 0.01. setBonusIconAlpha1 sends the same list with alpha 1.
        /// </summary>
        public void setBonusIconAlpha0()
        {
            List<bool> aryB = new List<bool>() { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true };
            m_LongBar.setIcon16Alpha(0.01f, aryB);
        }

        public void setBonusIconAlpha1()
        {
            List<bool> aryB = new List<bool>() { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true };
            m_LongBar.setIcon16Alpha(1, aryB);
        }

        /// <summary>
        /// Puts every icon back to full alpha, then resets the colours.
        /// </summary>
        public void setAllIconAlpha()
        {
            m_LongBar.setIconAlpha(1);

            m_LongBar.setIconColor();
        }

        public void setIconGray(List<bool> ary)
        {
        }

        public void setIconColor()
        {
        }

        public void setWildIcon(int index)
        {
            m_LongBar.setIconWild(index);
        }

        public void setIconBoom(int index, int iconIndex)
        {
            m_LongBar.setIconBoom(index, iconIndex);
        }

        public void setSpriteIconName(int index, int iName)
        {
            m_LongBar.setIconName(index, iName);
        }

        public void playIconAlpha0(int index)
        {
            m_LongBar.PlayIconAlpha0(index);
        }

        public void playIconAlpha1(int index)
        {
            m_LongBar.PlayIconAlpha1(index);
        }

        public void playIconScale0(int index)
        {
            m_LongBar.PlayIconScale0(index);
        }

        public void setIconScale0(int index)
        {
            m_LongBar.setScale0(index);
        }

        public void playIconScale1(int index)
        {
            m_LongBar.PlayIconScale1(index);
        }

        /// <summary>
        /// 設置隨機轉動初始不轉動停止幾個滾輪
        /// </summary>
        /// <param name="count">幾個滾輪</param>
        public void setNoRunStop(int count)
        {
            m_LongBar.setNoRunBack(count);

        }

        public void setLock(int index, bool b)
        {
            m_LongBar.setLock(index, b);

        }

        public void setSpecialIcon(bool b)
        {
            m_LongBar.setSpecialIcon(b);

        }

        public void setInitFreeIcon()
        {
            m_LongBar.setInitFreeIcon();
        }

        /// <summary>
        /// iStopCount is at least 1 after the increment, so every finish event from m_LongBar
        /// reaches m_Main at once and the counter returns to 0.
        /// </summary>
        void OnBarStop()
        {
            iStopCount += 1;
            if (iStopCount >= 1)
            {
                iStopCount = 0;
                m_Main.OnBarStop();
            }
        }

        void OnBarStart()
        {
            m_Main.OnBarStart();
        }

        /// <summary>
        /// While m_bPlay is set, each call counts up. On the 15th call after a play it clears
        /// m_bPlay and notifies m_Main through OnBarStart, so later calls do nothing until the next
        /// play.
        /// </summary>
        public void tick()
        {
            if (m_bPlay)
            {
                iTime++;
                if (iTime == 15)
                {
                    m_bPlay = false;
                    iTime = 0;
                    OnBarStart();
                }
            }
        }
    }
}
