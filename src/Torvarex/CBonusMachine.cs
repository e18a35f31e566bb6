/*
 * Runs the bonus reel set on a CBarManager, with most methods addressing twelve bars. Start binds
 * the manager in bonus mode, hooks its finish callback and hides the second panel. After that,
 * m_Main drives the machine through Play, SetTarget, Stop and the icon effect methods. Play locks
 * bars according to a mode and a lock list, staggers each bar's auto-stop tick, starts the spin
 * and reports locked bars through setNoRunStop. Update fires the start callback 15 frames after
 * Play, and each finish callback from the manager is passed to m_Main.OnBarStop.
 */
using UnityEngine;
using System.Collections.Generic;
using LorveTro;

namespace Torvarex
{
    public class CBonusMachine : MonoBehaviour
    {
        public BonusGame m_Main;
        public CBarManager m_Bar;
        /// <summary>
        /// Gap in ticks between the stop times of neighbouring bars; Play and SetExpectStopTick
        /// both add i times this value.
        /// </summary>
        public int iBarStopTick = 5;
        private int iStopCount;
        private int iTime;
        /// <summary>
        /// Set by Play and watched in Update to trigger OnBarStart.
        /// </summary>
        private bool m_bPlay = false;

        private TweenAlpha m_Panel2Alpha;

        private UIPanel m_Panel2;
        [HideInInspector]
        public bool m_bSpecialMode;
        // Use this for initialization
        void Start()
        {
            // No bar machine is passed, so the manager stores this machine and its bonus paths
            // apply.
            m_Bar.Init(null,this);
            m_Bar.m_funFinish += OnBarStop;
            setSpecialIcon(false);
            // The child path must exist under this object; otherwise Find returns null and Start
            // throws here.
            m_Panel2 = transform.Find("PanelGrid/Panel2").GetComponent<UIPanel>();
            m_Panel2Alpha = m_Panel2.GetComponent<TweenAlpha>();
            // The tween is prepared disabled with equal from and to values, so nothing changes on
            // screen until PlayPanel2Alpha reconfigures it.
            m_Panel2Alpha.from = 1f;
            m_Panel2Alpha.to = 1f;
            m_Panel2Alpha.duration = 1f;
            m_Panel2Alpha.enabled = false;
            m_Panel2Alpha.style = UITweener.Style.Once;
            m_Panel2Alpha.method = UITweener.Method.Linear;
            m_Panel2Alpha.ResetToBeginning();
            m_Panel2Alpha.SetOnFinished(OnAlphaEnd);
            // Panel2 starts almost fully transparent; PlayPanel2Alpha fades it in.
            m_Panel2.alpha = 0.01f;
        }

        public void SetInitBonusMachine()
        {
            m_Panel2.alpha = 0.01f;
            List<int> ReelIcon = new List<int>();
            // Every bar gets the same icon value.
            for (int i = 0; i < 12; i++)
            {
                ReelIcon.Add(10);
            }
            setIninIcon(ReelIcon);
        }
        public void setIninIcon(List<int> listIcons)
        {
            int[] aryItarget = new int[12];
            // CopyTo throws ArgumentException if listIcons has fewer than 12 entries; extra
            // entries are ignored.
            listIcons.CopyTo(0, aryItarget, 0, 12);
            m_Bar.AssignBonusTarget(aryItarget);
        }

