/*
 * Extends the library bar unit, one column of slot icons, with three additions: a lock that keeps
 * the bar from starting, a special mode that narrows random icon choice, and sprite effects for
 * one slot or the whole bar, forwarded to CSlotUnit. CBarManager assigns the bar index in Init and
 * sets targets, locks and effects. setRun then stores the target and starts the base spin unless
 * the bar is locked. When the bar stops, playStopSound checks the owning manager's main or bonus
 * machine to decide whether this bar plays the stop effect or stops music.
 */
using LorveTro;
using UnityEngine;
using Torvarex;

namespace Torvarex
{
    /// <summary>
    /// <para>[CLASS] CBarUnit</para>
    /// <para>[언어] C#</para>
    /// <para>[설명] CBarUnit은 슬룻 그림들을 담아 통째로 움직이게 만든다</para>
    /// <para>[클래스 이어받기] N/A </para>
    /// <para>[클래스 결합도] N/A </para>
    /// <para>[클래스 이동 방법] N/A </para>
    /// </summary>
    public class CBarUnit : LorveTro.CBarUnit
    {

        /// <summary>
        /// Read by getRandomPic; set through setSpecialIcon.
        /// </summary>
        private bool m_bSpecialIcon = false;

        /// <summary>
        /// Position in the manager's bar list, written by CBarManager.Init; playStopSound compares
        /// it against fixed bar numbers.
        /// </summary>
        private int m_iBarIndex = 0;

        /// <summary>
        /// When true, setRun stores the target but does not start the spin.
        /// </summary>
        private bool m_bLockBar = false;

        public int _iBarIndex
        {
            get
            {
                return m_iBarIndex;
            }
            set
            {
                m_iBarIndex = value;
            }
        }

        public bool _bLockBar
        {
            get
            {
                return m_bLockBar;
            }
            set
            {
                m_bLockBar = value;
            }
        }

        public bool _bSpecialIcon
        {
            get
            {
                return m_bSpecialIcon;
            }
            set
            {
                m_bSpecialIcon = value;
            }
        }

        public override void init(LorveTro.CBarManager mother, UIAtlas atlas, string[] arySName)
        {
            base.init(mother, atlas, arySName);

            // The cast to Torvarex.CBarManager throws InvalidCastException if the mother is
            // another manager type.
            for (int i = 0; i < m_listSlotUnit.Count; ++i)
            {
                ((CSlotUnit)m_listSlotUnit[i]).SetMother((CBarManager)m_mother);
            }
        }

        /// <summary>
        /// <para>[FUNC] SetTarget : 타겟 설정 함수</para>
        /// </summary>
        /// <param name="aryITarget">설정할 타겟 배열</param>
        /// <returns>N/A</returns>
        public void SetTarget(int[] aryITarget)
        {
            // Keeps a reference to the caller's array, so later writes to it change this bar's
            // target.
            m_aryiTarget = aryITarget;
        }

        public void AssignTarget(int[] aryITarget)
        {
            m_aryiTarget = aryITarget;
            for (int i = 0; i < m_listSlotUnit.Count-1; i++)
            {
                m_listSlotUnit[i].setIcon(m_aryiTarget[i]);
            }
        }

        public void AssignBonusTarget(int[] aryITarget)
        {
            m_aryiTarget = aryITarget;
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                // Every slot shows entry 0, so only the first value of the line matters here.
                m_listSlotUnit[i].setIcon(m_aryiTarget[0]);
            }
        }

        public void SetAutoStopTick(int iTick)
        {
            // A value of -1 marks a bar with no stop target; CBarManager.CheckTurboStop
            // strong-stops such bars.
            m_iAutoStopTick = iTick;
        }

        public override void setRun(int[] aryITarget)
        {
            // With a target, the bar keeps its auto-stop tick; with null it gets -1 so the turbo
            // stop can catch it.
            if (aryITarget != null)
            {
                SetTarget(aryITarget);
            }
            else
            {
                m_iAutoStopTick = -1;
            }
            // A locked bar keeps the target but never starts; CBonusMachine.Play reports such bars
            // through setNoRunStop.
            if (!m_bLockBar)
            {
                // The target is already stored, so the base call receives null.
                base.setRun(null);
            }
        }

        public override void setStop()
        {

            base.setStop();
        }

