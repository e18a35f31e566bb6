/*
 * Runs the double-or-score choice panel. SetEnable(true) dims the screen and zooms the panel in;
 * when the zoom finishes, OnZoomInEnd enables both buttons and starts a countdown that ticks once
 * a second. A click on either button disables both, cancels the countdown and fires the matching
 * EventDelegate. If the countdown runs out, the score delegate fires as though Score had been
 * clicked. m_bCountDownLock keeps a repeated zoom-in end from starting a second repeating invoke
 * while one is already running.
 */
using UnityEngine;

namespace Game64
{
    public class SelectDoubleOrScoreMgr : MonoBehaviour
    {
        public ZoomEffect m_zoomSelectDoubleOrScore;
        public CountDownMgr m_CountDownMgr;
        public UIButton m_btnScore;
        public UIButton m_btnDouble;
        private int m_nCountDownSeconds = 5;

        public GameObject m_aniBtnScore;
        public GameObject m_aniBtnDouble;
        public GameObject m_goBlack;

        /// <summary>
        /// Seconds left; it drops below zero once, on the final tick, which ends the countdown.
        /// </summary>
        private int m_nCountDownTimer;
        private bool m_bCountDownLock;

        public EventDelegate m_OnClickBtnDouble;
        public EventDelegate m_OnClickBtnScore;

        public void InitGame()
        {
            m_goBlack.SetActive(false);
            m_CountDownMgr.SetVisible(false);
            m_btnDouble.isEnabled = false;
            m_btnScore.isEnabled = false;

            m_aniBtnScore.SetActive(false);
            m_aniBtnDouble.SetActive(false);
            m_zoomSelectDoubleOrScore.reset(0f);
        }

        public void SetEnable(bool isEnable)
        {
            if (isEnable)
            {
                m_goBlack.SetActive(true);
                m_btnDouble.isEnabled = false;
                m_btnScore.isEnabled = false;

                m_aniBtnScore.SetActive(false);
                m_aniBtnDouble.SetActive(false);
                m_zoomSelectDoubleOrScore.zoomIn(10, OnZoomInEnd);
                // Preloads the display with the full count before OnZoomInEnd makes it visible.
                m_CountDownMgr.SetNumber(m_nCountDownSeconds);
            }
            else
            {
                m_zoomSelectDoubleOrScore.zoomOut(10, null);
                m_goBlack.SetActive(false);
            }

        }

        public void OnButtonClick(GameObject go)
        {
            // Dispatch goes by GameObject name, so the buttons must be named btnDouble and
            // btnScore; any other name is ignored.
            switch (go.name)
            {
                case "btnDouble":
                    OnBtnDoubleClick();
                    break;
                case "btnScore":
                    OnBtnScoreClick();
                    break;
                default:
                    break;
            }
        }

        private void OnBtnDoubleClick()
        {
            m_btnDouble.isEnabled = false;
            m_btnScore.isEnabled = false;
            m_aniBtnScore.SetActive(false);
            m_aniBtnDouble.SetActive(false);

            // Cancelling here means the countdown cannot also fire the score delegate after a
            // Double click.
            CancelInvoke("DoCountDown");
            m_bCountDownLock = false;

            if (m_OnClickBtnDouble != null)
            {
                m_OnClickBtnDouble.Execute();
            }
        }

        private void OnBtnScoreClick()
        {
            m_btnDouble.isEnabled = false;
            m_btnScore.isEnabled = false;
            m_aniBtnScore.SetActive(false);
            m_aniBtnDouble.SetActive(false);

            CancelInvoke("DoCountDown");
            m_bCountDownLock = false;

            if (m_OnClickBtnScore != null)
            {
                m_OnClickBtnScore.Execute();
            }
        }

        private void OnZoomInEnd()
        {
            if (!m_bCountDownLock)
            {
                m_nCountDownTimer = m_nCountDownSeconds;
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.reciprocal);

                m_CountDownMgr.SetNumber(m_nCountDownTimer);
                m_CountDownMgr.SetVisible(true);
                m_bCountDownLock = true;
                // The first tick comes one second after the zoom ends, then one every second.
                InvokeRepeating("DoCountDown", 1.0f, 1.0f);
            }

            m_btnDouble.isEnabled = true;
            m_btnScore.isEnabled = true;

            m_aniBtnScore.SetActive(true);
            m_aniBtnDouble.SetActive(true);
        }

        private void DoCountDown()
        {
            // Trace with 5 seconds: the ticks show 4, 3, 2 and 1 with the tick sound. At 0 both
            // buttons lock and the final sound plays. The next tick, about six seconds after the
            // zoom ended, reaches -1; it stops the invoke, hides the display and takes Score.
            m_nCountDownTimer--;

            if (m_nCountDownTimer > 0)
            {
                m_CountDownMgr.SetNumber(m_nCountDownTimer);
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.reciprocal);
            }
            else if (m_nCountDownTimer == 0)
            {
                m_btnDouble.isEnabled = false;
                m_btnScore.isEnabled = false;
                m_aniBtnScore.SetActive(false);
                m_aniBtnDouble.SetActive(false);

                m_CountDownMgr.SetNumber(m_nCountDownTimer);
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.reciprocal0);
            }
            else if (m_nCountDownTimer < 0)
            {
                CancelInvoke("DoCountDown");
                m_bCountDownLock = false;
                m_CountDownMgr.SetVisible(false);
                if (m_OnClickBtnScore != null)
                {
                    m_OnClickBtnScore.Execute();
                }
            }
        }

    }
}
