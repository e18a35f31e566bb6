/*
 * Extends the library bar manager to drive the reels of whichever machine Init receives: the main
 * slot machine or the bonus machine. It passes targets, locks, stop handling and icon effects to
 * its CBarUnit bars. Flat target arrays are split bar by bar into m_listLineTarget and handed to
 * each bar. Flat icon positions are mapped to a bar and a slot in one of two ways: through the
 * aryseat/aryList tables for the main layout, or directly by bar index in the Bonus-prefixed
 * methods. Init must run before bars spin, since it numbers the bars that CBarUnit uses when
 * choosing stop sounds.
 */
using LorveTro;
using System.Collections.Generic;
using UnityEngine;
using Torvarex;


namespace Torvarex
{
    /// <summary>
    /// <para>[CLASS] CBarManager</para>
    /// <para>[언어] C#</para>
    /// <para>[설명] CBarManager는 스핀 슬롯을 담는 단위인 CBarUnit 클래스들을 참조하고 총괄 관리하는 클래스이다.</para>
    /// <para>[클래스 이어받기] N/A </para>
    /// <para>[클래스 결합도] N/A </para>
    /// <para>[클래스 이동 방법] N/A </para>
    /// </summary>
    public class CBarManager : LorveTro.CBarManager
    {

        /// <summary>
        /// <para>[FUNC] Init : 초기화 함수</para>
        /// </summary>
        /// <param name="barMachine">CBarMachine 인스턴스를 인자로 받는다.</param>
        /// <returns>N/A</returns>
        public void Init(CBarMachine barMachine = null, CBonusMachine BonusMachine = null)
        {
            // Only one machine reference is written per call; when a bar machine is given,
            // m_BonusMachine keeps its previous value, and calling with neither argument sets
            // m_BonusMachine to null.
            if (barMachine != null)
            {
                m_BarMachine = barMachine;
            }
            else
            {
                m_BonusMachine = BonusMachine;
            }

            // Each bar learns its position in the list; CBarUnit.playStopSound compares this
            // number against fixed bar positions.
            for (int i = 0; i < m_listBarUnit.Count; ++i)
            {
                ((CBarUnit)m_listBarUnit[i])._iBarIndex = i;
            }
        }

        [HideInInspector]
        public CBarMachine m_BarMachine;
        [HideInInspector]
        public CBonusMachine m_BonusMachine;

        public bool IsSpecialMode()
        {
            // The main machine is checked first, so when both references are set the bonus
            // machine's flag is never read; with neither set the result is false.
            if (m_BarMachine != null)
            {
                return m_BarMachine.m_bSpecialMode;
            }

            if (m_BonusMachine != null)
            {
                return !m_BonusMachine.m_bSpecialMode;
            }

            return false;
        }

        /// <summary>
        /// <para>[FUNC] SetTarget : 타겟 설정 함수</para>
        /// </summary>
        /// <param name="aryITarget">설정할 타겟 배열</param>
        /// <returns>N/A</returns>
        public void SetTarget(int[] aryITarget)
        {
            // The flat array is consumed bar by bar: with two bars of three slots, entries 0-2
            // fill bar 0 and entries 3-5 fill bar 1. It must hold at least the total of all line
            // lengths, or the indexer throws.
            int index = 0;
            // Each bar receives the same line array object, not a copy, so later writes into
            // m_listLineTarget also change the target that bar holds.
            for (int iBarIndex = 0; iBarIndex < m_listLineTarget.Count; ++iBarIndex)
            {
                for (int iSlotIndex = 0; iSlotIndex < m_listLineTarget[iBarIndex].Length; ++iSlotIndex)
                {
                    m_listLineTarget[iBarIndex][iSlotIndex] = aryITarget[index];
                    ++index;
                }
                ((CBarUnit)m_listBarUnit[iBarIndex]).SetTarget(m_listLineTarget[iBarIndex]);
            }
            // Raising the target flag and clearing m_bTurboStop lets CheckTurboStop act once more
            // for the new targets.
            m_bTargetFlag = true;
            m_bTurboStop = false;
        }

        public void AssignTarget(int[] aryITarget)
        {
            // Same bar-by-bar split as SetTarget, but the bars paint their icons at once, and the
            // target and turbo flags are left unchanged.
            int index = 0;
            for (int iBarIndex = 0; iBarIndex < m_listLineTarget.Count; ++iBarIndex)
            {
                for (int iSlotIndex = 0; iSlotIndex < m_listLineTarget[iBarIndex].Length; ++iSlotIndex)
                {
                    m_listLineTarget[iBarIndex][iSlotIndex] = aryITarget[index];
                    ++index;
                }
                ((CBarUnit)m_listBarUnit[iBarIndex]).AssignTarget(m_listLineTarget[iBarIndex]);
            }
        }

