/*
 * Scales the attached object in two-phase pulses, one step per external FrameAniUpdate call rather
 * than Unity's Update. Init must run first to capture the starting scale. FadeInPlay grows x and y
 * by 0.03 per call up to 1.1, then settles back to 1.0. FadeOutPlay shrinks to 0.9, then grows to
 * 1.2. Stop freezes the result and returns to the idle step 0, and Reset restores the scale
 * captured by Init.
 */
using UnityEngine;

namespace Dalnetro
{
    public class FrameAni : MonoBehaviour
    {
        private int m_iCurrentAniStep;
        private float m_fCurrentSizeValue;
        private bool m_bUpdate = false;

        [HideInInspector]
        public bool m_bAnimationPlay = false;


        /// <summary>
        /// Holds the scale being written. z keeps the value from Init because only x and y change,
        /// and before Init every component is zero, so a pulse would start from 0.
        /// </summary>
        private Vector3 m_currentSize = new Vector3(0f, 0f, 0f);
        private Vector3 m_resetSize = new Vector3(0f, 0f, 0f);
        private float m_fAdd = 0.03f;

        public void Init()
        {
            m_currentSize = gameObject.transform.localScale;
            m_resetSize = m_currentSize;
        }

        public void FrameAniUpdate()
        {
            if (m_bAnimationPlay)
            {
                if (m_iCurrentAniStep == 0)
                {
                }
                else if (m_iCurrentAniStep == 1)    //FadeInPlay
                {
                    // Starting at 1.0 the value goes 1.03, 1.06, 1.09. The next add would pass
                    // 1.1, so it is pinned at 1.1 and step 2 begins.
                    if (m_fCurrentSizeValue + m_fAdd < 1.1f)
                    {
                        m_fCurrentSizeValue += m_fAdd;
                    }
                    else
                    {
                        m_fCurrentSizeValue = 1.1f;
                        m_iCurrentAniStep = 2;
                    }

                    fixPositioning();
                }
                else if (m_iCurrentAniStep == 2)    //FadeInPlay
                {
                    // From 1.1 the value goes 1.07, 1.04, 1.01, then it is pinned to 1.0 and Stop
                    // ends the pulse.
                    if (m_fCurrentSizeValue - m_fAdd > 1f)
                    {
                        m_fCurrentSizeValue -= m_fAdd;
                    }
                    else
                    {
                        m_fCurrentSizeValue = 1f;
                        Stop();
                    }

                    fixPositioning();
                }
                else if (m_iCurrentAniStep == 3)    //FadeOutPlay
                {
                    if (m_fCurrentSizeValue - m_fAdd > 0.9f)
                    {
                        m_fCurrentSizeValue -= m_fAdd;
                    }
                    else
                    {
                        m_fCurrentSizeValue = 0.9f;
                        m_iCurrentAniStep = 4;
                    }

                    fixPositioning();
                }
                else if (m_iCurrentAniStep == 4)    //FadeOutPlay
                {
                    if (m_fCurrentSizeValue + m_fAdd < 1.2f)
                    {
                        m_fCurrentSizeValue += m_fAdd;
                    }
                    else
                    {
                        m_fCurrentSizeValue = 1.2f;
                        Stop();
                    }
                    fixPositioning();
                }
            }
        }

        private void fixPositioning()
        {
            // Scale writes are skipped once Stop or Reset has cleared m_bUpdate.
            if (!m_bUpdate)
            {
                return;
            }
            m_currentSize.x = m_fCurrentSizeValue;
            m_currentSize.y = m_fCurrentSizeValue;
            gameObject.transform.localScale = m_currentSize;
        }

        public void FadeInPlay()
        {
            m_bAnimationPlay = true;
            m_bUpdate = true;
            // Each pulse starts from the x scale left by the last Stop or by Init, not from a
            // fixed 1.0.
            m_fCurrentSizeValue = m_currentSize.x;
            fixPositioning();
            m_iCurrentAniStep = 1;
        }

        public void FadeOutPlay()
        {
            m_bAnimationPlay = true;
            m_bUpdate = true;
            m_fCurrentSizeValue = m_currentSize.x;
            fixPositioning();
            m_iCurrentAniStep = 3;
        }

        public void Stop()
        {
            // m_bAnimationPlay stays true after Stop, and step 0 is what makes later
            // FrameAniUpdate calls do nothing.
            m_currentSize.x = m_fCurrentSizeValue;
            gameObject.transform.localScale = m_currentSize;
            m_iCurrentAniStep = 0;
            m_bUpdate = false;
        }

        public void Reset()
        {
            // Returns to the scale from Init and clears both flags, so updates are ignored until
            // the next play call.
            m_currentSize = m_resetSize;
            m_fCurrentSizeValue = m_currentSize.x;
            gameObject.transform.localScale = m_currentSize;
            m_bUpdate = false;
            m_bAnimationPlay = false;
        }
    }
}
