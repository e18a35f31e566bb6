/*
 * Plays this object's SpriteAnimation at random intervals. It fades the object in over 10 frames
 * as each play begins and out over 10 frames when the animation reports it has finished. Awake
 * wires the finish hook and picks the first wait, and Update counts frames up to it.
 */
using UnityEngine;

namespace Elveria {
    /// <summary>
    /// 指定精灵循环播放动画，播一次后间隔一个随机的时间，循环播放。
    /// </summary>
    public class SpriteAniRandomMgr : MonoBehaviour {
        SpriteAnimation       m_spriteAni;
        int               m_nTargetTick;
        int               m_nTick;

        FadeEffect      m_fade;

        public int        m_nMinWaitTick          = 210;
        public int        m_nMaxWaitTick          = 450; 

        #region MonoBehaviour

        void Awake() {
            if(m_spriteAni == null) {
                m_spriteAni = GetComponent<SpriteAnimation>();
            }
            // SpriteAnimation invokes this hook only for its eStartOnce type, so the fade-out
            // happens only with that setting.
            m_spriteAni.m_onFinished = onFinished;
            m_spriteAni.Stop();

            if(m_fade == null) {
                m_fade = GetComponent<FadeEffect>();
                m_fade.setAlpha(0.0f);
            }

            if(m_nMinWaitTick < 0) {
                m_nMinWaitTick = 0;
            }
            if(m_nMaxWaitTick < 1) {
                m_nMaxWaitTick = 1;
            }
            // Unity's integer Random.Range excludes the maximum, so with the defaults the wait is
            // 210 to 449 frames.
            m_nTargetTick = Random.Range(m_nMinWaitTick, m_nMaxWaitTick);
        }

        void OnDestroy() {
            m_spriteAni.m_onFinished = null;
        }

        void Update() {
            if(m_nTick == m_nTargetTick) {

                if (m_fade != null)
                {
                    m_fade.fadeIn(10);
                }

                m_spriteAni.Play();
                m_nTargetTick = Random.Range(m_nMinWaitTick, m_nMaxWaitTick);
                // The count is reset to 0 here and raised to 1 by the increment below in the same
                // frame, so the next play comes exactly m_nTargetTick frames later.
                m_nTick = 0;
            }

            m_nTick ++;
        }
        #endregion

        #region on funtion
        void onFinished() {

            if (m_fade != null)
            {
                m_fade.fadeOut(10);
            }
        }
        #endregion
    }
}