        public void AssignBonusTarget(int[] aryITarget)
        {
            // Same split again; each bar then shows the first value of its line on all of its
            // slots (see CBarUnit.AssignBonusTarget).
            int index = 0;
            for (int iBarIndex = 0; iBarIndex < m_listLineTarget.Count; ++iBarIndex)
            {
                for (int iSlotIndex = 0; iSlotIndex < m_listLineTarget[iBarIndex].Length; ++iSlotIndex)
                {
                    m_listLineTarget[iBarIndex][iSlotIndex] = aryITarget[index];
                    ++index;
                }
                ((CBarUnit)m_listBarUnit[iBarIndex]).AssignBonusTarget(m_listLineTarget[iBarIndex]);
            }
        }

        public void AssignBonusFloor2Target(int[] aryITarget)
        {
            // Both the bar loop and the read position start at 6, so bars 0-5 are untouched.
            // aryITarget must hold at least 6 plus the slot total of bars 6 onward; with one slot
            // per bar, bar 6 reads entry 6.
            int index = 6;
            for (int iBarIndex = 6; iBarIndex < m_listLineTarget.Count; ++iBarIndex)
            {
                for (int iSlotIndex = 0; iSlotIndex < m_listLineTarget[iBarIndex].Length; ++iSlotIndex)
                {
                    m_listLineTarget[iBarIndex][iSlotIndex] = aryITarget[index];
                    ++index;
                }
                ((CBarUnit)m_listBarUnit[iBarIndex]).AssignBonusTarget(m_listLineTarget[iBarIndex]);
            }
        }

        /// <summary>
        /// <para>[FUNC] GetSlotUnit : 슬롯유닛을 반환하는 함수</para>
        /// </summary>
        /// <param name="index">원하는 슬롯유닛의 바 전체 인덱스</param>
        /// <returns>index 번째 슬롯유닛의 인스턴스</returns>
        public CSlotUnit GetSlotUnit(int index)
        {
            // The slot count is read from bar 0 and applied to every bar, so flat indexes assume
            // equal bar sizes; with 4 slots per bar, index 9 gives bar 2, slot 1.
            iTempIndex = m_listBarUnit[0].m_iUnitConut;

            return ((CBarUnit)m_listBarUnit[index / iTempIndex]).GetSlotUnit(index % iTempIndex);
        }

        /// <summary>
        /// Together with aryseat this maps 17 flat icon positions to a bar and slot. Positions
        /// cycle through slots 0-3 while aryseat advances the bar every four, so position 6 is bar
        /// 1, slot 2, and position 16 is bar 4, slot 0.
        /// </summary>
        private List<int> aryList = new List<int>() { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0 };
        /// <summary>
        /// Bar half of the mapping above; any index passed to the aryseat-based methods must be
        /// below 17.
        /// </summary>
        private List<int> aryseat = new List<int>() { 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4 };
        private int iTempIndex = 0;
        /// <summary>
        /// Set on the first effective CheckTurboStop call and cleared by SetTarget, so the strong
        /// stop is issued at most once per set of targets.
        /// </summary>
        private bool m_bTurboStop = false;
        public void CheckTurboStop()
        {
            // With a main machine the check goes on only in turbo mode; without one (bonus mode)
            // it always goes on.
            if (m_BarMachine != null)
            {
                if (!m_BarMachine.m_bTurboMode)
                {
                    return;
                }
            }

            if (m_bTurboStop == false)
            {
                m_bTurboStop = true;
                for (int iBarIndex = 0, iSize = m_listBarUnit.Count; iBarIndex < iSize; ++iBarIndex)
                {
                    // Only bars that were started without a target are forced to stop;
                    // CBarUnit.setRun sets m_iAutoStopTick to -1 in that case.
                    if (m_listBarUnit[iBarIndex].m_iAutoStopTick == -1)
                    {
                        m_listBarUnit[iBarIndex].setStrongStop();
                    }
                }
            }
        }
        /// <summary>
        /// Identity mapping for the bonus layout, so index n addresses slot n of bar n; indexes
        /// must be below 12.
        /// </summary>
        private List<int> aryBonusList = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

