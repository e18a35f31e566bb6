/*
 * Runs a double-or-nothing coin guess on a UI panel. ReSet starts PlayPage2, which plays the
 * ScoreBG flip animation, reveals the round label, starts the coin animation and enables the left
 * and right buttons. A left or right pick is sent over the network as one byte. The answer comes
 * back through SetServerRateResul, or immediately in test mode. serverRateResult then doubles or
 * zeroes Game32Main's currentWin and stops the coin. PlayPage2RateResult then offers Yes/No, or
 * fades the panel and pays out. The coroutines share bPlayerSelect, bPlayerWin, playRouneNum,
 * lockTime and the three sound sources.
 */
using UnityEngine;
using System.Collections;

namespace Game32
{
    public class Game32Page2 : MonoBehaviour
    {
        private UIPanel mainPanel;

        GSpriteAniCtrl coin;
        UILabel WinBetTop;
        UILabel WinBet;
        /// <summary>
        /// Filled in InitPage2: indices 0 to 4 are the R, O, U, N, D letters, 5 is the tens digit
        /// and 6 is the units digit.
        /// </summary>
        UISprite[] roundnum = new UISprite[7];
        FlopAni ScoreBG;

        /// <summary>
        /// Seconds of real time after an accepted pick during which further picks are ignored;
        /// Update also restores the buttons once this span has passed.
        /// </summary>
        float fMAX_LOCK_TIME = 3f;

        GameObject BackBG3;
        GameObject BackBG4;

        /// <summary>
        /// Looping coin sound, kept so it is started only while null and can be stopped in
        /// ShowStateState and SetLoopSound.
        /// </summary>
        AudioSource coinSound;
        [HideInInspector]
        public AudioSource kissSound;
        [HideInInspector]
        public AudioSource laughingSound;

        GameObject[] btnObjs = new GameObject[2];
        UIButton[] LRBtns = new UIButton[2];
        UISprite[] LRBtnSptites = new UISprite[2];

        /// <summary>
        /// True for the left pick and false for the right pick; serverRateResult compares it with
        /// the server's boolean.
        /// </summary>
        bool bPlayerSelect;
        bool bPlayerWin;
        GameObject guessCoin;

        /// <summary>
        /// Round counter: ReSet sets it to 0, and it is incremented just before each SetRound call,
        /// so the first shown round is 1.
        /// </summary>
        int playRouneNum;

        float lockTime;

        void Awake()
        {
            mainPanel = gameObject.GetComponent<UIPanel>();

            InitPage2();
        }

        // Use this for initialization
        void Start()
        {
            // Backdating lockTime by the full window makes elapsed time equal fMAX_LOCK_TIME,
            // which is not less than it, so the very first pick passes the lock check.
            lockTime = Time.realtimeSinceStartup - fMAX_LOCK_TIME;
        }

        // Update is called once per frame
        void Update()
        {
            // Update runs only while enabled is true; a pick sets it true, so about 3 s later both
            // buttons are restored here and the component switches itself off again.
            if (Time.realtimeSinceStartup - lockTime > fMAX_LOCK_TIME)
            {
                ShowBtnState(true, 0);

                enabled = false;
            }
        }

        void InitPage2()
        {

            // Each Find path must exist under this object, because Find returns null for a missing
            // path and the chained GetComponent call then throws.
            ScoreBG = gameObject.transform.Find("ScoreBG").GetComponent<FlopAni>();
            ScoreBG.Init();

            roundnum[0] = gameObject.transform.Find("ScoreBG/R").GetComponent<UISprite>();
            roundnum[1] = gameObject.transform.Find("ScoreBG/O").GetComponent<UISprite>();
            roundnum[2] = gameObject.transform.Find("ScoreBG/U").GetComponent<UISprite>();
            roundnum[3] = gameObject.transform.Find("ScoreBG/N").GetComponent<UISprite>();
            roundnum[4] = gameObject.transform.Find("ScoreBG/D").GetComponent<UISprite>();
            roundnum[5] = gameObject.transform.Find("ScoreBG/num2").GetComponent<UISprite>();
            roundnum[6] = gameObject.transform.Find("ScoreBG/num").GetComponent<UISprite>();

            coin = gameObject.transform.Find("ScoreBG/coin").GetComponent<GSpriteAniCtrl>();
            guessCoin = gameObject.transform.Find("ScoreBG/guessCoin").gameObject;

            btnObjs[0] = gameObject.transform.Find("ScoreBG/yes").gameObject;
            btnObjs[1] = gameObject.transform.Find("ScoreBG/no").gameObject;

            LRBtns[0] = gameObject.transform.Find("ScoreBG/LSelect").GetComponent<UIButton>();
            LRBtns[1] = gameObject.transform.Find("ScoreBG/RSelect").GetComponent<UIButton>();

            LRBtnSptites[0] = gameObject.transform.Find("ScoreBG/LSelectF").GetComponent<UISprite>();
            LRBtnSptites[1] = gameObject.transform.Find("ScoreBG/RSelectF").GetComponent<UISprite>();

            BackBG3 = gameObject.transform.Find("BG/BackBG3").gameObject;
            BackBG4 = gameObject.transform.Find("BG/BackBG4").gameObject;

            WinBetTop = gameObject.transform.Find("inside/Text/WinBetTop").GetComponent<UILabel>();
            WinBet = gameObject.transform.Find("inside/Text/WinNumber").GetComponent<UILabel>();

            ShowBtnState(true, 0);
        }

