/*
 * Runs a looping 60-frame glow on three sprites once StartPlayFG_FrameLight has been called: a
 * fade-in to full, a slight dim, then a fade-out to zero, after which the timer restarts. Update
 * counts frames rather than seconds, so the cycle's length follows the frame rate. At each phase
 * boundary the alphas are snapped to exact values and the per-frame step for the next phase is
 * set. CloseFG_FrameLight stops the loop and hides the sprites.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Game54
{
    public class FG_FrameLightAnim : MonoBehaviour
    {
        public UISprite m_FGFrameLight_BG;
        public UISprite m_FGFrameLight_Left;
        public UISprite m_FGFrameLight_Right;
        bool m_isPlaying = false;
        float m_BGSpeed;
        float m_LightsSpeed;
        int m_Timer;


        void Update()
        {
            if(!m_isPlaying)
            {
                return;
            }

            m_Timer++;


            // Frames 1 to 13 add 1/14 per frame, reaching 13/14 before frame 14 snaps all three
            // sprites to 1.
            if (m_Timer < 14)
            {
                m_FGFrameLight_BG.alpha += m_BGSpeed;
                m_FGFrameLight_Left.alpha += m_LightsSpeed;
                m_FGFrameLight_Right.alpha += m_LightsSpeed;

            }
            else if(m_Timer == 14)
            {
                m_FGFrameLight_BG.alpha = 1;
                m_FGFrameLight_Left.alpha = 1;
                m_FGFrameLight_Right.alpha = 1;
                m_BGSpeed = 0.05f / 23;
                m_LightsSpeed = 0.4f / 23;
            }
            else if (m_Timer > 14 && m_Timer < 37)
            {
                // Frames 15 to 36 take 22 steps, so the background falls from 1 to about 0.952 and
                // the side lights to about 0.617. Frame 37 then snaps them to 0.95 and 0.6.
                m_FGFrameLight_BG.alpha -= m_BGSpeed;
                m_FGFrameLight_Left.alpha -= m_LightsSpeed;
                m_FGFrameLight_Right.alpha -= m_LightsSpeed;
            }
            else if(m_Timer == 37)
            {
                m_FGFrameLight_BG.alpha = 0.95f;
                m_FGFrameLight_Left.alpha = 0.6f;
                m_FGFrameLight_Right.alpha = 0.6f;
                m_BGSpeed = 0.95f / 23;
                m_LightsSpeed = 0.6f / 23;
            }
            else if (m_Timer > 37 && m_Timer < 60)
            {
                m_FGFrameLight_BG.alpha -= m_BGSpeed;
                m_FGFrameLight_Left.alpha -= m_LightsSpeed;
                m_FGFrameLight_Right.alpha -= m_LightsSpeed;
            }
            else if(m_Timer == 60)
            {
                m_FGFrameLight_BG.alpha = 0;
                m_FGFrameLight_Left.alpha = 0;
                m_FGFrameLight_Right.alpha = 0;
                // Restores the fade-in steps and zeroes the timer, so the next Update counts as
                // frame 1 of a new cycle.
                m_BGSpeed = 1.0f / 14;
                m_LightsSpeed = 1.0f / 14;
                m_Timer = 0;
            }
        }


        public void StartPlayFG_FrameLight()
        {
            m_FGFrameLight_BG.alpha = 0;
            m_FGFrameLight_Left.alpha = 0;
            m_FGFrameLight_Right.alpha = 0;
            m_BGSpeed = 1.0f / 14; ;
            m_LightsSpeed = 1.0f / 14;
            m_Timer = 0;
            m_isPlaying = true;
        }

        public void CloseFG_FrameLight()
        {
            m_FGFrameLight_BG.alpha = 0;
            m_FGFrameLight_Left.alpha = 0;
            m_FGFrameLight_Right.alpha = 0;
            m_Timer = 0;
            m_isPlaying = false;
        }
    }
}
