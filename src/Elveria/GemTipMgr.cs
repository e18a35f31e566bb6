/*
 * Runs a row of nine gem tips: it sets their stages one at a time or all together, and plays a
 * light sweep across them. PlayGemLightEffect refills the sweep order from m_GemsOrderInit. Update
 * then flashes tips forward through that order, pauses, sweeps back, pauses again, and repeats
 * until StopGemLightEffect. RemoveGemLightEffect drops a tip from the order, and the index is
 * clamped so a shrinking list stays in range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Elveria
{
    public class GemTipMgr : MonoBehaviour
    {
        /// <summary>
        /// Stages applied through GemTipObj.SetStage.
        /// </summary>
        public enum eGemStage
        {
            eIdle,
            eLive,
            eDeadByHit,
            eDeadOver
        }

        /// <summary>
        /// Must hold nine assigned objects; the loops and the range check use the fixed count 9.
        /// </summary>
        public GemTipObj[] m_GemTipObjs = new GemTipObj[9];

        /// <summary>
        /// Sweep order, given as tip indices into m_GemTipObjs.
        /// </summary>
        private int[] m_GemsOrderInit = new int[9] { 6, 3, 4, 2, 7, 1, 5, 0, 8 };

        List<int> m_GemsOrder = new List<int>();

        /// <summary>
        /// Position in m_GemsOrder, not a tip index.
        /// </summary>
        private int m_nIndex = 0;
        /// <summary>
        /// The tick counts 0, 1, 2 and fires when it equals the gap, so one tip flashes every third
        /// frame.
        /// </summary>
        private int m_nGap = 2;
        private bool m_bLeftToRight = true;
        private bool m_bPlayGemLight = false;
        private int m_nTick = 0;
        private int m_nStep = 0;

        // init
        public void OnStartInit()
        {
            for (int i = 0; i < 9; i++)
            {
                m_GemTipObjs[i].OnStartInit();
            }
        }

        public void SetAllGemStage(eGemStage gemStage)
        {
            for (int i = 0; i < 9; i++)
            {
                m_GemTipObjs[i].SetStage(gemStage);
            }
        }

        public void SetGemStage(int index, eGemStage gemStage)
        {
            // Indices outside 0..8 are ignored.
            if (index < 0 || index >= 9)
            {
                return;
            }

            m_GemTipObjs[index].SetStage(gemStage);
        }

        public void PlayGemLightEffect()
        {
            InitGemTip();
            m_bPlayGemLight = true;
            m_nStep = 0;
            m_nTick = 0;
        }

        public void StopGemLightEffect()
        {
            m_bPlayGemLight = false;
        }

        public void RemoveGemLightEffect(int index)
        {
            // List.Remove removes by value (the tip index), not by position in the list; an index
            // that is not present is ignored.
            if (m_GemsOrder.Contains(index))
            {
                m_GemsOrder.Remove(index);
            }
        }

        private void InitGemTip()
        {
            m_GemsOrder.Clear();
            for (int i = 0; i < m_GemsOrderInit.Length; ++i)
            {
                m_GemsOrder.Add(m_GemsOrderInit[i]);
            }
        }

        private void Update()
        {
            if (m_bPlayGemLight)
            {
                if (m_nStep == 0)
                {
                    if (m_nTick == m_nGap)
                    {
                        // With every tip removed, the sweep stays here without advancing the tick.
                        if (m_GemsOrder.Count == 0)
                        {
                            return;
                        }
                        // Clamp, because removals may have shortened the list since the last step.
                        if (m_nIndex >= m_GemsOrder.Count)
                        {
                            m_nIndex = m_GemsOrder.Count - 1;
                        }

                        m_GemTipObjs[m_GemsOrder[m_nIndex]].FadeInAndFadeOut();

                        m_nIndex++;
                        m_nTick = 0;

                        // After the last tip the direction flips and the index moves to the end of
                        // the list, ready for the backward sweep.
                        if (m_nIndex >= m_GemsOrder.Count)
                        {
                            m_bLeftToRight = false;
                            m_nStep = 1;
                            m_nIndex = m_GemsOrder.Count - 1;
                        }
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
                else if (m_nStep == 1)
                {
                    // Pause between sweeps, counted from 0 to 80; m_bLeftToRight decides which
                    // sweep follows.
                    if (m_nTick == 80)
                    {
                        m_nTick = 0;
                        if (m_bLeftToRight)
                        {
                            m_nStep = 0;
                        }
                        else
                        {
                            m_nStep = 2;
                        }
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
                else if (m_nStep == 2)
                {
                    if (m_nTick == m_nGap)
                    {
                        if (m_GemsOrder.Count == 0)
                        {
                            return;
                        }
                        if (m_nIndex >= m_GemsOrder.Count)
                        {
                            m_nIndex = m_GemsOrder.Count - 1;
                        }

                        m_GemTipObjs[m_GemsOrder[m_nIndex]].FadeInAndFadeOut();
                        m_nIndex--;
                        m_nTick = 0;
                        // Once past the first tip, the next pause leads back to a forward sweep
                        // starting at index 0.
                        if (m_nIndex < 0)
                        {
                            m_bLeftToRight = true;
                            m_nStep = 1;
                            m_nIndex = 0;
                        }
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
            }
        }
    }
}
