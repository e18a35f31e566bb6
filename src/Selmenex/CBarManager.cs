/*
 * Extends the shared bar manager for this game. It links back to either a normal CBarMachine or a
 * CBarFreeMachine, writes flat 20-value target arrays into per-bar line arrays, and maps flat cell
 * indices to a bar and a slot for icon effects. The tables aryseat and aryList turn a cell index
 * into a bar number and a slot counted from the far end of the bar. This matches the reversed
 * order in which SetTarget and AssignTarget fill each line. Bonus variants skip these tables and
 * address bars directly by index.
 */
using System.Collections.Generic;
using NorleZo;
using UnityEngine;

namespace Selmenex
{
    public class CBarManager : NorleZo.CBarManager
    {
        [HideInInspector]
        public CBarMachine m_BarMachine;

        [HideInInspector]
        public CBarFreeMachine m_BarFreeMachine;

        /// <summary>
        /// Set once CheckTurboStop has acted for the current result; SetTarget clears it.
        /// </summary>
        private bool m_bTurboStop;
        private int iTempIndex;

        /// <summary>
        /// Slot within the bar for each cell index: cell i uses slot 4 - i % 5, so cell 7 lands in
        /// slot 2.
        /// </summary>
        private List<int> aryList = new List<int>()
        {
            4, 3, 2, 1, 0,
            4, 3, 2, 1, 0,
            4, 3, 2, 1, 0, 
            4, 3, 2, 1, 0
        };
        /// <summary>
        /// Bar number for each cell index, i / 5, so cell 7 is on bar 1. Both tables hold 20
        /// entries, so cell indices given to the mapped methods must be below 20.
        /// </summary>
        private List<int> aryseat = new List<int>()
        {
            0, 0, 0, 0, 0,
            1, 1, 1, 1, 1,    
            2, 2, 2, 2, 2,
            3, 3, 3, 3, 3
        };
        /// <summary>
        /// Maps bonus cells 0 to 11 to the same slot numbers.
        /// </summary>
        private List<int> aryBonusList = new List<int>()
        {
            0, 1, 2, 3, 4, 
            5, 6, 7, 8, 9,
            10,11
        };

