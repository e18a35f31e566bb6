/*
 * Drives one round of the game's UI from bet to payout. Bet and Play clicks either send a one-byte
 * request through Game13.SendMessage or, in test mode, call the matching receive method directly.
 * The server's replies arrive from Game13 as recvFromServerBet, startRun and
 * recvFromServerIsBingo. PokeBox and GiftBox are reset with the board in initial and goNextRun,
 * and GiftBox animates after a bet and after each result. Button state uses two flags: enabled
 * gates the click handlers, while isEnabled greys the button out.
 */
using UnityEngine;
using Game13;

namespace Game13
{
    public class Game13Main : MonoBehaviour
    {
        public enum eBingoType
        {
            eNoWin          //沒得獎
            ,eGetMoney      //得錢
            ,eGetCard       //得牌
        };

        public bool m_bAutoPlay = false;
        public eBingoType m_eBingoType;
        /// <summary>
        /// Default mission and gift tables; test-mode runs use them, and the server's start-run and
        /// bet replies replace them.
        /// </summary>
        public int[] m_nMission = { 3,4,5,6,7,8,9,1,2};
        public int[] m_nGiftType = { 3,1,8,20,2,31,6};
        
        static private Game13Main m_Instance = null;
        static public Game13Main GetInstance
        {
            get
            {
                if(null == m_Instance)
                {
                    m_Instance = FindObjectOfType(typeof(Game13Main)) as Game13Main;
                }
                return m_Instance;
            }
        }
        static int MAX_BET = 0;
        //Poke OBJ
        GameObject m_goPaper;

        //Feedback String
        int m_nFeedbackMoney = 0;

        //TotalBet
        public int m_nTotalBet = 0;


        //Feedback String OBj
        UILabel m_txtFeedbackMoney;
        
        //TotalBet OBJ
        UILabel m_txtTotalBet;

        public UIButton m_btnBet;
        public UIButton m_btnPlay;

        public int m_nLine = 0;

        AudioSource m_soundBG;
        public AudioSource m_soundStart;
        AudioSource m_soundBingo;

        public GameObject poke1;
        public GameObject poke2;
        public GameObject poke3;

        void Awake()
        {
            // singleton object init
            m_Instance = this;
            
            // Looks objects up by absolute hierarchy path; if any path no longer matches, Find
            // returns null and the following calls throw.
            m_goPaper = GameObject.Find("Game13/GameRoot/Paper");

            //把顯示項目放進去
            GameObject texts = GameObject.Find("Game13/GameRoot/Texts");
            m_txtFeedbackMoney = texts.transform.Find("txtFeedbackMoney").gameObject.GetComponent<UILabel>();
            m_txtTotalBet = texts.transform.Find("txtTotalBet").gameObject.GetComponent<UILabel>();
            GameObject buttons = GameObject.Find("Game13/GameRoot/Buttons");
            m_btnBet = buttons.transform.Find("btnBet").gameObject.GetComponent<UIButton>();
            m_btnPlay = buttons.transform.Find("btnPlay").gameObject.GetComponent<UIButton>();
            // Play stays greyed out until a bet has been accepted.
            m_btnPlay.isEnabled = false;
            m_nTotalBet = 0;
            m_txtTotalBet.text = m_nTotalBet.ToString();
            m_nFeedbackMoney = 0;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
        }

        void Start()
        {
            // 為了本地測試
            if(Game13.bTestMode) 
            {
                initial();
                m_nTotalBet = 0;
                m_txtTotalBet.text = m_nTotalBet.ToString();
                // Seeds a local balance so test-mode bets, which each cost 100, can proceed.
                m_nFeedbackMoney = 2180;
                m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
            }            
        }
        //測試按鈕
        public void onButtonClick(GameObject obj)
        {
            string aName = obj.name;
            // Dispatches on the clicked object's name; any other name does nothing.
            switch (aName)
            {
                case "btnPlay":
                    onPlayClick();
                    break;
                case "btnBet":
                    onBetClick();
                    break;
            }
        }

