/*
 * Shows four chest multiplier numbers, each with a fire effect, and switches them between a blue
 * digit set and a red digit set. The owner must call tick() each frame. Public calls only set
 * flags and the targets for a fade, and tick() advances whichever sequence is armed. The main
 * sequence, started by setNumAniType, fades the numbers out with fire on, swaps them to red
 * values, fades them back in, holds, and then clears everything. All sequences share one tick
 * counter and one pair of from and to values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torvarex
{
    public class CBonusMultipleNum : MonoBehaviour
    {
        private UIWidget[] m_aryWidget;
        private UIWidget[] m_aryFire;
        private NumberDisplayer[] m_aryNum;
        private NumberDisplayer[] m_aryNumR;
        public UIAtlas m_numAtlas;
        private UIWidget m_widget;
        /// <summary>
        /// Position for each slot when its number has at most two digits; smallVec and an 0.8 scale
        /// are used once it has more.
        /// </summary>
        private Vector2[] originalVec = new Vector2[4] { new Vector2(-340f, -99f), new Vector2(-176f, -102f), new Vector2(-10f, -98f), new Vector2(158f, -60f) };
        private Vector2[] smallVec = new Vector2[4] { new Vector2(-323f, -99f), new Vector2(-159f, -102f), new Vector2(6f, -98f), new Vector2(172f, -60f) };
        private int m_iType;
        private int m_iTick;
        private float m_fFrom;
        private float m_fTo;
        /// <summary>
        /// Length of the current fade in tick() calls; every sequence shares it with m_iTick,
        /// m_fFrom and m_fTo.
        /// </summary>
        private int m_iAlphaD;
        private bool m_bTick;
        private bool m_bAlpha0;
        private bool m_bAlpha1;
        private bool m_bInGameAlpha;
        private bool m_bResetAlpha0;
        private bool m_bResetAlpha1;
        /// <summary>
        /// Loop counter field reused by many methods below.
        /// </summary>
        private int m_iIdx;
        /// <summary>
        /// Blue values shown at start and after ResetMultiple, one per slot.
        /// </summary>
        private int[] numB = new int[4] { 8, 3, 5, 15 };
        private int[] numR = new int[4] { 15, 4, 7, 35 };
        /// <summary>
        /// Red values shown after the fade-out; it points to numR until fireAdd replaces it with a
        /// new array.
        /// </summary>
        private int[] addNum = new int[4];
        /// <summary>
        /// Holds one flag per slot; setOpenBoxMultiple replaces the whole list.
        /// </summary>
        private List<bool> m_bNum = new List<bool>() { false, false, false, false };
        // Use this for initialization
        void Start()
        {
            m_aryNum = new NumberDisplayer[4];
            m_aryWidget = new UIWidget[4];
            m_aryFire = new UIWidget[4];
            for (int i = 0; i < 4; i++)
            {
                m_aryWidget[i] = this.gameObject.transform.Find("boxNum" + i).gameObject.GetComponent<UIWidget>();
                m_aryFire[i] = this.gameObject.transform.Find("fx_bonus_digit_fire" + i).gameObject.GetComponent<UIWidget>();
                m_aryFire[i].gameObject.SetActive(false);
                m_aryNum[i] = m_aryWidget[i].transform.GetComponent<NumberDisplayer>();
                m_aryNum[i].initNumberDisplayer(m_aryWidget[i].gameObject, m_numAtlas, "blueNum", "num_chest_a_", 3, 224, 40, 1, true, "num_chest_a_x");
                m_aryNum[i].SetNumber(numB[i]);
                m_aryNum[i].gameObject.SetActive(true);
            }
            // This shares the numR array rather than copying it. Since fireAdd assigns a new
            // array, numR itself keeps its values.
            addNum = numR;
            List<bool> ary = new List<bool>() { true, true, true, true };
            setNumB(numB, ary);
            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryWidget[m_iIdx].alpha = 1f;
            }
            m_widget = this.gameObject.GetComponent<UIWidget>();
            // Starts the whole group almost invisible, at 0.01 rather than 0; playInGameAlpha
            // fades it up.
            m_widget.alpha = 0.01f;
        }

        public void ResetMultiple()
        {
            List<bool> ary = new List<bool>() { true, true, true, true }; ;
            setNumB(numB, ary);
            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryWidget[m_iIdx].alpha = 1f;
                m_aryFire[m_iIdx].gameObject.SetActive(false);
                m_bNum[m_iIdx] = false;
            }
            // This puts back the default red values, so a sequence started without new data shows
            // numR.
            addNum = numR;
        }

        private void fireAdd(List<int> ary)
        {
            // Reorders the caller's four values into slot order: slot 0 takes ary[1], slot 1
            // ary[3], slot 2 ary[2] and slot 3 ary[0]. ary needs at least four entries.
            addNum = new int[4] { ary[1], ary[3], ary[2], ary[0] };
        }

        /// <summary>
        /// Builds a list the same length as m_bNum with true only at index. An index outside 0 to 3
        /// gives all false.
        /// </summary>
        public void setOpenBoxMultiple(int index)
        {
            List<bool> m_bBoxNum = new List<bool>();
            for (var i = 0; i < m_bNum.Count; i++)
            {
                if (i == index)
                {
                    m_bBoxNum.Add(true);
                }
                else
                {
                    m_bBoxNum.Add(false);
                }
            }
            ResetBlue(m_bBoxNum);
        }

        private void ResetBlue(List<bool> ary)
        {
            m_bNum = ary;
        }

        private void setNumPosScore()
        {
            for (int i = 0; i < m_aryNum.Length; i++)
            {
                // A number's digit count picks its layout: 35 has two characters and keeps
                // originalVec at scale 1, while 100 has three and moves to smallVec at scale 0.8.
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

        private void setAlphaR(int[] num)
        {
            List<bool> ary = new List<bool>() { true, true, true, true };
            setNumR(num, ary);
        }

        private void setNumR(int[] aryR, List<bool> ary)
        {
            for (int i = 0; i < m_aryNum.Length; i++)
            {
                if (ary[i])
                {
                    // The digit set moves to the b prefix, the frame width argument goes from 40
                    // to 48, and setNumPosScore then re-lays out all four slots.
                    m_aryNum[i].SetNumberDisplayer("num_chest_b_", 48, "num_chest_b_x");
                    m_aryNum[i].SetNumber(aryR[i]);
                    setNumPosScore();
                    m_aryNum[i].gameObject.SetActive(true);
                }
            }
        }

        private void setNumB(int[] aryB, List<bool> ary)
        {
            for (int i = 0; i < m_aryNum.Length; i++)
            {
                if (ary[i])
                {
                    m_aryNum[i].SetNumberDisplayer("num_chest_a_", 40, "num_chest_a_x");
                    m_aryNum[i].SetNumber(aryB[i]);
                    setNumPosScore();
                    m_aryNum[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Type picks the sequence flag: 0 fades out, 1 fades in, and 2 and 3 are the two wait
        /// phases of the reset path. It also restarts the shared counter, so it replaces any fade
        /// already running.
        /// </summary>
        private void playNumAlpha(float from, float to, int iDTick, int Type)
        {
            switch (Type)
            {
                case 0:
                    m_bAlpha0 = true;
                    break;
                case 1:
                    m_bAlpha1 = true;
                    break;
                case 2:
                    m_bResetAlpha0 = true;
                    break;
                case 3:
                    m_bResetAlpha1 = true;
                    break;
            }
            m_fFrom = from;
            m_fTo = to;
            m_iAlphaD = iDTick;
            m_iTick = 0;
            m_bTick = true;
        }

        /// <summary>
        /// The whole widget restarts at 0.01 whatever from is. From 0 to 1 over 30 ticks, tick 15
        /// gives 0.5.
        /// </summary>
        public void playInGameAlpha(float from, float to, int iDTick)
        {
            m_fFrom = from;
            m_fTo = to;
            m_iAlphaD = iDTick;
            m_iTick = 0;
            m_bInGameAlpha = true;
            m_widget.alpha = 0.01f;
            m_bTick = true;
        }

        public void setNumAniType(int type, List<int> ary)
        {
            m_iType = type;
            fireAdd(ary);

            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryFire[m_iIdx].gameObject.SetActive(false);
            }

            // Types 0 and 2 run the fade, colour swap and fade-in. Type 1 only waits 10 ticks
            // twice and changes no alpha. Any other type turns the fires off and starts nothing.
            if (m_iType == 0)
            {
                // 淡出改色淡入
                playNumAlpha(1, 0, 10, 0);
            }
            else if (m_iType == 1)
            {
                playNumAlpha(1, 0, 10, 2);
            }
            else if (m_iType == 2)
            {
                // 淡出改色淡入
                playNumAlpha(1, 0, 10, 0);
            }
        }

        /// <summary>
        /// Clears every sequence flag at once, including the in-game fade. Whichever sequence
        /// finishes first therefore stops any other that is running.
        /// </summary>
        private void Reset()
        {
            m_bTick = false;
            m_bAlpha0 = false;
            m_bAlpha1 = false;
            m_bResetAlpha0 = false;
            m_bResetAlpha1 = false;
            m_bInGameAlpha = false;
            m_iTick = 0;
        }

        public void exitBonus()
        {
            // Stops only the in-game fade. m_bTick stays set, so other sequences keep running.
            m_bInGameAlpha = false;
            m_widget.alpha = 0.01f;
        }

        public void tick()
        {
            if (!m_bTick)
            {
                return;
            }

            if (m_bInGameAlpha)
            {
                tickInGameAlpha();
            }

            if (m_bAlpha0)
            {
                tickAlpha0();
            }

            if (m_bAlpha1)
            {
                tickAlpha1();
            }

            if (m_bResetAlpha0)
            {
                tickResetNum();
            }

            if (m_bResetAlpha1)
            {
                tickResetNum1();
            }
        }

        private void tickAlpha0()
        {
            m_iTick++;

            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                // With m_iAlphaD 10, tick 5 gives Lerp(1,0,0.5), so alpha is 0.5; tick 10 gives 0.
                m_aryWidget[m_iIdx].alpha = Mathf.Lerp(m_fFrom, m_fTo, (float)m_iTick / (float)m_iAlphaD);
                // The fires turn on only on the first tick, and sound 12 plays once rather than
                // once per slot.
                if (m_iTick == 1)
                {
                    m_aryFire[m_iIdx].gameObject.SetActive(true);
                    if (m_iIdx == 0)
                    {
                        SoundManager.GetInstance.PlayFxSound(12);
                    }
                }
            }
            if (m_iTick >= m_iAlphaD)
            {
                m_bAlpha0 = false;
                // At full fade-out all four slots switch to the red digits with addNum, then a
                // 10-tick fade-in starts and resets the tick to 0.
                setAlphaR(addNum);
                playNumAlpha(0, 1, 10, 1);
            }
        }

        private void tickAlpha1()
        {
            m_iTick++;
            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryWidget[m_iIdx].alpha = Mathf.Lerp(m_fFrom, m_fTo, (float)m_iTick / (float)m_iAlphaD);
            }
            // Lerp clamps at 1 after tick 10, so ticks 11 to 50 hold the numbers fully visible
            // before the fires are closed.
            if (m_iTick >= m_iAlphaD + 40)
            {
                Reset();
                CloseFire();
            }
        }

        private void tickResetNum()
        {
            m_iTick++;

            // Counts 10 ticks with no visual change, then arms the second wait through type 3.
            if (m_iTick >= m_iAlphaD)
            {
                m_bResetAlpha0 = false;
                playNumAlpha(0, 1, 10, 3);
            }
        }

        private void tickResetNum1()
        {
            m_iTick++;

            if (m_iTick >= m_iAlphaD)
            {
                Reset();
            }
        }

        private void tickInGameAlpha()
        {
            m_iTick++;
            // Shares m_iTick with the number sequences, so if both run, each tick() call advances
            // this fade twice as fast.
            m_widget.alpha = Mathf.Lerp(m_fFrom, m_fTo, (float)m_iTick / (float)m_iAlphaD);
            if (m_iTick >= m_iAlphaD)
            {
                Reset();
            }
        }

        private void CloseFire()
        {
            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryFire[m_iIdx].gameObject.SetActive(false);
            }
        }

        public void CloseNum(int index)
        {
            // Hides one slot at 0.01 rather than 0; OpenNum brings all four back to 1.
            m_aryWidget[index].alpha = 0.01f;
        }

        public void OpenNum()
        {
            for (m_iIdx = 0; m_iIdx < 4; m_iIdx++)
            {
                m_aryWidget[m_iIdx].alpha = 1f;
            }
        }
    }
}