        public void Play(int index,List<bool> aryLock = null)
        {
            // Resets the per-spin counters; iLockCount counts only the locks made from aryLock in
            // mode 3.
            iStopCount = 0;
            int iLockCount = 0;
            iTime = 0;
            m_bPlay = true;
            // Mode 2 spins all bars, mode 0 only bars 0-5, mode 1 only bars 6-11.
            if (index == 2)
            {
                for (int i = 0; i < 12; i++)
                {
                    setLock(i, false);
                }
            }
            else
            if (index == 0)
            {
                //floor1
                for (int i = 0; i < 6; i++)
                {
                    setLock(i, false);
                }
                for (int i = 6; i < 12; i++)
                {
                    setLock(i, true);
                }
            }
            else
            if (index == 1)
            {
                //floor2
                for (int i = 0; i < 6; i++)
                {
                    setLock(i, true);
                }
                for (int i = 6; i < 12; i++)
                {
                    setLock(i, false);
                }
            }
            else
            if(index == 3)
            {
                // Mode 3 locks bars from aryLock, which must be non-null. With both m_Main flags
                // set all 12 entries are read; otherwise only the first six are, and bars 6-11
                // keep their earlier lock state.
                if (m_Main.m_bUnLockPanel&& m_Main.m_bFirstUnLock)
                { 
                    for (int i = 0; i < 12; i++)
                    {
                        if (aryLock[i])
                        {
                            setLock(i, true);
                            iLockCount++;
                        }
                        else
                            setLock(i, false);
                    }
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (aryLock[i])
                        {
                            setLock(i, true);
                            iLockCount++;
                        }
                        else
                            setLock(i, false);
                    }
                }

            }
            for (int i = 0; i < m_Bar.m_listBarUnit.Count; i++)
            {
                // With the default spacing of 5, bar 0 stops at tick 50 and bar 11 at tick 105.
                m_Bar.m_listBarUnit[i].m_iAutoStopTick = 50 + i * iBarStopTick;
                m_Bar.m_listBarUnit[i].m_fRunSpeed = 50f;
            }
            m_Bar.play(1, null);
            // Locked bars never start, so their count goes through setNoRunStop: 6 for modes 0 and
            // 1, iLockCount for mode 3 with the unlock panel, and iLockCount plus 6 when neither
            // flag is set. Mode 2, and mode 3 with only m_bFirstUnLock set, report nothing.
            if(index != 2 && index != 3)
            {
                setNoRunStop(6);
            }
            else
            if (index == 3 && m_Main.m_bUnLockPanel)
            {
                setNoRunStop(iLockCount);
            }
            else
            if (!m_Main.m_bUnLockPanel && !m_Main.m_bFirstUnLock && index ==3)
            {
                setNoRunStop(iLockCount+6);
            }
        }



        public void Stop()
        {
            m_Bar.allStop();
        }

        public void SetTarget(List<int> listIcons)
        {
            int[] aryItarget = new int[12];
            listIcons.CopyTo(0, aryItarget, 0, 12);
            // The manager's SetTarget also lets the turbo stop check act again.
            m_Bar.SetTarget(aryItarget);
        }



        public void SetAutoStopTick(int iTick, bool bTurbo = false)
        {
            // Every bar gets the same tick, so all bars stop together.
            for (int i = 0, iSize = m_Bar.m_listBarUnit.Count; i < iSize; ++i)
            {
                (m_Bar.m_listBarUnit[i] as CBarUnit).SetAutoStopTick(iTick);
            }
        }


        public void SetExpectStopTick(int Tick, int ExpectTick, int index)
        {
            // Staggered as in Play: Tick 20 with spacing 5 gives bar 3 a stop tick of 35.
            for (int i = 0, iSize = m_Bar.m_listBarUnit.Count; i < iSize; ++i)
            {
                (m_Bar.m_listBarUnit[i] as CBarUnit).SetAutoStopTick(Tick + i * iBarStopTick);
            }
        }

        public void setLockBar(List<bool> aryLock)
        {
            // Writes the lock flags directly on the bars; aryLock needs at least 12 entries.
            for (int i = 0; i < 12; i++)
            {
                if (aryLock[i])
                {
                    (m_Bar.m_listBarUnit[i] as CBarUnit)._bLockBar = true;
                }
                else
                    (m_Bar.m_listBarUnit[i] as CBarUnit)._bLockBar = false;
            }
        }

