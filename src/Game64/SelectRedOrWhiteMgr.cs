/*
 * Drives the red-or-white round of the double game through Animator triggers, a five-second
 * countdown and the two button colliders. PlayStartDoubleGame shows the animator. OnStartEnd sets
 * Cover; OnCoverEnd opens the buttons and starts the countdown; OnShakeEnd sets Open; and
 * OnOpenEnd announces the colour chosen through SetReult and highlights a matching pick. A click
 * stores the pick and fires an EventDelegate. A timeout with no pick chooses at random and plays a
 * flicker in Update that ends by triggering Shake.
 */
using UnityEngine;

namespace Game64
{
    public class SelectRedOrWhiteMgr : MonoBehaviour
    {
        public Animator m_animDoubleGame;
        public CountDownMgr m_CountDownMgr;
        private int m_nCountDownSeconds = 5;

        public UISprite m_sprRed;
        public UISprite m_sprWhite;

        public Collider m_ColliderBtnRed;
        public Collider m_ColliderBtnWhite;

        public UISprite m_sprResultButtons;

        /// <summary>
        /// Full-brightness tint for the highlighted button; the 0.4 grey below dims the other one.
        /// </summary>
        private Color m_colorSelect = new Color(1.0f, 1.0f, 1.0f);
        private Color m_colorNoSelect = new Color(0.4f, 0.4f, 0.4f);

        private bool m_bIsSelect;
        /// <summary>
        /// m_bPlayRandomSelect gates the flicker in Update; m_bRandomRed holds the side the flicker
        /// must land on.
        /// </summary>
        private bool m_bPlayRandomSelect;
        private bool m_bRandomRed;

        /// <summary>
        /// -1 means no pick yet, 0 red and 1 white; OnOpenEnd compares this with the result sprite.
        /// </summary>
        public int m_nSelectType = -1;

        private int m_nCountDownTimer;
        /// <summary>
        /// Flicker counters: m_nPlayRandomTick times each red/white swap, m_nTick times the current
        /// phase, and m_nStep is the phase (0 fast, 1 slow, 2 done).
        /// </summary>
        private int m_nPlayRandomTick;
        private int m_nTick;
        private int m_nStep;
        private bool m_bCountDownLock;

        /// <summary>
        /// OnOpenEnd reads the result back from the result sprite's name, so these strings decide
        /// red or white.
        /// </summary>
        private string m_sBtnRed = "Buttons_Red";
        private string m_sBtnWhite = "Buttons_White";

        public GameObject m_goBtnRedLightBlue;
        public GameObject m_goBtnRedLightYellow;
        public GameObject m_goBtnWhiteLightBlue;
        public GameObject m_goBtnWhiteLightYellow;

        public UISprite m_sprText;

        public EventDelegate m_OnClickBtnRed;
        public EventDelegate m_OnClickBtnWhite;

        public void InitGame()
        {
            m_animDoubleGame.gameObject.SetActive(false);
            ResetBtn();
            // Called with no argument, so the result sprite starts as red.
            SetReult();
            m_CountDownMgr.SetVisible(false);

            m_nPlayRandomTick = 0;
            m_nTick = 0;
            m_nStep = 0;
            m_bIsSelect = false;
            m_nSelectType = -1;
            m_bPlayRandomSelect = false;

            m_sprText.spriteName = "DoubleText_01";
            m_sprText.alpha = 0;
        }

        /// <summary>
        /// Leaves both buttons unclickable and undimmed, with no lights; OnCoverEnd is where the
        /// colliders are enabled again.
        /// </summary>
        public void ResetBtn()
        {
            m_ColliderBtnWhite.enabled = false;
            m_ColliderBtnRed.enabled = false;

            m_sprRed.color = m_colorSelect;
            m_sprWhite.color = m_colorSelect;

            m_goBtnRedLightBlue.SetActive(false);
            m_goBtnRedLightYellow.SetActive(false);
            m_goBtnWhiteLightBlue.SetActive(false);
            m_goBtnWhiteLightYellow.SetActive(false);
        }

