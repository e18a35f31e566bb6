/*
 * Drives a slot-style bar display through one CBarManager. It loads 20-value icon lists into the
 * bars, starts normal or turbo spins, staggers each bar's automatic stop tick, and forwards icon
 * alpha, wild, boom and animation requests. Start must run first, since it links the manager to
 * this machine and subscribes OnBarStop to its finish event. After Play or TurboPlay, a caller is
 * expected to call tick repeatedly; the fifteenth call reports the spin start to m_Main, and each
 * manager finish is reported to m_Main through OnBarStop. The turbo and special-mode flags set
 * here are read back by the manager and the bar units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selmenex
{
    public class CBarMachine : MonoBehaviour
    {
        //BarManager
        public delegate void FUNDEF_Expect(int index);

        public Game80Main m_Main;

        public CBarManager m_LongBar;

        /// <summary>
        /// Spacing in ticks between consecutive bars' stop times, used in normal mode by
        /// SetAutoStopTick and in SetExpectStopTick.
        /// </summary>
        public int iBarStopTick = 5;

        /// <summary>
        /// Counts finish events since the last report to m_Main; Play, TurboPlay and OnBarStop
        /// reset it.
        /// </summary>
        private int iStopCount;
        /// <summary>
        /// Ticks counted by tick since the spin started; it only advances while m_bPlay is set.
        /// </summary>
        private int iTime;

        [HideInInspector]
        public bool m_bSpecialMode = true; // 출력변경기능 / 현재 전광판 상태 체크, CBarManager에서 m_BarMachine을 통해 접근해서 값을 얻어온다  

        private bool m_bPlay; //머신슬롯이 돌고있는지... 체크   bool 변수..

        [HideInInspector]
        public bool m_bTurboMode; // 터보,퀵 모드 체크하는 변수..

        /// <summary>
        /// Raised by SetExpectStopTick with the stop tick of the bar picked by its index argument.
        /// </summary>
        public event FUNDEF_Expect m_funExpect;

        private void Start()
        {
            // Init hands this machine to the manager so IsSpecialMode, CheckTurboStop and the
            // bars' stop sounds can read its flags.
            m_LongBar.Init(this);

            m_LongBar.m_funFinish += OnBarStop;
        }

        //새로운 머신 생성...
        public void setNewMachine()
        {
            // Fills all 20 cells with the same icon value; AssignTarget paints them at once
            // instead of waiting for a spin.
            int[] aryI = new int[20] { 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7 };

            m_LongBar.AssignTarget(aryI);
        }

        public void setIninIcon(List<int> listIcons)
        {
            int[] aryI = new int[20];

            // List.CopyTo throws ArgumentException when the list holds fewer than 20 items; items
            // past the twentieth are ignored.
            listIcons.CopyTo(0, aryI, 0, 20);

            m_LongBar.AssignTarget(aryI);
        }

        #region public Fuction
        /// <summary>
        /// Resets the stop and start counters and gives every bar the same default stop tick and
        /// run speed, then starts the manager in mode 0. SetAutoStopTick or SetExpectStopTick can
        /// replace the default 150 afterwards.
        /// </summary>
        public void Play()
        {
            m_bTurboMode = false;
            iStopCount = 0;
            iTime = 0;
            m_bPlay = true;

            for (int i = 0; i < m_LongBar.m_listBarUnit.Count ; i++)
            {
                m_LongBar.m_listBarUnit[i].m_iAutoStopTick = 150;
                m_LongBar.m_listBarUnit[i].m_fRunSpeed = 70f;
            }

            m_LongBar.play(0, null);
        }

        public void TurboPlay()
        {
            // The turbo flag later limits which bars play stop sounds and lets the manager's
            // CheckTurboStop act.
            m_bTurboMode = true;

            iStopCount = 0;
            iTime = 0;
            m_bPlay = true;

            for (int i = 0; i < m_LongBar.m_listBarUnit.Count; i++)
            {
                m_LongBar.m_listBarUnit[i].m_iAutoStopTick = 150;
                m_LongBar.m_listBarUnit[i].m_fRunSpeed = 70f;
            }

            m_LongBar.play(1, null);
        }

        public void Stop()
        {
            m_LongBar.allStop();
        }

        public void SetTarget(List<int> listIcons)
        {
            int[] aryI = new int[20];

            listIcons.CopyTo(0, aryI, 0, 20);

            // Unlike setIninIcon, the manager's SetTarget only stores the targets for the coming
            // stop and re-arms its turbo stop.
            m_LongBar.SetTarget(aryI);
        }

        /// <summary>
        /// In normal mode each bar's stop tick is offset by its position: with iTick 30 and
        /// iBarStopTick 5, bars 0 to 3 stop at 30, 35, 40 and 45. In turbo mode the passed tick is
        /// replaced by 10, and only the first four bars are set, all to the same tick, so the list
        /// must hold at least four bars.
        /// </summary>
        public void SetAutoStopTick(int iTick, bool bTurbo = false)
        {
            m_bTurboMode = bTurbo;

            int iCount = m_LongBar.m_listBarUnit.Count;

            if (m_bTurboMode) //터보일때..
            {
                iTick = 10;

                ((CBarUnit)m_LongBar.m_listBarUnit[0]).SetAutoStopTick(iTick);
                ((CBarUnit)m_LongBar.m_listBarUnit[1]).SetAutoStopTick(iTick);
                ((CBarUnit)m_LongBar.m_listBarUnit[2]).SetAutoStopTick(iTick);
                ((CBarUnit)m_LongBar.m_listBarUnit[3]).SetAutoStopTick(iTick);
            }
            else //노멀 일때...
            {
                for (int i = 0; i < iCount; i++)
                {
                    ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(iTick + i * iBarStopTick);
                }
            }
        }

        /// <summary>
        /// Bars up to indexBonus stop on the normal stagger from Tick. The rest are pushed out from
        /// ExpectTick with the wider step iBarStopTick + 2. Example with Tick 30, ExpectTick 60,
        /// iBarStopTick 5, indexBonus 1 and four bars: bars 0 and 1 stop at 30 and 35, bars 2 and 3
        /// at 74 and 81. m_funExpect is raised only when index lies in 0..indexBonus.
        /// </summary>
        public void SetExpectStopTick(int Tick, int ExpectTick, int index, int indexBonus)
        {
            for (int i = 0; i < indexBonus + 1; i++)
            {
                ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(Tick + i * iBarStopTick);
                if (i == index)
                {
                    if (m_funExpect != null)
                        m_funExpect(Tick + i * iBarStopTick);
                }
            }

            for (int i = indexBonus + 1; i < m_LongBar.m_listBarUnit.Count; i++)
            {
                if (i + 1 == m_LongBar.m_listBarUnit.Count)
                    ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(ExpectTick + i * (iBarStopTick + 2));
                else
                    ((CBarUnit)m_LongBar.m_listBarUnit[i]).SetAutoStopTick(ExpectTick + i * (iBarStopTick + 2));

            }
        }

        public void SetStop()
        {
        }

#endregion

        public CSlotUnit GetSlotUnit(int index)
        {
            return m_LongBar.GetSlotUnit(index);

        }

        public void PlayStopSoundOnce()
        {

        }

        #region SetIcon

        public void setIconAlpha(List<int> ary, List<bool> bAry)
        {
            m_LongBar.setIconAlpha(0.01f, ary, bAry);
        }



        public void setLuckyWheelAlpha(List<int> ary, List<bool> bAry)
        {
            m_LongBar.setLuckyWheelAlpha(0.01f, ary, bAry);
        }



        public void setBonusIconAlpha0()
        {
            // Only the seventeenth flag is set. Through the manager's seat tables it maps to bar
            // 3, and every slot on that bar drops to alpha 0.01.
            List<bool> aryIconList = new List<bool>() { 
                false, false, false, false, false, false, false, false, false, false, 
                false, false, false, false, false, false, true };
            m_LongBar.setIcon16Alpha(0.01f, aryIconList);
        }

        public void setBonusIconAlpha1()
        {
            // Same selection as setBonusIconAlpha0, restoring alpha 1.
            List<bool> aryIconList = new List<bool>() { 
                false, false, false, false, false, false, false, false, false, false, 
                false, false, false, false, false, false, true };
            m_LongBar.setIcon16Alpha(1f, aryIconList);
        }

        public void setAllIconAlpha()
        {
            // Alpha first, then color, so both dimmed and grayed icons return to normal.
            m_LongBar.setIconAlpha(1f);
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

        public void setIconBoom(int index,int iconIndex)
        {
            m_LongBar.setIconBoom(index, iconIndex);
        }

        public void setSpriteIconName(int index, int iName)
        {
            m_LongBar.setIconName(index, iName);
        }
        #endregion

        #region SetAnimation  스크립트 애니메이션기능

        public void playIconAlpha0(int index)
        {
            m_LongBar.PlayIconAlpha0(index);
        }

        public void playIconAlpha1(int index)
        {
            m_LongBar.PlayIconAlpha1(index);
        }

        public void playIconScale1(int index)
        {
            m_LongBar.PlayIconScale1(index);
        }
        #endregion

        public void setNoRunStop(int count)
        {
            // Each count runs the manager's base stop handling once, without spinning.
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

        // 계기판이 멈췄을때 호출..
        private void OnBarStop()
        {
            // The threshold of one means every finish event is forwarded to m_Main and the counter
            // starts over. Music channel 1 is stopped on each finish.
            iStopCount++;
            CSoundManager.GetInstance.StopMusic(1);

            if(iStopCount >= 1)
            {
                this.iStopCount = 0;
                m_Main.OnBarStop();
            }
        }

        private void OnBarStart()
        {
           
          
            // Reached only from tick, once per spin.
            m_Main.OnBarStart();
        }

        public void tick()
        {
            // After Play or TurboPlay, the fifteenth call reports the start once and clears
            // m_bPlay, so later calls do nothing until the next spin.
            if(m_bPlay)
            {
                iTime++;

                if(iTime == 15)
                {
                    m_bPlay = false;
                    iTime = 0;
                    this.OnBarStart();
                }
            }
        }
    }
}
