/*
 * Fades a background sprite and shows or hides a game-over message child. PlayFadeIn and
 * PlayFadeOut set a state that Update advances once per frame, easing the background alpha between
 * 0 and 0.7 over alphaDuration frames. Fade-out also fires the message's Animator trigger and
 * hides the message once alpha reaches zero.
 */
using UnityEngine;
namespace Torvarex
{
    public class CFreeGameOver : MonoBehaviour {
        private UISprite m_bg;
        private UIWidget Msg_GameOver;
        private Animator OverAnimator;
        /// <summary>
        /// Counted in frames, because Update adds one tick per call.
        /// </summary>
        public float alphaDuration = 30;
        private int iAlphaState;
        private bool IsbPlay;
        private float alphaTick;
        private float alphaClamp;
        void Start () {
            m_bg = gameObject.transform.Find("Sprite").GetComponent<UISprite>();
            Msg_GameOver = gameObject.transform.Find("msg_gameover").GetComponent<UIWidget>();
            OverAnimator = gameObject.transform.Find("msg_gameover").GetComponent<Animator>();

        }
        /// <summary>
        /// Sets alpha at once and changes the frame count used by fades. A running fade picks up
        /// the new duration on its next frame.
        /// </summary>
        public void setAlphaPlayTime(float alpha,int time) {
            m_bg.alpha = alpha;
            alphaDuration = time;
        }
        //播放背景淡入
        public void PlayFadeIn() {
            // Alpha restarts at 0 and the message is shown before Update begins easing it up.
            alphaTick = 0;
            alphaClamp = 0;
            m_bg.alpha = 0;
            iAlphaState = 1;
            Msg_GameOver.gameObject.SetActive(true);
            SoundManager.GetInstance.PlayFxSound(24);
            IsbPlay = true;
        }
        //播放背景淡出
        public void PlayFadeOut() {
            // Alpha is not reset here. The first Update recomputes it from the eased curve that
            // starts at 0.7.
            alphaTick = 0;
            alphaClamp = 0;
            iAlphaState = 2;
            OverAnimator.SetTrigger("fg_end");
            IsbPlay = true;
        }
        // Update is called once per frame
        void Update () {
            if (IsbPlay)
            {

                if (iAlphaState == 1)
                {
                    // Checked before the step, so the fade ends on the frame after alpha reaches
                    // 0.7: with alphaDuration 30, tick 30 gives exactly 0.7 and frame 31 stops.
                    if (m_bg.alpha >= 0.7f) {
                        IsbPlay = false;
                        iAlphaState = 0;
                    }
                    alphaTick++;
                    // With alphaDuration 0 the division yields infinity, which Clamp01 turns into
                    // 1, so the fade completes in one frame.
                    alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                    m_bg.alpha = Mathf.SmoothStep(0f, 0.7f, alphaClamp);
                }
                else if (iAlphaState == 2) {
                    // The message is hidden only once SmoothStep returns exactly 0, which happens
                    // when alphaClamp reaches 1.
                    if (m_bg.alpha <= 0)
                    {
                        IsbPlay = false;
                        iAlphaState = 0;
                        Msg_GameOver.gameObject.SetActive(false);
                    }
                    alphaTick++;
                    alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                    m_bg.alpha = Mathf.SmoothStep(0.7f, 0f, alphaClamp);
                }
            }

        }
    }
}