        /// <summary>
        /// Records the owning machine and numbers each bar by its list position; the bar units use
        /// that number to choose stop sounds.
        /// </summary>
        public void Init(CBarMachine barMachine = null)
        {
            if(barMachine != null)
                m_BarMachine = barMachine;

            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i])._iBarIndex = i;
            }
        }

        public void Init(CBarFreeMachine barMachine = null)
        {
            // Only a non-null machine is stored, so calling again with null keeps the earlier
            // link.
            if(barMachine != null )
                m_BarFreeMachine = barMachine;

            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i])._iBarIndex = i;
            }
        }

        public bool IsSpecialMode()
        {
            // The normal machine is checked first when both are linked; with neither, special mode
            // is off.
            if (m_BarMachine != null)
                return m_BarMachine.m_bSpecialMode;
            if (m_BarFreeMachine != null)
                return m_BarFreeMachine.m_bSpecialMode;
            return false;
        }

        /// <summary>
        /// Each line is filled from its last slot back to its first, taking values from the flat
        /// array in order. With lines of five, values 0 to 4 go to slots 4, 3, 2, 1, 0 of bar 0.
        /// The array must hold at least as many values as all lines together. Bars only store the
        /// target here, and the turbo stop is re-armed.
        /// </summary>
        public void SetTarget(int[] aryITarget)
        {
            int iCount = 0;
            for (int i = 0; i < m_listLineTarget.Count; i++)
            {
                for (int k = m_listLineTarget[i].Length - 1; k >= 0; k--)
                {
                    m_listLineTarget[i][k] = aryITarget[iCount];
                    iCount++;
                }

                ((CBarUnit)m_listBarUnit[i]).SetTarget(m_listLineTarget[i]);
            }

            m_bTargetFlag = true;
            m_bTurboStop = false;
        }

        /// <summary>
        /// Same reversed fill as SetTarget, but the bars also redraw their slot icons at once.
        /// </summary>
        public void AssignTarget(int[] aryITarget)
        {
            int iCount = 0;
            for (int i = 0; i < m_listLineTarget.Count; i++)
            {
                for (int k = m_listLineTarget[i].Length - 1; k >= 0; k--) 
                {
                    m_listLineTarget[i][k] = aryITarget[iCount];
                    iCount++;
                }

                ((CBarUnit)m_listBarUnit[i]).AssignTarget(m_listLineTarget[i]);
            }
        }

        /// <summary>
        /// This fill runs forward, so value 0 of each line goes to slot 0. Each bar then paints all
        /// of its slots with its line's first value.
        /// </summary>
        public void AssignBonusTarget(int[] aryITarget)
        {
            int iCount = 0;

            for (int i = 0; i < m_listLineTarget.Count; i++)
            {
                for (int k = 0; k < m_listLineTarget[i].Length; k++)
                {
                    m_listLineTarget[i][k] = aryITarget[iCount];
                    iCount++;
                }

                ((CBarUnit)m_listBarUnit[i]).AssignBonusTarget(m_listLineTarget[i]);
            }
        }

        /// <summary>
        /// Splits a flat index by the first bar's slot count: with 5 slots, index 7 gives bar 1,
        /// slot 2. The slot order is not reversed here as it is in aryList.
        /// </summary>
        public CSlotUnit GetSlotUnit(int index)
        {
            iTempIndex = m_listBarUnit[0].m_iUnitConut;
            return ((CBarUnit)m_listBarUnit[index / iTempIndex]).GetSlotUnit(index % iTempIndex);

        }

        /// <summary>
        /// With a normal machine linked, the method goes on only in turbo mode; with only a free
        /// machine or none, it always goes on. The first call per result forces a strong stop on
        /// every bar whose auto stop tick is -1, which CBarUnit.setRun sets when a bar starts
        /// without a target. Later calls do nothing until SetTarget.
        /// </summary>
        public void CheckTurboStop()
        {
            if (m_BarMachine != null)
            {
                if (m_BarMachine.m_bTurboMode == false)
                    return;
            }

            if (m_bTurboStop == false)
            {
                m_bTurboStop = true;

                for (int i = 0, iMax = m_listBarUnit.Count; i < iMax; i++)
                {
                    if (m_listBarUnit[i].m_iAutoStopTick == -1)
                    {
                        m_listBarUnit[i].setStrongStop();
                    }
                }
            }
        }
        #region setIcon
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

        /// <summary>
        /// Sets the alpha on cells whose flag is true, skipping wild and boom icons so they keep
        /// their current alpha. ary and bAry are matched by position, so bAry must be at least as
        /// long as ary.
        /// </summary>
        public void setIconAlpha(float a, List<int> ary, List<bool> bAry)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if (ary[i] != (int)SLOT_ICON.WILD)
                {
                    if (ary[i] != (int)SLOT_ICON.BOOM)
                    {
                        if (bAry[i])
                        {
                            ((CBarUnit)m_listBarUnit[aryseat[i]]).setSpriteAlpha(a, aryList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like setIconAlpha, but boom icons are included; only wilds are skipped.
        /// </summary>
        public void setFreeIconAlpha(float a, List<int> ary, List<bool> bAry)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if (ary[i] != (int)SLOT_ICON.WILD)
                {
                    if (bAry[i] )
                    {
                        ((CBarUnit)m_listBarUnit[aryseat[i]]).setSpriteAlpha(a, aryList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Changes only flagged cells that hold a boom icon.
        /// </summary>
        public void setFreeIconAddAlpha(float a, List<int> ary, List<bool> bAry)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if (ary[i] != (int)SLOT_ICON.WILD)
                {
                    if (bAry[i])
                    {
                        if (ary[i] == (int)SLOT_ICON.BOOM)
                        {
                            ((CBarUnit)m_listBarUnit[aryseat[i]]).setSpriteAlpha(a, aryList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// No icon filter; every flagged cell is changed.
        /// </summary>
        public void setLuckyWheelAlpha(float a, List<int> ary, List<bool> bAry)
        {
            for (int i = 0; i < ary.Count; i++)
            {
                if (bAry[i])
                {
                    ((CBarUnit)m_listBarUnit[aryseat[i]]).setSpriteAlpha(a, aryList[i]);
                }
            }
        }

        /// <summary>
        /// Each flagged cell selects a bar through aryseat, and that bar then sets the alpha on all
        /// of its slots.
        /// </summary>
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

        /// <summary>
        /// Grays the cells whose flag is false, the reverse of the alpha methods.
        /// </summary>
        public void setIconGray(List<bool> ary)
        {
            for (int i = 0; i < ary.Count; i++)
            {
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
        /// Bonus flags index bars directly, not cells, and change every slot on a chosen bar.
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

        public void setBonusIconChange(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setSpriteBonus(aryList[index]);
        }

        public void setIconWild(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setSpriteWild(aryList[index]);
        }

        public void setIconBoom(int index, int iconIndex)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setSpriteBoom(aryList[index], iconIndex);
        }

        /// <summary>
        /// Bonus index picks the bar, and aryBonusList gives the same number as the slot.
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
        #endregion
        #region SpineAnimation
        public void PlayIconScale0(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).PlayScale0(aryList[index]);
        }

        public void setScale0(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setScale0(aryList[index]);
        }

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

        public void PlayIconScale1(int index)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).PlayScale1(aryList[index]);
        }
        #endregion
        public void setLock(int index, bool b)
        {
            ((CBarUnit)m_listBarUnit[aryseat[index]]).setLock(index, b);
        }

        public void setBonusLock(int index, bool b)
        {
            ((CBarUnit)m_listBarUnit[index]).setLock(index, b);
        }

        public void setSpecialIcon(bool b)
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setSpecialIcon(b);
            }
        }

        public void setInitFreeIcon()
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                ((CBarUnit)m_listBarUnit[i]).setFreeIcon();
            }
        }
        // 결과가 미리 정해졌을때 강제 스톱되고 바로 넘어감.
        public void setNoRunBack(int count)
        {
            // Calls the base stop handler directly, count times, bypassing the override below.
            for (int i = 0; i < count; i++)
            {
                base.onBarStop();
            }
        }

        public override void onBarStop()
        {
            base.onBarStop();

           
        }
    }
}
