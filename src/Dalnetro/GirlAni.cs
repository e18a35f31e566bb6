/*
 * Slides and fades the attached UISprite horizontally, advanced by external GirlAniUpdate calls.
 * Init caches the sprite and fixes y at -13. StartAniPlay fades in while moving between x 520 and
 * 347 on the side chosen by m_currentDirection, and EndAniPlay fades out while moving outward.
 * Both go through SetAniValue to reset the frame counters, and the motion stops by itself after 18
 * calls.
 */
using UnityEngine;

namespace Dalnetro
{
    public class GirlAni : MonoBehaviour
    {
        private int m_iCurrentAniStep;
        private bool m_bUpdate = false;
        private int m_iAlphaTime = 0;
        private float m_fAlphaClamp = 0f;
        /// <summary>
        /// Both durations are frame counts shared by every instance. On the 18th update, 18/18
        /// gives a clamp of exactly 1, so SmoothStep lands on the end values and the equality check
        /// triggers Stop.
        /// </summary>
        private static float m_fAlphaDuration = 18;
        private float m_currentPosX;
        private int m_iPosTime = 0;
        private float m_fPosClamp = 0f;
        private static float m_fPosDuration = 18;
        float m_fStartPos;
        float m_fEndPos;
        float m_fStartAlpha;
        float m_fEndAlpha;
        public enum DirectionState
        {
            Left,
            Right
        }

        [HideInInspector]
        public bool m_bAnimationPlay = false;

        public DirectionState m_currentDirection = DirectionState.Right;

        private UISprite obj;
        private Vector3 m_currentPos = Vector3.zero;

        public void Init()
        {
            obj = gameObject.GetComponent<UISprite>();
            m_currentPos.y = -13;
        }

        public void GirlAniUpdate()
        {
            if (m_bAnimationPlay)
            {
                if (m_iCurrentAniStep == 0)
                {
                    return;
                }
                else if (m_iCurrentAniStep == 1)
                {
                    m_iAlphaTime++;
                    m_fAlphaClamp = Mathf.Clamp01(m_iAlphaTime / m_fAlphaDuration);
                    // Alpha and position keep separate counters but share the same duration, so
                    // they finish on the same call.
                    obj.alpha = Mathf.SmoothStep(m_fStartAlpha, m_fEndAlpha, m_fAlphaClamp);

                    m_iPosTime++;
                    m_fPosClamp = Mathf.Clamp01(m_iPosTime / m_fPosDuration);
                    m_currentPosX = Mathf.SmoothStep(m_fStartPos, m_fEndPos, m_fPosClamp);

                    fixPositioning();
                    if (m_fAlphaClamp == 1 && m_fPosClamp == 1)
                    {
                        Stop();
                    }
                }
            }
        }

        private void fixPositioning()
        {
            if (!m_bUpdate)
            {
                return;
            }
            m_currentPos.x = m_currentPosX;
            gameObject.transform.localPosition = m_currentPos;
        }

        public void StartAniPlay()
        {
            // Alpha is zeroed at once, so the sprite is hidden before the first update.
            obj.alpha = 0;
            m_fStartAlpha = 0;
            m_fEndAlpha = 1;
            if (m_currentDirection == DirectionState.Left)
            {
                m_fStartPos = -520f;
                m_fEndPos = -347f;
            }
            else if (m_currentDirection == DirectionState.Right)
            {
                m_fStartPos = 520f;
                m_fEndPos = 347f;
            }
            SetAniValue();
        }

        public void EndAniPlay()
        {
            obj.alpha = 1;
            m_fStartAlpha = 1;
            m_fEndAlpha = 0;
            if (m_currentDirection == DirectionState.Right)
            {
                m_fStartPos = -347f;
                m_fEndPos = -520f;
            }
            else if (m_currentDirection == DirectionState.Left)
            {
                m_fStartPos = 347f;
                m_fEndPos = 520f;
            }
            SetAniValue();
        }

        private void SetAniValue()
        {
            m_iAlphaTime = 0;
            m_fAlphaClamp = 0f;
            m_iPosTime = 0;
            m_fPosClamp = 0f;
            // Snaps to the start x right away, so the first update does not jump from an old
            // position.
            m_currentPosX = m_fStartPos;
            m_currentPos.x = m_currentPosX;
            gameObject.transform.localPosition = m_currentPos;

            m_bAnimationPlay = true;
            m_bUpdate = true;
            m_iCurrentAniStep = 1;
        }

        private void Stop()
        {
            m_bAnimationPlay = false;
            m_bUpdate = false;
        }

        public void Reset()
        {
            // Reset only stops updates and leaves the current alpha and position as they are.
            m_bUpdate = false;
            m_bAnimationPlay = false;
        }
    }
}