        public void SetStop(int index)
        {
            (m_Bar.m_listBarUnit[index] as CBarUnit).setStop();
        }

        public void resetLockBar()
        {
            // Unlocks bars 0-11, so the next setRun starts each of them.
            for (int i = 0; i < 12; i++)
            {
                (m_Bar.m_listBarUnit[i] as CBarUnit)._bLockBar = false;
            }
        }

        public void SetStop()
        {
        }


        public CSlotUnit GetSlotUnit(int index)
        {
            return m_Bar.GetSlotUnit(index);
        }

        public void PlayStopSoundOnce()
        {
        }

        public void setIconAlpha(List<bool> ary)
        {
            // Bars whose entry is true are faded to 0.01 alpha.
            m_Bar.setBonusIconAlpha(0.01f, ary);
        }

        public void setBonusIconAlpha()
        {
            List<bool> tempAry = new List<bool>() { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true };
            m_Bar.setBonusIconAlpha(0.01f, tempAry);
        }

        public void setAllIconAlpha()
        {
            // Restores full alpha on every slot of every bar.
            m_Bar.setBonusIconAlpha(1f);
        }


        public void setIconGray(List<bool> ary)
        {
            m_Bar.setBonusIconGray(ary);
        }


        public void setIconColor()
        {
            m_Bar.setBonusIconColor();
        }
        public void setWildIcon(int index)
        {
            m_Bar.setBonusIconWild(index);
        }

        public void setDeadIcon(int index)
        {
            m_Bar.setBonusIconDead(index);
        }

        public void setSpriteIconName(int index,int iName)
        {
            m_Bar.setBonusIconName(index, iName);
        }


        public void playIconAlpha0(int index)
        {
            m_Bar.PlayBonusIconAlpha0(index);
        }

        public void playIconAlpha1(int index)
        {
            m_Bar.PlayBonusIconAlpha1(index);
        }
        public void setNoRunStop(int count)
        {
            m_Bar.setNoRunBack(count);
        }

        public void setLock(int index, bool b)
        {
            m_Bar.setBonusLock(index, b);
        }

        public void setSpecialIcon(bool b)
        {
            m_Bar.setSpecialIcon(b);
        }

        public void setBonusFloor2()
        {
            // Only bars from index 6 on are repainted; bars 0-5 keep their icons.
            int[] defaultTarget = new int[12] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
            m_Bar.AssignBonusFloor2Target(defaultTarget);
        }

        public void PlayPanel2Alpha()
        {
            // Fades Panel2 in from transparent over 0.3 seconds; ResetToBeginning restarts the
            // tween even if it ran before.
            m_Panel2Alpha.from = 0f;
            m_Panel2Alpha.to = 1f;
            m_Panel2Alpha.duration = 0.3f;
            m_Panel2Alpha.enabled = true;
            m_Panel2Alpha.style = UITweener.Style.Once;
            m_Panel2Alpha.method = UITweener.Method.Linear;
            m_Panel2Alpha.ResetToBeginning();

        }

        private void OnBarStop()
        {
            // Each finish notification calls StopMusic(1) and is passed on to m_Main.OnBarStop.
            iStopCount++;
            SoundManager.GetInstance.StopMusic(1);
            if (iStopCount >= 1)
            {
                iStopCount = 0;
                m_Main.OnBarStop();
            }
        }

        private void OnBarStart()
        {
            m_Main.OnBarStart();
        }

        private void OnAlphaEnd()
        {
            // Copies the value the tween reached into its start value.
            m_Panel2Alpha.SetStartToCurrentValue();
        }

        public void tick()
        {
        }

        void Update()
        {
            if (m_bPlay)
            {
                // Counts frames, not seconds, so the delay before OnBarStart depends on the frame
                // rate.
                iTime++;
                if (iTime == 15)
                {
                    m_bPlay = false;
                    iTime = 0;
                    OnBarStart(); ;
                }
            }
        }
    }
}