        //遊戲初始化
        public void initial()
        {
            m_goPaper.SetActive(true);
            m_btnPlay.isEnabled = false;
            m_btnBet.isEnabled = true;

            m_nTotalBet = 0;
            m_txtTotalBet.text = m_nTotalBet.ToString();

            PokeBox.GetInstance.reset();
            GiftBox.GetInstance.reset();

            if(!Game13.bTestMode)
            {
                Lobby.BasicInfo.BackEnabled = true;
                // The returned AudioSource is kept so OnDestroy can stop the background track.
                m_soundBG = SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.BG), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            
            // Clears the back flag so onPlayClick accepts Play again in the new round.
            Game13.GetInstance.m_bIsBackClick = false;
        }

        //摧毀時停止音樂播放
        void OnDestroy()
        {
            
            if(m_soundBG != null)
            {
                m_soundBG.Stop();
                m_soundBG = null;
            }

            if(m_soundStart != null)
            {
                m_soundStart.Stop();
                m_soundStart = null;
            }
            
            if(m_soundBingo != null)
            {
                m_soundBingo.Stop();
                m_soundBingo = null;
            }

            // 除掉singleton object
            m_Instance = null;
        }
    
        //更新目前回饋金
        public void setFeedback(int money)
        {
            m_nFeedbackMoney = money;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
        }

        //下注處理
        public void recvFromServerBet(int totalBet, int[] giftType, int feedback)
        {
            m_nTotalBet = totalBet;
            m_txtTotalBet.text = m_nTotalBet.ToString();
            m_nGiftType = giftType;
            m_nFeedbackMoney = feedback;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
            m_btnPlay.isEnabled = true;

            // Once a bet is on the table, leaving via the back button is disabled until goNextRun
            // or initial re-enables it.
            if(!Game13.bTestMode) Lobby.BasicInfo.BackEnabled = false;
			
            // Betting continues while the total is below 1000: at 900 another bet is allowed, at
            // 1000 the button is greyed out. In both branches the component is re-enabled, undoing
            // the disable onBetClick applied while waiting for the reply.
            if(totalBet < 1000) 
            {
                m_btnBet.enabled = true;
            }
            else
            {
                m_btnBet.enabled = true;
                m_btnBet.isEnabled = false;
            }

            GiftBox.GetInstance.setGift();
        }

