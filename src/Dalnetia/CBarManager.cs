/*
 * Manages the slot reels by casting each entry of the inherited bar-unit list to CBarUnit and
 * passing each call to every unit. Result icons arrive as one flat array, which is cut in order
 * into the inherited per-line target arrays. The wild-animation callbacks go to the
 * CSlotBarMachine that init stores. init must run before those callbacks, because they dereference
 * that machine; only isFreeMode handles a missing machine.
 */
using Public;
using UnityEngine;

namespace Dalnetia
{
    public class CBarManager : Public.CBarManager
    {
        public string[] m_arySLineName;
        public Transform m_tmEffectPanel;
        public GameObject m_prefabSlotEffect;

        //to send msg get control to mainGame
        private CSlotBarMachine m_slotBarMachine;
        [HideInInspector]
        public bool m_bTurbo;

        //external func

        public void init(CSlotBarMachine slotBarMachine)
        {
            m_slotBarMachine = slotBarMachine;
        }

        public void resetRandom()
        {
            for (int a = 0; a < m_listBarUnit.Count; a++)
            {
                ((CBarUnit)m_listBarUnit[a]).resetRandom();
            }
        }

        /// <summary>
        /// Reads aryITarget front to back and fills each line's target array in place before
        /// handing it to the matching unit. For example, three lines of length 3 take entries 0-2,
        /// 3-5 and 6-8, so the array must hold at least the sum of all line lengths.
        /// </summary>
        public void resetAssign(int[] aryITarget)
        {
            int targetIndex = 0;
            for (int a = 0; a < m_listLineTarget.Count; a++)
            {
                for(int b=0; b<m_listLineTarget[a].Length; b++)
                {
                    m_listLineTarget[a][b] = aryITarget[targetIndex];
                    targetIndex++;
                }
                ((CBarUnit)m_listBarUnit[a]).resetAssign(m_listLineTarget[a]);
            }
        }

        public void setTarget(int[] aryITarget)
        {
            int accCount=0;
            for (int a = 0; a < m_listLineTarget.Count; a++)
            {
                for (int b = 0; b < m_listLineTarget[a].Length; b++)
                {
                    m_listLineTarget[a][b] = aryITarget[accCount];
                    accCount++;
                }
                ((CBarUnit)m_listBarUnit[a]).setTarget(m_listLineTarget[a]);
            }
            // Raised only after all units have received their targets.
            m_bTargetFlag = true;
        }

        public void setSingleWild(int iBarIndex, int iUnitIndex)
        {
            ((CBarUnit)m_listBarUnit[iBarIndex]).setSlotUnitWild(iUnitIndex);
        }

        public void onLeftWildEnd(string sName)
        {
            // The reel index is the last character of the name, parsed as an integer, so only a
            // single-digit suffix is read. A name ending in "3" gives 3; a non-digit ending throws
            // FormatException.
            m_slotBarMachine.setRightWild(int.Parse(sName.Substring(sName.Length - 1)));
        }

        public void onLeftWildStart(string sName)
        {
            m_slotBarMachine.initRightWild(int.Parse(sName.Substring(sName.Length - 1)));
        }

        public void setFreeGameEffect()
        {
            for (int a = 0; a < m_listBarUnit.Count; a++)
            {
                ((CBarUnit)m_listBarUnit[a]).setFreeGameIcon();
            }
        }

        public void setBonusGameEffect()
        {
            for (int a = 0; a < m_listBarUnit.Count; a++)
            {
                ((CBarUnit)m_listBarUnit[a]).setBonusGameIcon();
            }
        }

        public void resetSlot()
        {
            for (int a = 0; a < m_listBarUnit.Count; a++)
            {
                ((CBarUnit)m_listBarUnit[a]).resetAllSlotUnit();
            }
        }

        public void resetWildOver()
        {
            // The inherited done counter is cleared before the units restart, so counting for the
            // wild phase begins at zero.
            m_iDoneCount = 0;
            for (int a = 0; a < m_listBarUnit.Count; a++)
            {
                ((CBarUnit)m_listBarUnit[a]).resetWildOver();
            }
        }

        public bool isFreeMode()
        {
            // Returns false until init has supplied a machine.
            if (m_slotBarMachine != null)
                return m_slotBarMachine.m_bFreeMode;
            return false;
        }
    }
}