        /// <summary>
        /// Applies the alpha to every slot of every bar.
        /// </summary>
        public void setIconAlpha(float a)
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setSpriteAlpha(a);
            }
        }

        public void setBonusIconAlpha(float a)
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setSpriteAlpha(a);
            }
        }
        public void setIconAlpha(float a, List<bool> ary)
        {
            // The loop runs over ary rather than over the bars, so ary may be shorter than 17
            // entries but not longer.
            for (int i = 0; i < ary.Count; i++)
            {
                if (ary[i])
                {
                    ((CBarUnit)m_listBarUnit[aryseat[i]]).setSpriteAlpha(a, aryList[i]);
                }
            }
        }
        public void setIcon16Alpha(float a, List<bool> ary)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if (ary[i])
                {
                    ((CBarUnit)m_listBarUnit[aryseat[i]]).setSprite16Alpha(a, aryList[i]);
                }
            }
        }

        public void setIconGray(List<bool> ary)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                // A false entry turns its whole mapped bar gray, since CBarUnit.setSpriteGray
                // tints every slot of that bar.
                if (!ary[i])
                {
                    ((CBarUnit)m_listBarUnit[aryseat[i]]).setSpriteGray();
                }
            }
        }

        public void setIconColor()
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setSpriteColor();
            }
        }


        /// <summary>
        /// Here the list index is the bar index, so each true entry fades an entire bar.
        /// </summary>
        public void setBonusIconAlpha(float a, List<bool> ary)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if (ary[i])
                {
                    ((CBarUnit)m_listBarUnit[i]).setSpriteAlpha(a);
                }
            }
        }

        public void setBonusIconGray(List<bool> ary)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                // Bars whose entry is true are grayed; ary is indexed by bar here.
                if (ary[i])
                {
                    ((CBarUnit)m_listBarUnit[i]).setSpriteGray();
                }
            }
        }

        public void setBonusIconColor()
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setSpriteColor();
            }
        }

        /// <summary>
        /// The position is mapped through aryseat/aryList to one slot, which switches to the fixed
        /// bonus sprite.
        /// </summary>
        public void setBonusIconChange(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setSpriteBonus(aryList[index]);
        }

        public void setIconWild(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setSpriteWild(aryList[index]);
        }

        /// <summary>
        /// Both the bar and the slot come from index, e.g. index 5 makes slot 5 of bar 5 wild.
        /// </summary>
        public void setBonusIconWild(int index)
        {
            ((CBarUnit)m_listBarUnit[index]).setSpriteWild(aryBonusList[index]);
        }

        public void setBonusIconDead(int index)
        {
            ((CBarUnit)m_listBarUnit[index]).setSpriteDead();
        }

        public void setIconName(int index, int iName)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setSpritePic(aryList[index], iName);
        }

        public void setBonusIconName(int index, int iName)
        {
            ((CBarUnit)m_listBarUnit[index]).setSpritePic(aryBonusList[index], iName);
        }

        /// <summary>
        /// Starts a 0.3-second fade-out on one mapped slot; PlayBonusIconAlpha0 fades a whole bar
        /// instead.
        /// </summary>
        public void PlayIconAlpha0(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).PlayAlpha0(aryList[index]);
        }

        public void PlayBonusIconAlpha0(int index)
        {
            ((CBarUnit)m_listBarUnit[index]).PlayBonusAlpha0();
        }

        public void PlayIconAlpha1(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).PlayAlpha1(aryList[index]);
        }

        public void PlayBonusIconAlpha1(int index)
        {
            ((CBarUnit)m_listBarUnit[index]).PlayBonusAlpha1();
        }

        /// <summary>
        /// <para>[FUNC] setLock : 해당 바유닛 돌림 설정 함수</para>
        /// </summary>
        /// <param name="index">돌림을 설정할 바의 인덱스</param>
        /// <returns>N/A</returns>
        public void setLock(int index, bool b)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setLock(index, b);
        }

        /// <summary>
        /// Bar-indexed lock used by CBonusMachine; a locked bar does not start in CBarUnit.setRun.
        /// </summary>
        public void setBonusLock(int index, bool b)
        {
            ((CBarUnit)m_listBarUnit[index]).setLock(index, b);
        }


        public override void onBarStop()
        {
            base.onBarStop();
        }

        /// <summary>
        /// <para>[FUNC] setSpecialIcon : 특수모드 슬롯 아이콘 여부 설정 함수</para>
        /// </summary>
        /// <param name="b">특수모드 슬롯 아이콘 여부</param>
        /// <returns>N/A</returns>
        public void setSpecialIcon(bool b)
        {
            // While the flag is set, each bar draws random spin icons from a narrower name range;
            // see CBarUnit.getRandomPic.
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setSpecialIcon(b);
            }
        }

        /// <summary>
        /// Runs the base stop handling count times. CBonusMachine.Play passes the number of bars it
        /// locked, and CBarUnit.setRun keeps those bars from starting, so this is how they pass
        /// through onBarStop.
        /// </summary>
        public void setNoRunBack(int count)
        {
            // A count of zero or less does nothing.
            for (int i = 0; i < count; i++)
            {
                base.onBarStop();
            }
        }
    }
}