        //收取server端獎勵訊息
        public void startRun(int[] missions)
        {
            m_nMission = missions;
            m_goPaper.SetActive(false);
            // Hiding the paper and setting m_bCanPoke opens the board for poking once the missions
            // have arrived.
            PokeBox.GetInstance.m_bCanPoke = true;
            m_soundStart = SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.START), false);
        }

        public void recvFromServerIsBingo(eBingoType bingoType, int line)
        {
            // The line and type stay on the instance after this call; of the three cases,
            // eGetMoney is the one that uses line here.
            m_nLine = line;
            m_eBingoType = bingoType;

            switch (bingoType)
            {
                case eBingoType.eNoWin:
                    SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.NO_WIN), false);
                    // 但箱子會繼續帶
                    GiftBox.GetInstance.play();
                    break;
                case eBingoType.eGetMoney:
                    m_soundBingo = SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.WIN), false);
                    // 箱子終於翻上來了
                    int nMoney = GetInstance.m_nTotalBet * GetInstance.m_nGiftType[m_nLine];

                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + " " + Utility.RentetiaUtility.GetSystemMsg(252) + " " + nMoney);
                    
                    GiftBox.GetInstance.play();
                    break;
                case eBingoType.eGetCard:
                    m_soundBingo = SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.WIN), false);
                    GiftBox.GetInstance.play();
                    break;
            }
        }

        //遊戲回合結束時
        public void goNextRun()
        {

            MissionAchieveNetwork.CheckEventStatus();

           
            m_btnPlay.isEnabled = false;
            m_btnBet.isEnabled = true;
            m_nTotalBet = 0;
            m_txtTotalBet.text = m_nTotalBet.ToString();

            m_goPaper.SetActive(true);

            PokeBox.GetInstance.reset();
            GiftBox.GetInstance.reset();
            if(!Game13.bTestMode) Lobby.BasicInfo.BackEnabled = true;
            // Auto-play resumes only through here: m_bAutoPlayRun starts false, so with
            // m_bAutoPlay set the first automatic round begins after a round has ended.
            if (m_bAutoPlay)
            {
                m_bAutoPlayRun = true;
            }
        }

        //PLAY按鈕
        public void onPlayClick()
        {
            // Gates on the component's enabled flag rather than isEnabled, and refuses once the
            // back button has been pressed this round.
            if (m_btnPlay.enabled == false) return;
            if (Game13.GetInstance.m_bIsBackClick) return;
            if(!Game13.bTestMode) Lobby.BasicInfo.BackEnabled = false;
            SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.BUTTON_START), false);

            //送出start協定
            if(!Game13.bTestMode)
            {
                byte[] a = new byte[1];
                // Code 2 requests the run; the server's reply with the same code reaches startRun
                // through Game13.handleOnStartRun.
                a[0] = 2;
                Game13.SendMessage(a);
            }
            else
            {
                // Test mode starts the run locally with the current m_nMission table.
                startRun(m_nMission);
            }

            // Both buttons grey out for the rest of the round; goNextRun restores Bet.
            m_btnBet.enabled = true;
            m_btnBet.isEnabled = false;
            m_btnPlay.isEnabled = false;
        }

        //BET按鈕
        public void onBetClick()
        {
            if (m_btnBet.enabled == false) return;
            //送出Bet協定
            SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.BUTTON_BET), false);

            if(!Game13.bTestMode)
            {
                // Refuses bets at level 0 or with less than 100 in feedback money; each bet costs
                // 100, as the test branch shows.
                if (Lobby.BasicInfo.Level == 0)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(331));
                    return;
                }
                if (m_nFeedbackMoney < 100)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102023));
                    return;
                }
                byte[] a = new byte[1];
                a[0] = 1;
                Game13.SendMessage(a);
                // The component stays disabled until the server answers: recvFromServerBet
                // re-enables it, or handleOnBetFail does on refusal.
                m_btnBet.enabled = false;
            }
            else
            {
                int[] aGiftType = new int[7] { 3, 1, 8, 20, 2, 31, 6 };
                if (m_nFeedbackMoney < 100)
                {
                    Debug.Log("回饋金不足");
                    return;
                }
                m_btnBet.enabled = false;
                // Simulates the server: from 2180, the first bet gives a total of 100 and feedback
                // of 2080, and the tenth reaches 1000 and greys the button out.
                recvFromServerBetTest(m_nTotalBet + 100, aGiftType, m_nFeedbackMoney - 100);
            }
            
        }

        //AUTO
        bool m_bAutoPlayRun = false;
        int autoCount = 0;
        /// <summary>
        /// Auto-play counts frames, not seconds: bet at frame 10, Play at 100, pokes at 130, 160
        /// and 190, then at 200 the counter resets and waits for goNextRun to re-arm it.
        /// </summary>
        void Update()
        {
            if (m_bAutoPlay)
            {
                if (m_bAutoPlayRun)
                {
                    autoCount++;
                    //下注
                    if (autoCount == 10)
                    {
                        onBetClick();
                    }

                    //PLAY
                    else if (autoCount == 100)
                    {
                        onPlayClick();
                    }

                    //比牌
                    else if (autoCount == 130)
                    {
                        PokeBox.GetInstance.onButtonClick(poke1);
                    }
                    else if (autoCount == 160)
                    {
                        PokeBox.GetInstance.onButtonClick(poke2);
                    }
                    else if (autoCount == 190)
                    {
                        PokeBox.GetInstance.onButtonClick(poke3);
                    }

                    //遊戲回合結束
                    else if (autoCount == 200)
                    {
                        autoCount = 0;
                        m_bAutoPlayRun = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same as recvFromServerBet except it leaves Lobby.BasicInfo.BackEnabled untouched, for
        /// test mode.
        /// </summary>
        public void recvFromServerBetTest(int totalBet, int[] giftType, int feedback)
        {
            m_nTotalBet = totalBet;
            m_txtTotalBet.text = m_nTotalBet.ToString();
            m_nGiftType = giftType;
            m_nFeedbackMoney = feedback;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
            m_btnPlay.isEnabled = true;

            if(totalBet < 1000) 
            {
                m_btnBet.enabled = true;
            }
            else
            {
                m_btnBet.enabled = true;
                m_btnBet.isEnabled = false;
            }

            GiftBox.GetInstance.setGift();
        }
    }
}
