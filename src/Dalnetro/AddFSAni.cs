/*
 * Plays a timed banner sequence, one step per Update frame. Play starts sound 62 and resets the
 * state. A mask then fades to half alpha, and the text slides in from x -690 to -90 while fading
 * in. After a 30-frame hold, sound 63 plays and the text slides out to 640 while fading out, then
 * the mask fades back to zero. m_iStep selects the phase, m_iTick and m_alphaTime count frames
 * within it, and IsPlay reports whether the sequence is still running.
 */
using UnityEngine;

namespace Dalnetro
{
    public class AddFSAni : MonoBehaviour
    {
        private bool m_bPlay = false;
        private int m_iStep;
        private int m_iTick;

        public UISprite m_text;
        public UISprite m_mask;
        Vector2 m_txtPos = Vector2.zero;
        Vector2 m_startTxtPos = Vector2.zero;
        Vector2 m_endTxtPos = Vector2.zero;
        private float m_alphaTime;
        private float m_alphaClamp;
        private float m_currentTxtAlpha;
        /// <summary>
        /// Mask fades are counted in frames. With 5, m_alphaTime reaches 5 on the fifth frame and
        /// the clamp becomes 1, so SmoothStep lands exactly on its end value, which the equality
        /// checks in steps 0 and 4 depend on.
        /// </summary>
        private float m_maskAlphaDuration = 5f;

        public float m_fSpeed = 10;

        void Update()
        {
            if (m_bPlay)
            {

                if (m_iStep == 0)
                {
                    m_alphaTime++;
                    m_alphaClamp = Mathf.Clamp01(m_alphaTime / m_maskAlphaDuration);
                    m_mask.alpha = Mathf.SmoothStep(0f, 0.5f, m_alphaClamp);
                    if (m_mask.alpha == 0.5f)
                    {
                        m_iStep = 1;
                    }
                }
                else if (m_iStep == 1)
                {
                    m_iTick++;
                    if (m_txtPos.x != -90)
                    {
                        // MoveTowards is measured from the fixed start each frame with a reach of
                        // m_iTick * m_fSpeed, so it returns exactly the end point once that reach
                        // covers the distance. For 600 units at speed 10 that is frame 60, which
                        // lets the exact comparison with -90 hold.
                        m_txtPos = Vector2.MoveTowards(m_startTxtPos, m_endTxtPos, m_iTick * m_fSpeed);
                        m_text.transform.localPosition = m_txtPos;
                    }

                    // Text alpha rises 0.33 per frame: 0.33, 0.66, 0.99, then it is pinned to
                    // exactly 1 on the fourth frame.
                    if (m_currentTxtAlpha + 0.33f < 1)
                    {
                        m_currentTxtAlpha += 0.33f;
                    }
                    else
                    {
                        m_currentTxtAlpha = 1;
                    }

                    if (m_txtPos.x == -90 && m_currentTxtAlpha == 1)
                    {
                        m_iStep = 2;
                        m_alphaClamp = 0;
                        // Clearing m_alphaTime here lets the step 4 mask fade start its curve from
                        // zero.
                        m_alphaTime = 0;
                        m_iTick = 0;
                    }
                }
                else if (m_iStep == 2)
                {
                    m_iTick++;
                    if (m_iTick == 30)
                    {
                        m_startTxtPos.x = -90;
                        m_endTxtPos.x = 640;
                        m_iStep = 3;
                        m_iTick = 0;
                        AudioSource tsr = SoundManager.GetInstance.PlayOnce(63);
                    }
                }
                else if (m_iStep == 3)
                {
                    m_iTick++;
                    if (m_txtPos.x != 640)
                    {
                        // The slide-out covers 730 units, so at speed 10 it reaches 640 on frame
                        // 73.
                        m_txtPos = Vector2.MoveTowards(m_startTxtPos, m_endTxtPos, m_iTick * m_fSpeed);
                        m_text.transform.localPosition = m_txtPos;

                    }

                    // Alpha falls from 1 to about 0.67, 0.34 and 0.01, then is pinned to exactly 0
                    // on the fourth frame.
                    if (m_currentTxtAlpha - 0.33f > 0)
                    {
                        m_currentTxtAlpha -= 0.33f;
                    }
                    else
                    {
                        m_currentTxtAlpha = 0;
                    }

                    if (m_txtPos.x == 640 && m_currentTxtAlpha == 0)
                    {
                        m_iStep = 4;
                    }
                }
                else if (m_iStep == 4)
                {
                    m_alphaTime++;
                    m_alphaClamp = Mathf.Clamp01(m_alphaTime / m_maskAlphaDuration);
                    m_mask.alpha = Mathf.SmoothStep(0.5f, 0f, m_alphaClamp);
                    if (m_mask.alpha == 0f)
                    {
                        m_bPlay = false;
                    }
                }
                // Pushes this frame's text alpha to the sprite on every playing frame.
                SetAlpha();
            }
        }

        public void Play()
        {
            AudioSource tsr = SoundManager.GetInstance.PlayOnce(62);
            m_currentTxtAlpha = 0;
            SetAlpha();
            // Only x is set, so y of the start and end points stays 0 and the text moves
            // horizontally.
            m_startTxtPos.x = -690;
            m_endTxtPos.x = -90;
            m_mask.alpha = 0f;
            m_alphaClamp = 0;
            m_alphaTime = 0;
            m_iTick = 0;
            m_bPlay = true;
            m_iStep = 0;
        }

        public bool IsPlay()
        {
            return m_bPlay;
        }

        public void SetAlpha()
        {
            m_text.alpha = m_currentTxtAlpha;
        }
    }
}
