/*
 * Runs one slot machine scene. A spin starts in OnbtnStartClick, and its outcome comes either from
 * a server reply parsed by ClientStart or from canned grids built by TestServerBet. Once the reels
 * report back through SlotFinished, a per-frame state machine in Update shows lines, counts the
 * score and plays the free-spin and bonus sequences. It uses m_iTick to count frames inside a step
 * and m_iScoreStep, m_iFGStep and m_iBGStep to track sub-steps. GameEndFinish, hooked to the
 * score-run end event in Awake, settles the balance and then either starts the next auto-play spin
 * or re-enables the buttons.
 */
using Public;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Dalnetro
{
    /// <summary>
    /// The GameObject needs a UIPanel and a TestServerMoney, and its parent needs a Game59Root,
    /// because Awake fetches all three. The serialized references such as m_slotMachine,
    /// m_drawLineMgr and m_gameControlMgr must be assigned, since Awake and Init call into them
    /// without checks.
    /// </summary>
    public class Game59Main : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy. The instance getter falls back to a scene search
        /// when it is null, for example when it is read before Awake has run.
        /// </summary>
        private static Game59Main _instance = (Game59Main) null;
        public Game59Main.eGameType m_eGameType;
        /// <summary>
        /// Change this only through SetGameStep, which also resets m_iTick and the sub-step counter
        /// that belongs to the new step.
        /// </summary>
        private Game59Main.eIGameStep m_eGameStep;
        [HideInInspector]
        public int[][] m_aryLines = new int[20][];
        public GameData m_currentGameData = new GameData();
        private FreeGameData m_currentFreeGameData = new FreeGameData();
        private BonusGameData m_currentBonusGameData = new BonusGameData();
        [HideInInspector]
        public Game59JudgeLines m_currentJudgeLines = new Game59JudgeLines();
        private Game59Root m_gameRoot;
        private TestServerMoney m_testServerMoney;
        private static int m_iMainGameSlotCount;
        private static int m_iFreeGameSlotCount;
        private bool m_bIsPlayGame;
        private bool m_bIsTurbo;
        [HideInInspector]
        public int m_autoPlayNum;
        [HideInInspector]
        public bool isAutoGame;
        public SlotMachine m_slotMachine;
        /// <summary>
        /// While true, the play button acts as stop-all: OnButtonClick routes it to
        /// OnbtnAllStopClick instead of starting a spin.
        /// </summary>
        private bool m_bIsOpenStopAll;
        private bool m_bIsBonus;
        /// <summary>
        /// Sub-step of the Line step. 0 shows lines and runs the score up, 1 waits before moving
        /// the particles, 2 waits for the score move, 3 adds the win and picks the next step, and 4
        /// waits for the free-game page to fade out.
        /// </summary>
        private int m_iScoreStep;
        /// <summary>
        /// Sub-step inside FreeGamePlay and FreeGameStop. SetGameStep clears it only when entering
        /// FreeGameStop, so every path into FreeGamePlay must leave it at 0 or set it on purpose,
        /// as the free-game Line branch does with 4.
        /// </summary>
        private int m_iFGStep;
        /// <summary>
        /// Sub-step inside BonusGamePlay. It is zeroed when BonusGameOver is entered, which leaves
        /// it at 0 for the next bonus.
        /// </summary>
        private int m_iBGStep;
        public UIPanel m_linePanel;
        public DrawLineMgr m_drawLineMgr;
        /// <summary>
        /// Running total of every win added during one spin sequence, including main, free and
        /// bonus wins. It is mirrored into scoreValue by AddTotalScore and cleared in
        /// GameEndFinish.
        /// </summary>
        private long m_iCurrentWinMoneyTotel;
        public CGameControlMgr m_gameControlMgr;
        public CHistoricalInfo m_historicalInfo;
        private AutoBet m_autoPlay;
        public CWinShowMgr m_winShow;
        public RunScoreManager m_Score;
        public CParticleEffect m_ParticleEffect;
        private UIPanel m_mainGamePanel;
        public Game59FreeGame m_freeGame;
        public Animation m_freeGameTitleAni;
        private bool m_bChangeFreeGameScene;
        public Game59BonusGame m_bonusGame;
        public Animation m_bonusGameTitleAni;
        public ObjAlphaManager m_bgTxtMaskAlphaMgr;
        private bool m_bChangeBonusGameScene;
        public UIWidget m_commonObjWidget;
        /// <summary>
        /// Index of the selected popup entry. TestServerBet uses it to pick which canned result to
        /// play.
        /// </summary>
        private int m_iResultType;
        public UIPopupList popupList;
        public UILabel popupListText;
        /// <summary>
        /// The total bet captured when a spin starts. Its value divided by GameMgr.base100 is
        /// packed into the bet message.
        /// </summary>
        private long bet;
        /// <summary>
        /// Counts Update frames since the current step or sub-step began. The step machine compares
        /// it against fixed frame counts such as 15, 30 and 45.
        /// </summary>
        private int m_iTick;
        /// <summary>
        /// Bonus-symbol counts on the first reel (cells 0 to 2) and the third reel (cells 6 to 8),
        /// refreshed by CheckIsExpect.
        /// </summary>
        private int bonusIconCountSlot1;
        private int bonusIconCountSlot3;
        public Animation[] m_expectAni = new Animation[2];
        /// <summary>
        /// 0 when the first reel shows two bonus symbols, and 1 for the mixed or third-reel pairs
        /// that CheckIsExpect accepts. ExpectAni1IsPlay uses it to decide which expectation
        /// animations to play.
        /// </summary>
        private int m_iExpectMode;
        private bool m_bExpectAniPlay;
        /// <summary>
        /// Turns the fireball byte from the server into a key of m_wildIndex. For example, server
        /// value 3 maps to 1 and value 9 maps to 11. The byte must be below 25, the length of this
        /// table.
        /// </summary>
        private int[] clientFireBallIndex = new int[25]
        {
      0,
      3,
      6,
      1,
      4,
      7,
      2,
      5,
      8,
      11,
      16,
      12,
      17,
      13,
      18,
      9,
      14,
      19,
      10,
      15,
      20,
      21,
      23,
      22,
      24
        };
        /// <summary>
        /// Four multipliers read by index through GetbasebagRate, so valid indices are 0 to 3.
        /// </summary>
        private float[] m_iRate = new float[4] { 0.5f, 1f, 1.5f, 2f };
        [HideInInspector]
        public int[] m_gameRate = new int[5] { 1, 2, 4, 6, 8 };
        /// <summary>
        /// Cell indices of each reel, three per reel. For example, reel 2 owns cells 6, 7 and 8.
        /// </summary>
        public int[][] m_aryRowData = new int[5][]
        {
      new int[3] { 0, 1, 2 },
      new int[3] { 3, 4, 5 },
      new int[3] { 6, 7, 8 },
      new int[3] { 9, 10, 11 },
      new int[3] { 12, 13, 14 }
        };
        [HideInInspector]
        public Dictionary<int, List<int>> m_wildIndex = new Dictionary<int, List<int>>();
        /// <summary>
        /// Flattened bonus outcome codes for every round, in play order. Values below 5 advance
        /// runners, 5 is an out and 6 is a strike, as interpreted by SetBonus.
        /// </summary>
        private List<int> allBonusMode = new List<int>();
        private int[] testMainResult;
        /// <summary>
        /// Working state for SetBonus: outs and strikes in the current round, the summed runner
        /// score of one entry, the multiplier index and the 1-based round number.
        /// </summary>
        private int m_iOutTimes;
        private int m_iStrikeTimes;
        private float m_fAllRoundRate;
        private int m_iGameNameIndex;
        private int m_iAllRoundNum = 1;
        private List<int> allBonusModeTemp = new List<int>();
        /// <summary>
        /// Runners currently on base while SetBonus walks the outcome list, with the oldest runner
        /// first.
        /// </summary>
        private List<RunnerData> m_listRunnerDataTemp = new List<RunnerData>();

        public Game59Main()
        {
        }

        public static Game59Main instance
        {
            // Caches the result of the scene search, so the search runs only while no instance is
            // stored.
            get
            {
                if ((UnityEngine.Object)Game59Main._instance == (UnityEngine.Object)null)
                    Game59Main._instance = UnityEngine.Object.FindObjectOfType<Game59Main>();
                return Game59Main._instance;
            }
        }

        /// <summary>
        /// Registers the singleton, builds the paylines and wires the draw-line and score-end
        /// callbacks. The judge lines get the payline table here, so m_aryLines must be filled
        /// before m_currentJudgeLines.Init.
        /// </summary>
        private void Awake()
        {
            Game59Main._instance = this;
            this.m_aryLines[0] = new int[5] { 1, 4, 7, 10, 13 };
            this.m_aryLines[1] = new int[5] { 0, 3, 6, 9, 12 };
            this.m_aryLines[2] = new int[5] { 2, 5, 8, 11, 14 };
            this.m_aryLines[3] = new int[5] { 0, 3, 7, 9, 12 };
            this.m_aryLines[4] = new int[5] { 2, 5, 7, 11, 14 };
            this.m_aryLines[5] = new int[5] { 0, 4, 8, 10, 12 };
            this.m_aryLines[6] = new int[5] { 2, 4, 6, 10, 14 };
            this.m_aryLines[7] = new int[5] { 1, 3, 6, 9, 13 };
            this.m_aryLines[8] = new int[5] { 1, 5, 8, 11, 13 };
            this.m_aryLines[9] = new int[5] { 1, 4, 6, 10, 12 };
            this.m_aryLines[10] = new int[5] { 1, 4, 8, 10, 14 };
            this.m_aryLines[11] = new int[5] { 0, 3, 7, 9, 13 };
            this.m_aryLines[12] = new int[5] { 2, 5, 7, 11, 13 };
            this.m_aryLines[13] = new int[5] { 0, 3, 6, 11, 14 };
            this.m_aryLines[14] = new int[5] { 2, 5, 8, 9, 12 };
            this.m_aryLines[15] = new int[5] { 1, 4, 6, 11, 12 };
            this.m_aryLines[16] = new int[5] { 1, 4, 8, 9, 14 };
            this.m_aryLines[17] = new int[5] { 0, 3, 6, 10, 13 };
            this.m_aryLines[18] = new int[5] { 2, 5, 8, 10, 13 };
            this.m_aryLines[19] = new int[5] { 0, 5, 7, 11, 12 };
            // Requires a parent transform. transform.parent being null would throw here and stop
            // the rest of Awake.
            this.m_gameRoot = this.gameObject.transform.parent.GetComponent<Game59Root>();
            this.m_mainGamePanel = this.gameObject.GetComponent<UIPanel>();
            this.m_testServerMoney = this.gameObject.GetComponent<TestServerMoney>();
            this.m_slotMachine.Init();
            this.m_currentJudgeLines.Init(this.m_aryLines);
            // When the draw-line manager finishes all lines it calls the slot machine's
            // LineFinish. GameEndFinish runs when the control manager's score run ends, which
            // closes each spin sequence.
            this.m_drawLineMgr.onAllLineEnd += new DrawLineMgr.DelegateLineEnd(this.m_slotMachine.LineFinish);
            this.m_gameControlMgr.onRunScoreEnd.Add(new EventDelegate(this.GameEndFinish));
            // The line panel starts invisible. Line drawing is driven later through the slot
            // machine.
            this.m_linePanel.alpha = 0.0f;
            this.m_bonusGame.Init();
            this.m_freeGame.Init();
            // Dictionary.Add throws on a duplicate key, so SetFreeGameWild may run only once per
            // instance, which Awake guarantees.
            this.SetFreeGameWild();
        }

        /// <summary>
        /// Wild cells for each fireball index. Keys 0 to 8 turn one cell wild, 9 to 20 turn two,
        /// and 21 to 24 turn a block of four, such as key 21 giving cells 3, 4, 6 and 7.
        /// </summary>
        public void SetFreeGameWild()
        {
            this.m_wildIndex.Add(0, new List<int>() { 3 });
            this.m_wildIndex.Add(1, new List<int>() { 6 });
            this.m_wildIndex.Add(2, new List<int>() { 9 });
            this.m_wildIndex.Add(3, new List<int>() { 4 });
            this.m_wildIndex.Add(4, new List<int>() { 7 });
            this.m_wildIndex.Add(5, new List<int>() { 10 });
            this.m_wildIndex.Add(6, new List<int>() { 5 });
            this.m_wildIndex.Add(7, new List<int>() { 8 });
            this.m_wildIndex.Add(8, new List<int>() { 11 });
            this.m_wildIndex.Add(9, new List<int>() { 3, 6 });
            this.m_wildIndex.Add(10, new List<int>() { 6, 9 });
            this.m_wildIndex.Add(11, new List<int>() { 3, 4 });
            this.m_wildIndex.Add(12, new List<int>() { 6, 7 });
            this.m_wildIndex.Add(13, new List<int>() { 9, 10 });
            this.m_wildIndex.Add(14, new List<int>() { 4, 7 });
            this.m_wildIndex.Add(15, new List<int>() { 7, 10 });
            this.m_wildIndex.Add(16, new List<int>() { 4, 5 });
            this.m_wildIndex.Add(17, new List<int>() { 7, 8 });
            this.m_wildIndex.Add(18, new List<int>() { 10, 11 });
            this.m_wildIndex.Add(19, new List<int>() { 5, 8 });
            this.m_wildIndex.Add(20, new List<int>() { 8, 11 });
            this.m_wildIndex.Add(21, new List<int>() { 3, 4, 6, 7 });
            this.m_wildIndex.Add(22, new List<int>() { 6, 7, 9, 10 });
            this.m_wildIndex.Add(23, new List<int>() { 4, 5, 7, 8 });
            this.m_wildIndex.Add(24, new List<int>() { 7, 8, 10, 11 });
        }

        /// <summary>
        /// Prepares the controls for a fresh session. The play button shows Spin but stays disabled
        /// until other code enables it.
        /// </summary>
        public void Init()
        {
            this.m_drawLineMgr.InitCamera(XMain.instance.mainCamera);
            this.m_gameControlMgr.reset();
            this.m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            this.m_gameControlMgr.setBtnPlayEnabled(false);
            this.m_historicalInfo.init();
            this.m_autoPlay = this.m_gameControlMgr.m_AutoBet;
            this.m_autoPlay.panelAutoBet.SetActive(false);
            this.m_winShow.Init(this.m_gameControlMgr.transform);
            this.m_winShow.SetVisible(false);
            this.m_bIsOpenStopAll = false;
            // The maximum bet is 20 except in silver mode at a lobby level other than 0, where it
            // is 50.
            if (MachineSelector.isSilverMode)
            {
                if (Lobby.BasicInfo.Level == 0)
                    this.m_gameControlMgr.setMaxBet(20);
                else
                    this.m_gameControlMgr.setMaxBet(50);
            }
            else
                this.m_gameControlMgr.setMaxBet(20);
        }

        /// <summary>
        /// Passing null is allowed through the optional parameter. What the slot machine does with
        /// null is decided there.
        /// </summary>
        public void SetInitIcon(int[] initIcons = null) => this.m_slotMachine.SetIconRandomServer(initIcons);

        /// <summary>
        /// Only two button names matter. BtnPlay starts a spin, or stops all reels while stop mode
        /// is on. btnHistoricalClose plays the info-close sound. Every other name is ignored.
        /// </summary>
        public void OnButtonClick(GameObject buttonName)
        {
            string name = ((UnityEngine.Object)buttonName).name;
            if (name == null)
                return;
            if (name != "BtnPlay")
            {
                if (name != "btnHistoricalClose")
                    return;
                SoundManager.GetInstance.CloseInfoSoundPlay();
            }
            else if (this.m_bIsOpenStopAll)
                this.OnbtnAllStopClick();
            else
                this.OnbtnStartClick();
        }

        /// <summary>
        /// Starts a spin for the current game type. It clears the previous win display and effects
        /// first, then refuses zero bets and, online in the main game, balances below the total
        /// bet.
        /// </summary>
        public void OnbtnStartClick()
        {
            this.m_winShow.FadeOut(5);
            this.m_bIsTurbo = this.m_gameControlMgr.IsTurbo();
            this.m_bIsOpenStopAll = false;
            // The effect reset above runs even when the bet is zero, and this return leaves the
            // button states untouched.
            this.OnSpinReset();
            if (this.m_gameControlMgr.totalBetValue <= 0L)
                return;
            long balance = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
            // Free spins skip this check because they cost nothing. Offline mode skips it as well.
            if (this.m_eGameType == Game59Main.eGameType.MainGame && !this.m_gameControlMgr.offlineMode && balance < this.m_gameControlMgr.totalBetValue)
            {
                // In silver mode the shared message text has one word replaced before it is shown.
                // All controls are then re-enabled so the player can change the bet.
                if (MachineSelector.isSilverMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32).Replace("星幣", "銀幣"), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                else
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                this.m_gameControlMgr.setBtnExitEnabled(true);
                this.m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                this.m_gameControlMgr.setBtnPlayEnabled(true);
                this.m_gameControlMgr.setBtnBetEnabled(true);
                this.m_bIsOpenStopAll = false;
            }
            else
            {
                this.m_gameControlMgr.setBtnExitEnabled(false);
                this.m_gameControlMgr.setBtnPlayEnabled(false);
                this.m_gameControlMgr.setBtnBetEnabled(false);
                this.m_bIsOpenStopAll = false;
                // Saved before any await or reply so that the bet message uses the bet in force
                // when the spin started.
                this.bet = this.m_gameControlMgr.totalBetValue;
                this.m_historicalInfo._bPlaying = true;
                SoundManager.GetInstance.PlayOnce(44);
                SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(45), 1);
                switch (this.m_eGameType)
                {
                    // Online main game: the bet is deducted from the local balance right away, the
                    // reels start spinning and the bet message is sent. The server reply later
                    // reaches ClientStart, which supplies the result and calls PrepareStop.
                    // GameEndFinish overwrites the balance with the server's final figure.
                    case Game59Main.eGameType.MainGame:
                        this.m_bIsPlayGame = true;
                        if (!this.m_gameControlMgr.offlineMode)
                        {
                            if (MachineSelector.isSilverMode)
                                Lobby.BasicInfo.Silver -= this.m_gameControlMgr.totalBetValue;
                            else
                                Lobby.BasicInfo.Money -= this.m_gameControlMgr.totalBetValue;
                            this.SetGameStep(Game59Main.eIGameStep.MainGamePlay);
                            this.m_slotMachine.Play();
                            // Two bytes: the command code, then the bet divided by GameMgr.base100
                            // and cast to a byte. The cast keeps only the low 8 bits, so the
                            // quotient must stay within 0 to 255.
                            byte[] betData = new byte[2]
                            {
                (byte)EventPlayMachine.ePlayMachine.CHECKDOCK,
                (byte) (this.bet / GameMgr.base100)
                            };
                            // Passed by reference, so UseDockCard may change the message before it
                            // is transmitted.
                            Lobby.ItemPanel.UseDockCard(ref betData);
                            GameNetworkMgr.Current.Transmit(betData);
                            break;
                        }
                        // Offline main game: TestServerBet fills the result data locally, so the
                        // reels can be told their result and stop target straight away. No balance
                        // is deducted on this path.
                        this.TestServerBet();
                        this.SetGameStep(Game59Main.eIGameStep.MainGamePlay);
                        this.m_slotMachine.Play();
                        this.m_slotMachine.SetMainGameResult();
                        this.m_slotMachine.PrepareStop();
                        break;
                    // Free spins neither deduct a bet nor contact the server. The result comes
                    // from the current free-game mission, which the step machine has already
                    // dequeued. m_bIsPlayGame stays true from the main game that triggered them.
                    case Game59Main.eGameType.FreeGame:
                        this.m_slotMachine.Play();
                        this.m_slotMachine.SetFreeGameResult();
                        this.m_slotMachine.PrepareStop();
                        break;
                }
            }
        }

        public void ChangeStopButton()
        {
            this.m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
            this.m_gameControlMgr.setBtnPlayEnabled(true);
            this.m_bIsOpenStopAll = true;
        }

        private void OnbtnAllStopClick()
        {
            this.m_gameControlMgr.setBtnPlayEnabled(false);
            this.m_slotMachine.Stop();
        }

        /// <summary>
        /// Ticks the slot machine, particles, free game and bonus game every frame, and then
        /// advances the step machine only while a spin sequence is active. MainGamePlay and Idle do
        /// nothing here, and MainGamePlay waits for SlotFinished.
        /// </summary>
        private void Update()
        {
            this.m_slotMachine.SlotMachineUpdate();
            this.m_ParticleEffect.tick();
            this.m_freeGame.FreeGameUpdate();
            this.m_bonusGame.BonusGameUpdate();
            if (!this.m_bIsPlayGame)
                return;
            switch (this.m_eGameStep)
            {
                case Game59Main.eIGameStep.MainGamePlay:
                    break;
                // A main-game spin with no line win and no free or bonus trigger goes straight to
                // End. Every other outcome first passes through Line.
                case Game59Main.eIGameStep.MainGameStop:
                    if (this.m_eGameType == Game59Main.eGameType.MainGame && this.m_currentGameData.m_iMainGameWinMoney == 0L && (!this.m_currentGameData.m_bFG && !this.m_currentGameData.m_bBG))
                    {
                        this.SetGameStep(Game59Main.eIGameStep.End);
                        break;
                    }
                    this.SetGameStep(Game59Main.eIGameStep.Line);
                    break;
                // Free-game intro and the start of each free spin. Sub-steps: 0 plays the
                // free-symbol animation, 1 waits and shows the title, 2 waits for the title
                // callback and swaps pages, 3 waits for the fade, 5 counts down the first spin,
                // and 6 starts the spin. Step 4 is entered only from Line for later spins.
                case Game59Main.eIGameStep.FreeGamePlay:
                    if (this.m_iFGStep == 0)
                    {
                        this.m_slotMachine.Reset();
                        this.m_slotMachine.FreeIconAniIsPlay(true);
                        SoundManager.GetInstance.PlayOnce(49);
                        this.m_iFGStep = 1;
                        break;
                    }
                    if (this.m_iFGStep == 1)
                    {
                        if (!this.m_slotMachine.GetFreeIconAniFinished())
                            break;
                        // Counts 15 frames after the free-symbol animation reports finished before
                        // the title starts.
                        ++this.m_iTick;
                        if (this.m_iTick != 15)
                            break;
                        this.FreeGameTitleAniIsPlay(true);
                        this.m_gameRoot.BackMusicChange(2);
                        this.m_iFGStep = 2;
                        break;
                    }
                    if (this.m_iFGStep == 2)
                    {
                        // m_bChangeFreeGameScene is cleared when the title starts and set by
                        // SetFreeGameTitleAniFinished, so this waits for that external callback.
                        if (!this.m_bChangeFreeGameScene)
                            break;
                        this.m_iTick = 0;
                        // The game type switches here, before the first free spin. OnbtnStartClick
                        // and the Line step therefore take the free-game paths from this point on.
                        this.m_eGameType = Game59Main.eGameType.FreeGame;
                        this.m_freeGame.ChangeFreeGamePage();
                        this.m_iFGStep = 3;
                        break;
                    }
                    if (this.m_iFGStep == 3)
                    {
                        if (this.m_freeGame.GetFGAlphaMgrFadeInIsPlay())
                            break;
                        this.m_freeGame.FreeSpinsAniPlay(true);
                        // Skips step 4. The first spin uses step 5, which also lowers the
                        // on-screen spin count.
                        this.m_iFGStep = 5;
                        break;
                    }
                    // Used for the second and later free spins. Line already passed -1 to
                    // SetFreeSpinCount, so this step only waits 30 frames after the spin
                    // animation.
                    if (this.m_iFGStep == 4)
                    {
                        if (this.m_freeGame.GetFreeSpinsIsPlay())
                            break;
                        ++this.m_iTick;
                        if (this.m_iTick != 30)
                            break;
                        this.m_iFGStep = 6;
                        break;
                    }
                    if (this.m_iFGStep == 5)
                    {
                        if (this.m_freeGame.GetFreeSpinsIsPlay())
                            break;
                        ++this.m_iTick;
                        // At frame 15 after the spin animation, -1 is passed to SetFreeSpinCount.
                        // At frame 45 the spin starts.
                        switch (this.m_iTick)
                        {
                            case 15:
                                this.m_freeGame.SetFreeSpinCount(-1);
                                break;
                            case 45:
                                this.m_iFGStep = 6;
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                    // Step 6 starts the spin. Step 7 has no handler, so the machine idles until
                    // SlotFinished switches to FreeGameStop.
                    if (this.m_iFGStep != 6)
                        break;
                    this.m_iTick = 0;
                    this.m_freeGame.FreeSpinsAniPlay(false);
                    this.OnbtnStartClick();
                    this.m_iFGStep = 7;
                    break;
                // After a free spin lands: the fireball plays, the wild cells burn in and the grid
                // changes to wilds at frame 60. Then any retrigger is shown before Line takes
                // over. The frame counts 15, 35, 45 and 60 are relative to SlotFinished, which
                // reset m_iTick.
                case Game59Main.eIGameStep.FreeGameStop:
                    if (this.m_iFGStep == 0)
                    {
                        ++this.m_iTick;
                        if (this.m_iTick == 15)
                        {
                            SoundManager.GetInstance.PlayOnce(58);
                            this.m_freeGame.FireballAniPlay(this.m_currentFreeGameData.m_currentFreeGameMission.m_iFireBallAniIndex);
                            break;
                        }
                        if (this.m_iTick == 35)
                        {
                            SoundManager.GetInstance.PlayOnce(59);
                            break;
                        }
                        if (this.m_iTick == 45)
                        {
                            // The current mission's fireball index selects the wild cell list, so
                            // that index must be a key of m_wildIndex (0 to 24).
                            this.m_slotMachine.FireWallAniIsPlay(this.m_wildIndex[this.m_currentFreeGameData.m_currentFreeGameMission.m_iFireBallAniIndex], true);
                            break;
                        }
                        if (this.m_iTick != 60)
                            break;
                        this.FreeGameChangeWild();
                        this.m_iFGStep = 1;
                        break;
                    }
                    // Waits for the fireball animation to finish, then leaves a 15-frame pause in
                    // step 2 before retriggers are checked.
                    if (this.m_iFGStep == 1)
                    {
                        if (this.m_freeGame.GetFireballAniState())
                            break;
                        this.m_freeGame.SetFireballsStop();
                        this.m_iTick = 0;
                        this.m_iFGStep = 2;
                        break;
                    }
                    if (this.m_iFGStep == 2)
                    {
                        ++this.m_iTick;
                        if (this.m_iTick != 15)
                            break;
                        this.m_iFGStep = 3;
                        this.m_iTick = 0;
                        break;
                    }
                    // A mission that adds free spins plays the free-symbol animation again after
                    // 15 frames. Otherwise it goes directly to the Line step.
                    if (this.m_iFGStep == 3)
                    {
                        if (this.m_currentFreeGameData.m_currentFreeGameMission.CheckIsAddFreeSpins())
                        {
                            ++this.m_iTick;
                            if (this.m_iTick != 15)
                                break;
                            SoundManager.GetInstance.PlayOnce(49);
                            this.m_slotMachine.FreeIconAniIsPlay(true, true);
                            this.m_iFGStep = 4;
                            break;
                        }
                        this.m_iFGStep = 0;
                        this.m_iScoreStep = 0;
                        this.SetGameStep(Game59Main.eIGameStep.Line);
                        break;
                    }
                    // Shows and adds the extra spins. GetFreeGameAddTimes and
                    // RemoveAtFreeGameAddTimes consume the same entry, so this pair must stay
                    // together and in this order.
                    if (this.m_iFGStep == 4)
                    {
                        if (!this.m_slotMachine.GetFreeIconAniFinished())
                            break;
                        this.m_freeGame.FSAniPlay(this.m_currentFreeGameData.GetFreeGameAddTimes());
                        this.m_freeGame.SetFreeSpinCount(this.m_currentFreeGameData.GetFreeGameAddTimes());
                        this.m_currentFreeGameData.RemoveAtFreeGameAddTimes();
                        this.m_iFGStep = 5;
                        break;
                    }
                    if (this.m_iFGStep != 5 || this.m_freeGame.GetFSAniIsPlay())
                        break;
                    this.m_iFGStep = 0;
                    this.m_iScoreStep = 0;
                    this.SetGameStep(Game59Main.eIGameStep.Line);
                    break;
                // Bonus intro: bonus-symbol animation, then the title, a 15-frame pause and a wait
                // for the title callback. Next come the mask fade-in, hiding the main game and the
                // page change, then waiting until the bonus game stops playing.
                case Game59Main.eIGameStep.BonusGamePlay:
                    if (this.m_iBGStep == 0)
                    {
                        this.m_slotMachine.BonusIconAniIsPlay(true);
                        SoundManager.GetInstance.PlayOnce(48);
                        this.m_iBGStep = 1;
                        break;
                    }
                    if (this.m_iBGStep == 1)
                    {
                        if (!this.m_slotMachine.GetBonusIconAniFinished())
                            break;
                        ++this.m_iTick;
                        if (this.m_iTick != 15)
                            break;
                        this.BonusGameTitleAniIsPlay(true);
                        this.m_gameRoot.BackMusicChange(1);
                        this.m_iBGStep = 2;
                        break;
                    }
                    if (this.m_iBGStep == 2)
                    {
                        if (!this.m_bChangeBonusGameScene)
                            break;
                        this.m_iTick = 0;
                        // The game type becomes BonusGame, which SlotFinished ignores, so reel
                        // stops do not disturb the bonus flow.
                        this.m_eGameType = Game59Main.eGameType.BonusGame;
                        this.m_bgTxtMaskAlphaMgr.FadeInPlay();
                        this.m_iBGStep = 3;
                        break;
                    }
                    if (this.m_iBGStep == 3)
                    {
                        if (this.m_bgTxtMaskAlphaMgr.GetFadeInIsPlay())
                            break;
                        // Runs only after the mask has fully faded in, so the main game disappears
                        // behind it before the page change.
                        Game59Main.instance.SetMainGameIsShow(false);
                        this.m_bgTxtMaskAlphaMgr.FadeOutPlay();
                        this.m_bonusGame.ChangeBonusGamePage();
                        this.m_iTick = 0;
                        this.m_iBGStep = 4;
                        break;
                    }
                    if (this.m_iBGStep != 4 || this.m_bonusGame.GetBonusIsPlay())
                        break;
                    this.SetGameStep(Game59Main.eIGameStep.BonusGameOver);
                    break;
                // At frame 5 the main music returns. At frame 30 any pending free spins start,
                // taking the first add-times entry and the first mission; otherwise the sequence
                // ends.
                case Game59Main.eIGameStep.BonusGameOver:
                    ++this.m_iTick;
                    if (this.m_iTick == 5)
                    {
                        this.m_gameRoot.BackMusicChange(0);
                        break;
                    }
                    if (this.m_iTick != 30)
                        break;
                    if (this.m_currentGameData.m_bFG)
                    {
                        this.m_freeGame.SetFreeSpinCount(this.m_currentFreeGameData.GetFreeGameAddTimes());
                        this.m_currentFreeGameData.RemoveAtFreeGameAddTimes();
                        this.SetCurrentFreeGameMission();
                        this.SetGameStep(Game59Main.eIGameStep.FreeGamePlay);
                        break;
                    }
                    this.SetGameStep(Game59Main.eIGameStep.End);
                    break;
                // Shows the win and adds it. m_iTick increases on every frame before the sub-step
                // check, so every threshold below counts frames since the sub-step began.
                case Game59Main.eIGameStep.Line:
                    ++this.m_iTick;
                    if (this.m_iScoreStep == 0)
                    {
                        // Line effects and the score run are shown only when the current mode's
                        // win is positive. A zero win jumps straight to step 3 with a fresh tick.
                        if (this.m_eGameType == Game59Main.eGameType.MainGame && this.m_currentGameData.m_iMainGameWinMoney > 0L || this.m_eGameType == Game59Main.eGameType.FreeGame && this.m_currentFreeGameData.GetFreeGameWinMoney() > 0L)
                        {
                            if (this.m_iTick == 20)
                            {
                                // At frame 20 the icons are masked and every winning line is
                                // drawn. Each line's icons then highlight for as many icons as
                                // that line counted.
                                this.m_slotMachine.SetIconMask(true);
                                if (this.m_eGameType == Game59Main.eGameType.MainGame)
                                {
                                    this.LineEffectPlay(this.m_currentGameData.GetAllLineIndex());
                                    for (int index = 0; index < this.m_currentGameData.m_aryMainAllLineIndex.Length; ++index)
                                        this.IconEffectPlay(this.m_currentGameData.GetSingleLineIndex(index), this.m_currentGameData.GetSingleLineIconCount(index), true);
                                }
                                else if (this.m_eGameType == Game59Main.eGameType.FreeGame)
                                {
                                    this.LineEffectPlay(this.m_currentFreeGameData.GetAllLineIndex());
                                    for (int index = 0; index < this.m_currentFreeGameData.GetAllLineIndex().Length; ++index)
                                        this.IconEffectPlay(this.m_currentFreeGameData.GetSingleLineIndex(index), this.m_currentFreeGameData.GetSingleLineIconCount(index), true);
                                }
                            }
                            // At frame 35 the score starts counting up. Step 1 waits until frame
                            // 95 at the earliest, and then only once the line animation and the
                            // count-up have both finished.
                            if (this.m_iTick == 35)
                            {
                                if (this.m_eGameType == Game59Main.eGameType.MainGame)
                                {
                                    this.m_Score.SetScore(this.m_currentGameData.m_iMainGameWinMoney);
                                    this.m_ParticleEffect.PlayParticle(this.m_currentGameData.m_iMainGameWinMoney);
                                    SoundManager.GetInstance.PlayOnce(55);
                                }
                                else if (this.m_eGameType == Game59Main.eGameType.FreeGame)
                                {
                                    this.m_Score.SetScore(this.m_currentFreeGameData.GetFreeGameWinMoney());
                                    this.m_ParticleEffect.PlayParticle(this.m_currentFreeGameData.GetFreeGameWinMoney());
                                    SoundManager.GetInstance.PlayOnce(55);
                                }
                                this.m_Score.StartShow(false);
                            }
                            else if (this.m_iTick >= 95 && this.m_slotMachine.GeIstLineAniFinish() && this.m_Score.IsRunOver_Add())
                            {
                                // Starts moving the counted score. Ten frames later in step 1 the
                                // particles move too, and step 2 waits for the move to finish
                                // before clearing both.
                                this.m_Score.SetScoreMove();
                                this.m_iTick = 0;
                                this.m_iScoreStep = 1;
                            }
                        }
                        else
                        {
                            this.m_iTick = 0;
                            this.m_iScoreStep = 3;
                        }
                    }
                    else if (this.m_iScoreStep == 1)
                    {
                        if (this.m_iTick == 10)
                        {
                            this.m_ParticleEffect.MoveToTarget();
                            this.m_iTick = 0;
                            this.m_iScoreStep = 2;
                        }
                    }
                    else if (this.m_iScoreStep == 2)
                    {
                        if (this.m_Score.IsRunOver_Move())
                        {
                            this.m_ParticleEffect.Reset();
                            this.m_Score.Reset();
                            this.m_iTick = 0;
                            this.m_iScoreStep = 3;
                        }
                    }
                    else if (this.m_iScoreStep == 3)
                    {
                        // Main game: the win is added on frame 1. On frame 15 the next step is
                        // chosen, with bonus before free spins when a spin triggered both.
                        // BonusGameOver then starts the free spins.
                        if (this.m_eGameType == Game59Main.eGameType.MainGame)
                        {
                            switch (this.m_iTick)
                            {
                                case 1:
                                    // The win is cast to int before AddTotalScore widens it back
                                    // to long, so the value must fit in an int.
                                    this.AddTotalScore((int)this.m_currentGameData.m_iMainGameWinMoney);
                                    break;
                                case 15:
                                    if (this.m_currentGameData.m_bBG)
                                    {
                                        this.OnSpinReset();
                                        this.SetGameStep(Game59Main.eIGameStep.BonusGamePlay);
                                        break;
                                    }
                                    if (this.m_currentGameData.m_bFG && !this.m_currentGameData.m_bBG)
                                    {
                                        this.OnSpinReset();
                                        this.m_freeGame.SetFreeSpinCount(this.m_currentFreeGameData.GetFreeGameAddTimes());
                                        this.m_currentFreeGameData.RemoveAtFreeGameAddTimes();
                                        this.SetCurrentFreeGameMission();
                                        this.SetGameStep(Game59Main.eIGameStep.FreeGamePlay);
                                        break;
                                    }
                                    this.SetGameStep(Game59Main.eIGameStep.End);
                                    this.m_iScoreStep = 0;
                                    break;
                            }
                        }
                        else if (this.m_eGameType == Game59Main.eGameType.FreeGame)
                        {
                            switch (this.m_iTick)
                            {
                                case 1:
                                    this.AddTotalScore((int)this.m_currentFreeGameData.GetFreeGameWinMoney());
                                    break;
                                // Free game: the spin's win is added on frame 1. On frame 30 the
                                // next mission is dequeued and started through FreeGamePlay step
                                // 4, or, when none remain, the game returns to the main page and
                                // waits in step 4 for the fade-out.
                                case 30:
                                    if (this.m_currentFreeGameData.m_freeGameMission.Count > 0)
                                    {
                                        this.m_slotMachine.FireWallAniReset();
                                        this.OnSpinReset();
                                        this.SetCurrentFreeGameMission();
                                        this.SetGameStep(Game59Main.eIGameStep.FreeGamePlay);
                                        this.m_slotMachine.Reset();
                                        this.m_freeGame.SetFreeSpinCount(-1);
                                        this.m_freeGame.FreeSpinsAniPlay(true);
                                        // Set after SetGameStep, which resets m_iTick but leaves
                                        // the free-game sub-step as it is, so step 4 takes effect.
                                        this.m_iFGStep = 4;
                                        break;
                                    }
                                    this.m_slotMachine.SetAdvanceRun();
                                    this.m_slotMachine.FireWallAniReset();
                                    this.m_freeGame.ChangeMainGamePage();
                                    this.OnSpinReset();
                                    this.m_gameRoot.BackMusicChange(0);
                                    this.m_iScoreStep = 4;
                                    break;
                            }
                        }
                    }
                    else if (this.m_iScoreStep == 4 && !this.m_freeGame.GetFGAlphaMgrFadeOutIsPlay())
                    {
                        // Reached once the free-game page has faded out. The frame animation is
                        // reset before the sequence ends.
                        this.m_freeGame.m_frameAni.Reset();
                        this.SetGameStep(Game59Main.eIGameStep.End);
                        this.m_iScoreStep = 0;
                    }
                    break;
                // Runs for a single frame. It triggers the score-run flash and, when anything was
                // won, shows the win banner, lowering the music to half volume except on the top
                // win tier. It then idles until GameEndFinish runs from the score-run end event.
                case Game59Main.eIGameStep.End:
                    this.m_gameControlMgr.RunScoreAfterFlash(false);
                    if (this.m_gameControlMgr.scoreValue > 0L)
                    {
                        if (this.m_gameControlMgr.m_eBigWinType == BigWinType.SUPERWIN)
                        {
                            SoundManager.GetInstance.PlayOnce(50);
                        }
                        else
                            this.m_gameRoot.SetMusicVolume(0.5f);
                        this.m_winShow.FadeIn(5, this.m_gameControlMgr.scoreValue, this.m_gameControlMgr.m_eBigWinType);
                    }
                    this.SetGameStep(Game59Main.eIGameStep.Idle);
                    break;
            }
        }

        /// <summary>
        /// Every step change resets the frame counter. Only Line, FreeGameStop and BonusGameOver
        /// also reset a sub-step counter, and each of them then starts from sub-step 0.
        /// </summary>
        private void SetGameStep(Game59Main.eIGameStep step)
        {
            this.m_eGameStep = step;
            this.m_iTick = 0;
            switch (step)
            {
                case Game59Main.eIGameStep.Line:
                    this.m_iScoreStep = 0;
                    break;
                case Game59Main.eIGameStep.FreeGameStop:
                    this.m_iFGStep = 0;
                    break;
                case Game59Main.eIGameStep.BonusGameOver:
                    this.m_iBGStep = 0;
                    break;
            }
        }

        /// <summary>
        /// Called when the reels have stopped. Main-game spins go to MainGameStop and free spins to
        /// FreeGameStop. BonusGame leaves the step as it is.
        /// </summary>
        public void SlotFinished()
        {
            if (this.m_eGameType == Game59Main.eGameType.MainGame)
                this.SetGameStep(Game59Main.eIGameStep.MainGameStop);
            else
            {
                if (this.m_eGameType != Game59Main.eGameType.FreeGame)
                    return;
                this.SetGameStep(Game59Main.eIGameStep.FreeGameStop);
            }
        }

        /// <summary>
        /// Closes one spin sequence. Online, it takes the server's final balance, records history
        /// and asks the lobby for extra info. Then it resets the machine, returns to the main game
        /// and handles auto-play.
        /// </summary>
        public void GameEndFinish()
        {
            this.m_gameRoot.SetMusicVolume(1f);
            if (!this.m_gameControlMgr.offlineMode)
            {
                if (MachineSelector.isSilverMode)
                    Lobby.BasicInfo.Silver = this.m_currentGameData.m_ifinalPlayerMoney;
                else
                    Lobby.BasicInfo.Money = this.m_currentGameData.m_ifinalPlayerMoney;
                this.m_historicalInfo.updateHistoricalData(this.m_bIsBonus, this.m_gameControlMgr.totalBetValue, this.m_currentGameData.m_ifinalWinMoney, 1);
                GameNetworkMgr.Current.Transmit(new byte[1] { (byte)EventGetLobbyInfo.eGetLobbyInfo.EXTRA_INFO });
            }
            // Clears m_bIsPlayGame, so Update stops advancing steps until the next main-game
            // start.
            this.Reset();
            // The count is captured before the decrement. A count of 3 becomes 2 and, being above
            // 1, starts the next spin as auto-play. A count of 1 becomes 0 but still starts one
            // spin with isAutoGame false. A count of 0 stays 0 and re-enables the controls.
            this.m_autoPlayNum = this.m_autoPlay.GetBetValue();
            if (this.m_autoPlay.GetBetValue() > 0)
                this.m_autoPlay.SetBetValue(this.m_autoPlay.GetBetValue() - 1);
            else
                this.m_autoPlay.SetBetValue(0, true);
            this.m_bIsOpenStopAll = false;
            this.m_iCurrentWinMoneyTotel = 0L;
            this.m_gameControlMgr.scoreValue = 0L;
            this.m_eGameType = Game59Main.eGameType.MainGame;
            // The else branch handles a negative counter by leaving auto-play off and re-enabling
            // every button.
            if (this.m_autoPlay.GetBetValue() >= 0)
            {
                if (this.m_autoPlayNum > 1)
                {
                    this.isAutoGame = true;
                    this.OnbtnStartClick();
                }
                else if (this.m_autoPlayNum == 1)
                {
                    this.isAutoGame = false;
                    this.OnbtnStartClick();
                }
                else
                {
                    this.isAutoGame = false;
                    this.m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                    this.m_gameControlMgr.setBtnPlayEnabled(true);
                    this.m_gameControlMgr.setBtnBetEnabled(true);
                    this.m_gameControlMgr.setBtnExitEnabled(true);
                }
                // Re-read after the possible restart, so it reflects the counter as decremented
                // above.
                this.m_autoPlayNum = this.m_autoPlay.GetBetValue();
            }
            else
            {
                this.isAutoGame = false;
                this.m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                this.m_gameControlMgr.setBtnPlayEnabled(true);
                this.m_gameControlMgr.setBtnBetEnabled(true);
                this.m_gameControlMgr.setBtnExitEnabled(true);
            }
            this.m_bIsOpenStopAll = false;
        }

        public bool GetIsTurbo() => this.m_bIsTurbo;

        public long GetTotalBetValue() => this.m_gameControlMgr.totalBetValue;

        /// <summary>
        /// Keeps the running total and the control manager's display value in step. Both are
        /// cleared in GameEndFinish.
        /// </summary>
        public void AddTotalScore(long score)
        {
            this.m_iCurrentWinMoneyTotel += score;
            this.m_gameControlMgr.scoreValue = this.m_iCurrentWinMoneyTotel;
        }

        public void RunScoreAniStart()
        {
        }

        private void LineEffectPlay(int[] lineIndex) => this.m_slotMachine.SetLine(lineIndex);

        private void IconEffectPlay(int lineIndex, int iconCount, bool isPlay) => this.m_slotMachine.SetIcon(lineIndex, iconCount, isPlay);

        /// <summary>
        /// Clears highlight and frame effects on all 15 cells and restores full alpha. Cell i
        /// belongs to reel i / 3 at row i % 3; for example, cell 7 is reel 2, row 1.
        /// </summary>
        private void IconEffectRest()
        {
            for (int index = 0; index < 15; ++index)
            {
                this.m_slotMachine.IconAndFramePlay(false, index);
                this.m_slotMachine.m_aryRunSlotUnit[index / 3].SetAlpha(index % 3, 1f);
            }
        }

        /// <summary>
        /// Decides from the main grid, already converted by ChangeIconIndex, whether an expectation
        /// animation should play. Only bonus symbols (code 9) on the first and third reels count.
        /// </summary>
        public void CheckIsExpect(int[] mainResult)
        {
            this.m_bExpectAniPlay = false;
            this.bonusIconCountSlot1 = 0;
            this.bonusIconCountSlot3 = 0;
            for (int index = 0; index < mainResult.Length; ++index)
            {
                if (mainResult[index] == 9)
                {
                    if (index >= 0 && index <= 2)
                        ++this.bonusIconCountSlot1;
                    else if (index >= 6 && index <= 8)
                        ++this.bonusIconCountSlot3;
                }
            }
            // Two on the first reel give mode 0, whatever the third reel shows. One plus one, or
            // none plus two, give mode 1. Any other mix, for example one on the first reel and
            // none on the third, plays nothing.
            if (this.bonusIconCountSlot1 == 2)
            {
                this.m_iExpectMode = 0;
                this.m_bExpectAniPlay = true;
            }
            else if (this.bonusIconCountSlot1 == 1 && this.bonusIconCountSlot3 == 1 || this.bonusIconCountSlot1 == 0 && this.bonusIconCountSlot3 == 2)
            {
                this.m_iExpectMode = 1;
                this.m_bExpectAniPlay = true;
            }
            else
                this.m_bExpectAniPlay = false;
        }

        /// <summary>
        /// Mode 0 plays both expectation animations and mode 1 plays only the second. Passing false
        /// stops and hides both and clears the play flag.
        /// </summary>
        public void ExpectAni1IsPlay(bool isPlay)
        {
            if (isPlay)
            {
                SoundManager.GetInstance.PlayOnce(47);
                if (this.m_iExpectMode == 0)
                {
                    for (int index = 0; index < this.m_expectAni.Length; ++index)
                    {
                        this.m_expectAni[index].gameObject.SetActive(true);
                        this.m_expectAni[index].Play();
                    }
                }
                else
                {
                    if (this.m_iExpectMode != 1)
                        return;
                    this.m_expectAni[1].gameObject.SetActive(true);
                    this.m_expectAni[1].Play();
                }
            }
            else
            {
                for (int index = 0; index < this.m_expectAni.Length; ++index)
                {
                    this.m_expectAni[index].Stop();
                    this.m_expectAni[index].gameObject.SetActive(false);
                }
                this.m_bExpectAniPlay = false;
            }
        }

        public bool GetIsExpectAniPlay() => this.m_bExpectAniPlay;

        public int GetExpectMode() => this.m_iExpectMode;

        /// <summary>
        /// The scene-change flag is cleared as the title starts, and SetBonusGameTitleAniFinished
        /// sets it again. BonusGamePlay step 2 waits on that flag.
        /// </summary>
        public void BonusGameTitleAniIsPlay(bool isPlay)
        {
            this.m_bonusGameTitleAni.gameObject.SetActive(isPlay);
            if (isPlay)
            {
                this.m_bChangeBonusGameScene = false;
                this.m_bonusGameTitleAni.Play();
                SoundManager.GetInstance.PlayOnce(41);
            }
            else
                this.m_bonusGameTitleAni.Stop();
        }

        public void SetBonusGameTitleAniFinished() => this.m_bChangeBonusGameScene = true;

        /// <summary>
        /// Same handshake as the bonus title. SetFreeGameTitleAniFinished releases FreeGamePlay
        /// step 2.
        /// </summary>
        public void FreeGameTitleAniIsPlay(bool isPlay)
        {
            this.m_freeGameTitleAni.gameObject.SetActive(isPlay);
            if (isPlay)
            {
                this.m_bChangeFreeGameScene = false;
                this.m_freeGameTitleAni.Play();
                SoundManager.GetInstance.PlayOnce(57);
            }
            else
                this.m_freeGameTitleAni.Stop();
        }

        public void SetFreeGameTitleAniFinished() => this.m_bChangeFreeGameScene = true;

        /// <summary>
        /// Hides or shows the main game and the shared widgets together by alpha. The objects stay
        /// active.
        /// </summary>
        public void SetMainGameIsShow(bool isShow)
        {
            this.m_mainGamePanel.alpha = isShow ? 1f : 0.0f;
            this.m_commonObjWidget.alpha = isShow ? 1 : 0;
        }

        /// <summary>
        /// Feeds a raw history block to the history panel: first the no-bonus round counts from
        /// offset 2, then the history entries from offset 15 of the same buffer.
        /// </summary>
        public void SetInitHistoryData(ref byte[] historyData)
        {
            this.m_historicalInfo.setNoBonusRounds(ref historyData, 2, 1);
            this.m_historicalInfo.setHistoricalData(ref historyData, 15);
        }

        public void SetNewHistoricalInfo(int no, int type, ref ByteArray historyData) => this.m_historicalInfo.setNewHistoricalData(no, type, historyData);

        public void SetNextDayHistoryData(ref byte[] historyData) => this.m_historicalInfo.recvHistoricalData(ref historyData);

        /// <summary>
        /// Index into the 15-cell main grid, already converted by ChangeIconIndex.
        /// </summary>
        public int GetMainGameIconReslut(int index) => this.m_currentGameData.m_aryMainResult[index];

        /// <summary>
        /// Reads from the current free-game mission, so SetCurrentFreeGameMission must have run for
        /// the spin being shown.
        /// </summary>
        public int GetFreeGameResultBefore(int index) => this.m_currentFreeGameData.m_currentFreeGameMission.GetFireBallBeforeIconValue(index);

        public int GetFreeGameResultAfter(int index) => this.m_currentFreeGameData.m_currentFreeGameMission.GetFireBallAfterIconValue(index);

        /// <summary>
        /// Uses the same fireball-to-cells table as the fire wall animation, so the cells that turn
        /// wild match the cells that burned.
        /// </summary>
        public void FreeGameChangeWild() => this.m_slotMachine.FreeGameChangeWild(this.m_wildIndex[this.m_currentFreeGameData.m_currentFreeGameMission.m_iFireBallAniIndex]);

        /// <summary>
        /// Valid indices are 0 to 3.
        /// </summary>
        public float GetbasebagRate(int index) => this.m_iRate[index];

        public eRoundMode GeteNextBonusMode() => this.m_currentBonusGameData.m_currentBonusGameMission.m_currentBonusMode;

        public int GetRountTimes() => this.m_currentBonusGameData.m_iRountTimes;

        public long GetBonusTotalScore() => this.m_currentBonusGameData.m_lTotalMoney;

        /// <summary>
        /// Swaps codes 9 and 11 in place and returns the same array, so the caller's array changes
        /// too. For example, [9, 11, 3] becomes [11, 9, 3], and applying it twice restores the
        /// input.
        /// </summary>
        public int[] ChangeIconIndex(int[] result)
        {
            for (int index = 0; index < result.Length; ++index)
            {
                if (result[index] == 9)
                    result[index] = 11;
                else if (result[index] == 11)
                    result[index] = 9;
            }
            return result;
        }

        /// <summary>
        /// Unpacks times 4-bit values, low nibble first. Byte 0x5A yields 10 then 5. An odd count
        /// reads one extra byte and uses only its low nibble, so 9 values take 5 bytes. A count of
        /// 0 reads nothing and returns an empty array.
        /// </summary>
        public int[] SetResultData(ref ByteArray bt, int times)
        {
            int[] values = new int[times];
            for (int index = 0; index < times - 1; index += 2)
            {
                int packed = bt.readUnsignedByte();
                values[index] = packed & 15;
                values[index + 1] = (packed & 240) >> 4;
            }
            if (times % 2 != 0)
                values[times - 1] = bt.readUnsignedByte() & 15;
            return values;
        }

        /// <summary>
        /// Maps the number of free symbols to spins: 3 gives 5, 4 gives 10, and 5 or more give 15.
        /// Fewer than 3 gives 0.
        /// </summary>
        private int SetFreeGameTimes(int freeCount)
        {
            int spins = 0;
            if (freeCount == 3)
                spins = 5;
            else if (freeCount == 4)
                spins = 10;
            else if (freeCount >= 5)
                spins = 15;
            return spins;
        }

        /// <summary>
        /// Parses the spin reply and sets up every result before the reels stop. Read order: final
        /// balance (4 bytes), final win (4), main grid (8), free-spin count (1), and for each spin
        /// a grid (5) plus a fireball byte (1). Then come the bonus round count (1) and, per round,
        /// a mode count (1) plus its packed modes.
        /// </summary>
        public void ClientStart(ByteArray bt)
        {
            GameData gameData = new GameData();
            FreeGameData freeGameData = new FreeGameData();
            BonusGameData bonusGameData = new BonusGameData();
            this.m_bIsBonus = false;
            // Keeps a comma-separated copy of the reply bytes in m_sServerData, with no comma
            // after the last value.
            for (int index = 0; index < bt.Count; ++index)
            {
				if (index == bt.Count - 1)
				{
					gameData.m_sServerData += bt[index];
				}
				else
				{
					gameData.m_sServerData = gameData.m_sServerData + bt[index] + ",";

				}
            }
            gameData.m_ifinalPlayerMoney = ByteArray.readInt(bt, 4);
            gameData.m_ifinalWinMoney = ByteArray.readInt(bt, 4);
            // Fifteen cells packed two per byte. The first seven bytes give cells 0 to 13 (low
            // nibble first), and the eighth byte's low nibble gives cell 14.
            int[] packedBytes = new int[8];
            int[] result = new int[15];
            int freeCount = 0;
            for (int index = 0; index < packedBytes.Length; ++index)
                packedBytes[index] = bt.readUnsignedByte();
            for (int index = 0; index < packedBytes.Length - 1; ++index)
            {
                result[2 * index] = packedBytes[index] & 15;
                result[2 * index + 1] = (packedBytes[index] & 240) >> 4;
            }
            result[result.Length - 1] = packedBytes[packedBytes.Length - 1] & 15;
            // ChangeIconIndex works in place, so result and mainIcons are the same array. The
            // converted codes are what get stored in m_aryMainResult below.
            int[] mainIcons = this.ChangeIconIndex(result);
            for (int index = 0; index < mainIcons.Length; ++index)
            {
                if (mainIcons[index] == (int)Game59Main.enumIconIndex.tenFree)
                    ++freeCount;
            }
            // The add-times entry from the main grid is queued before any entries from free-spin
            // retriggers. The step machine consumes them in that order.
            if (freeCount >= 3)
                freeGameData.SetFreeGameAddTimes(this.SetFreeGameTimes(freeCount));
            int freeSpinCount = bt.readUnsignedByte();
            if (freeSpinCount > 0)
            {
                gameData.m_bFG = true;
                for (int spin = 0; spin < freeSpinCount; ++spin)
                {
                    int spinFreeCount = 0;
                    // Each free spin is a 3-by-3 grid of 9 packed cells, converted the same way as
                    // the main grid. Three or more free symbols in it queue a retrigger.
                    int[] spinIcons = this.ChangeIconIndex(this.SetResultData(ref bt, 9));
                    for (int cell = 0; cell < spinIcons.Length; ++cell)
                    {
                        if (spinIcons[cell] == (int)Game59Main.enumIconIndex.tenFree)
                            ++spinFreeCount;
                    }
                    if (spinFreeCount >= 3)
                        freeGameData.SetFreeGameAddTimes(this.SetFreeGameTimes(spinFreeCount));
                    FreeGameMission freeGameMission = new FreeGameMission();
                    // The raw fireball byte is mapped through clientFireBallIndex before it is
                    // stored, so missions always hold m_wildIndex keys.
                    int fireballIndex = bt.readUnsignedByte();
                    int iFireballAniIndex = this.clientFireBallIndex[fireballIndex];
                    freeGameMission.SetFreeGameResultData(spinIcons, iFireballAniIndex);
                    freeGameData.m_freeGameMission.Add(freeGameMission);
                }
                freeGameData.SetFreeGameTotalMoney();
            }
            // m_bIsBonus records whether a bonus happened. GameEndFinish passes it to the history
            // panel.
            int roundCount = bt.readUnsignedByte();
            bonusGameData.m_iRountTimes = roundCount;
            this.m_bIsBonus = roundCount > 0;
            if (roundCount > 0)
            {
                gameData.m_bBG = true;
                this.allBonusMode.Clear();
                List<int> modes = new List<int>();
                List<int> fourPositions = new List<int>();
                int fourCount = 0;
                int insertCount = 1;
                int insertAt = 0;
                for (int round = 0; round < roundCount; ++round)
                {
                    fourCount = 0;
                    modes.Clear();
                    fourPositions.Clear();
                    // Each round sends its own mode count, followed by the packed modes. The
                    // results are appended to allBonusMode one round after another.
                    int modeCount = bt.readUnsignedByte();
                    modes.AddRange(this.SetResultData(ref bt, modeCount));
                    for (int i = 0; i < modes.Count; ++i)
                    {
                        if (modes[i] == 4)
                            fourPositions.Add(i);
                    }
                    fourCount = fourPositions.Count;
                    // Each raw 4 becomes three consecutive 4s. Going from the last position
                    // backwards keeps the earlier recorded positions valid. For example, [1, 4, 2]
                    // becomes [1, 4, 4, 4, 2].
                    for (int i = fourCount - 1; i >= 0; --i)
                    {
                        modes.Insert(fourPositions[i], 4);
                        modes.Insert(fourPositions[i], 4);
                    }
                    if (fourCount == 0)
                    {
                        // Only rounds without a 4: Range(0, 100) yields 0 to 99, so 5 values out
                        // of 100 pass. Then one or two 4s are inserted at a position from 0 to
                        // Count - 2.
                        if (UnityEngine.Random.Range(0, 100) <= 4)
                        {
                            insertCount = UnityEngine.Random.Range(1, 3);
                            insertAt = UnityEngine.Random.Range(0, modes.Count - 1);
                            for (int i = 0; i < insertCount; ++i)
                                modes.Insert(insertAt, 4);
                        }
                    }
                    // Converts to the codes SetBonus reads: 4 becomes 6, 5 stays 5, and everything
                    // else goes up by one. The earlier example [1, 4, 4, 4, 2] ends as [2, 6, 6,
                    // 6, 3], and three 6s count as one out in SetBonus.
                    for (int i = 0; i < modes.Count; ++i)
                    {
                        if (modes[i] == 4)
                            modes[i] = 6;
                        else if (modes[i] != 5)
                            ++modes[i];
                    }
                    this.allBonusMode.AddRange(modes);
                }
                this.SetBonus(ref bonusGameData, this.allBonusMode);
            }
            // The free and bonus data are replaced even when empty, so no missions carry over from
            // an earlier spin.
            this.m_currentFreeGameData = freeGameData;
            this.m_currentBonusGameData = bonusGameData;
            for (int index = 0; index < 15; ++index)
                gameData.m_aryMainResult[index] = result[index];
            this.CheckIsExpect(gameData.m_aryMainResult);
            SingleMission singleMission = new SingleMission();
            // The main-game line win is computed on the client from the converted grid with the
            // paylines given to the judge in Awake. The server's final win is kept separately in
            // m_ifinalWinMoney.
            this.m_currentJudgeLines.JudgeCommonLine(ref singleMission, gameData.m_aryMainResult);
            gameData.m_iMainGameWinMoney = singleMission.m_iSingleMissionWinScore;
            gameData.m_listMainGameLineData = singleMission.m_listSingleMissionLineData;
            this.m_currentGameData = gameData;
            // Optional money test: it receives this spin's data together with the bonus total that
            // SetBonus computed.
            if (this.m_gameRoot.m_bTestMoney)
                this.m_testServerMoney.TestMoneyPlay(this.m_currentGameData, this.m_currentFreeGameData, bonusGameData.m_lTotalMoney);
            // The results must all be in place before this point, because PrepareStop lets the
            // reels stop and SlotFinished then drives the step machine from this data.
            this.m_slotMachine.SetMainGameResult();
            this.m_slotMachine.PrepareStop();
        }

        /// <summary>
        /// Index of the current popup value in the popup's item list, or -1 when the value is not
        /// among the items.
        /// </summary>
        public void OnSlotTypeChange() => this.m_iResultType = this.popupList.items.IndexOf(this.popupList.value);

        public int GetGameType() => this.m_iResultType;

        private void TestServerBet()
        {
            this.OnSlotTypeChange();
            GameData gameData = new GameData();
            FreeGameData freeGameData = new FreeGameData();
            BonusGameData bonusGameData = new BonusGameData();
            switch (this.m_iResultType)
            {
                case 0:
                    this.testMainResult = new int[15] { 0, 9, 1, 1, 6, 2, 2, 7, 3, 3, 8, 5, 4, 0, 8 };
                    break;
                case 1:
                    this.testMainResult = new int[15] { 0, 3, 2, 2, 3, 11, 8, 4, 11, 3, 3, 11, 10, 1, 7 };
                    break;
                case 2:
                    // Every cell is 0 in this scenario.
                    this.testMainResult = new int[15];
                    break;
                case 3:
                    this.testMainResult = new int[15]
                    {
            1,
            10,
            9,
            2,
            7,
            10,
            10,
            11,
            3,
            3,
            10,
            7,
            10,
            7,
            10
                    };
                    // Free-spin scenario: two add-times entries (10, then 5) and fifteen missions.
                    // The fireball values passed here are already m_wildIndex keys, so
                    // clientFireBallIndex is not applied.
                    gameData.m_bFG = true;
                    freeGameData.SetFreeGameAddTimes(10);
                    int[] spinIcons1 = new int[9] { 10, 2, 10, 5, 10, 4, 5, 0, 2 };
                    FreeGameMission freeGameMission1 = new FreeGameMission();
                    freeGameMission1.SetFreeGameResultData(spinIcons1, 21);
                    freeGameData.m_freeGameMission.Add(freeGameMission1);
                    int[] spinIcons2 = new int[9] { 4, 3, 1, 0, 5, 2, 1, 3, 4 };
                    FreeGameMission freeGameMission2 = new FreeGameMission();
                    freeGameMission2.SetFreeGameResultData(spinIcons2, 5);
                    freeGameData.m_freeGameMission.Add(freeGameMission2);
                    int[] spinIcons3 = new int[9] { 0, 1, 2, 3, 4, 5, 10, 2, 5 };
                    FreeGameMission freeGameMission3 = new FreeGameMission();
                    freeGameMission3.SetFreeGameResultData(spinIcons3, 2);
                    freeGameData.m_freeGameMission.Add(freeGameMission3);
                    int[] spinIcons4 = new int[9] { 3, 3, 3, 3, 3, 3, 3, 3, 3 };
                    FreeGameMission freeGameMission4 = new FreeGameMission();
                    freeGameMission4.SetFreeGameResultData(spinIcons4, 16);
                    freeGameData.m_freeGameMission.Add(freeGameMission4);
                    int[] spinIcons5 = new int[9] { 1, 2, 5, 3, 10, 4, 3, 0, 2 };
                    FreeGameMission freeGameMission5 = new FreeGameMission();
                    freeGameMission5.SetFreeGameResultData(spinIcons5, 18);
                    freeGameData.m_freeGameMission.Add(freeGameMission5);
                    freeGameData.SetFreeGameAddTimes(5);
                    int[] spinIcons6 = new int[9] { 0, 0, 0, 2, 3, 5, 10, 4, 1 };
                    FreeGameMission freeGameMission6 = new FreeGameMission();
                    freeGameMission6.SetFreeGameResultData(spinIcons6, 4);
                    freeGameData.m_freeGameMission.Add(freeGameMission6);
                    int[] spinIcons7 = new int[9] { 4, 4, 3, 3, 0, 0, 10, 10, 5 };
                    FreeGameMission freeGameMission7 = new FreeGameMission();
                    freeGameMission7.SetFreeGameResultData(spinIcons7, 8);
                    freeGameData.m_freeGameMission.Add(freeGameMission7);
                    int[] spinIcons8 = new int[9] { 0, 2, 1, 5, 10, 4, 5, 3, 2 };
                    FreeGameMission freeGameMission8 = new FreeGameMission();
                    freeGameMission8.SetFreeGameResultData(spinIcons8, 6);
                    freeGameData.m_freeGameMission.Add(freeGameMission8);
                    int[] spinIcons9 = new int[9] { 1, 2, 3, 3, 0, 0, 5, 4, 3 };
                    FreeGameMission freeGameMission9 = new FreeGameMission();
                    freeGameMission9.SetFreeGameResultData(spinIcons9, 19);
                    freeGameData.m_freeGameMission.Add(freeGameMission9);
                    int[] spinIcons10 = new int[9] { 1, 2, 3, 10, 4, 4, 5, 5, 5 };
                    FreeGameMission freeGameMission10 = new FreeGameMission();
                    freeGameMission10.SetFreeGameResultData(spinIcons10, 12);
                    freeGameData.m_freeGameMission.Add(freeGameMission10);
                    int[] spinIcons11 = new int[9] { 2, 3, 1, 10, 4, 4, 1, 5, 10 };
                    FreeGameMission freeGameMission11 = new FreeGameMission();
                    freeGameMission11.SetFreeGameResultData(spinIcons11, 2);
                    freeGameData.m_freeGameMission.Add(freeGameMission11);
                    int[] spinIcons12 = new int[9] { 4, 5, 2, 3, 2, 1, 1, 5, 3 };
                    FreeGameMission freeGameMission12 = new FreeGameMission();
                    freeGameMission12.SetFreeGameResultData(spinIcons12, 10);
                    freeGameData.m_freeGameMission.Add(freeGameMission12);
                    int[] spinIcons13 = new int[9] { 2, 2, 1, 1, 5, 5, 10, 10, 3 };
                    FreeGameMission freeGameMission13 = new FreeGameMission();
                    freeGameMission13.SetFreeGameResultData(spinIcons13, 10);
                    freeGameData.m_freeGameMission.Add(freeGameMission13);
                    int[] spinIcons14 = new int[9] { 3, 2, 1, 4, 5, 10, 2, 1, 3 };
                    FreeGameMission freeGameMission14 = new FreeGameMission();
                    freeGameMission14.SetFreeGameResultData(spinIcons14, 10);
                    freeGameData.m_freeGameMission.Add(freeGameMission14);
                    int[] spinIcons15 = new int[9] { 10, 3, 1, 5, 3, 1, 2, 2, 1 };
                    FreeGameMission freeGameMission15 = new FreeGameMission();
                    freeGameMission15.SetFreeGameResultData(spinIcons15, 10);
                    freeGameData.m_freeGameMission.Add(freeGameMission15);
                    freeGameData.SetFreeGameTotalMoney();
                    break;
                case 4:
                    this.testMainResult = new int[15]
                    {
            9,
            9,
            1,
            3,
            0,
            11,
            8,
            0,
            3,
            11,
            10,
            7,
            5,
            9,
            3
                    };
                    gameData.m_bBG = true;
                    bonusGameData.m_iRountTimes = 6;
                    // The list replaces allBonusMode outright and goes straight to SetBonus, using
                    // 5 for an out and 6 for a strike.
                    this.allBonusMode = new List<int>()
                    {
            4,
            3,
            5,
            5,
            5,
            5,
            1,
            5,
            3,
            1,
            5,
            2,
            6,
            6,
            5,
            5,
            4,
            5,
            2,
            5,
            3,
            5,
            5,
            5,
            5,
            4,
            6,
            6,
            6,
            1,
            5,
            5,
            5
                    };
                    this.SetBonus(ref bonusGameData, this.allBonusMode);
                    break;
                case 5:
                    this.testMainResult = new int[15]
                    {
            10,
            6,
            9,
            11,
            4,
            5,
            8,
            4,
            9,
            3,
            10,
            7,
            10,
            9,
            0
                    };
                    // Scenario with both a bonus and free spins. The step machine plays the bonus
                    // first and starts the free spins from BonusGameOver.
                    gameData.m_bBG = true;
                    bonusGameData.m_iRountTimes = 3;
                    this.allBonusMode = new List<int>()
                    {
            3,
            5,
            2,
            5,
            5,
            1,
            6,
            6,
            5,
            5,
            4,
            5,
            5,
            5,
            5
                    };
                    this.SetBonus(ref bonusGameData, this.allBonusMode);
                    gameData.m_bFG = true;
                    freeGameData.SetFreeGameAddTimes(5);
                    int[] spinIcons16 = new int[9] { 0, 1, 2, 3, 4, 5, 10, 1, 2 };
                    FreeGameMission freeGameMission16 = new FreeGameMission();
                    freeGameMission16.SetFreeGameResultData(spinIcons16, 2);
                    freeGameData.m_freeGameMission.Add(freeGameMission16);
                    int[] spinIcons17 = new int[9] { 3, 10, 2, 1, 5, 5, 10, 1, 0 };
                    FreeGameMission freeGameMission17 = new FreeGameMission();
                    freeGameMission17.SetFreeGameResultData(spinIcons17, 7);
                    freeGameData.m_freeGameMission.Add(freeGameMission17);
                    int[] spinIcons18 = new int[9] { 5, 2, 10, 5, 10, 4, 5, 0, 2 };
                    FreeGameMission freeGameMission18 = new FreeGameMission();
                    freeGameMission18.SetFreeGameResultData(spinIcons18, 24);
                    freeGameData.m_freeGameMission.Add(freeGameMission18);
                    int[] spinIcons19 = new int[9] { 0, 2, 1, 1, 3, 4, 10, 1, 2 };
                    FreeGameMission freeGameMission19 = new FreeGameMission();
                    freeGameMission19.SetFreeGameResultData(spinIcons19, 9);
                    freeGameData.m_freeGameMission.Add(freeGameMission19);
                    int[] spinIcons20 = new int[9] { 0, 0, 5, 0, 10, 4, 3, 4, 2 };
                    FreeGameMission freeGameMission20 = new FreeGameMission();
                    freeGameMission20.SetFreeGameResultData(spinIcons20, 18);
                    freeGameData.m_freeGameMission.Add(freeGameMission20);
                    freeGameData.SetFreeGameTotalMoney();
                    break;
                case 6:
                    this.testMainResult = new int[15]
                    {
            8,
            1,
            1,
            3,
            1,
            11,
            9,
            1,
            3,
            8,
            1,
            2,
            9,
            1,
            9
                    };
                    gameData.m_bBG = true;
                    bonusGameData.m_iRountTimes = 2;
                    this.allBonusMode = new List<int>()
                    {
            1,
            2,
            3,
            4,
            6,
            6,
            6,
            5,
            5,
            5,
            5,
            6,
            6,
            6
                    };
                    this.SetBonus(ref bonusGameData, this.allBonusMode);
                    break;
                case 7:
                    this.testMainResult = new int[15]
                    {
            8,
            1,
            1,
            3,
            1,
            11,
            9,
            1,
            9,
            0,
            1,
            0,
            5,
            9,
            10
                    };
                    gameData.m_bBG = true;
                    bonusGameData.m_iRountTimes = 4;
                    this.allBonusMode = new List<int>()
                    {
            1,
            5,
            2,
            5,
            3,
            5,
            4,
            4,
            4,
            5,
            5,
            6,
            6,
            6,
            1,
            5,
            2,
            5,
            3,
            5,
            5,
            6,
            6,
            6,
            6,
            6,
            6
                    };
                    this.SetBonus(ref bonusGameData, this.allBonusMode);
                    break;
            }
            // From here on the steps mirror the end of ClientStart, except that the reels are told
            // their result and stop target by OnbtnStartClick after this returns.
            this.m_currentFreeGameData = freeGameData;
            this.m_currentBonusGameData = bonusGameData;
            for (int index = 0; index < 15; ++index)
                gameData.m_aryMainResult[index] = this.testMainResult[index];
            this.CheckIsExpect(gameData.m_aryMainResult);
            SingleMission singleMission = new SingleMission();
            this.m_currentJudgeLines.JudgeCommonLine(ref singleMission, gameData.m_aryMainResult);
            gameData.m_iMainGameWinMoney = singleMission.m_iSingleMissionWinScore;
            gameData.m_listMainGameLineData = singleMission.m_listSingleMissionLineData;
            this.m_currentGameData = gameData;
            if (!this.m_gameRoot.m_bTestMoney)
                return;
            this.m_testServerMoney.TestMoneyPlay(this.m_currentGameData, this.m_currentFreeGameData, bonusGameData.m_lTotalMoney);
        }

        /// <summary>
        /// Dequeues the first free-game mission into m_currentFreeGameMission. With an empty list,
        /// the current mission stays as it was.
        /// </summary>
        public void SetCurrentFreeGameMission()
        {
            if (this.m_currentFreeGameData.m_freeGameMission.Count <= 0)
                return;
            this.m_currentFreeGameData.m_currentFreeGameMission = this.m_currentFreeGameData.m_freeGameMission[0];
            this.m_currentFreeGameData.m_freeGameMission.RemoveAt(0);
        }

        /// <summary>
        /// Same dequeue pattern for bonus missions. With an empty list, the current one is kept.
        /// </summary>
        public void SetCurrentBonusgameMission()
        {
            if (this.m_currentBonusGameData.m_bonusGameMission.Count <= 0)
                return;
            this.m_currentBonusGameData.m_currentBonusGameMission = this.m_currentBonusGameData.m_bonusGameMission[0];
            this.m_currentBonusGameData.m_bonusGameMission.RemoveAt(0);
        }

        /// <summary>
        /// Turns the flat outcome list into one BonusGameMission per entry and accumulates the
        /// bonus payout. Values below 5 advance runners, 5 is an out and 6 a strike, and three
        /// strikes make an out. Three outs end a round, clear the bases and raise the multiplier
        /// for the next round. The payout uses the total bet at the time of the call.
        /// </summary>
        public void SetBonus(ref BonusGameData bonusGameDataTemp, List<int> allBonusMode)
        {
            bonusGameDataTemp.m_iBonusAllTimes = allBonusMode.Count;
            this.m_iAllRoundNum = 1;
            this.m_iOutTimes = 0;
            this.m_iStrikeTimes = 0;
            this.m_fAllRoundRate = 0.0f;
            this.m_listRunnerDataTemp.Clear();
            this.allBonusModeTemp.Clear();
            this.allBonusModeTemp.AddRange(allBonusMode);
            for (int entry = 0; entry < this.allBonusModeTemp.Count; ++entry)
            {
                BonusGameMission bonusGameMission = new BonusGameMission();
                bonusGameMission.m_currentBonusMode = (eRoundMode)this.allBonusModeTemp[entry];
                // Round 1 uses multiplier index 0 and round 5 and later use index 4, for example
                // round 7 giving times 8 from m_gameRate.
                this.m_iGameNameIndex = this.m_iAllRoundNum < 5 ? this.m_iAllRoundNum - 1 : 4;
                // An advance clears any strike count, adds a new runner from position 0 to the
                // advanced value, and moves every older runner forward by the same amount, capped
                // at 4. Older runners therefore always stand at least as far along as newer ones.
                if (this.allBonusModeTemp[entry] < 5)
                {
                    if (this.allBonusModeTemp[entry] != 6 && this.m_iStrikeTimes > 0)
                        this.m_iStrikeTimes = 0;
                    this.m_listRunnerDataTemp.Add(new RunnerData()
                    {
                        m_iStartPosIndex = 0,
                        m_iEndPosIndex = this.allBonusModeTemp[entry]
                    });
                    // The newest runner, last in the list, already has its start and end, so the
                    // loop stops one short of it. For example, with a runner at 2 and a new
                    // advance of 3, the old runner moves from 2 to 4 (5 capped) and the new one
                    // ends at 3.
                    if (this.m_listRunnerDataTemp.Count > 1)
                    {
                        for (int runner = 0; runner < this.m_listRunnerDataTemp.Count - 1; ++runner)
                        {
                            this.m_listRunnerDataTemp[runner].m_iStartPosIndex = this.m_listRunnerDataTemp[runner].m_iEndPosIndex;
                            if (this.m_listRunnerDataTemp[runner].m_iEndPosIndex + this.allBonusModeTemp[entry] <= 4)
                                this.m_listRunnerDataTemp[runner].m_iEndPosIndex += this.allBonusModeTemp[entry];
                            else
                                this.m_listRunnerDataTemp[runner].m_iEndPosIndex = 4;
                        }
                    }
                    // The entry's payout is the sum of the runner scores, times the total bet,
                    // times the round multiplier, rounded up. A sum of 1.5 with bet 100 in round 2
                    // adds ceil(1.5 × 100 × 2) = 300.
                    for (int runner = 0; runner < this.m_listRunnerDataTemp.Count; ++runner)
                        this.m_fAllRoundRate += this.m_listRunnerDataTemp[runner].GetScore();
                    bonusGameDataTemp.m_lTotalMoney += (int)Math.Ceiling(this.m_fAllRoundRate * Game59Main.instance.GetTotalBetValue() * this.m_gameRate[this.m_iGameNameIndex]);
                    this.m_fAllRoundRate = 0.0f;
                    bonusGameMission.m_listRummerData.AddRange(this.m_listRunnerDataTemp);
                }
                else if (this.allBonusModeTemp[entry] == 5)
                {
                    // On the third out the runners are cleared and the out count resets. The round
                    // number advances only when more entries follow, so the final out does not
                    // raise the multiplier.
                    ++this.m_iOutTimes;
                    if (this.m_iOutTimes == 3)
                    {
                        if (entry != this.allBonusModeTemp.Count - 1)
                            ++this.m_iAllRoundNum;
                        this.m_iOutTimes = 0;
                        this.m_listRunnerDataTemp.Clear();
                    }
                }
                else if (this.allBonusModeTemp[entry] == 6)
                {
                    // Three strikes reset the strike count and count as one out, with the same
                    // round-end handling as a plain out.
                    ++this.m_iStrikeTimes;
                    if (this.m_iStrikeTimes == 3)
                    {
                        this.m_iStrikeTimes = 0;
                        ++this.m_iOutTimes;
                        if (this.m_iOutTimes == 3)
                        {
                            if (entry != this.allBonusModeTemp.Count - 1)
                                ++this.m_iAllRoundNum;
                            this.m_iOutTimes = 0;
                            this.m_listRunnerDataTemp.Clear();
                        }
                    }
                }
                bonusGameDataTemp.m_bonusGameMission.Add(bonusGameMission);
                // Runners that reached position 4 leave from the front. Older runners are never
                // behind newer ones, so checking only the head is enough to remove them all.
                while (this.m_listRunnerDataTemp.Count > 0 && this.m_listRunnerDataTemp[0].m_iEndPosIndex == 4)
                    this.m_listRunnerDataTemp.RemoveAt(0);
            }
        }

        public List<LineData> SetLineData() => this.m_currentJudgeLines.GetLineData();

        /// <summary>
        /// Clears line and icon highlights and unmasks the icons. It runs at each spin start and at
        /// every hand-over from the Line step to a free or bonus sequence.
        /// </summary>
        public void OnSpinReset()
        {
            this.m_slotMachine.ResetLineAndIconEffect();
            this.IconEffectRest();
            this.m_slotMachine.SetIconMask(false);
        }

        private void BonusGameReset() => this.m_iBGStep = 0;

        private void FreeGameReset() => this.m_iFGStep = 0;

        /// <summary>
        /// Ends the active sequence by clearing the play flag, so Update stops stepping, and resets
        /// the slot machine and free game views.
        /// </summary>
        public void Reset()
        {
            this.m_bIsPlayGame = false;
            this.m_slotMachine.Reset();
            this.m_freeGame.Reset();
        }

        /// <summary>
        /// Clears the singleton so the instance getter does not return a destroyed object.
        /// </summary>
        private void OnDestroy() => Game59Main._instance = (Game59Main) null;

        /// <summary>
        /// Client symbol codes after ChangeIconIndex: 9 is the bonus symbol, 10 the free-spin symbol.
        /// </summary>
        public enum enumIconIndex
        {
            nineBonus = 9,
            tenFree = 10,
        }

        public enum eGameType
        {
            MainGame,
            FreeGame,
            BonusGame,
        }

        private enum eIGameStep
        {
            Idle,
            MainGamePlay,
            SetDate,
            MainGameStop,
            FreeGamePlay,
            FreeGameStop,
            Line,
            BonusGamePlay,
            BonusGameOver,
            End,
        }
    }
}