        /// <summary>
        /// nWhere 0 applies bEnable to both sides. nWhere 1 or 2 applies it to the side at index
        /// nWhere-1 and leaves the other side active but non-interactive. For example, (false, 1)
        /// hides LSelect and shows LSelectF, while RSelect stays visible with isEnabled false and
        /// RSelectF hidden.
        /// </summary>
        public void ShowBtnState(bool bEnable, int nWhere)
        {
            for (int i = 0; i < 2; i++)
            {
                if (nWhere == 0)
                {
                    LRBtns[i].gameObject.SetActive(bEnable);
                    LRBtnSptites[i].gameObject.SetActive(!bEnable);
                }
                else if (nWhere == (i + 1))
                {
                    LRBtns[i].gameObject.SetActive(bEnable);
                    LRBtnSptites[i].gameObject.SetActive(!bEnable);
                }
                else if (nWhere != (i + 1))
                {
                    LRBtns[i].gameObject.SetActive(true);
                    LRBtns[i].isEnabled = false;
                    LRBtnSptites[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Prepares a fresh session: SetRound(1) hides all seven round sprites, and the counter
        /// reset makes PlayPage2 show round 1.
        /// </summary>
        public void ReSet()
        {
            guessCoin.SetActive(true);

            mainPanel.alpha = 1.0f;

            SetRound(1);
            playRouneNum = 0;

            Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(PlayPage2());

            BackBG3.SetActive(false);
            BackBG4.SetActive(false);

            // Both labels start at the current win; later only WinBetTop changes at once, while
            // WinBet waits until the coin stops.
            WinBetTop.text = Game32Main.GetInstance.currentWin.ToString();

            WinBet.text = Game32Main.GetInstance.currentWin.ToString();
        }

        #region UIButton
        /// <summary>
        /// Yes continues: the kiss sound is stopped and released, and another round starts with the
        /// doubled win still in currentWin.
        /// </summary>
        public void OnYes()
        {
            BackBG4.SetActive(false);

            if (kissSound != null)
            {
                kissSound.Stop();
                kissSound = null;
            }

            Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(PlayPage2RePlay());
        }

        /// <summary>
        /// No takes the current win and leaves through PlayPage2Win.
        /// </summary>
        public void OnNo()
        {
            BackBG4.SetActive(false);
            if (kissSound != null)
            {
                kissSound.Stop();
                kissSound = null;
            }

            Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(PlayPage2Win());
        }

        public void OnLSelect()
        {
            AudioSource nSource;
            // The click sound plays before the lock check, so clicks ignored by the lock still
            // sound.
            nSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(9), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            if (Time.realtimeSinceStartup - lockTime < fMAX_LOCK_TIME)
            {
                return;
            }
            // Re-enabling the component lets Update restore the buttons once the lock span ends.
            enabled = true;
            lockTime = Time.realtimeSinceStartup;
            LRBtnEnable(false);
            ShowBtnState(false, 1);

            bPlayerSelect = true;
            sendData(true);

			// In test mode no server answer arrives, so true is fed in directly: a left pick wins
			// and a right pick loses.
			if (Game32Root.bTestMode)
			{
				Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(serverRateResult(true));
			}
        }

        public void OnRSelect()
        {
            AudioSource nSource;
            nSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(9), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            if (Time.realtimeSinceStartup - lockTime < fMAX_LOCK_TIME)
            {
                return;
            }
            enabled = true;
            lockTime = Time.realtimeSinceStartup;
            LRBtnEnable(false);
            ShowBtnState(false, 2);
            bPlayerSelect = false;
            sendData(false);

			if (Game32Root.bTestMode)
			{
				Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(serverRateResult(true));
			}
        }
		#endregion

        /// <summary>
        /// Entry point for the server's answer; true means the left side.
        /// </summary>
        public void SetServerRateResul(bool bResult)
        {
            Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(serverRateResult(bResult));
        }

        IEnumerator serverRateResult(bool bResult)
        {
            // On a match, 500 becomes 1000; on a mismatch, currentWin drops to 0. The two branches
            // pick nStopAt so that it depends only on bResult: a true result stops the coin at 1
            // and a false result at 7.
            if (bResult == bPlayerSelect)
            {
                Game32Main.GetInstance.currentWin *= 2;
                WinBetTop.text = Game32Main.GetInstance.currentWin.ToString();

                if (bPlayerSelect == false)
                {
                    coin.nStopAt = 7;
                }
                else
                {
                    coin.nStopAt = 1;
                }

                bPlayerWin = true;
                Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(ShowStateState());
            }
            else
            {
                Game32Main.GetInstance.currentWin = 0;
                WinBetTop.text = Game32Main.GetInstance.currentWin.ToString();

                if (bPlayerSelect == true)
                {
                    coin.nStopAt = 7;
                }
                else
                {
                    coin.nStopAt = 1;
                }

                bPlayerWin = false;
                Coroutine _co = CoroutineMgr.Instangce.StartCoroutine(ShowStateState());
            }

            yield return null;
        }

        /// <summary>
        /// Waits 0.7 s, asks the coin to stop, then polls every 0.5 s until it reports the end.
        /// Only then does it publish the win to WinBet and scoreValue and start the result
        /// sequence.
        /// </summary>
        IEnumerator ShowStateState()
        {
            yield return new WaitForSeconds(0.7f);

            coin.bStopAtOnce = true;

            while (!coin.bIsPlayEnd)
            {
                if (coinSound != null)
                {
                    coinSound.Stop();
                    coinSound = null;
                }

                yield return new WaitForSeconds(0.5f);
            }

            WinBet.text = Game32Main.GetInstance.currentWin.ToString();
            Game32Root.GetInstance.cGameControlMgr.scoreValue = Game32Main.GetInstance.currentWin;

            CoroutineMgr.Instangce.StartCoroutine(PlayPage2RateResult());
            
            yield break;
        }

        /// <summary>
        /// One byte carries the pick; the byte starts as the No value and is switched for a left
        /// pick.
        /// </summary>
        public void sendData(bool playerSelect)
        {
            byte[] buff = new byte[] { 24 }; // NO

            if (playerSelect == true)
            {
                buff[0] = 23; // YES
            }

            GameNetworkMgr.Current.Send(buff);
        }

        /// <summary>
        /// Stops and releases all three held sound sources, so later null checks start fresh
        /// sounds.
        /// </summary>
        public void SetLoopSound()
        {
            if (laughingSound != null)
            {
                laughingSound.Stop();
                laughingSound = null;
            }

            if (kissSound != null)
            {
                kissSound.Stop();
                kissSound = null;
            }

            if (coinSound != null)
            {
                coinSound.Stop();
                coinSound = null;
            }
        }

        /// <summary>
        /// Below 10 only the units sprite is used and the tens sprite is disabled. At 12, num2
        /// shows "round_1" and num shows "round_2". For round 1 all seven sprites are deactivated
        /// so the reveal loop can show them one by one.
        /// </summary>
        void SetRound(int n)
        {
            if (n < 10)
            {
                roundnum[6].spriteName = "round_" + n.ToString();
                roundnum[5].enabled = false;
            }
            else
            {
                roundnum[5].enabled = true;
                roundnum[5].spriteName = "round_" + (n / 10).ToString();
                roundnum[6].spriteName = "round_" + (n % 10).ToString();
            }

            if (n == 1)
            {
                for (int i = 0; i < roundnum.Length; i++)
                {
                    roundnum[i].gameObject.SetActive(false);
                }
            }
        }

        void YNShowBtn(bool bShow)
        {
            for (int i = 0; i < btnObjs.Length; i++)
            {
                btnObjs[i].SetActive(bShow);
            }
        }

        void LRBtnEnable(bool bEnable)
        {
            for (int i = 0; i < LRBtns.Length; i++)
            {
                LRBtns[i].isEnabled = bEnable;
            }
        }

        /// <summary>
        /// Waits one frame, hides Yes/No, blocks the pick buttons and plays the flip animation,
        /// polling every 0.1 s until it finishes.
        /// </summary>
        IEnumerator PlayPage2()
        {
            yield return null;

            YNShowBtn(false);
            LRBtnEnable(false);

            ScoreBG.enabled = true;
            ScoreBG.AniPlay();

            AudioSource nSource;
            nSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            while (ScoreBG.isAnimationPlay)
            {
                yield return new WaitForSeconds(0.1f);
            }

            SetRound(++playRouneNum);

            guessCoin.SetActive(false);

            // This coroutine is started on this component, unlike the others here, which go
            // through CoroutineMgr.Instangce.
            Coroutine _co = StartCoroutine(PlayRoundNum());
        }

        /// <summary>
        /// Reveals the seven round sprites 0.15 s apart, about 1.05 s in all. It then starts the
        /// looping coin sound if none is playing, restarts the coin and enables the pick buttons.
        /// </summary>
        IEnumerator PlayRoundNum()
        {
            for (int i = 0; i < roundnum.Length; i++)
            {
                roundnum[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.15f);
            }

            if (coinSound == null)
            {
                coinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }

            coin.Reset();

            coin.PlayAni();

            LRBtnEnable(true);
        }

        /// <summary>
        /// After 1 s it follows one of three paths: a win above the cap forces a payout, a smaller
        /// win offers Yes/No, and a loss fades out.
        /// </summary>
        IEnumerator PlayPage2RateResult()
        {
            yield return new WaitForSeconds(1.0f);

            AudioSource nSource;

            nSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            if (bPlayerWin == true)
            {
                // The test is strictly greater, so a win of exactly 1,000,000 still gets the
                // Yes/No choice.
                if (Game32Main.GetInstance.currentWin > 1000000)
                {
                    kissSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(23), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                    BackBG4.SetActive(true);

                    yield return new WaitForSeconds(2.0f);

                    Game32Root.ChangePage(0);

                    // AlphaDes removes 0.05 per frame and clamps at 0, so from 1.0 the loop ends
                    // after about 20 frames. The clamp matters because the loop only exits on
                    // exactly 0.
                    while (mainPanel.alpha != 0)
                    {
                        AlphaDes();
                        //***************************EndOfFrame*********************************
                        yield return new WaitForEndOfFrame();
                    }

                    // The payout is taken only after the fade completes and before this object is
                    // deactivated.
                    Game32Main.GetInstance.OnGetMoney();

                    gameObject.SetActive(false);

                    yield return new WaitForSeconds(2.0f);

                    laughingSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(35), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                    ScoreBG.Reset();
                }
                else
                {
                    kissSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(23), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                    BackBG4.SetActive(true);

                    // The Yes/No buttons decide the next step here; the pick buttons stay blocked
                    // until PlayPage2RePlay enables them.
                    LRBtnEnable(false);

                    nSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                    YNShowBtn(false);

                    ScoreBG.enabled = true;
                    nSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                    YNShowBtn(true);
                }
            }
            else
            {
                // On a loss currentWin is already 0, so OnGetMoney after the fade receives the
                // zeroed value.
                ScoreBG.Reset();

                BackBG3.SetActive(true);

                yield return new WaitForSeconds(2.0f);

                Game32Root.ChangePage(0);

                while (mainPanel.alpha != 0)
                {
                    AlphaDes();
                    //***************************EndOfFrame*********************************
                    yield return new WaitForEndOfFrame();
                }

                Game32Main.GetInstance.OnGetMoney();

                gameObject.SetActive(false);
            }

            yield break;
        }

        /// <summary>
        /// Fades one step and clamps, keeping alpha from going below 0 so the callers' exact-zero
        /// test can end.
        /// </summary>
        void AlphaDes()
        {
            mainPanel.alpha -= 0.05f;
            if (mainPanel.alpha <= 0)
            {
                mainPanel.alpha = 0.0f;
            }
        }

        /// <summary>
        /// Starts the next round without the flip animation: it hides the round label, bumps the
        /// counter, waits 0.1 s, reveals the label again and restarts the coin.
        /// </summary>
        IEnumerator PlayPage2RePlay()
        {
            YNShowBtn(false);
            for (int i = 0; i < roundnum.Length; i++)
            {
                roundnum[i].gameObject.SetActive(false);
            }

            // After round 1, a Yes makes this 2, so SetRound keeps the sprites active and shows
            // "round_2".
            SetRound(++playRouneNum);

            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < roundnum.Length; i++)
            {
                roundnum[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.15f);
            }

            if (coinSound == null)
            {
                coinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }

            coin.Reset();

            coin.PlayAni();

            LRBtnEnable(true);
        }

        /// <summary>
        /// The collect path hides Yes/No, resets ScoreBG, plays the laugh sound, switches to page 0
        /// after 0.1 s, then fades, pays out and deactivates like the other exits.
        /// </summary>
        IEnumerator PlayPage2Win()
        {
            YNShowBtn(false);

            ScoreBG.Reset();

            laughingSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(35), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            yield return new WaitForSeconds(0.1f);

            Game32Root.ChangePage(0);

            while (mainPanel.alpha != 0)
            {
                AlphaDes();

                //****************************EndOfFrame*******************************
                yield return new WaitForEndOfFrame();
            }

            Game32Main.GetInstance.OnGetMoney();

            gameObject.SetActive(false);

            yield break;
        }
    }
}
