/*
 * Cross-fades the alpha of the normal-game, lucky-wheel and free-game widgets in one of four
 * directions. Start looks the widgets up from GameRoot and from child paths, then sets the
 * starting alphas by whether the free game is visible. An AniNPlay call picks the direction and
 * arms the fade. External tick calls then step it until the widget being faded in reaches its end
 * alpha, when the matching AniNStop clears the state and toggles scene objects. Ani1 fades from
 * the main scene to the lucky wheel, Ani2 back, Ani3 from the lucky wheel to the free game, and
 * Ani4 from the free game to the main scene.
 */
using UnityEngine;

namespace Selmenex
{
    //=======================================================
    //   * Name      : CBgAlpha
    //   * Version   : 1.0
    //   * Date      : 2016/09/21
    //   * Content   : 背景遷移(キラキラ遷移)スクリプト
    //=======================================================
    public class CBgAlpha : MonoBehaviour
    {
        private UIWidget MainGameScene;
        private UIWidget m_MainSceneAni;
        private UIWidget m_NorGameFrame;

        private UIWidget LuckyWheelScene;

        private UIWidget FreeGameScene;
        private UIWidget m_FreeSceneAni;
        private UIWidget m_FreeFortPanel;
        private UIWidget m_FreeLeftBg;
        private UIWidget Ng_bar;

        private float fTimer;                               // 経過時間
        /// <summary>
        /// 1/30 s; tick takes at most one fade step per interval that has passed.
        /// </summary>
        private float fRate = 0.033333335f;                 // アニメーションの更新が実施されるレートを指定(sec)
        private float fTime;                                // 遷移処理の処理時間カウント
        /// <summary>
        /// fTime counts steps, not seconds, and is divided by this, so a fade ends after ten steps,
        /// about a third of a second at fRate.
        /// </summary>
        private float fDuration = 10f;                      // 遷移処理の時間(sec)
        /// <summary>
        /// 0 is idle and 1 to 4 pick the fade; each AniNPlay sets its number and each AniNStop
        /// resets it to 0.
        /// </summary>
        private int iCurrentAniState;                       // 現在実施中の処理
        [UnityEngine.HideInInspector]
        public bool m_bAnimationPlay;                       // 演出を再生するフラグ
        private float fUpdataClamp;                         // 実際に更新する処理を行う際のfloat値を制限する

        // Use this for initialization
        void Start()
        {
            MainGameScene = GameRoot.instance.m_game.m_Bar.gameObject.GetComponent<UIWidget>();

            m_MainSceneAni = this.gameObject.transform.Find("NormalGame/SceneWidget").GetComponent<UIWidget>();
            LuckyWheelScene = GameRoot.instance.m_game.m_LuckyWheel.gameObject.GetComponent<UIWidget>();
            FreeGameScene = GameRoot.instance.m_game.m_FreeGame.gameObject.GetComponent<UIWidget>();
            Ng_bar = this.gameObject.transform.Find("leftBarPanel/ng_star_bar").GetComponent<UIWidget>();
            m_FreeFortPanel = GameRoot.instance.m_game.m_FreeGame.m_FreeWidget;
            m_FreeLeftBg = this.gameObject.transform.Find("AniPanel/FreeFortLeftBg").GetComponent<UIWidget>();
            m_NorGameFrame = this.gameObject.transform.Find("AniPanel/NormalGameFrame").GetComponent<UIWidget>();
            m_FreeSceneAni = this.gameObject.transform.Find("FreeGame/FreeGame/SceneWidget").GetComponent<UIWidget>();

            // With the free game visible, its panels are shown and the normal frame and star bar
            // hidden; otherwise the reverse, except the star bar, which only the check below turns
            // on.
            if (FreeGameScene.alpha == 0)
            {
                m_FreeSceneAni.gameObject.SetActive(false);
                m_FreeFortPanel.alpha = 0;
                m_FreeLeftBg.alpha = 0;
                m_NorGameFrame.alpha = 1;
            }
            else
            {
                m_FreeSceneAni.gameObject.SetActive(true);
                m_FreeFortPanel.alpha = 1;
                m_FreeLeftBg.alpha = 1;
                m_NorGameFrame.alpha = 0;
                Ng_bar.alpha = 0;
            }

            // The star bar is shown whenever the main scene is fully visible, even if the branch
            // above set it to 0.
            if (MainGameScene.alpha == 1)
            {
                Ng_bar.alpha = 1;
            }
        }

