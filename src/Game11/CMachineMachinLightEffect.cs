/*
 * Animates a shared list of machine light units frame by frame with a small step machine. In ARROW
 * the light index climbs from 0 to 3. Alpha then fades to 0, and the cycle restarts at index 0
 * with alpha 1; each hand-off passes through WAIT_TO_NEXT_STEP. Every index or alpha change
 * reaches the units through updateSeatLight, which the selector also calls after each repaint.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game11
{
    public class CMachineMachinLightEffect : MonoBehaviour
    {
        private enum E_LIGHT_STEP
        {
            IDLE = 0,
            ARROW,
            ARROW_FAD_OUT,
            ENTER_FAD_IN,
            ENTER_WAIT,
            ENTER_FAD_OUT,
            WAIT_TO_NEXT_STEP,
            MAX
        }

        E_LIGHT_STEP m_eStep;
        E_LIGHT_STEP m_eNextStep;
        int m_iSeatLightIdx;
        float m_fAlpha;
        int m_iTimeCount;
        int m_iNextTimeCount;

        /// <summary>
        /// Assigning alpha always repaints the lights, so each step of the fade pushes the new
        /// value at once.
        /// </summary>
        float _fAlpha
        {
            get
            {
                return m_fAlpha;
            }
            set
            {
                m_fAlpha = value;
                updateSeatLight();
            }
        }

        void Awake()
        {
            setStep(E_LIGHT_STEP.ARROW);
            
        }

        /// <summary>
        /// Entering a step zeroes both frame counters, so the new step's timing starts at its first
        /// Update.
        /// </summary>
        void setStep(E_LIGHT_STEP eStep)
        {
            m_eStep = eStep;
            m_iTimeCount = 0;
            m_iNextTimeCount = 0;

            switch (m_eStep)
            {
                case E_LIGHT_STEP.ARROW:
                    m_iSeatLightIdx = 0;
                    updateSeatLight();
                    _fAlpha = 1;
                    break;
                case E_LIGHT_STEP.ENTER_FAD_IN:        
                    _fAlpha = 0;
                    m_iSeatLightIdx = 4;
                    updateSeatLight();
                    break;
            }
        }
        #region Public List Field
        public List<CMachineLightUnit> m_listMachineLightUnit = new List<CMachineLightUnit>();
        #endregion

        void Update()
        {
            switch (m_eStep)
            {
                case E_LIGHT_STEP.ARROW:
                    m_iTimeCount++;
                    // Counting from 0, frames 6, 12 and 18 move the index to 1, 2 and 3; index 3
                    // is pushed to the units before the hand-off to the fade.
                    if (m_iTimeCount >= 6)
                    {

                        m_iTimeCount = 0;
                        m_iSeatLightIdx++;
                        updateSeatLight();

                        if (m_iSeatLightIdx == 3)
                        {
                            setWaitToNextSetep(E_LIGHT_STEP.ARROW_FAD_OUT, 10);
                        }
                    }
                    break;
                case E_LIGHT_STEP.ARROW_FAD_OUT:
                    _fAlpha -= 0.02f;
                    // From alpha 1, about fifty 0.02 steps reach zero; the clamp makes the last
                    // value exactly 0.
                    if (_fAlpha <= 0)
                    {
                        _fAlpha = 0;
                        setWaitToNextSetep(E_LIGHT_STEP.ARROW, 10);
                    }
                    break;
                case E_LIGHT_STEP.WAIT_TO_NEXT_STEP:
                    m_iNextTimeCount--;
                    if (m_iNextTimeCount <= 0)
                    {
                        setStep(m_eNextStep);
                    }
                    break;
            }
        }

        void setWaitToNextSetep(E_LIGHT_STEP eNext, int iWaitTick)
        {
            m_eNextStep = eNext;
            m_iNextTimeCount = iWaitTick;
            setStep(E_LIGHT_STEP.WAIT_TO_NEXT_STEP);
        }

        int i;
        
        public void updateSeatLight()
        {
            // Only units whose IsShow() is true get the current index and alpha; hidden units keep
            // their last values.
            for (i = 0; i < m_listMachineLightUnit.Count; i++)
            {
                if (m_listMachineLightUnit[i].IsShow())
                {
                    m_listMachineLightUnit[i].upDataLightStatus(m_iSeatLightIdx, m_fAlpha);
                }
            }
        }
    }
}