        private void Update()
        {
            if (m_bPlayRandomSelect)
            {
                // Phase 0 swaps every 4 frames: red lights at count 4, white at 8, then the count
                // restarts. After 16 frames, phase 1 begins.
                if (m_nStep == 0)
                {
                    m_nTick++;
                    m_nPlayRandomTick++;

                    if (m_nPlayRandomTick == 4)
                    {
                        m_sprRed.color = m_colorSelect;
                        m_sprWhite.color = m_colorNoSelect;
                    }
                    if (m_nPlayRandomTick == 8)
                    {
                        m_sprRed.color = m_colorNoSelect;
                        m_sprWhite.color = m_colorSelect;

                        m_nPlayRandomTick = 0;
                    }
                    if (m_nTick == 16)
                    {
                        m_nStep = 1;
                        m_nTick = 0;
                    }
                }
                // These are not else-ifs, so phase 1 runs in the same frame that phase 0 ends, and
                // phase 2 in the frame that phase 1 ends.
                if (m_nStep == 1)
                {
                    m_nTick++;
                    m_nPlayRandomTick++;

                    // Phase 1 slows to red at 6 and white at 11. Its end tick lines up with the
                    // swaps: at tick 28 the swap count is 6 (red lit), and at 33 it is 11 (white
                    // lit), so the final highlight matches the last swap.
                    if (m_nPlayRandomTick == 6)
                    {
                        m_sprRed.color = m_colorSelect;
                        m_sprWhite.color = m_colorNoSelect;
                    }
                    if (m_nPlayRandomTick == 11)
                    {
                        m_sprRed.color = m_colorNoSelect;
                        m_sprWhite.color = m_colorSelect;

                        m_nPlayRandomTick = 0;
                    }

                    if (m_bRandomRed)
                    {
                        if (m_nTick == 28)
                        {
                            m_nStep = 2;
                            m_nTick = 0;
                            m_sprRed.color = m_colorSelect;
                            m_sprWhite.color = m_colorNoSelect;

                            m_goBtnRedLightBlue.SetActive(true);
                        }
                    }
                    else
                    {
                        if (m_nTick == 33)
                        {
                            m_nStep = 2;
                            m_nTick = 0;
                            m_sprRed.color = m_colorNoSelect;
                            m_sprWhite.color = m_colorSelect;

                            m_goBtnWhiteLightBlue.SetActive(true);
                        }
                    }
                }
                // Ends the flicker and sets the Shake trigger, which leads through OnShakeEnd to
                // Open.
                if (m_nStep == 2)
                {
                    m_nStep = 0;
                    m_nTick = 0;
                    m_bPlayRandomSelect = false;

                    PlayShake();
                }
            }
        }
        /// <summary>
        /// Clears m_bIsSelect so the buttons respond again once OnCoverEnd re-enables their
        /// colliders.
        /// </summary>
        public void NextRound()
        {
            ResetBtn();
            m_bIsSelect = false;
        }

        public void PlayStartDoubleGame()
        {
            m_animDoubleGame.gameObject.SetActive(true);
            SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.doubleStart);
        }

        public void PlayCover()
        {
            m_animDoubleGame.SetTrigger("Cover");
        }

        public void PlayShake()
        {
            m_animDoubleGame.SetTrigger("Shake");
        }

        /// <summary>
        /// Sets the colour the reveal shows; it has to be set before OnOpenEnd, which reads this
        /// sprite name.
        /// </summary>
        public void SetReult(bool isRed = true)
        {
            if (isRed)
            {
                m_sprResultButtons.spriteName = m_sBtnRed;
            }
            else
            {
                m_sprResultButtons.spriteName = m_sBtnWhite;
            }
        }

        public void PlayOpen()
        {
            m_animDoubleGame.SetTrigger("Open");

        }

        /// <summary>
        /// Dispatch goes by GameObject name: Btn_ButtonR is red, Btn_ButtonW is white, and other
        /// names are ignored.
        /// </summary>
        public void OnButtonClick(GameObject go)
        {
            switch (go.name)
            {
                case "Btn_ButtonR":
                    OnBtnRedClick();
                    break;
                case "Btn_ButtonW":
                    OnBtnWhiteClick();
                    break;
                default:
                    break;
            }
        }

        public void OnStartEnd()
        {
            PlayCover();

            SoundMgr.m_Instance.MuteMusic(SoundMgr.m_Instance.ngBgm, 0, true);
            SoundMgr.m_Instance.MuteMusic(SoundMgr.m_Instance.DoubleBgm, 1, false);
        }

        public void OnCoverEnd()
        {
            SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.doubleColor);
            GameRoot.instance.m_GameMain.m_DoubleGameMgr.DoStageSelectRedOrWhite();
            m_ColliderBtnWhite.enabled = true;
            m_ColliderBtnRed.enabled = true;

            m_sprRed.color = m_colorSelect;
            m_sprWhite.color = m_colorSelect;

            m_sprText.spriteName = "DoubleText_01";
            m_sprText.alpha = 1;

            // Clears any pick from the previous round, so a timeout is seen as no choice.
            m_nSelectType = -1;


