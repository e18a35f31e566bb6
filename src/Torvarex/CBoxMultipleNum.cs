/*
 * Shows a multiplier on each of four chests and switches its look between two digit sprite sets.
 * Start builds a NumberDisplayer under each box and shows the defaults 8, 3, 5 and 15. setNum with
 * type 0 shows all four given values in the second style and arms every chest. Any other type then
 * reveals the value of one armed chest, at most once per chest until the next type-0 call. Reset
 * restores the defaults and clears all flags.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torvarex
{
    public class CBoxMultipleNum : MonoBehaviour
    {
        private UIWidget[] m_aryWidget;
        private NumberDisplayer[] m_aryNum, m_aryNumR;
        public UIAtlas m_numAtlas;

        private bool m_bFire = false;
        private int m_iOpenIndex = 0;
        private int m_iIdx;
        private Vector2[] originalVec = { new Vector2(-76.5f, 80), new Vector2(-76, 75), new Vector2(-81.5f, 62.5f), new Vector2(-72, 108) };
        private Vector2[] smallVec = { new Vector2(-59.5f, 80), new Vector2(-59, 75), new Vector2(-65.5f, 62.5f), new Vector2(-58, 108) };
        /// <summary>
        /// Default value for each display slot, shown whenever no chest is being opened.
        /// </summary>
        List<int> numB = new List<int> { 8, 3, 5, 15 };
        /// <summary>
        /// One flag per chest: true means a type-0 call has armed it and setNumB has not yet shown
        /// its value.
        /// </summary>
        List<bool> m_bNum = new List<bool> { false, false, false, false };

        void Start()
        {
          
            m_aryNum = new NumberDisplayer[4];
            m_aryWidget = new UIWidget[4];
            for (int i = 0; i < 4; ++i)
            {
                m_aryWidget[i] = gameObject.transform.Find("box"+i.ToString() + "/boxNum" + i.ToString()).gameObject.GetComponent<UIWidget>();
                m_aryNum[i] = m_aryWidget[i].transform.GetComponent<NumberDisplayer>();
                m_aryNum[i].initNumberDisplayer(m_aryWidget[i].gameObject, m_numAtlas, "blueNum", "num_chest_a_", 3, 224, 40, 1, true, "num_chest_a_x");
                m_aryNum[i].SetNumber(numB[i]);
                m_aryNum[i].gameObject.SetActive(true);
            }
            setNumB(numB);
            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryWidget[m_iIdx].alpha = 1;
            }
        }

        public void Reset()
        {
            m_bFire = false;
            ResetNum();
            m_iOpenIndex = 0;
            m_bNum = new List<bool> { false, false, false, false };
        }

        public void setNum(int iType, List<int> ary, int iOpenIndex)
        {
            m_iOpenIndex = iOpenIndex;

            if (iType == 0)
            {
                setNumR(ary);
                m_bFire = true;
                m_bNum = new List<bool> { true, true, true, true };
            }
            else setNumB(ary);
        }

        private void setNumPosScore()
        {
            for (int i = 0; i < m_aryNum.Length; i++)
            {
                // Numbers of one or two characters sit at originalVec at full size; longer ones
                // such as 120 move to smallVec and are scaled to 0.8.
                if (m_aryNum[i].getNumber.ToString().Length <= 2)
                {
                    m_aryWidget[i].transform.localPosition = originalVec[i];
                    m_aryWidget[i].transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    m_aryWidget[i].transform.localPosition = smallVec[i];
                    m_aryWidget[i].transform.localScale = new Vector3(0.8f, 0.8f, 1);
                }
            }
        }

        private void setNumR(List<int> aryR)
        {
            // Input order is remapped to display slots: slot 0 takes aryR[1], slot 1 aryR[3], slot
            // 2 aryR[2] and slot 3 aryR[0]. For example, {10, 20, 30, 40} shows 20, 40, 30, 10.
            // The list needs at least four entries.
            int[] ary = new int[4] { aryR[1], aryR[3], aryR[2], aryR[0] };

            for (int i = 0; i < m_aryNum.Length; ++i)
            {
                m_aryNum[i].SetNumberDisplayer("num_chest_b_", 48, "num_chest_b_x");
                m_aryNum[i].SetNumber(ary[i]);
                setNumPosScore();
                m_aryNum[i].gameObject.SetActive(true);
            }
        }

        private void setNumB(List<int> aryB)
        {
            // bOpen is true only when the chest at m_iOpenIndex is still armed. Its flag is
            // cleared here, so a second call for the same chest takes the else branch.
            bool bOpen = false;
            for (int i = 0; i < 4; i++)
            {
                if (m_bNum[i])
                {
                    if (i == m_iOpenIndex)
                    {
                        m_bNum[i] = false;
                        bOpen = true;
                    }
                }
            }

            if (bOpen)
            {

                // Uses the same slot remapping as setNumR, but only the opened chest's entry is
                // shown.
                int[] ary = new int[4] { aryB[1], aryB[3], aryB[2], aryB[0] };

                // Style follows m_bFire: the first digit set unless a type-0 call has happened
                // since the last Reset.
                if (m_bFire == false) m_aryNum[m_iOpenIndex].SetNumberDisplayer("num_chest_a_", 40, "num_chest_a_x");
                else m_aryNum[m_iOpenIndex].SetNumberDisplayer("num_chest_b_", 48, "num_chest_b_x");
                m_aryNum[m_iOpenIndex].SetNumber(ary[m_iOpenIndex]);
                setNumPosScore();
                if (bOpen) m_aryNum[m_iOpenIndex].gameObject.SetActive(true);
            }
            else
            {
                // With no chest to open, all four chests show the defaults in numB, not the values
                // in aryB.
                for (int i = 0; i < m_aryNum.Length; ++i)
                {
                    m_aryNum[i].SetNumberDisplayer("num_chest_a_", 40, "num_chest_a_x");
                    m_aryNum[i].SetNumber(numB[i]);
                    setNumPosScore();
                    m_aryNum[i].gameObject.SetActive(true);
                }
            }
        }


        private void ResetNum()
        {
            for (int i = 0; i < m_aryNum.Length; ++i)
            {
                numB = new List<int> { 8, 3, 5, 15 };
                m_aryNum[i].SetNumberDisplayer("num_chest_a_", 40, "num_chest_a_x");
                m_aryNum[i].SetNumber(numB[i]);
                setNumPosScore();
                m_aryNum[i].gameObject.SetActive(true);
            }
        }
    }
}
