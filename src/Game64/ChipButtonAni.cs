/*
 * Animates one chip-selection button. play shows the glow and hides the base chip sprite, and
 * Update counts frames while it plays. stop undoes this either at once or, when not immediate,
 * once at least 30 frames have passed since play.
 */
using UnityEngine;

namespace Game64
{
    public class ChipButtonAni : MonoBehaviour
    {
        public GameObject m_goEffect;
        public UISprite m_sprChipInit;

        private int m_nTime;
        private bool m_bPlayChipAni;
        public delegate void voidFinished();
        private voidFinished m_finished;        

        private Color m_colorEnable = new Color(1f, 1f, 1f);
        private Color m_colorDisable = new Color(0.5f, 0.5f, 0.5f);

        public void setEnable(bool isEnable)
        {
            if (isEnable)
                m_sprChipInit.color = m_colorEnable;
            else
                m_sprChipInit.color = m_colorDisable;
        }

        public void play()
        {
            // Clearing first means play cancels a pending deferred reset even when the button is
            // already playing.
            m_finished = null;

            if (m_bPlayChipAni)
                return;

            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chip);

            // 주화이발광
            m_goEffect.SetActive(true);

            // 주화이동일컬라죽이기
            m_sprChipInit.alpha = 0f;

            m_bPlayChipAni = true;
            m_nTime = 0;
        }

        public void stop(bool immediate = true)
        {
            if (immediate)
                directReset();
            else
                finisheReset();
        }

        void Update()
        {
            if (m_bPlayChipAni == false)
                return;

            // Keeps counting past 30, so a deferred reset queued later runs on the very next
            // frame.
            m_nTime++;

            if (m_nTime >= 30 && m_finished != null)
            {
                m_finished();
                m_finished = null;
            }
        }

        private void directReset()
        {
            // 발광코죽이기
            m_goEffect.SetActive(false);

            // 주화소컬라키우기
            m_sprChipInit.alpha = 1f;

            m_bPlayChipAni = false;
            m_nTime = 0;
            m_finished = null;
        }

        /// <summary>
        /// When not playing, reset right away; otherwise queue directReset for Update to run at
        /// frame 30 or later.
        /// </summary>
        private void finisheReset()
        {
            if (m_bPlayChipAni == false)
            {
                directReset();
                return;
            }

            m_finished = directReset;
        }
    }
}