            // The lock keeps a second repeating invoke from starting if the cover ends again while
            // a countdown is running.
            if (!m_bCountDownLock)
            {
                m_nCountDownTimer = m_nCountDownSeconds;
                m_CountDownMgr.SetNumber(m_nCountDownTimer);
                m_CountDownMgr.SetVisible(true);
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.reciprocal);
                m_bCountDownLock = true;
                InvokeRepeating("DoCountDown", 1.0f, 1.0f);
            }
        }

        public void OnShakeEnd()
        {
            m_animDoubleGame.SetTrigger("Open");
        }

        public void OnOpenEnd()
        {
            // The colour is taken from the result sprite name, so any name other than Buttons_Red
            // is announced as white.
            if (m_sprResultButtons.spriteName.Equals(m_sBtnRed))
            {
                SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.red);
            }
            else
            {
                SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.white);
            }

            // A wrong pick gets no win sound or yellow light, and the result stage is entered
            // either way.
            if (m_nSelectType == 0)
            {
                
                if (m_sprResultButtons.spriteName.Equals(m_sBtnRed))
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.colBtWin);

                    m_goBtnRedLightBlue.SetActive(false);
                    m_goBtnRedLightYellow.SetActive(true);
                }
            }
            else if (m_nSelectType == 1)
            {
                if (m_sprResultButtons.spriteName.Equals(m_sBtnWhite))
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.colBtWin);

                    m_goBtnWhiteLightBlue.SetActive(false);
                    m_goBtnWhiteLightYellow.SetActive(true);
                }
            }

            GameRoot.instance.m_GameMain.m_DoubleGameMgr.DoStageShowResult();
        }

        private void DoCountDown()
        {
            // Trace with 5 seconds: OnCoverEnd shows 5, then the ticks show 4 down to 1. At 0 the
            // colliders close and, if nothing was picked, a random pick is made. The tick after
            // that reaches -1 and stops the invoke.
            m_nCountDownTimer--;

            if (m_nCountDownTimer > 0)
            {
                m_CountDownMgr.SetNumber(m_nCountDownTimer);
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.reciprocal);
            }
            else if (m_nCountDownTimer == 0)
            {
                m_ColliderBtnRed.enabled = false;
                m_ColliderBtnWhite.enabled = false;
                m_CountDownMgr.SetNumber(m_nCountDownTimer);
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.reciprocal0);

                // Timeout with no pick: the random choice is stored in m_nSelectType, reported to
                // DoubleGameMgr, then revealed by the flicker in Update.
                if (m_nSelectType == -1)
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.radcolBt);

                    m_bPlayRandomSelect = true;
                    m_nTick = 0;
                    m_nStep = 0;
                    m_nPlayRandomTick = 0;

                    m_sprText.spriteName = "DoubleText_02";
                    m_sprText.alpha = 1;

                    // Random.Range with ints excludes the upper bound, so this yields 0 or 1 with
                    // equal odds; 0 picks red.
                    if (Random.Range(0, 2) == 0)
                    {
                        m_bRandomRed = true;
                        m_nSelectType = 0;

                        GameRoot.instance.m_GameMain.m_DoubleGameMgr.SetSelectBtn(true);
                    }
                    else
                    {
                        m_bRandomRed = false;
                        m_nSelectType = 1;

                        GameRoot.instance.m_GameMain.m_DoubleGameMgr.SetSelectBtn(false);
                    }
                }
            }
            else if (m_nCountDownTimer < 0)
            {
                CancelInvoke("DoCountDown");
                m_CountDownMgr.SetVisible(false);
                m_bCountDownLock = false;
            }
        }

        private void OnBtnRedClick()
        {
            // Only the first click of a round counts; NextRound clears the flag.
            if (m_bIsSelect) return;

            // Stopping the countdown first keeps a timeout from also making a random pick after
            // the click.
            CancelInvoke("DoCountDown");
            m_CountDownMgr.SetVisible(false);
            m_bCountDownLock = false;

            m_bIsSelect = true;
            m_nSelectType = 0;

            m_ColliderBtnRed.enabled = false;
            m_ColliderBtnWhite.enabled = false;

            m_sprRed.color = m_colorSelect;
            m_sprWhite.color = m_colorNoSelect;

            m_goBtnRedLightBlue.SetActive(true);

            if (m_OnClickBtnRed != null)
            {
                m_OnClickBtnRed.Execute();
            }
        }
        private void OnBtnWhiteClick()
        {
            // Mirror of OnBtnRedClick with the colours swapped, storing 1 for white.
            if (m_bIsSelect) return;

            CancelInvoke("DoCountDown");
            m_CountDownMgr.SetVisible(false);
            m_bCountDownLock = false;

            m_bIsSelect = true;
            m_nSelectType = 1;

            m_ColliderBtnRed.enabled = false;
            m_ColliderBtnWhite.enabled = false;

            m_sprRed.color = m_colorNoSelect;
            m_sprWhite.color = m_colorSelect;

            m_goBtnWhiteLightBlue.SetActive(true);

            if (m_OnClickBtnWhite != null)
            {
                m_OnClickBtnWhite.Execute();
            }
        }
    }
}
