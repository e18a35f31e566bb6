/*
 * Runs one round of a seven-card betting game. Up to four bets of 200 each open more cards, a deal
 * request opens the rest, and then award animations, a score run and a balance update close the
 * round. In server mode bets go out as two-byte packets, and offline they go through
 * ReceiveFromServerBetTest. Replies arrive in NetworkHandle or GuiButtonUsing, are stored as
 * decimal strings in missionCodeArray, and ServerConfirmed starts card animations from them.
 * CardStop counts calls until the step's card count is reached, then reopens betting or hands the
 * round to the frame-driven GAME_SCENE machine in Update. Shared fields such as BetCount, the
 * award codes and m_nTimeCount are cleared in Initial and COMPLETE.
 */
using System;
using UnityEngine;
using Utility;
using UniRx;
using Game06;

namespace Game06
{
    public class Game06Center : GameInstance
    {
        /// <summary>
        /// States of the per-frame round machine in Update. IDLE does nothing, and it is the only
        /// state in which ActionStartGame sends. A round moves DelayToShow, then ShowAwards_N,
        /// ShowAwards_BonusDelay and ShowAwards_B, then TAKE_MONEY, DelayNextRound, COMPLETE and
        /// back to IDLE. The award states are skipped when the matching award code is 0.
        /// </summary>
        public enum GAME_SCENE
        {
            IDLE,
            DelayToShow,
            ShowAwards_N,
            ShowAwards_BonusDelay,
            ShowAwards_B,
            DelayNextRound,
            TAKE_MONEY,
            COMPLETE,
        }

        /// <summary>
        /// When true, the Debug.Log traces throughout the class are written; it changes no game
        /// flow.
        /// </summary>
        public bool DebugMode = false;

        #region 變數
        private static int BET_UNIT = 0;
        private static int MAX_TOTAL_BET;
        /// <summary>
        /// Filled by GetInstance after its first successful scene lookup.
        /// </summary>
        private static Game06Center m_Instance = null;      //指向這個遊戲場景的靜態變數
        public UISprite[] m_TotalCard;                      //7張牌，一開始先顯示背面圖片

        public GAME_SCENE m_GameScene = GAME_SCENE.IDLE;
        /// <summary>
        /// Indexed 0 to 6. CardOpen and ServerConfirmed start these from missionCodeArray entries,
        /// and OnBetClick resets all seven on the first bet of a round.
        /// </summary>
        public Game06MyAnim[] cards = new Game06MyAnim[7];

        //音效
        public AudioClip[] Sounds;

        //框架遮罩
        public Game06FrameShine CardFrame;

        //檢查手牌
        public Game06CheckCard m_CardsCheck;

        //牌型預覽
        public Game06PreView m_CardPreview;
        public Game06ViewAnim PreViewPanel;

        #region RunScore + OpenCard圖樣
        //Normal or Bouns
        public GameObject GameStateParent;
        /// <summary>
        /// Its sprite is switched between "please_bet" in COMPLETE and "GameOver" for a round with
        /// no win. GameStateParent is hidden whenever a step is sent.
        /// </summary>
        public UISprite GameState;

        //RunScore控制位置用
        private Vector3 SetVector = new Vector3(0, 0, 0);

        //用來控制RunScore, 以及右上角jackpot金額顯示, 開啟後就無法操作了, Debug就再複製一個 Game06_Control_By_Debug, 裡面的就和這裡一個樣子, 就權當做這裡的副本, 方便RD測試用
        public Public.CGameControlMgr m_GameControl;

        //中獎各種演出圖像
        //統一顯示開關
        public GameObject WinState;

        //Bonus贏的圖像
        public GameObject WinBonus;
        public Animation WinBonus_Anim;

        //Win豹子的圖像
        public GameObject WinLV3;
        public Animation WinLV3_Anim;
        /// <summary>
        /// The word sprite names on the three panels are built from the award codes in
        /// CheckGetAward_N and CheckGetAward_B.
        /// </summary>
        public UISprite WinLV3_Word;

        //Win金花的圖像
        public GameObject WinLV2;
        public Animation WinLV2_Anim;
        public UISprite WinLV2_Word;

        //Win順金、同花、順子的圖像
        public GameObject WinLV1;
        public Animation WinLV1_Anim;
        public UISprite WinLV1_Word;

        /// <summary>
        /// Holds the latest result as decimal strings, one per received byte. It has 3, 4 or 5
        /// entries after a bet step and 22 after the final bet or a deal. CardOpen,
        /// ServerConfirmed, CardStop and m_CardsCheck read it by fixed index, so these layouts must
        /// stay as they are.
        /// </summary>
        private string[] missionCodeArray;

        //演出runScore和燈的組合
        public Game06ScoreCtrl ScoreCtrl;
        #endregion
        #endregion

        #region 狀態切換變數		
        /// <summary>
        /// OnBetClick sets this once a bet is sent. CardStop clears it when that step's cards are
        /// done, and Initial and COMPLETE also clear it. While it is true OnBetClick does nothing.
        /// </summary>
        private bool CannotBet = false;                         //每次運轉前的狀態檢查
        #endregion

        #region RunScore用
        private int m_nMachineNumber;       //關機台號
        private int m_nTotalBet;            //總下注數
        /// <summary>
        /// Number of bets placed this round, 1 to 4. It chooses which cards ServerConfirmed starts
        /// and how many CardStop calls end the step. It returns to 0 when the last cards of the
        /// round stop.
        /// </summary>
        private int BetCount;
        /// <summary>
        /// Win summed over the normal and bonus awards. TAKE_MONEY and DelayNextRound use it to
        /// decide whether the round counts as a win.
        /// </summary>
        private int m_nTotalWin = 0;        //這局總贏幾球
        /// <summary>
        /// Local copy of the balance. Each bet sent lowers it by 200, and CheckMoney replaces it at
        /// round end.
        /// </summary>
        private long m_nTotalMoney;           //可下注的錢
        /// <summary>
        /// Four-byte balance taken from the final result. CheckMoney compares it with m_nTotalMoney
        /// + m_nTotalWin.
        /// </summary>
        private int FinalMoney = 0;         //伺服器傳來的最後金額

        //撥桿用
        private int Normal_Money = 0;
        /// <summary>
        /// Normal and bonus amounts of the round. When they are decoded, the bonus has already been
        /// subtracted from Normal_Money.
        /// </summary>
        private int Bonusl_Money = 0;

        //演出用
        private int N_ShowAwardAnim = 0;
        /// <summary>
        /// Award codes from the final result, where 0 means no award. CheckGetAward_N maps normal
        /// codes 1 to 9 onto three panels. CheckGetAward_B names bonus codes 1, 2, 3, 41, 42 and
        /// 43.
        /// </summary>
        private int B_ShowAwardAnim = 0;