        /// <summary>
        /// tick処理
        /// </summary>
        public void tick()
        {
            if (m_bAnimationPlay)
            {
                // Only one step is taken per call, even if several intervals have passed;
                // subtracting fRate keeps the remainder, e.g. fTimer 0.05 takes one step and keeps
                // about 0.0167.
                fTimer += Time.deltaTime;

                if (fTimer > fRate)
                {
                    fTimer = (fRate > 0) ? (fTimer - fRate) : 0;

                    switch (iCurrentAniState)
                    {
                        // State 0 with the flag on just clears the flag.
                        case 0:
                            m_bAnimationPlay = false;
                            break;
                        case 1:
                            {
                                ++fTime;
                                // Step 5 gives t = 0.5 and every widget at 0.5; step 10 gives t =
                                // 1, where SmoothStep returns its end value exactly, so the
                                // equality test below ends the fade.
                                fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                                MainGameScene.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                m_NorGameFrame.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                Ng_bar.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                LuckyWheelScene.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);

                                // Ani1Stop also deactivates the main scene animation object once
                                // the main scene is fully hidden.
                                if (MainGameScene.alpha == 0)
                                {
                                    Ani1Stop();
                                }
                            }
                            break;
                        case 2:
                            {
                                ++fTime;
                                fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                                LuckyWheelScene.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                MainGameScene.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                m_NorGameFrame.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                Ng_bar.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);

                                if (MainGameScene.alpha == 1)
                                {
                                    Ani2Stop();
                                }
                            }
                            break;
                        case 3:
                            {
                                ++fTime;
                                fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                                FreeGameScene.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                m_FreeFortPanel.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                m_FreeLeftBg.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                LuckyWheelScene.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);

                                if (FreeGameScene.alpha == 1)
                                {
                                    Ani3Stop();
                                }
                            }
                            break;
                        case 4:
                            {
                                ++fTime;
                                fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                                FreeGameScene.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                m_FreeFortPanel.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                m_FreeLeftBg.alpha = Mathf.SmoothStep(1, 0, fUpdataClamp);
                                MainGameScene.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                m_NorGameFrame.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);
                                Ng_bar.alpha = Mathf.SmoothStep(0, 1, fUpdataClamp);

                                if (MainGameScene.alpha == 1)
                                {
                                    Ani4Stop();
                                }
                            }
                            break;

                    }
                }
            }
        }

        //アニメーション1再生
        public void Ani1Play()
        {
            m_bAnimationPlay = true;
            fTime = 0;
            fUpdataClamp = 0;
            iCurrentAniState = 1;
        }

        private void Ani1Stop()
        {
            fTime = 0;
            fUpdataClamp = 0;
            m_bAnimationPlay = false;
            iCurrentAniState = 0;
            m_MainSceneAni.gameObject.SetActive(false);
        }

        //アニメーション2再生
        public void Ani2Play()
        {
            m_bAnimationPlay = true;
            fTime = 0;
            fUpdataClamp = 0;
            iCurrentAniState = 2;
        }

        private void Ani2Stop()
        {
            fTime = 0;
            fUpdataClamp = 0;
            m_bAnimationPlay = false;
            iCurrentAniState = 0;
            m_MainSceneAni.gameObject.SetActive(true);
        }

        //アニメーション3再生
        public void Ani3Play()
        {
            // Forcing the lucky wheel to 1 and activating the free scene object gives the fade a
            // fixed start, whatever the alphas were.
            LuckyWheelScene.alpha = 1f;
            m_bAnimationPlay = true;
            fTime = 0;
            fUpdataClamp = 0;
            iCurrentAniState = 3;

            m_FreeSceneAni.gameObject.SetActive(true);
        }

        private void Ani3Stop()
        {
            fTime = 0;
            fUpdataClamp = 0;
            m_bAnimationPlay = false;
            iCurrentAniState = 0;
        }

        //アニメーション4再生
        public void Ani4Play()
        {
            // The free-game widgets start at 1 so the fade-out covers the full range; Ani4Stop
            // then deactivates the free scene and zeroes its panels.
            FreeGameScene.alpha = 1f;
            m_FreeFortPanel.alpha = 1f;
            m_FreeLeftBg.alpha = 1f;
            m_bAnimationPlay = true;
            fTime = 0;
            fUpdataClamp = 0;
            iCurrentAniState = 4;
        }

        private void Ani4Stop()
        {
            fTime = 0;
            fUpdataClamp = 0;
            m_bAnimationPlay = false;
            iCurrentAniState = 0;
            m_FreeSceneAni.gameObject.SetActive(false);
            m_MainSceneAni.gameObject.SetActive(true);
            m_FreeLeftBg.alpha = 0;
            m_FreeFortPanel.alpha = 0;
        }

        public void Reset()
        {
            // Shows the main-scene widgets at once without touching lucky-wheel or free-game
            // alphas or the fade state, so a running fade overwrites these on its next step.
            MainGameScene.alpha = 1;
            m_NorGameFrame.alpha = 1;
            Ng_bar.alpha = 1;
        }

    }

}
