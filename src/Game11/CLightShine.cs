/*
 * Blinks a DrawBase found on the same GameObject. It switches its alpha between nearly hidden and
 * fully visible every m_iSetTick frames, for m_iSetCount blinks. Optionally, it plays a sound each
 * time the draw reappears.
 */
using UnityEngine;

namespace Game11
{
    public class CLightShine : MonoBehaviour
    {
        private DrawBase m_drawBase;
        public int m_iSetCount;
        public int m_iSetTick;
        int m_iCurrentCount;
        int m_iCurrentTick;
        public bool m_bRun;
        bool m_bShow;
        bool m_bSoundPlay;

        private void Awake()
        {
            m_drawBase = gameObject.GetComponent<DrawBase>();
        }

        private void Update()
        {
            if (!m_bRun)
                return;
            // The tick is decremented before the check, so with m_iSetTick 5 the toggle happens on
            // every 5th Update.
            m_iCurrentTick--;
            if (m_iCurrentTick > 0)
                return;

            if (m_bShow)
            {
                // Alpha 0.01 hides the draw, and setShine starts in the shown state, so the first
                // toggle hides it.
                m_drawBase.alpha = 0.01f;
                m_bShow = false;
                m_iCurrentTick = m_iSetTick;
            }
            else
            {
                m_drawBase.alpha = 1.0f;
                m_bShow = true;
                m_iCurrentTick = m_iSetTick;
                // A blink is counted only when the draw becomes visible again. For example, count
                // 2 and tick 5 run for 20 frames and end visible.
                m_iCurrentCount--;
                if (m_bSoundPlay)
                    Game.m_Res.playSound(Game11Res.ESOUNDTYPE.S_LIGHT, false);

                if (m_iCurrentCount <= 0)
                    m_bRun = false;
            }
        }

        /// <summary>
        /// 設定閃耀次數
        /// </summary>
        /// <param name="iSetCount"></param>
        //設定閃耀間隔時間
        public void setShine(int iSetCount, int iSetTick, bool bSound = false)
        {
            // Calling this again restarts the blinking from the beginning.
            m_iCurrentTick = m_iSetTick = iSetTick;
            m_iCurrentCount = m_iSetCount = iSetCount;
            m_bRun = true;
            m_bShow = true;
            m_bSoundPlay = bSound;
        }
    }
}
