/*
 * Fades a UISprite on the same GameObject down and back up a set number of times after a frame
 * delay. When the fading finishes, it raises m_onRunEnd and restores full alpha. setShine arms the
 * delay, and Update counts it down, runs the fades and stops itself.
 */
using System;
using UnityEngine;
namespace Game11
{
    /// <summary>
    /// Draw閃爍
    /// </summary>
    public class CSpriteShine : MonoBehaviour
    {
        /// <summary>
        /// Raised once, when the last fade back to full alpha is complete. This happens just before
        /// Reset.
        /// </summary>
        public Action m_onRunEnd = null;
        private UISprite m_Sprite;
        public int m_iSetCount = 0;
        int m_iCurrentCount = 0;
        public bool m_bRun = false;
        bool m_bShow = false;
        bool m_bBtnTipReturn = false;
        float m_fAlpha = 1.0f;
        /// <summary>
        /// The delay in Update frames before fading begins. iTime counts up toward it.
        /// </summary>
        private int iStayTime = 0;
        private int iTime = 0;
        private int idx = 0;

        private void Awake()
        {
            m_Sprite = gameObject.GetComponent<UISprite>();
        }
        private void Update()
        {
            if (m_bShow)
            {
                iTime ++;
                // The comparison is an exact equality, so fading starts on the Update where iTime
                // reaches iStayTime.
                if (iTime == iStayTime)
                {
                    m_bRun = true;
                    m_bShow = false;
                }
            }
            if (!m_bRun)
                return;
            if (m_bRun)
            {
                // The alpha is applied before it is changed, so the sprite shows the previous
                // frame's value.
                m_Sprite.alpha = m_fAlpha;
                if (m_bBtnTipReturn)
                {
                    m_fAlpha += 0.02f;
                    if (m_fAlpha >= 1.0f)
                    {
                        m_fAlpha = 1.0f;
                        m_Sprite.alpha = m_fAlpha;
                        m_bBtnTipReturn = false;
                        // The count drops at the bottom of each fade, so a run stops only after
                        // the sprite has climbed back to 1. At 0.02 per frame, each fade down or
                        // up takes about 50 frames.
                        if (m_iCurrentCount <= 0)
                        {
                            m_bRun = false;
                            if (m_onRunEnd != null)
                                m_onRunEnd();
                            Reset();
                        }
                    }
                }
                else
                {
                    m_fAlpha -= 0.02f;
                    if (m_fAlpha <= 0.01f)
                    {
                        m_iCurrentCount--;
                        m_fAlpha = 0.01f;
                        m_bBtnTipReturn = true;
                    }
                }
            }
        }
        /// <summary>
        /// Restores full alpha and disarms both the delay and the fading. A pending setShine is
        /// cancelled as well.
        /// </summary>
        public void Reset()
        {
            m_fAlpha = 1.0f;
            m_Sprite.alpha = m_fAlpha;
            iTime = 0;
            iStayTime = 0;
            m_bShow = false;
            m_bRun = false;
        }
        /// <summary>
        /// 設定閃耀次數
        /// </summary>
        /// <param name="iSetCount"></param>
        //設定閃耀間隔時間
        public void setShine(int iSetCount, int iSetTick, bool bSound = false)
        {
            // iSetTick is used as the delay before the first fade, not as a speed. bSound is not
            // read.
            m_fAlpha = 1.0f;
            m_iCurrentCount = m_iSetCount = iSetCount;
            iStayTime = iSetTick;
            iTime = 0;
            m_bShow = true;
        }
    }
}
