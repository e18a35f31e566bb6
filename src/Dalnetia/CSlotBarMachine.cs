/*
 * Coordinates two reel panels. The left CBarManager takes the first 20 entries of an 80-entry
 * result and the right one takes the remaining 60, and m_funFinish is raised once both have
 * reported stopped. play starts both spins and two looping sounds. onBarStop, which Start hooks to
 * each manager, ends the first loop when one panel stops and the second loop plus m_funFinish when
 * the other does. m_iStopCount must be 2 at each start, which play and resetWildOver set.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CSlotBarMachine : MonoBehaviour
    {
        public CBarManager m_barMgrLeft;
        public CBarManager m_barMgrRight;
        [HideInInspector]
        public bool m_bFreeMode;
        /// <summary>
        /// Bar停止的计数.
        /// </summary>
        private int m_iStopCount;
        /// <summary>
        /// 剩下最后两个BarPanel停止时经过的时间.
        /// </summary>
        private static int INT_STOP_SPACE;

        /// <summary>
        /// The left target.
        /// </summary>
        private int[] m_aryITargetLeft = new int[20];
        /// <summary>
        /// The right target.
        /// </summary>
        private int[] m_aryITargetRight = new int[60];

        public delegate void FUNDEF_FinishEvent();
        public event FUNDEF_FinishEvent m_funFinish;

        public void play(int[] aryITarget)
        {
            CSoundPlayer._instance.PlayLoop(1, 1);
            CSoundPlayer._instance.PlayLoop(3, 2);

            // Copies into the fixed buffers, so aryITarget must hold at least 80 entries.
            System.Array.Copy(aryITarget, m_aryITargetLeft, 20);
            System.Array.Copy(aryITarget, 20, m_aryITargetRight, 0, 60);

            m_barMgrLeft.play(1, m_aryITargetLeft);
            m_barMgrRight.play(1, m_aryITargetRight);

            m_iStopCount = 2;
        }

        public void play()
        {
            CSoundPlayer._instance.PlayLoop(1, 1);
            CSoundPlayer._instance.PlayLoop(3, 2);

            // スロットを回す（目標なし）
            m_barMgrLeft.play(1, null);
            m_barMgrRight.play(1, null);

            m_iStopCount = 2;
        }

        /// <summary>
        /// Each of the five columns per panel gets its own stop tick. Outside turbo the ticks are
        /// spaced 5 apart, and the right panel starts 15 later: an iTick of 30 gives the left 30,
        /// 35, 40, 45, 50 and the right 45 to 65. Turbo uses a fixed 24 for every left column and
        /// 10 for every right one.
        /// </summary>
        public void setAutoStopTick(int iTick,bool bTurbo=false)
        {
            for (int i = 0; i < 5; ++i)
            {
                m_barMgrLeft.m_bTurbo=m_barMgrRight.m_bTurbo=bTurbo;
                if (bTurbo) {
                    //for Turbo
                    ((CBarUnit)m_barMgrLeft.m_listBarUnit [i]).setAutoStopTick (24);
                    ((CBarUnit)m_barMgrRight.m_listBarUnit [i]).setAutoStopTick (10);
                }
                else
                {
                    ((CBarUnit)m_barMgrLeft.m_listBarUnit[i]).setAutoStopTick(iTick + i * 5);
                    ((CBarUnit)m_barMgrRight.m_listBarUnit[i]).setAutoStopTick(iTick + 15 + i * 5);

                }

            }
        }

        public void setTarget(int[] aryITarget)
        {
            System.Array.Copy(aryITarget, m_aryITargetLeft, 20);
            System.Array.Copy(aryITarget, 20, m_aryITargetRight, 0, 60);

            m_barMgrLeft.setTarget(m_aryITargetLeft);
            m_barMgrRight.setTarget(m_aryITargetRight);
        }

        public void setRightWild(int index)
        {
            ((CBarUnit)m_barMgrRight.m_listBarUnit[index]).setRightWildEffect();
        }

        /// <summary>
        /// Marks a right column so that setAutoStopTick schedules no tick for it and its stop goes
        /// through the wild path in onFinish.
        /// </summary>
        public void initRightWild(int index)
        {
            ((CBarUnit)m_barMgrRight.m_listBarUnit[index]).m_bWildStop=true;
        }

        /// <summary>
        /// 右侧的面板左边面板,从0开始.
        /// </summary>
        public void setSingleWild(int index)
        {
            // Splits a global index: 0 to 19 go to the left panel in groups of 4 (7 gives 1, 3),
            // and from 20 on, the right panel takes groups of 12 (45 gives 2, 1).
            if (index < 20)
            {
                m_barMgrLeft.setSingleWild(index / 4, index % 4);
            }
            else
            {
                index -= 20;
                m_barMgrRight.setSingleWild(index / 12, index % 12);
            }
        }

        /// <summary>
        /// Set free icon effect. 特殊数字的Icon特效.
        /// </summary>
        public void setFreeIcon()
        {
            m_barMgrLeft.setFreeGameEffect();
            m_barMgrRight.setFreeGameEffect();
        }

        /// <summary>
        /// Set bonus icon effect. 特殊数字的Icon特效.
        /// </summary>
        public void setBonusIcon()
        {
            m_barMgrLeft.setBonusGameEffect();
            m_barMgrRight.setBonusGameEffect();
        }

        public void resetSlot()
        {
            m_barMgrLeft.resetSlot();
            m_barMgrRight.resetSlot();
        }

        /// <summary>
        /// 有了奖励,重新开始计数.
        /// </summary>
        public void resetWildOver()
        {
            // Reset to 2 so that the stop reports from both panels after the wild-over effects can
            // raise m_funFinish again.
            m_iStopCount = 2;
            m_barMgrLeft.resetWildOver();
            m_barMgrRight.resetWildOver();
        }

        /// <summary>
        /// Testing. Update slot Icon random.
        /// </summary>
        public void resetRandom()
        {
            m_barMgrLeft.resetRandom();
            m_barMgrRight.resetRandom();
        }

        /// <summary>
        /// Testing. Update slot Icon.
        /// </summary>
        public void resetAssign(int[] aryITarget)
        {
            System.Array.Copy(aryITarget, m_aryITargetLeft, 20);
            System.Array.Copy(aryITarget, 20, m_aryITargetRight, 0, 60);

            m_barMgrLeft.resetAssign(m_aryITargetLeft);
            m_barMgrRight.resetAssign(m_aryITargetRight);
        }

        /// <summary>
        /// The handlers are subscribed after init, and the odd-numbered columns (1 and 3) on both
        /// panels are marked with setNoRing.
        /// </summary>
        void Start()
        {
            // BarManagerコンポーネント初期化
            m_barMgrLeft.init(this);
            m_barMgrRight.init(this);
            // 停止時のイベントハンドラを登録
            m_barMgrLeft.m_funFinish += onBarStop;
            m_barMgrRight.m_funFinish += onBarStop;

            for (int i = 0; i < 5; ++i)
            {
                ((CBarUnit)m_barMgrLeft.m_listBarUnit[i]).setNoRing(i % 2 != 0);
                ((CBarUnit)m_barMgrRight.m_listBarUnit[i]).setNoRing(i % 2 != 0);
            }
        }

        private void onBarStop()
        {
            // The first report stops loop 1; the second stops loop 2 and fires m_funFinish; any
            // further report drives the count below 0 and does nothing.
            m_iStopCount--;
            if (m_iStopCount == 1)
            {
                CSoundPlayer._instance.StopLoop(1);
            }
            else if (m_iStopCount == 0)
            {
				CSoundPlayer._instance.StopLoop(2);
                if (m_funFinish != null)
                {
                    m_funFinish();
                }
            }
        }
    }
}