        //戳要歸零
        private int CardStopNum;

        //星座部分
        private bool isDealPressed = false;      //止贏是否已下注, 先決定Win或Bonus 
        /// <summary>
        /// Frame counter shared by every timed state in Update. Each state clears it when it hands
        /// over, and runScoreStop clears it too, so the next state counts from zero.
        /// </summary>
        private int m_nTimeCount = 0;            //計時器
        /// <summary>
        /// True when the auto-bet counter was above 0 as a bet was sent. CardStop then calls
        /// OnBetClick by itself after each bet step that is not the last, and COMPLETE can start a
        /// new round.
        /// </summary>
        private bool isAutoPlay = false;         //下注後如果沒按Deal, 則自動繼續下注			
        #endregion

        #region 主要音效
        /// <summary>
        /// Looping background music, started in Start offline or in gameInitialData. In server mode
        /// its volume is halved for award shows and restored afterwards.
        /// </summary>
        private AudioSource m_SoundBG = null;
        #endregion

        #region 客端資訊
        //報給server寫Log用
        private bool ReadyReport = false;
        /// <summary>
        /// ReadyReport is a one-shot flag set by SetReport. The next final-result packet appends
        /// its 22 bytes to ReportString and sends them through ErrorReport.
        /// </summary>
        private string ReportString = string.Empty;

        //選擇線上或單機模式
        public bool m_bIsServerMode = true;
        #endregion

