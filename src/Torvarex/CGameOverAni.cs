/*
 * Runs a game-over sequence counted in frames. PlayOver fades a background in from 0 to 0.7 alpha
 * over 0.5 s and shows the word and animation objects. Update then counts frames to fire the
 * Animator's bg_end trigger and raise m_FUNEnd, fade the background back out, and finally hide
 * everything.
 */
using UnityEngine;

namespace Torvarex
{
    public class CGameOverAni : MonoBehaviour
    {
        public delegate void FUNDEF_End();
        public event FUNDEF_End m_FUNEnd = null;

        public GameObject m_OverWord;
        public GameObject m_OverAni;
        public UISprite m_bg;
        private Animator OverAni;
        private int iTick;
        private bool m_bPlay = false;
        private TweenAlpha bgAlpha;

        void Start()
        {
            m_OverAni.SetActive(false);
            m_OverWord.SetActive(false);
            m_bg.gameObject.SetActive(false);
            OverAni = m_OverWord.GetComponent<Animator>();
            // Start leaves the tween disabled at its beginning; PlayOver replaces the 1 s duration
            // here with 0.5 s.
            bgAlpha = m_bg.GetComponent<TweenAlpha>();
            bgAlpha.from = 0;
            bgAlpha.to = 0.7f;
            bgAlpha.duration = 1.0f;
            bgAlpha.enabled = false;
            bgAlpha.style = UITweener.Style.Once;
            bgAlpha.method = UITweener.Method.Linear;
            bgAlpha.ResetToBeginning();
            bgAlpha.SetOnFinished(OnFinish);
        }

        public void PlayOver()
        {
            SoundManager.GetInstance.PlayFxSound(24);
            bgAlpha.from = 0;
            bgAlpha.to = 0.7f;
            bgAlpha.duration = 0.5f;
            bgAlpha.enabled = true;
            bgAlpha.style = UITweener.Style.Once;
            bgAlpha.method = UITweener.Method.Linear;
            bgAlpha.ResetToBeginning();
            m_bg.gameObject.SetActive(true);
            m_OverAni.SetActive(true);
            m_OverWord.SetActive(true);
            iTick = 0;
            m_bPlay = true;
        }

        public void Reset()
        {
            m_bPlay = false;
            iTick = 0;
            m_OverAni.SetActive(false);
            m_OverWord.SetActive(false);
            m_bg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Moves the tween's start to its current value; each later play sets from again before
        /// running.
        /// </summary>
        void OnFinish()
        {
            bgAlpha.SetStartToCurrentValue();
        }

        void Update()
        {
            if (!m_bPlay) return;

            // Counted per rendered frame, so timing depends on frame rate. At 60 fps, frame 60
            // comes about 1 s after PlayOver, the fade-out starts at frame 70 and Reset runs at
            // frame 95.
            iTick++;
            if(iTick == 60)
            {
                OverAni.SetTrigger("bg_end");

                // m_FUNEnd is raised at frame 60, while the background is still visible and before
                // the fade-out begins.
                if (m_FUNEnd != null) m_FUNEnd();
            }
            else if(iTick == 70)
            {
                bgAlpha.from = 0.7f;
                bgAlpha.to = 0.001f;
                bgAlpha.duration = 0.5f;
                bgAlpha.enabled = true;
                bgAlpha.style = UITweener.Style.Once;
                bgAlpha.method = UITweener.Method.Linear;
                bgAlpha.ResetToBeginning();
            }

            if (iTick == 95)
            {
                Reset();
            }
        }
    }
}