        /// <summary>
        /// <para>[FUNC] GetSlotUnit : 슬롯유닛을 반환하는 함수</para>
        /// </summary>
        /// <param name="index">원하는 슬롯유닛의 인덱스</param>
        /// <returns>index번째 슬롯 유닛의 인스턴스</returns>
        public CSlotUnit GetSlotUnit(int index)
        {
            return (CSlotUnit)m_listSlotUnit[index];
        }

        public UISprite getSlotSprite(int index)
        {
            return ((CSlotUnit)m_listSlotUnit[index]).getSprite();
        }

        public void setSpriteAlpha(float a)
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteAlpha(a);
            }
        }

        /// <summary>
        /// Fades one slot; setSpriteAlpha(float) covers the whole bar.
        /// </summary>
        public void setSpriteAlpha(float a, int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setSpriteAlpha(a);
        }

        public void setSprite16Alpha(float a, int index)
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteAlpha(a);
            }
        }

        public void PlayAlpha0(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).PlayAlpha0();
        }

        public void PlayAlpha1(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).PlayAlpha1();
        }

        /// <summary>
        /// Whole-bar fade-out used by the bonus machine, which addresses bars rather than slots.
        /// </summary>
        public void PlayBonusAlpha0()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).PlayAlpha0();
            }
        }

        public void PlayBonusAlpha1()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).PlayAlpha1();
            }
        }

        public void setSpriteBonus(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setBonus();
        }

        public void setSpriteWild(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setWild();
        }

        /// <summary>
        /// Every slot of the bar shows the dead sprite.
        /// </summary>
        public void setSpriteDead()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setDead();
            }
        }

        public void setSpritePic(int index, int iName)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setSpritePic(iName);
        }

        public void setSpriteGray()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteGray();
            }
        }

        public void setSpriteColor()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteColor();
            }
        }

        /// <summary>
        /// <para>[FUNC] setLock : 해당 바유닛 돌림 설정 함수</para>
        /// </summary>
        /// <param name="b">돌림을 설정할 바의 인덱스오 설정할 불값으로 이뤄진 pair</param>
        /// <returns>N/A</returns>
        public void setLock(int index, bool b)
        {
            // Sets the flag that setRun checks at the next spin.
            _bLockBar = b;
        }

        /// <summary>
        /// <para>[FUNC] setSpecialIcon : 특수모드 슬롯 아이콘 여부 설정 함수</para>
        /// </summary>
        /// <param name="b">특수모드 슬롯 아이콘 여부</param>
        /// <returns>N/A</returns>
        public void setSpecialIcon(bool b)
        {
            m_bSpecialIcon = b;
        }

        protected override void onFinish()
        {
            base.onFinish();
        }

        protected override int getRandomPic()
        {
            if (m_bSpecialIcon)
            {
                // Random.Range with integer bounds excludes the upper bound, so with 10 names this
                // yields 0 to 8 and the last name is never picked.
                return  Random.Range(0, m_mother.m_arySName.Length-1);
            }

            // Outside special mode, the library's own choice is kept.
            return  base.getRandomPic();
        }

        protected override void playStopSound()
        {
            // Main machine: in turbo mode only bars 0, 3, 6 and so on call PlayFxSound(1);
            // otherwise every bar does, and bar 4 also calls StopMusic(1).
            if (((CBarManager)m_mother).m_BarMachine != null)
            {
                if (((CBarManager)m_mother).m_BarMachine.m_bTurboMode)
                {
                    if (m_iBarIndex % 3 == 0)
                    {
                        SoundManager.GetInstance.PlayFxSound(1);
                    }
                }
                else
                {
                    SoundManager.GetInstance.PlayFxSound(1);
                    if (m_iBarIndex == 4)
                    {
                        SoundManager.GetInstance.StopMusic(1);
                    }
                }
            }

            if (((CBarManager)m_mother).m_BonusMachine != null)
            {
                // Bonus machine: bars 0 and 6 call PlayFxSound(1), except bar 6 when
                // m_Main.getBarType() returns 2.
                if (m_iBarIndex %6 == 0 && !(m_iBarIndex ==6 && ((CBarManager)m_mother).m_BonusMachine.m_Main.getBarType() == 2))
                {
                    SoundManager.GetInstance.PlayFxSound(1);
                }
                // Bars 5 and 11 call StopMusic(1) when they stop.
                if (m_iBarIndex == 5 || m_iBarIndex == 11)
                {
                    SoundManager.GetInstance.StopMusic(1);
                }
            }
        }
    }
}