        #region Get Property
        /// <summary>
        /// Finds the scene's Game06Center with FindObjectOfType and caches it. While none exists it
        /// returns null, and the next call searches again.
        /// </summary>
        public static Game06Center GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    Game06Center instance = FindObjectOfType(typeof(Game06Center)) as Game06Center;
                    if (instance != null)
                        m_Instance = instance;
                }
                return Game06Center.m_Instance;
            }
        }
        #endregion

        #region Unity系統程序    
        /// <summary>
        /// Connects the shared game control before any Start runs. Offline mode follows
        /// m_bIsServerMode, the end of a score run calls runScoreStop (which ends TAKE_MONEY), and
        /// the control's bet button calls OnBetClick.
        /// </summary>
        private void Awake()
        {
            m_CardPreview.PreviewInit();
            m_GameControl.offlineMode = !m_bIsServerMode;
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(this.runScoreStop));
            m_GameControl.onBtnBetEvent.Add(new EventDelegate(this.OnBetClick));
        }

        /// <summary>
        /// Each time the object is enabled, every card sprite is set back to the same image name.
        /// </summary>
        private void OnEnable()
        {
            for (int i = 0; i < m_TotalCard.Length; i++)
            {
                m_TotalCard[i].spriteName = "140";
            }
        }

        // Use this for initialization
        void Start()
        {
            // In server mode nothing starts here; Initial and the music wait for gameInitialData.
            if (!m_bIsServerMode)
            {
                Initial();
                m_SoundBG = SoundPlayer.PlaySound(Sounds[0], true);
            }
        }
        #endregion

        #region 功能狀態  
        /// <summary>
        /// Clears per-round state and resets the shared control's score, total bet and auto-bet
        /// counter, so a round can begin from zero bets. The play button stays off until CardStop
        /// finishes the first bet step.
        /// </summary>
        public void Initial()
        {
            isDealPressed = false;

            m_GameControl.setBtnPlayEnabled(false);

            m_nTotalBet = 0;
            m_nTotalWin = 0;
            BetCount = 0;
            CannotBet = false;
            isAutoPlay = false;

            PreViewPanel.Reset();

            m_CardPreview.PreviewReset();

            m_GameControl.scoreValue = 0;
            m_GameControl.totalBetValue = 0;
            m_GameControl.setInfoBg(false);
            m_GameControl.m_AutoBet.SetBetValue(0, true);

            // With no server login offline, a fixed machine number is shown and the balance comes
            // from the stored credit.
            if(!m_bIsServerMode)
            {
                m_nMachineNumber = 123;
                m_nTotalMoney = Game06PlayerData.Credit;
                m_GameControl.machineNo = m_nMachineNumber;
            }

            // In server mode Back is enabled here and in COMPLETE. SendToServerBet disables it
            // while a step is being sent.
            if (m_bIsServerMode)
                Lobby.BasicInfo.BackEnabled = true;
        }

        /// <summary>
        /// Routes clicks by the GameObject's name, so renaming these buttons in the scene breaks
        /// the mapping. Other names are ignored.
        /// </summary>
        public void OnButtonClick(GameObject button)
        {
            switch (button.name)
            {
                case "BtnBet":
                    OnBetClick();
                break;
                case "BtnStart":
                    OnDealClick();
                break;

            }
        }

        /// <summary>
        /// Keeps the caller's array itself, because the first allocation is at once replaced by the
        /// reference. It then starts the card animations through ServerConfirmed, so BetCount and
        /// isDealPressed must already match the step the data belongs to.
        /// </summary>
        public void ReceiveFromServerBet(string[] missionString, int Length)
        {
            missionCodeArray = new string[Length];
            missionCodeArray = missionString;

            ServerConfirmed();
        }

        //電腦模式
        void Update()
        {
            // Advances the round once per frame. Timed states count frames in m_nTimeCount, so
            // their delays depend on the frame rate. For example, DelayToShow passes on its 11th
            // frame because the test is > 10.
            switch (m_GameScene)
            {
                #region IDLE
                case GAME_SCENE.IDLE:
                    break;
                #endregion

                #region DelayToShow
                case GAME_SCENE.DelayToShow:
                    m_nTimeCount++;
                    if (m_nTimeCount > 10)
                    {
                        m_nTimeCount = 0;
                        m_GameScene = GAME_SCENE.IDLE;
                        // The scene is set to IDLE first. CheckGetAward_N then moves it on to
                        // ShowAwards_N, or through CheckGetAward_B to a later state.
                        CheckGetAward_N();
                    }
                    break;
                #endregion

                #region ShowAwards_N
                case GAME_SCENE.ShowAwards_N:
                    // Frames are counted only after the score display has finished running, so
                    // each panel's hold time starts from that point.
                    if (ScoreCtrl.IsRunOver())
                    {
                        m_nTimeCount++;

                        // Only the active panel can pass, and only after its animation has ended.
                        // LV3 needs more than 60 counted frames, LV2 and LV1 more than 90. The
                        // break leaves the switch so that one frame handles one panel.
                        if (WinLV3_Anim.isPlaying == false)
                        {
                            if (WinLV3.activeSelf)
                                if (m_nTimeCount > 60)
                                {
                                    m_GameScene = GAME_SCENE.IDLE;
                                    ScoreCtrl.Reset();
                                    WinLV3.SetActive(false);
                                    // CheckGetAward_B runs with the scene already set to IDLE, and
                                    // it moves the scene to ShowAwards_BonusDelay or TAKE_MONEY.
                                    // The counter is cleared after that call.
                                    CheckGetAward_B();

                                    m_nTimeCount = 0;
                                    break;
                                }
                        }

                        if (WinLV2_Anim.isPlaying == false)
                        {
                            if (WinLV2.activeSelf)
                                if (m_nTimeCount > 90)
                                {
                                    m_GameScene = GAME_SCENE.IDLE;
                                    ScoreCtrl.Reset();
                                    WinLV2.SetActive(false);
                                    CheckGetAward_B();

                                    m_nTimeCount = 0;
                                    break;
                                }
                        }

                        if (WinLV1_Anim.isPlaying == false)
                        {
                            if (WinLV1.activeSelf)
                                if (m_nTimeCount > 90)
                                {
                                    m_GameScene = GAME_SCENE.IDLE;
                                    ScoreCtrl.Reset();
                                    WinLV1.SetActive(false);
                                    CheckGetAward_B();

                                    m_nTimeCount = 0;
                                    break;
                                }
                        }
                    }

                    break;
                #endregion

                #region ShowAwards_BonusDelay
                case GAME_SCENE.ShowAwards_BonusDelay:
                    m_nTimeCount++;

                    // After 21 frames the bonus overlay appears on top of the LV3 panel that
                    // CheckGetAward_B has already opened. ShowAwards_B then waits for the bonus
                    // score run.
                    if (m_nTimeCount > 20)
                    {
                        WinBonus.SetActive(true);
                        WinBonus_Anim.Play();
                        var objSE_BonusWin = SoundPlayer.PlaySound(Sounds[9]);
                        m_GameScene = GAME_SCENE.ShowAwards_B;
                        m_nTimeCount = 0;
                    }
                    break;
                #endregion

                #region ShowAwards_B
                case GAME_SCENE.ShowAwards_B:

                    if (ScoreCtrl.IsRunOver())
                    {
                        m_nTimeCount++;

                        // Leaves only when the LV3 panel used for the bonus has finished and more
                        // than 120 frames have been counted after the score run. Both overlays are
                        // hidden, and in server mode the music volume is restored.
                        if (WinLV3_Anim.isPlaying == false)
                        {
                            if (WinLV3.activeSelf)
                                if (m_nTimeCount > 120)
                                {
                                    m_GameScene = GAME_SCENE.TAKE_MONEY;
                                    ScoreCtrl.Reset();
                                    WinLV3.SetActive(false);
                                    WinBonus.SetActive(false);
                                    if (m_bIsServerMode)
                                        m_SoundBG.volume = XMain.instance.localSetting.soundVolume;
                                    m_nTimeCount = 0;
                                    break;
                                }
                        }
                    }
                    break;
                #endregion

                #region TAKE_MONEY
                case GAME_SCENE.TAKE_MONEY:

                    m_nTimeCount++;

                    // The == 1 test starts the score run once only: the counter keeps rising while
                    // the run plays, and runScoreStop moves the scene on when the control reports
                    // the end. A round with no win uses RunScore(true), a winning round
                    // RunScoreAfterFlash(false).
                    if (m_nTimeCount == 1)                       //顯示金錢區, 並演出播報增加
                    {
                        if (m_nTotalWin != 0)
                            m_GameControl.RunScoreAfterFlash(false);
                        else
                            m_GameControl.RunScore(true);
                    }
                    break;
                #endregion

                #region WAIT_SCORE_OVER
                case GAME_SCENE.DelayNextRound:

                    // On the first frame, while the counter is 0, CheckMoney settles the balance.
                    // A round with no win also shows the game-over sprite and holds 61 frames. A
                    // winning round holds 16 frames before COMPLETE.
                    if (m_nTotalWin == 0)
                    {
                        if (m_nTimeCount == 0)
                        {
                            if(DebugMode)
                                Debug.Log("Gameover");
                            GameState.spriteName = "GameOver";
                            GameState.MakePixelPerfect();
                            GameStateParent.SetActive(true);

                            CheckMoney();
                        }

                        m_nTimeCount++;

                        if (m_nTimeCount > 60)
                        {
                            m_nTimeCount = 0;
                            m_GameScene = GAME_SCENE.COMPLETE;
                        }
                    }
                    else
                    {
                        if (m_nTimeCount == 0)
                        {
                            CheckMoney();
                        }

                        m_nTimeCount++;

                        if (m_nTimeCount > 15)
                        {
                            m_nTimeCount = 0;
                            m_GameScene = GAME_SCENE.COMPLETE;
                        }                        
                    }
                    break;
                #endregion

                #region COMPLETE
                // Runs for one frame. It reopens betting, clears the round's values and the shown
                // score, and sets IDLE before the auto-bet check, so that OnBetClick below can
                // send a new bet.
                case GAME_SCENE.COMPLETE:
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(true);

                    isDealPressed = false;
                    CannotBet = false;
                    isAutoPlay = false;
                    GameState.spriteName = "please_bet";
                    GameState.MakePixelPerfect();
                    GameStateParent.SetActive(true);
                    m_CardPreview.PreviewReset();

                    if (m_bIsServerMode)
                        Lobby.BasicInfo.BackEnabled = true;

                    m_nTotalWin = 0;
                    m_nTotalBet = 0;
                    FinalMoney = 0;
                    Normal_Money = 0;
                    Bonusl_Money = 0;
                    N_ShowAwardAnim = 0;
                    B_ShowAwardAnim = 0;

                    m_GameControl.scoreValue = 0;
                    m_GameControl.totalBetValue = m_nTotalBet;

                    m_GameScene = GAME_SCENE.IDLE;


                    // The auto-bet counter counts down by one each round. For example, 3 becomes
                    // 2, isAutoPlay is set and OnBetClick starts the next round. A counter of 0
                    // becomes -1, is clamped to 0 and auto play ends. The last SetBetValue stores
                    // the new counter in both cases.
                    int nAutoIndex = m_GameControl.m_AutoBet.GetBetValue();
                    nAutoIndex--;

                    if (nAutoIndex >= 0)
                    {
                        isAutoPlay = true;
                        OnBetClick();
                    }
                    else
                    {
                        nAutoIndex = 0;
                        isAutoPlay = false;
                        m_GameControl.m_AutoBet.SetBetValue(nAutoIndex, true);
                    }

                    m_GameControl.m_AutoBet.SetBetValue(nAutoIndex, false);
                    #endregion

                    break;

            }
        }
        #endregion

        /// <summary>
        /// Settles the balance at round end. In server mode FinalMoney is applied whether or not it
        /// equals m_nTotalMoney + m_nTotalWin, and the comparison only picks the debug line.
        /// Offline, the stored credit grows by the round's win: a balance of 1000 after bets and a
        /// win of 300 gives 1300.
        /// </summary>
        private void CheckMoney()
        {
            if (m_bIsServerMode)
            {
                if (m_nTotalMoney + m_nTotalWin == FinalMoney)
                {
                    if (DebugMode)
                        Debug.Log("CheckMoney() : 金額確認無誤!!!!!!!!!!!!!!!");
                    Lobby.BasicInfo.Money = FinalMoney;
                }
                else
                {
                    if (DebugMode)
                        Debug.Log("CheckMoney() : 金額確認有誤-------逼逼逼逼逼逼");
                    Lobby.BasicInfo.Money = FinalMoney;
                }
                // After this, the local balance equals the server's figure, and the next bet
                // deducts from it.
                m_nTotalMoney = FinalMoney; 
            }
            else
            {
                Game06PlayerData.Credit = m_nTotalMoney + m_nTotalWin;
                if (DebugMode)
                    Debug.Log("Game06PlayerData.Credit金額 : " + Game06PlayerData.Credit);
                m_nTotalMoney = Game06PlayerData.Credit;
            }
        }

        #region RunScore & 分數加上
        private void runScoreStop()
        {
            // The end-of-run event has effect only in TAKE_MONEY and is ignored in any other
            // state. It clears the card frames and hand check, and restarts the counter for
            // DelayNextRound.
            if (m_GameScene == GAME_SCENE.TAKE_MONEY)
            {
                m_nTimeCount = 0;
                CardFrame.FrameReset();
                m_CardsCheck.Reset();

                m_GameScene = GAME_SCENE.DelayNextRound;
            }
        }
        #endregion

        //////////////////////////////////////////////////////

        #region 中獎圖像
        private void CheckGetAward_N()
        {
            // Shows the normal award when N_ShowAwardAnim is nonzero; otherwise control passes
            // straight to CheckGetAward_B. Codes 1 to 4 use the LV3 panel, 5 to 7 LV2 and 8 to 9
            // LV1. Each of these branches shows Normal_Money alone and adds it once to
            // m_nTotalWin.
            if (N_ShowAwardAnim != 0)
            {
                if (m_bIsServerMode)
                {
                    if(m_SoundBG != null)
                        m_SoundBG.volume = XMain.instance.localSetting.soundVolume * 0.5f; // 中獎後先將BGM降低
                }

                if (DebugMode)
                    Debug.Log("N_ShowAwardAnim: " + N_ShowAwardAnim);
                var objSE_NWIN = SoundPlayer.PlaySound(Sounds[8]);

                //Normal

                #region 一般Lv3, 炸彈teen, 和 局ball, 無分數
                if (N_ShowAwardAnim >= 1 && N_ShowAwardAnim <= 4)
                {
                    // ScoreCtrl is placed with the shared SetVector. Only y changes, to 0 for LV3
                    // and LV2 and to 69 for LV1, while x and z stay 0.
                    SetVector.y = 0;
                    ScoreCtrl.transform.localPosition = SetVector;

                    WinLV3.SetActive(true);
                    WinLV3_Anim.Play();
                    var objSE_WinLv3 = SoundPlayer.PlaySound(Sounds[4]);

                    // The word sprite name is built from the code. Codes 1 to 3 give "lv3_word_01"
                    // to "lv3_word_03", and code 4 uses "lv3_word_012" instead.
                    if (N_ShowAwardAnim == 4)
                        WinLV3_Word.spriteName = "lv3_word_012";
                    else
                        WinLV3_Word.spriteName = "lv3_word_0" + N_ShowAwardAnim;
                    WinLV3_Word.MakePixelPerfect();

                    #region 贏分
                    if (N_ShowAwardAnim == 1)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    else if (N_ShowAwardAnim == 2)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    else if (N_ShowAwardAnim == 3)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    else if (N_ShowAwardAnim == 4)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    #endregion 
                }
                #endregion

                #region 一般Lv2, 順金 同花 金花, 有演出
                else if (N_ShowAwardAnim >= 5 && N_ShowAwardAnim <= 7)
                {
                    SetVector.y = 0;
                    ScoreCtrl.transform.localPosition = SetVector;

                    WinLV2.SetActive(true);
                    WinLV2_Anim.Play();
                    // The name is offset by 2, so codes 5, 6 and 7 select "lv2_word_07",
                    // "lv2_word_08" and "lv2_word_09".
                    WinLV2_Word.spriteName = "lv2_word_0" + (N_ShowAwardAnim + 2);
                    WinLV2_Word.MakePixelPerfect();

                    SoundPlayer.PlaySound(Sounds[3]);

                    #region 贏分
                    if (N_ShowAwardAnim == 5)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    else if (N_ShowAwardAnim == 6)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    else if (N_ShowAwardAnim == 7)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    #endregion
                }
                #endregion

                #region 一般Lv1, 狗頭03 or 鴨頭04, 有演出
                else if (N_ShowAwardAnim == 8 || N_ShowAwardAnim == 9)
                {
                    SetVector.y = 69;
                    ScoreCtrl.transform.localPosition = SetVector;

                    WinLV1.SetActive(true);
                    WinLV1_Anim.Play();
                    // Same offset of 2, appended after "0": code 8 gives "lv1_word_010" and code 9
                    // gives "lv1_word_011".
                    WinLV1_Word.spriteName = "lv1_word_0" + (N_ShowAwardAnim + 2);
                    WinLV1_Word.MakePixelPerfect();

                    var objSE_WinLv3 = SoundPlayer.PlaySound(Sounds[2]);
                    #region 贏分
                    if (N_ShowAwardAnim == 8)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    else if (N_ShowAwardAnim == 9)
                    {
                        m_GameControl.scoreValue = Normal_Money;
                        m_nTotalWin += Normal_Money;
                    }
                    #endregion
                }
                #endregion

                // Starts the panel's score run with the normal amount and marks the winning cards
                // from missionCodeArray. Update's ShowAwards_N then takes over the timing.
                ScoreCtrl.SetScore(Normal_Money);

                m_CardsCheck.ChooceCardOpenFrame(N_ShowAwardAnim, missionCodeArray);

                m_GameScene = GAME_SCENE.ShowAwards_N;
                ScoreCtrl.StartShow();
            }
            else
                CheckGetAward_B();
        }
        
        private void CheckGetAward_B()
        {
            // Bonus codes 1, 2, 3, 41, 42 and 43 each pick a word sprite and a sound. Any other
            // nonzero code still opens the LV3 panel, keeping its previous word. Each listed
            // branch shows the running total: with a normal award of 300 earlier and a bonus of
            // 100, scoreValue becomes 400 and m_nTotalWin becomes 400.
            if (B_ShowAwardAnim != 0)
            {
                SetVector.y = 0;
                ScoreCtrl.transform.localPosition = SetVector;
                if (DebugMode)
                    Debug.Log("B_ShowAwardAnim: " + B_ShowAwardAnim);

                WinLV3.SetActive(true);
                WinLV3_Anim.Play();
                var objSE_BonusStart = SoundPlayer.PlaySound(Sounds[8]);

                if (B_ShowAwardAnim == 1)
                {
                    WinLV3_Word.spriteName = "lv3_word_01";
                    m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
                    m_nTotalWin += Bonusl_Money;
                    var objSE_WinLv1 = SoundPlayer.PlaySound(Sounds[7]);
                }
                else if (B_ShowAwardAnim == 2)
                {
                    WinLV3_Word.spriteName = "lv3_word_02";
                    m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
                    m_nTotalWin += Bonusl_Money;
                    var objSE_WinLv2 = SoundPlayer.PlaySound(Sounds[6]);
                }
                else if (B_ShowAwardAnim == 3)
                {
                    WinLV3_Word.spriteName = "lv3_word_03";
                    m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
                    m_nTotalWin += Bonusl_Money;
                    var objSE_WinLv2 = SoundPlayer.PlaySound(Sounds[6]);
                }
                else if (B_ShowAwardAnim == 41)
                {
                    WinLV3_Word.spriteName = "lv3_word_00";
                    m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
                    m_nTotalWin += Bonusl_Money;
                    var objSE_WinLv1 = SoundPlayer.PlaySound(Sounds[7]);
                }
                else if (B_ShowAwardAnim == 42)
                {
                    WinLV3_Word.spriteName = "lv3_word_04";
                    m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
                    m_nTotalWin += Bonusl_Money;
                    var objSE_WinLv3 = SoundPlayer.PlaySound(Sounds[5]);
                }
                else if (B_ShowAwardAnim == 43)
                {
                    WinLV3_Word.spriteName = "lv3_word_05";
                    m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
                    m_nTotalWin += Bonusl_Money;
                    var objSE_WinLv3 = SoundPlayer.PlaySound(Sounds[5]);
                }

                WinLV3_Word.MakePixelPerfect();

                ScoreCtrl.SetScore(Bonusl_Money);

                // ShowAwards_BonusDelay waits 21 frames before the bonus overlay appears.
                m_GameScene = GAME_SCENE.ShowAwards_BonusDelay;
                ScoreCtrl.StartShow();
            }
            else
            {
                // With no bonus, server mode restores the BGM volume, guarded against missing
                // objects, and the scene goes straight to TAKE_MONEY.
                if (m_bIsServerMode)
                {
                    if (m_SoundBG != null)
                        if (!XMain.isDestroy)
                            if (XMain.instance.localSetting != null)
                                m_SoundBG.volume = XMain.instance.localSetting.soundVolume;
                }
                m_GameScene = GAME_SCENE.TAKE_MONEY;
            }
        }
        #endregion

        #region 按鈕動作
        /// <summary>
        /// A bet step needs three things: no card step still running, a balance of at least 200,
        /// and fewer than 4 bets this round. The balance is Lobby money in server mode and the
        /// stored credit offline. The total shown is 200 × BetCount, so the third bet shows 600. A
        /// short balance shows a message in server mode, and with 4 bets already placed nothing
        /// happens.
        /// </summary>
        void OnBetClick()
        {
            #region 可以進行下一次的下注
            if (!CannotBet)
            {
                long nTotalMoney;

                if(!m_bIsServerMode)
                    nTotalMoney = Game06PlayerData.Credit; //Game06, server封包還沒送出去前, 後端會直接幫你運算
                else
                    nTotalMoney = Lobby.BasicInfo.Money; //Game06, server封包還沒送出去前, 後端會直接幫你運算

                if (nTotalMoney - 200 >= 0)
                {
                    if (BetCount < 4)
                    {
                        BetCount++;

                        if (BetCount == 1)
                        {
                            // On the first bet of a round, all seven cards are reset before any
                            // new card starts.
                            for (int i = 0; i < 7; i++)
                                cards[i].CardReset();
                        }

                        m_nTotalBet = 200 * BetCount;

                        m_GameControl.totalBetValue = m_nTotalBet;

                        ActionStartGame();
                        // CannotBet stays true until CardStop finishes this step's cards.
                        CannotBet = true;
                    }
                }
                else
                {
                    if (!m_bIsServerMode)
                    {
                       if(DebugMode)
                            Debug.Log("星幣餘額不足!");
                    }
                    else
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null);
                }
            }
            #endregion
        }
        /// <summary>
        /// Deal ends the round early and needs at least one bet. It sets isDealPressed so that the
        /// next send and ServerConfirmed take the deal path, then goes through ActionStartGame like
        /// a bet.
        /// </summary>
        void OnDealClick()
        {
            if (BetCount > 0)
            {
                isDealPressed = true;
                ActionStartGame();
            }
            else
            {
                if(!m_bIsServerMode)
                {
                    if (DebugMode)
                        Debug.Log("請先下注!!!!");
                }
                else
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(31), null);
            }
        }
        #endregion

        #region 送封包
        private void ActionStartGame()
        {
            // Only an IDLE scene sends. Both modes call SendToServerBet, which branches on
            // m_bIsServerMode itself.
            if (m_GameScene == GAME_SCENE.IDLE)                        //標準的一次, 表示是送封包的開始
            {
                if (m_bIsServerMode)
                {
                    if(DebugMode)
                        Debug.Log("Game06Center ActionStartGame()---->  標準的一次, 表示是送封包的開始 + m_bIsServerMode is True");
                    SendToServerBet();
                }
                else
                {
                    if (DebugMode)
                        Debug.Log("Game06Center ActionStartGame()---->  標準的一次, 表示是送封包的開始 + m_bIsServerMode is False");
                    SendToServerBet();
                }
            }
        }

        /// <summary>
        /// Locks the UI for the step: the state sprite is hidden, the bet and play buttons are off,
        /// and Back is disabled in server mode. Auto play starts if the auto-bet counter is above
        /// 0.
        /// </summary>
        void SendToServerBet()
        {
            if(DebugMode)
                Debug.Log("Game06Center SendToServerBet()---->  送出下注封包");

            GameStateParent.SetActive(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnPlayEnabled(false);

            int nAutoIndex = m_GameControl.m_AutoBet.GetBetValue();

            if (nAutoIndex > 0)
            {
                isAutoPlay = true;
            }

            if (m_bIsServerMode)
                Lobby.BasicInfo.BackEnabled = false;
            if (m_bIsServerMode)
            {
                #region 送封包
                // A bet sends one two-byte packet and at once takes 200 from the local balance,
                // copied to the lobby display. A deal sends a packet with a different first byte
                // and takes nothing.
                if (!isDealPressed)
                {
                    byte[] sendBytes = null;
                    sendBytes = new byte[2] { 20, 200 };
                    bool isSend = GameNetworkMgr.Current.SendPacket(sendBytes);

                    m_nTotalMoney -= 200;
                    Lobby.BasicInfo.Money = m_nTotalMoney;
                }
                else
                {
                    byte[] sendBytes = null;
                    sendBytes = new byte[2] { 21, 200 };
                    bool isSend = GameNetworkMgr.Current.SendPacket(sendBytes);
                }
                #endregion
            }
            else
            {
                // Offline, the result data is produced and ServerConfirmed runs before the 200 is
                // taken from the stored credit.
                ReceiveFromServerBetTest(); //單機測試中

                if (!isDealPressed)
                {
                    m_nTotalMoney -= 200;
                    Game06PlayerData.Credit = m_nTotalMoney;
                }
            }
        }
        #endregion

        #region 報給server寫Log用
        /// <summary>
        /// Arms the one-shot report that RcvGameStartFour uses, and clears any text left from an
        /// earlier report.
        /// </summary>
        public void SetReport()
        {
            ReadyReport = true;
            ReportString = string.Empty;
        }
        #endregion

        #region 單機版可以用的函式
        /// <summary>
        /// Offline path: fills missionCodeArray with a fixed array sized for the step, then runs
        /// ServerConfirmed. Only missionCodeArray is set here; N_ShowAwardAnim, B_ShowAwardAnim and
        /// the money fields keep their current values.
        /// </summary>
        private void ReceiveFromServerBetTest()
        {
            if(DebugMode)
                Debug.Log("Game06Center ReceiveFromServerBetTest()---->  送出下注封包");
            #region 測試用
            if (!isDealPressed)
            {
                // The array grows by one entry per bet (3, 4, 5, then 22), matching what CardOpen
                // reads for that step.
                if (BetCount == 1)
                {
                    //測試用
                    missionCodeArray = new string[3] { "1", "71", "83" };
                }
                else if (BetCount == 2)
                {
                    //測試用
                    missionCodeArray = new string[4] { "1", "71", "83", "112" };
                }
                else if (BetCount == 3)
                {
                    //測試用
                    missionCodeArray = new string[5] { "1", "71", "83", "112", "53" };
                }
                else if (BetCount == 4)
                {
                    missionCodeArray = new string[22] {
                        "1",   //動畫編號
                        "71",  //第1張牌
                        "60",  //第2張牌
                        "83",  //第3張牌
                        "91",  //第4張牌
                        "112",  //第5張牌
                        "53",   //第6張牌
                        "13",     //第7張牌
                        "3",        //動畫編號
                        "32",    //價位(四個Byte)前1
                        "0",    //價位(四個Byte)後3
                        "15",
                        "160",
                        "7",  //Bonus動畫編號
                        "0",
                        "0",
                        "0",
                        "0",
                        "0",
                        "21",    //剩餘點數 4byte
                        "112",    
                        "212"   
                    };
                }
            }
            else
            {
                // The deal path uses a 22-entry array for any BetCount, because ServerConfirmed's
                // deal branch reads entries up to index 7.
                missionCodeArray = new string[22] {
                        "1",   //動畫編號
                        "71",  //第1張牌
                        "60",  //第2張牌
                        "83",  //第3張牌
                        "91",  //第4張牌
                        "112",  //第5張牌
                        "53",   //第6張牌
                        "13",     //第7張牌
                        "3",        //動畫編號
                        "32",    //價位(四個Byte)前1
                        "0",    //價位(四個Byte)後3
                        "15",
                        "160",
                        "0",  //Bonus動畫編號
                        "0",
                        "0",
                        "0",
                        "0",
                        "0",
                        "21",    //剩餘點數 4byte
                        "112",    
                        "212"   
                };

            }
           #endregion

            ServerConfirmed();
        }
        #endregion

        #region 專門保留給 Mobile_新版UI呼叫用的函式
        /// <summary>
        /// Entry for an outside UI that already holds the result. It takes the step's bet number
        /// and deal flag, sets the bet total, and forwards the data according to BetNum.
        /// </summary>
        public void GuiButtonUsing(string[] Mission, int BetNum, bool isDeal)
        {
            GameStateParent.SetActive(false);
            BetCount = BetNum;
            missionCodeArray = Mission;
            if (DebugMode)
                Debug.Log("missionCodeArray.Length" + missionCodeArray.Length);

            // The bet total comes from BetNum before BetCount may be changed below.
            m_nTotalBet = 200 * BetCount;
            m_GameControl.totalBetValue = m_nTotalBet;

            isDealPressed = isDeal;

            string[] TempCodeArray = null;

            //初始發牌
            if (BetCount == 1)
            {
                // With one bet, only the first three entries are kept, the same length
                // RcvGameStartOne produces.
                TempCodeArray = new string[3];
                for (int i = 0; i < 3; ++i)
                {
                    TempCodeArray[i] = Mission[i];
                    if (DebugMode)
                        Debug.Log("missionString[" + i + "] : " + TempCodeArray[i]);
                }
                ReceiveFromServerBet(TempCodeArray, 3);
            }
            //直接發完
            else if (BetCount == 2)
            {
                // As in RcvGameStartFour, Normal_Money is reduced by the bonus here, so each
                // animation adds only its own share.
                Normal_Money = Convert.ToInt32(Mission[10]) * 256 * 256 + Convert.ToInt32(Mission[11]) * 256 + Convert.ToInt32(Mission[12]);
                // Each amount is read as a big-endian number: bytes 0, 1, 44 give 0·65536 + 1·256
                // + 44 = 300. FinalMoney reads four bytes the same way.
                Bonusl_Money = Convert.ToInt32(Mission[15]) * 256 * 256 + Convert.ToInt32(Mission[16]) * 256 + Convert.ToInt32(Mission[17]);
                Normal_Money -= Bonusl_Money;
                FinalMoney = Convert.ToInt32(Mission[18]) * 256 * 256 * 256 + Convert.ToInt32(Mission[19]) * 256 * 256 + Convert.ToInt32(Mission[20]) * 256 + Convert.ToInt32(Mission[21]);
                N_ShowAwardAnim = Convert.ToInt32(Mission[13]);
                B_ShowAwardAnim = Convert.ToInt32(Mission[14]);

                // The full 22-entry result is copied and BetCount is set to 1. When isDeal is
                // true, ServerConfirmed then starts cards 2 to 6, five cards, and CardStop waits
                // for five calls.
                TempCodeArray = new string[22];
                for (int i = 0; i < 22; ++i)
                {
                    TempCodeArray[i] = Mission[i];
                    if (DebugMode)
                        Debug.Log("missionString[" + i + "] : " + TempCodeArray[i]);
                }

                BetCount = 1;
                ReceiveFromServerBet(TempCodeArray, 22);
            }
            // When BetCount is 1 or 2, ReceiveFromServerBet has already called ServerConfirmed, so
            // this call is skipped. Any other BetCount reaches only this call.
            else
                ServerConfirmed();
        }

        /// <summary>
        /// Clears the bet count, deal flag and result so the outside UI can start a new round.
        /// missionCodeArray becomes a one-entry array, not null.
        /// </summary>
        public void GuiBtnRestart()
        {
            isDealPressed = false;
            BetCount = 0;
            missionCodeArray = new string[] { string.Empty };
        }
        #endregion

        #region 收到訊息
        /// <summary>
        /// Starts the card animations for the current step. Each card value is split into its tens
        /// and units digits for CardStart, so "45" gives 4 and 5. Bet steps open new cards through
        /// CardOpen; the deal path opens every card the earlier bets left closed.
        /// </summary>
        void ServerConfirmed()
        {
            SoundPlayer.PlaySound(Sounds[1]);
            if (!isDealPressed)
            {
                // Bet 1 opens cards 0 and 1 from entries 1 and 2. Bets 2 and 3 open card 2 or 3
                // from entry 3 or 4. Bet 4 opens cards 4, 5 and 6 from entries 7, 2 and 4 of the
                // 22-entry result.
                if (BetCount == 1)
                {
                    CardOpen(2, 0, false);
                }
                else if (BetCount == 2 || BetCount == 3)
                {
                    CardOpen(1, BetCount, false);
                }
                else if (BetCount == 4)
                {
                    CardOpen(3, BetCount, true);
                }
            }
            else
            {
                // A deal after 1, 2 or 3 bets starts cards 2 to 6, 3 to 6 or 4 to 6. Entries 5, 6,
                // 7, 2 and 4 of the 22-entry result map to cards 2 to 6 in that order.
                if (BetCount == 1)
                {
                    cards[2].CardStart(int.Parse(missionCodeArray[5]) / 10, int.Parse(missionCodeArray[5]) % 10);
                    cards[3].CardStart(int.Parse(missionCodeArray[6]) / 10, int.Parse(missionCodeArray[6]) % 10);
                    cards[4].CardStart(int.Parse(missionCodeArray[7]) / 10, int.Parse(missionCodeArray[7]) % 10);
                    cards[5].CardStart(int.Parse(missionCodeArray[2]) / 10, int.Parse(missionCodeArray[2]) % 10);
                    cards[6].CardStart(int.Parse(missionCodeArray[4]) / 10, int.Parse(missionCodeArray[4]) % 10);
                }
                else if (BetCount == 2)
                {
                    cards[3].CardStart(int.Parse(missionCodeArray[6]) / 10, int.Parse(missionCodeArray[6]) % 10);
                    cards[4].CardStart(int.Parse(missionCodeArray[7]) / 10, int.Parse(missionCodeArray[7]) % 10);
                    cards[5].CardStart(int.Parse(missionCodeArray[2]) / 10, int.Parse(missionCodeArray[2]) % 10);
                    cards[6].CardStart(int.Parse(missionCodeArray[4]) / 10, int.Parse(missionCodeArray[4]) % 10);
                }
                else if (BetCount == 3)
                {
                    cards[4].CardStart(int.Parse(missionCodeArray[7]) / 10, int.Parse(missionCodeArray[7]) % 10);
                    cards[5].CardStart(int.Parse(missionCodeArray[2]) / 10, int.Parse(missionCodeArray[2]) % 10);
                    cards[6].CardStart(int.Parse(missionCodeArray[4]) / 10, int.Parse(missionCodeArray[4]) % 10);
                }
            }
        }

        /// <summary>
        /// With isLast false, Count cards from index Pos upward each read entry j + 1 + Pos, so
        /// card k takes entry k + 1. With isLast true, Count and Pos are ignored and cards 4 to 6
        /// come from fixed entries.
        /// </summary>
        void CardOpen(int Count, int Pos, bool isLast)
        {
            if (!isLast)
            {
                for (int j = 0; j < Count; j++)
                {
                    int Num = int.Parse(missionCodeArray[j + 1 + Pos]);
                    int ShapeNum = Num / 10;
                    int NumberNum = Num % 10;

                    cards[j + Pos].CardStart(ShapeNum, NumberNum);
                }
            }
            else
            {
                // This is the same fixed mapping as ServerConfirmed's deal branch after three
                // bets.
                cards[4].CardStart(int.Parse(missionCodeArray[7]) / 10, int.Parse(missionCodeArray[7]) % 10);
                cards[5].CardStart(int.Parse(missionCodeArray[2]) / 10, int.Parse(missionCodeArray[2]) % 10);
                cards[6].CardStart(int.Parse(missionCodeArray[4]) / 10, int.Parse(missionCodeArray[4]) % 10);
            }
        }
        #endregion

        #region 牌軸旋轉停止
        /// <summary>
        /// CardStopNum counts calls until it equals the number of cards ServerConfirmed started for
        /// the step: 2, 1, 1 and 3 for bets 1 to 4, and 5, 4 and 3 for a deal after 1 to 3 bets.
        /// The count is then cleared, and either betting reopens or the round moves to DelayToShow.
        /// </summary>
        public void CardStop()
        {
            CardStopNum++;

            #region 下注中獎
            if (!isDealPressed)
            {
                if (BetCount == 1)
                {
                    if (CardStopNum == 2)
                    {
                        m_GameControl.setBtnPlayEnabled(true);
                        m_GameControl.setBtnBetEnabled(true);

                        CardStopNum = 0;
                        CannotBet = false;

                        // After bets 1 to 3, entry 0 and one card entry go to that step's preview
                        // method, and auto play chains the next bet at once.
                        m_CardPreview.CalculatePreview01(BetCount, missionCodeArray[0], missionCodeArray[1]);

                        if (isAutoPlay)
                            OnBetClick();
                    }
                }
                else if (BetCount > 1 && BetCount < 4)
                {
                    // Bets 2 and 3 each start one card, so a single call ends the step.
                    if (CardStopNum == 1)
                    {
                        m_GameControl.setBtnPlayEnabled(true);
                        m_GameControl.setBtnBetEnabled(true);
                        CannotBet = false;

                        if (BetCount == 2)
                            m_CardPreview.CalculatePreview02(BetCount, missionCodeArray[0], missionCodeArray[2]);
                        else if (BetCount == 3)
                            m_CardPreview.CalculatePreview03(BetCount, missionCodeArray[0], missionCodeArray[4]);

                        CardStopNum = 0;

                        if (isAutoPlay)
                            OnBetClick();

                    }
                }
                else if (BetCount == 4 && CardStopNum == 3)
                {
                    // The fourth bet is final: BetCount returns to 0 and the award sequence begins
                    // through DelayToShow.
                    CardStopNum = 0;
                    BetCount = 0;
                    m_GameScene = GAME_SCENE.DelayToShow;
                }
            }
            #endregion

            #region 止贏
            else
            {
                if (BetCount == 1)
                {
                    if (CardStopNum == 5)
                    {
                        CardStopNum = 0;
                        BetCount = 0;
                        m_GameScene = GAME_SCENE.DelayToShow;
                    }
                }
                else if (BetCount == 2)
                {
                    if (CardStopNum == 4)
                    {
                        CardStopNum = 0;
                        BetCount = 0;
                        m_GameScene = GAME_SCENE.DelayToShow;
                    }
                }
                else if (BetCount == 3 && CardStopNum == 3)
                {
                    CardStopNum = 0;
                    BetCount = 0;
                    m_GameScene = GAME_SCENE.DelayToShow;
                }
            }
            #endregion
        }

        #endregion

        #region 涉及Server的函數

        /// <summary>
        /// Runs when the machine is entered in server mode. It reads the machine number from bytes
        /// 1 and 2 and takes the balance from the lobby. Initial runs after the buttons are enabled
        /// here and turns the play button off again. The background music starts last.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            if(DebugMode)
                Debug.Log("Game06 handleOnEnterMachineSuccess()---->  註冊Server傳來封包時，所觸發的事件: 登入機台成功");

            int machineNumber = API.Convert.ToInt32(data[1], data[2]); //記得要放兩個進去
            long totalMoney = Lobby.BasicInfo.Money;

            m_nMachineNumber = machineNumber;
            m_nTotalMoney = totalMoney;

            m_GameControl.machineNo = m_nMachineNumber;
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnPlayEnabled(true);

            if (DebugMode)
            {
                Debug.Log("Game06 handleOnEnterMachineSuccess()---->  註冊Server傳來封包時，machineNumber:  " + machineNumber);
                Debug.Log("Game06 handleOnEnterMachineSuccess()---->  註冊Server傳來封包時，totalMoney:  " + totalMoney);
            }

            Initial();
            ReadyReport = false;
            m_SoundBG = SoundPlayer.PlaySound(Sounds[0], true);
        }

        /// <summary>
        /// Stops the background music and drops the reference when leaving the game.
        /// </summary>
        public override void backToSelector()
        {
            if (m_SoundBG != null)
            {
                m_SoundBG.Stop();
                m_SoundBG = null;
            }
        }

        /// <summary>
        /// Dispatches on the first byte. 21, 22 and 23 carry 3, 4 and 5 fields, and 24 carries the
        /// 22-field result. Other values are ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 21:
                    RcvGameStartOne(ref data);
                    break;

                case 22:
                    RcvGameStartTwo(ref data);
                    break;

                case 23:
                    RcvGameStartThree(ref data);
                    break;

                case 24:
                    RcvGameStartFour(ref data);
                    break;
            }
        }

        void RcvGameStartOne(ref byte[] data)
        {
            if(DebugMode)
                Debug.Log("Game06 handleOnGameBetOne()---->  註冊Server傳來封包時，所觸發的事件: 下注1");
            // Bytes 1 to 3 become decimal strings, so byte 45 becomes "45", which ServerConfirmed
            // later splits into 4 and 5.
            string[] missionString = new string[3];
            for (int i = 0; i < 3; ++i)
            {
                missionString[i] = Convert.ToInt32(data[(i + 1)]).ToString();
                if (DebugMode)
                    Debug.Log("missionString[" + i + "] : " + missionString[i]);
            }

            ReceiveFromServerBet(missionString, 3);
        }

        void RcvGameStartTwo(ref byte[] data)
        {
            if (DebugMode)
                Debug.Log("Game06 handleOnGameBetTwo()---->  註冊Server傳來封包時，所觸發的事件: 下注2");
            // Same conversion as RcvGameStartOne, for bytes 1 to 4.
            string[] missionString = new string[4];
            for (int i = 0; i < 4; ++i)
            {
                missionString[i] = Convert.ToInt32(data[(i + 1)]).ToString();
                if (DebugMode)
                    Debug.Log("missionString[" + i + "] : " + missionString[i]);
            }

            ReceiveFromServerBet(missionString, 4);
        }

        void RcvGameStartThree(ref byte[] data)
        {
            if (DebugMode)
                Debug.Log("Game06 handleOnGameBetThree()---->  註冊Server傳來封包時，所觸發的事件: 下注3");
            // Same conversion as RcvGameStartOne, for bytes 1 to 5.
            string[] missionString = new string[5];
            for (int i = 0; i < 5; ++i)
            {
                missionString[i] = Convert.ToInt32(data[(i + 1)]).ToString();
                if (DebugMode)
                    Debug.Log("missionString[" + i + "] : " + missionString[i]);
            }

            ReceiveFromServerBet(missionString, 5);
        }
        
        void RcvGameStartFour(ref byte[] data)
        {
            if (DebugMode)
                Debug.Log("Game06 handleOnGameBetFour()---->  註冊Server傳來封包時，所觸發的事件: 下注4");

            // Money and award fields come from the bytes that become missionString[10..21], since
            // missionString[i] holds data[i + 1]. GuiButtonUsing decodes Mission[10..21] with the
            // same layout.
            Normal_Money = API.Convert.ToInt32(data[11], data[12], data[13]);
            Bonusl_Money = API.Convert.ToInt32(data[16], data[17], data[18]);
            Normal_Money -= Bonusl_Money;

            FinalMoney = API.Convert.ToInt32(data[19], data[20], data[21], data[22]);

            N_ShowAwardAnim = data[14];
            B_ShowAwardAnim = data[15];
            string[] missionString = new string[22];
            for (int i = 0; i < 22; ++i)
            {
                missionString[i] = Convert.ToInt32(data[(i + 1)]).ToString();
                if (DebugMode)
                    Debug.Log("missionString[" + i + "] : " + missionString[i]);
            }

            // Report text accumulates across calls and is emptied only by SetReport. The player
            // name is URL-escaped before sending.
            if (ReadyReport)
            {
                ReadyReport = false;
                for (int u = 0; u < 22; ++u)
                    ReportString += Convert.ToInt32(data[(u + 1)]).ToString() + ", ";
                ErrorReport.SendDebugLog(
                    "Player Name: " + Uri.EscapeDataString(Lobby.BasicInfo.playerName),
                    "m_nMachineNumber: " + m_nMachineNumber,
                    "ReportString: " + ReportString,
                    null);
            }

            // ReceiveFromServerBet runs last, after the award fields are set, so CheckGetAward_N
            // and CheckGetAward_B later read this packet's values.
            ReceiveFromServerBet(missionString, 22);
        }

        #endregion
    }
}
