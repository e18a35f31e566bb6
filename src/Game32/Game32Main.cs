/*
 * Runs the main reel screen of a nine-line slot game whose 15 cells sit in three panels of five.
 * OnStart sends the line bet over the network, or in test mode rolls a local grid. OnNetStart
 * unpacks the returned symbols and any extra bytes into marryResult. FinishedGame scores every pay
 * line into lineData and clears bStartRoll, which makes Update start ShowLineEffect. That
 * coroutine plays each win, totals currentWin and bonusTimes, then hands off to mainProgressEnd,
 * which moves to the marry round, offers the rate choice, or starts payout. The score run that
 * payout starts calls back into onRunScoreEnd, and through MoneyEffect and CheckAutoPlay the spin
 * ends with either the buttons restored or the next automatic spin started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Game32
{
    /// <summary>
    /// Awake stores the instance in _instance and OnDestroy clears it, so other code reaches the
    /// live screen through GetInstance.
    /// </summary>
    public class Game32Main : MonoBehaviour
    {
        //--------------------------------------------------
        //	各實體區塊
        //--------------------------------------------------
        [HideInInspector]
        public bool isSetItemInit = false;
        /// <summary>
        /// Credits won in the current spin. ShowLineEffect adds singleLineBet times each entry's
        /// multiplier, and Update and CheckAutoPlay set it back to 0.
        /// </summary>
        [HideInInspector]
        public long currentWin = 0;

        public SlotState currentSlotState = SlotState.downpic;
        private UnityEngine.Transform frameMachine;      // 主畫面
        /// <summary>
        /// One sprite per pay line, in lineFieldMap order. LineInit hides them with alpha 0, and
        /// ShowLineEffect fades them in and out in steps of 0.08.
        /// </summary>
        private UISprite[] lineObjs = new UISprite[9];
        /// <summary>
        /// Fire animations at the left and right ends of each pay line. Setting bPlayOnce on them
        /// starts one play during a win.
        /// </summary>
        private GSpriteAniCtrl[] lfireObjs = new GSpriteAniCtrl[9];
        private GSpriteAniCtrl[] rfireObjs = new GSpriteAniCtrl[9];
        UnityEngine.Transform fires;

        /// <summary>
        /// Reel cells 0 to 14. Cell i lives under Panel(i/5)/Frame i, so cells 0-4, 5-9 and 10-14
        /// share a panel. They are created lazily by initial or RandomInit, and every loop over
        /// them expects all 15 to exist.
        /// </summary>
        private SlotManager[] slots = new SlotManager[15];
        /// <summary>
        /// Handshake between FinishedGame and Update. False means scoring is done and the display
        /// must start; Update sets it back to true, so ShowLineEffect starts once per spin.
        /// </summary>
        private bool bStartRoll = true;
        /// <summary>
        /// Bonus count earned in this spin. Each wild entry adds its run length minus 2. The total
        /// goes to Page3 as MarryTimes, and CheckAutoPlay turns it into the history's bonus flag.
        /// </summary>
        private int bonusTimes;
        /// <summary>
        /// Symbol code per cell, in cell order. Code 1 is treated as wild by exameLine and drives
        /// the wild highlighting in ShowLineEffect.
        /// </summary>
        private int[] mainResult = new int[15];
        /// <summary>
        /// Bytes that follow the 13-byte spin header in OnNetStart. When the list is not empty,
        /// mainProgressEnd ends the spin in the marry round instead of a payout.
        /// </summary>
        private List<int> marryResult = new List<int>();
        private List<LineData> lineData = new List<LineData>();

        BonusText marryEffect;
        private bool isAutoBet = false;
        /// <summary>
        /// Auto-bet counter as last read by ChangeAutoBetLabel. CheckAutoPlay reads it before
        /// counting the counter down.
        /// </summary>
        private int playTimes;

        /// <summary>
        /// One win to display. score is a multiplier of the line bet and is 0 for wild-run bonus
        /// entries. linePosition indexes lineFieldMap. leftCount says whether the run starts at
        /// column 0 or at column 4. conti is the run length.
        /// </summary>
        public class LineData
        {
            public long score;
            public int linePosition;
            /// <summary>
            /// The symbol code that won, 1 for wild-run entries, or 10 and 11 for the two
            /// whole-grid wins set by checkFull.
            /// </summary>
            public int destination;
            public bool full;
            public bool leftCount;
            public int conti;
            public int marryTimes;
        }

        public enum SlotState
        {
            uppic = 0,
            downpic = 1,
            run = 2,
        }

        /// <summary>
        /// Presence flags indexed by symbol code, codes 0 to 9, rebuilt by checkFull on every spin.
        /// </summary>
        bool[] hitKind = new bool[10];
        //--------------------------------------------------
        //	參數
        //--------------------------------------------------
        public static int MAX_SLOT_NUM = 16;
        public static int MAX_LINE_NUM = 9;

        [HideInInspector]
        public UnityEngine.GameObject[] btnStopSlot;
        [HideInInspector]
        public UnityEngine.GameObject[] hand;

        UnityEngine.GameObject stopObj;
        UnityEngine.Transform outsidePanel;
        [HideInInspector]
        public long singleLineBet = 0;

        [HideInInspector]
        public string machineName = string.Empty;
        [HideInInspector]
        public bool bAlwaysAuto = false;

        /// <summary>
        /// Balance read from the spin-start message in OnNetStart. serverFinalCheck subtracts it
        /// from the final balance.
        /// </summary>
        private int crutifyStartMoney;       //主程序的金額
        /// <summary>
        /// For each of the nine pay lines, the cell used in columns 0 to 4. The entry at position k
        /// always has index mod 5 equal to k, so each line crosses every column once.
        /// </summary>
        byte[][] lineFieldMap;
        /// <summary>
        /// Final balance stored by serverFinalCheck and written to Lobby.BasicInfo.Money by
        /// MoneyEffect in live play.
        /// </summary>
        int finalMoney = 0;
        /// <summary>
        /// True while the main button shows StopAll. OnButtonClick uses it to choose between
        /// stopping the reels and starting a spin.
        /// </summary>
        bool isOpenStopAll = false;

        /// <summary>
        /// Panel offered after a manual winning spin. OnRate only acts while this panel is active.
        /// </summary>
        GameObject rateOrScore;
        [HideInInspector]
        public RateEffect rateEffect;

        UnityEngine.Transform info;
        UnityEngine.Transform historicalRounds;
        UILabel[] roundsTxt = new UILabel[6];
        /// <summary>
        /// Label holding the current count of rounds without a bonus. roundsTxt holds the six
        /// earlier counts.
        /// </summary>
        private UILabel noBonusRound;
        private ScoreShow scoreShow;
        /// <summary>
        /// Win copied in MoneyEffect. CheckAutoPlay reports it to the history and then sets it back
        /// to 0.
        /// </summary>
        private long setHistoricalScore = 0;
        static int MAX_ROUND_NUM = 6;


        private static Game32Main _instance = null;
        static int MAX_StopSlot_NUM = 0;

        /// <summary>
        /// Returns the instance stored by Awake. If it is read before Awake has run, it searches
        /// the scene and caches the result, which is null when no Game32Main exists.
        /// </summary>
        public static Game32Main GetInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.FindObjectOfType(typeof(Game32Main)) as Game32Main;
                }
                return _instance;
            }
        }

        //--------------------------------------------------
        //	基礎函式
        //--------------------------------------------------
        void Awake()
        {
            // Both arrays are sized here, before Start runs, so Start can fill them with scene
            // objects found under Stop.
            _instance = this;
            btnStopSlot = new GameObject[5];
            hand = new GameObject[5];
        }

        // Use this for initialization
        void Start()
        {
            lineFieldMap = new byte[9][];
            lineFieldMap[0] = new byte[5] { 5, 6, 7, 8, 9 };
            lineFieldMap[1] = new byte[5] { 0, 1, 2, 3, 4 };
            lineFieldMap[2] = new byte[5] { 10, 11, 12, 13, 14 };
            lineFieldMap[3] = new byte[5] { 0, 6, 12, 8, 4 };
            lineFieldMap[4] = new byte[5] { 10, 6, 2, 8, 14 };
            lineFieldMap[5] = new byte[5] { 0, 1, 7, 3, 4 };
            lineFieldMap[6] = new byte[5] { 10, 11, 7, 13, 14 };
            lineFieldMap[7] = new byte[5] { 5, 11, 12, 13, 9 };
            lineFieldMap[8] = new byte[5] { 5, 1, 2, 3, 9 };

            // These Find paths must match the scene hierarchy. If a child is missing, the access
            // that follows throws and the rest of Start does not run.
            outsidePanel = transform.Find("OutsidePanel");
            frameMachine = transform.Find("MainMachine/FrameMachine");
            stopObj = outsidePanel.Find("Stop").gameObject;

            fires = outsidePanel.transform.Find("fires");
            rateOrScore = outsidePanel.Find("RateOrScore").gameObject;
            rateEffect = outsidePanel.Find("RateEffect").gameObject.GetComponent<RateEffect>();

            marryEffect = outsidePanel.Find("MarryEffect").gameObject.GetComponent<BonusText>();

            // Shared auto-bet widget. Its counter drives playTimes, isAutoBet and the countdown in
            // CheckAutoPlay.
            autoPlatObj = Game32Root.GetInstance.cGameControlMgr.m_AutoBet;

            info = Game32Root.GetInstance.cGameControlMgr.m_HistoricalInfo.transform;
            historicalRounds = info.Find("NoBonusRounds");
            // Labels txtNoBonusRound1 to txtNoBonusRound6 fill roundsTxt[0] to roundsTxt[5].
            // txtNoBonusRound0 is the current count and is kept apart.
            for ( int i = 0; i < 6; i++ )
            {
                roundsTxt[i] = historicalRounds.Find(string.Format("txtNoBonusRound{0}", i + 1)).GetComponent<UILabel>();
            }
            noBonusRound = historicalRounds.Find("txtNoBonusRound0").GetComponent<UILabel>();

            for ( int i = 0; i < 5; i++ )
            {
                btnStopSlot[i] = stopObj.transform.Find(string.Format("StopLine{0}", i)).gameObject;
                hand[i] = stopObj.transform.Find(string.Format("hand{0}", i)).gameObject;


                hand[i].SetActive(false);
            }
            scoreShow = outsidePanel.Find("pinkScore").GetComponent<ScoreShow>();

            // LineInit uses outsidePanel and fires, so it has to stay after they are found above.
            LineInit();
            // In test mode the grid gets random symbols here, so slots exist and show something
            // before any spin.
            if (Game32Root.bTestMode)
            {
                RandomInit();
            }

            Game32Root.GetInstance.cGameControlMgr.offlineMode = Game32Root.bTestMode;

            // Registers onRunScoreEnd with the control manager. That callback starts MoneyEffect,
            // which is the only route in this class to CheckAutoPlay.
            Game32Root.GetInstance.cGameControlMgr.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
        }

        //--------------------------------------------------
        //	初始化
        //--------------------------------------------------
        public void Init()
        {
            // Returns the screen to a no-bet state: history labels zeroed, bet and score cleared,
            // spin button shown but disabled, auto-bet panel hidden. It uses roundsTxt, info and
            // autoPlatObj, so it must run after Start.
            Game32Root.GetInstance.cGameControlMgr.m_HistoricalInfo.init();
            for ( int i = 0; i < 6; i++ )
            {
                roundsTxt[i].text = "0";
            }
            info.gameObject.SetActive(false);
            Game32Root.GetInstance.cGameControlMgr.reset();
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = false;
            Game32Root.GetInstance.cGameControlMgr.setBtnBetEnabled(true);
            Game32Root.GetInstance.cGameControlMgr.lineBetValue = 0;
            Game32Root.GetInstance.cGameControlMgr.totalBetValue = 0;
            Game32Root.GetInstance.cGameControlMgr.scoreValue = 0;
            autoPlatObj.panelAutoBet.SetActive(false);

            // Clearing isSetItemInit makes the next OnStart call MainFrame.SetItemInit again.
            singleLineBet = 0;
            isSetItemInit = false;
        }

        /// <summary>
        /// Binds sprites lin1 to lin9 and animations Firel1/Firer1 to Firel9/Firer9 to indexes 0 to
        /// 8, the same order as lineFieldMap.
        /// </summary>
        private void LineInit()
        {
            for ( int i = 0; i < 9; i++ )
            {
                lineObjs[i] = outsidePanel.Find("Lines/lin" + (i + 1).ToString()).GetComponent<UISprite>();
                lineObjs[i].alpha = 0f;

                lfireObjs[i] = fires.Find("Firel" + (i + 1)).GetComponent<GSpriteAniCtrl>();
                rfireObjs[i] = fires.Find("Firer" + (i + 1)).GetComponent<GSpriteAniCtrl>();
            }
        }

        /// <summary>
        /// Copies the machine name, line bet, total bet and current win into the control manager
        /// before the rate page takes over. The total is the line bet times 9, so a line bet of 10
        /// gives 90.
        /// </summary>
        void SetPage2()
        {
            Game32Root.GetInstance.MachineName = machineName;
            Game32Root.GetInstance.cGameControlMgr.lineBetValue = singleLineBet;
            Game32Root.GetInstance.cGameControlMgr.totalBetValue = singleLineBet * 9;
            Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
        }

        /// <summary>
        /// Pushes the same values as SetPage2, here before the marry round starts.
        /// </summary>
        void SetPage3()
        {
            Game32Root.GetInstance.MachineName = machineName;
            Game32Root.GetInstance.cGameControlMgr.lineBetValue = singleLineBet;
            Game32Root.GetInstance.cGameControlMgr.totalBetValue = singleLineBet * 9;
            Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
        }

        /// <summary>
        /// Sets the starting symbol of each cell from oriField, which needs at least 15 entries.
        /// SlotManager objects are created on first use and reused on later calls.
        /// </summary>
        public void initial(int[] oriField)
        {
            for (int i = 0; i < 15; ++i)
            {
                if (slots[i] == null)
                {
                    int j = i / 5;
                    slots[i] = new SlotManager(frameMachine.Find("Panel" + j + "/Frame" + i).gameObject, i);
                }

                slots[i].SetInitSprite(oriField[i]);
            }
        }

        /// <summary>
        /// Test-mode result. Every cell first gets Random.Range(1, 9), an integer from 1 to 8. All
        /// 15 cells are then overwritten with the fixed layout below, so every test spin produces
        /// that grid.
        /// </summary>
        void RandomResult()
        {
            for (int i = 0; i < mainResult.Length; i++)
            {
                mainResult[i] = Random.Range(1, 9);
                    }
            //for test
            mainResult[0] = 7;
            mainResult[1] = 7;
            mainResult[2] = 7;
            mainResult[3] = 7;
            mainResult[4] = 7;

            mainResult[5] = 7;
            mainResult[6] = 7;
            mainResult[7] = 7;
            mainResult[8] = 1;
            mainResult[9] = 7;
            mainResult[10] = 7;
            mainResult[11] = 7;
            mainResult[12] = 1;
            mainResult[13] = 1;
            mainResult[14] = 1;
        }

        /// <summary>
        /// Test-mode start grid with random symbols 1 to 8. It creates missing slots the same way
        /// initial does.
        /// </summary>
        void RandomInit()
        {
            int[] RandomFieldArray = new int[15];
            for (int i = 0; i < mainResult.Length; i++)
            {
                RandomFieldArray[i] = Random.Range(1, 9);
                if (slots[i] == null)
                {
                    int j = i / 5;
                    slots[i] = new SlotManager(frameMachine.Find("Panel" + j + "/Frame" + i).gameObject, i);
                }

                slots[i].SetInitSprite(RandomFieldArray[i]);
            }
        }

        //--------------------------------------------------
        //	動作區
        //--------------------------------------------------

        // Update is called once per frame
        void Update()
        {
            // Runs once after each FinishedGame. It clears this spin's totals before
            // ShowLineEffect adds to them.
            if (!bStartRoll)
            {
                currentWin = 0;
                bonusTimes = 0;
                CoroutineMgr.Instangce.StartCoroutine(ShowLineEffect());
                bStartRoll = true;
            }
        }

        /// <summary>
        /// Scores the grid already in mainResult. checkFull runs first, so a whole-grid win leads
        /// lineData. Each pay line's five cells are then passed to exameLine in column order.
        /// Clearing bStartRoll hands display to Update on the next frame.
        /// </summary>
        public void FinishedGame()
        {
            lineData.Clear();
            checkFull();
            for (int i = 0; i < 9; i++)
            {
                exameLine(mainResult[lineFieldMap[i][0]], mainResult[lineFieldMap[i][1]], mainResult[lineFieldMap[i][2]], mainResult[lineFieldMap[i][3]], mainResult[lineFieldMap[i][4]], i);
            }

            bStartRoll = false;
        }

        /// <summary>
        /// Copied from the control manager in OnStart and cleared in CheckAutoPlay. GetIsTurbo
        /// exposes it.
        /// </summary>
        private bool isTurbo = false;
        public bool GetIsTurbo()
        {
            return isTurbo;
        }

        private Public.AutoBet autoPlatObj;

        /// <summary>
        /// Ends a finished spin. It records the spin in the history, counts the auto-bet counter
        /// down, and either starts the next spin or hands control back. ChangeAutoBetLabel reads
        /// playTimes before the count-down, so a counter of 1 still starts one more spin and leaves
        /// the counter at 0.
        /// </summary>
        void CheckAutoPlay()
        {
            ChangeAutoBetLabel();

            bool bRoundData = bonusTimes > 0;
            // The history receives a bonus flag when bonusTimes is above 0, the total bet of
            // singleLineBet times 9, and the win saved by MoneyEffect.
            Game32Root.GetInstance.cGameControlMgr.m_HistoricalInfo.updateHistoricalData(bRoundData, singleLineBet * 9, setHistoricalScore, 1);

            // A positive counter drops by one. A counter of 0 is set to 0 with true as the second
            // argument.
            if ( autoPlatObj.GetBetValue() > 0 )
                autoPlatObj.SetBetValue( autoPlatObj.GetBetValue()-1 , false);
            else
                autoPlatObj.SetBetValue( 0, true );
            setHistoricalScore = 0;
            isTurbo = false;//當沒按enter時改回非急速
            MainFrame.GetInstance.Reset();
            currentWin = 0;

            if (autoPlatObj.GetBetValue() >= 0)
            {
                // Decided by the value read before the count-down. When it was 0, the Spin button
                // returns and is enabled only if a line bet is set, and input is unlocked.
                if (playTimes >= 1)
                {
                    OnStart();
                    ChangeAutoBetLabel();
                }
                else
                {
                    Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
                    isOpenStopAll = false;
                    if (singleLineBet > 0)
                        {
                            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(true);
                        }
                        else
                        {
                            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(false);
                        }
                    Game32Root.GetInstance.cGameControlMgr.setBtnBetEnabled(true);
                    
                    // Releasing the lock-out and clearing isReceiveResult lets the player start
                    // the next spin by hand.
                    Game32Root.bLockOut = false;
                    Game32Root.GetInstance.isReceiveResult = false;
                }
    
            }
        }

        /// <summary>
        /// Detects whole-grid wins by first marking which symbol codes appear anywhere in the 15
        /// cells.
        /// </summary>
        void checkFull()
        {
            for (int i = 0; i <= 9; i++)
            {
                hitKind[i] = false;
            }
            for (int i = 0; i < 15; i++)
            {
                hitKind[mainResult[i]] = true;
            }
            // A grid made only of 4, 5 and 6, with all three present, adds a 200 entry with
            // destination 10. Only 7, 8 and 9, all present, adds a 100 entry with destination 11.
            // Any wild 1 rules both out, and a grid of only 4 and 5 fails because 6 is absent.
            if (!hitKind[1] && !hitKind[2] && !hitKind[3] && hitKind[4] && hitKind[5] && hitKind[6] && !hitKind[7] && !hitKind[8] && !hitKind[9])
            {
                LineData tmpLdata = new LineData();
                tmpLdata.full = true;
                tmpLdata.destination = 10;
                tmpLdata.score = 200;
                lineData.Add(tmpLdata);
            }
            else if (!hitKind[1] && !hitKind[2] && !hitKind[3] && !hitKind[4] && !hitKind[5] && !hitKind[6] && hitKind[7] && hitKind[8] && hitKind[9])
            {
                LineData tmpLdata = new LineData();
                tmpLdata.full = true;
                tmpLdata.destination = 11;
                tmpLdata.score = 100;
                lineData.Add(tmpLdata);
            }
        }

        /// <summary>
        /// Finds winning runs on one pay line, given its five symbols in column order. It scans
        /// once from column 0 and once from column 4. Wild 1 takes the value of the first non-wild
        /// symbol a scan meets. Wild-only runs and symbol runs are recorded as separate entries.
        /// </summary>
        public void exameLine(int a1, int a2, int a3, int a4, int a5, int lineKind)
        {
            //我方連端訊息
            int conti = 0;
            int matchResult = 0;
            //敵方連線訊息
            int enemyConti = 0;
            int[] tmpResult = new int[5];

            tmpResult[0] = a1;
            tmpResult[1] = a2;
            tmpResult[2] = a3;
            tmpResult[3] = a4;
            tmpResult[4] = a5;
            //訪左側跑
            matchResult = tmpResult[0];
            // conti counts the run from column 0, starting at 1 for the first cell. For 1,1,3,3,5
            // the wilds match, the 3 in column 2 replaces the wild as matchResult, the next 3
            // matches, and 5 breaks the run: conti 4, matchResult 3. matchResult stays 1 only if
            // all five cells are wild.
            conti++;
            for (int i = 1; i < 5; i++)
            {
                if (tmpResult[i] == matchResult || tmpResult[i] == 1 || (matchResult == 1 && tmpResult[i] != 1))
                {
                    conti++;
                    //比對獎項符不符合
                    if (matchResult == 1 && tmpResult[i] != 1)
                    {
                        matchResult = tmpResult[i];
                    }
                    continue;
                }
                else
                {
                    break;
                }
            }
            //wild card
            for (int i = 0; i < 5; i++)
            {
                // enemyConti counts only the unbroken wilds starting at column 0. For 1,1,3,3,5 it
                // is 2.
                if (tmpResult[i] == 1)
                {
                    enemyConti++;
                }
                else
                {
                    break;
                }
            }
            //訪右側跑
            int conti_r = 0;
            int enemyConti_r = 0;
            int matchResult_r = tmpResult[4];
            conti_r++;
            //正方
            for (int i = 3; i >= 0; i--)
            {
                if (tmpResult[i] == matchResult_r || tmpResult[i] == 1 || (matchResult_r == 1 && tmpResult[i] != 1))
                {
                    conti_r++;
                    //比對獎項符不符合
                    if (matchResult_r == 1 && tmpResult[i] != 1)
                    {
                        matchResult_r = tmpResult[i];
                    }
                    continue;
                }
                else
                {
                    break;
                }
            }
            //wild card
            for (int i = 4; i >= 0; i--)
            {
                // enemyConti_r counts the unbroken wilds ending at column 4.
                if (tmpResult[i] == 1)
                {
                    enemyConti_r++;
                }
                else
                {
                    break;
                }
            }

            //ratebook
            int score = 0;
            //避免混淆選則較高連線數
            if (enemyConti > enemyConti_r)
            {
                // Only the side with more edge wilds is checked. A run of 3 or 4 wilds adds a
                // bonus entry with destination 1 and score 0. Five wilds give 5 on both sides, so
                // they fail the strict comparison and the < 5 test, and are paid through
                // RatingScore further down.
                if (enemyConti >= 3 && enemyConti < 5)
                {
                    LineData tmpLdata = new LineData();
                    tmpLdata.linePosition = lineKind;
                    tmpLdata.destination = 1;
                    tmpLdata.leftCount = true;
                    tmpLdata.conti = enemyConti;
                    lineData.Add(tmpLdata);
                }
            }
            else
            {
                // Ties below 3 also land here and add nothing. For 7,7,1,1,1, enemyConti_r is 3,
                // which adds a right-hand bonus entry with conti 3.
                if (enemyConti_r >= 3 && enemyConti_r < 5)
                {
                    LineData tmpLdata = new LineData();
                    tmpLdata.linePosition = lineKind;
                    tmpLdata.destination = 1;
                    tmpLdata.leftCount = false;
                    tmpLdata.conti = enemyConti_r;
                    lineData.Add(tmpLdata);
                }
            }

            //避免中間混淆敵方連線
            if (matchResult_r == matchResult)
            {
                //避免混淆選則較多連線數  
                if (conti > conti_r)
                {
                    //確保大於3連
                    if (conti >= 3)
                    {
                        // Both scans ended on the same symbol, so they can cover the same cells;
                        // only the longer run is paid. For 6,6,6,2,6, conti 3 beats conti_r 1 and
                        // pays RatingScore(6, 3) = 5.
                        score = RatingScore(matchResult, conti);
                        if (score > 0)
                        {
                            LineData tmpLdata = new LineData();
                            tmpLdata.linePosition = lineKind;
                            tmpLdata.destination = matchResult;
                            tmpLdata.score = score;
                            tmpLdata.leftCount = true;
                            tmpLdata.conti = conti;
                            lineData.Add(tmpLdata);
                        }
                    }
                }
                else
                {
                    //確保大於3連
                    if (conti_r >= 3)
                    {
                        // Ties land here. For 7,7,1,1,1 both scans read 7 with length 5, and a
                        // single right-hand entry worth RatingScore(7, 5) = 60 is added. A
                        // five-wild line adds RatingScore(1, 5) = 1000 with destination 1.
                        score = RatingScore(matchResult_r, conti_r);
                        if (score > 0)
                        {
                            LineData tmpLdata = new LineData();

                            tmpLdata.linePosition = lineKind;
                            tmpLdata.destination = matchResult_r;
                            tmpLdata.score = score;
                            tmpLdata.leftCount = false;
                            tmpLdata.conti = conti_r;
                            lineData.Add(tmpLdata);
                        }
                    }
                }
            }
            else
            {
                // The two ends read different symbols, so each side is paid on its own and one
                // line can yield two entries. For 2,2,1,9,9 the middle wild serves both runs: the
                // left pays RatingScore(2, 3) = 40 and the right pays RatingScore(9, 3) = 1.
                if (conti >= 3)
                {
                    score = RatingScore(matchResult, conti);
                    if (score > 0)
                    {
                        LineData tmpLdata = new LineData();

                        tmpLdata.linePosition = lineKind;
                        tmpLdata.destination = matchResult;
                        tmpLdata.score = score;
                        tmpLdata.leftCount = true;
                        tmpLdata.conti = conti;
                        lineData.Add(tmpLdata);
                    }
                }
                if (conti_r >= 3)
                {
                    score = RatingScore(matchResult_r, conti_r);
                    if (score > 0)
                    {
                        LineData tmpLdata = new LineData();

                        tmpLdata.linePosition = lineKind;
                        tmpLdata.destination = matchResult_r;
                        tmpLdata.score = score;
                        tmpLdata.leftCount = false;
                        tmpLdata.conti = conti_r;
                        lineData.Add(tmpLdata);
                    }
                }
            }
        }

        /// <summary>
        /// Payout multiplier per line bet for a run of count symbols of one kind. It returns 0 for
        /// anything not listed, and callers drop zero scores. Example: four of symbol 2 returns
        /// 200, so a line bet of 10 pays 2000. Symbol 1 pays only on a full five-wild line.
        /// </summary>
        public int RatingScore(int scoreType, int count)
        {
            switch (scoreType)
            {
                case 1:
                    if (count == 5)
                    {
                        return 1000;
                    }
                    break;
                case 2:
                    if (count == 5)
                    {
                        return 800;
                    }
                    else if (count == 4)
                    {
                        return 200;
                    }
                    else if (count == 3)
                    {
                        return 40;
                    }
                    break;
                case 3:
                    if (count == 5)
                    {
                        return 600;
                    }
                    else if (count == 4)
                    {
                        return 150;
                    }
                    else if (count == 3)
                    {
                        return 30;
                    }
                    break;
                case 4:
                    if (count == 5)
                    {
                        return 400;
                    }
                    else if (count == 4)
                    {
                        return 100;
                    }
                    else if (count == 3)
                    {
                        return 20;
                    }
                    break;
                case 5:
                    if (count == 5)
                    {
                        return 200;
                    }
                    else if (count == 4)
                    {
                        return 50;
                    }
                    else if (count == 3)
                    {
                        return 10;
                    }
                    break;
                case 6:
                    if (count == 5)
                    {
                        return 100;
                    }
                    else if (count == 4)
                    {
                        return 20;
                    }
                    else if (count == 3)
                    {
                        return 5;
                    }
                    break;
                case 7:
                    if (count == 5)
                    {
                        return 60;
                    }
                    else if (count == 4)
                    {
                        return 15;
                    }
                    else if (count == 3)
                    {
                        return 3;
                    }
                    break;
                case 8:
                    if (count == 5)
                    {
                        return 40;
                    }
                    else if (count == 4)
                    {
                        return 10;
                    }
                    else if (count == 3)
                    {
                        return 2;
                    }
                    break;
                case 9:
                    if (count == 5)
                    {
                        return 20;
                    }
                    else if (count == 4)
                    {
                        return 5;
                    }
                    else if (count == 3)
                    {
                        return 1;
                    }
                    break;
                // Any other code, including 0 and codes above 9, and any count below 3, returns 0.
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Plays back the spin's wins in two passes. The first takes every whole-grid and symbol
        /// entry from lineData. The second takes every destination 1 entry from buffLine: the wild
        /// bonus runs and a five-wild line. Each shown entry adds singleLineBet times its score to
        /// currentWin and copies the total to scoreValue. The main button stays disabled until
        /// mainProgressEnd runs after both passes.
        /// </summary>
        public IEnumerator ShowLineEffect()
        {
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_StopAll);
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = true;
            if ( lineData.Count > 0 )
            {
                // The half-second pause only happens when there is at least one entry to show.
                yield return new WaitForSeconds( 0.5f );
            }
            LineData tmpData = null;
            LineData tmpMarryData = null;
            List<LineData> buffLine = new List<LineData>();
            // The copy is needed because the first pass removes entries from lineData while the
            // second pass still needs them.
            for (int i = 0; i < lineData.Count; i++)
            {
                buffLine.Add(lineData[i]);
            }
            while (lineData.Count > 0)
            {
                tmpData = lineData[0];
                lineData.RemoveAt(0);
                // A whole-grid win lights and animates all 15 cells at once.
                if (tmpData.full == true)
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.bingo));
                    for (int i = 0; i < 15; i++)
                    {
                        slots[i].SetGreenFrameEffect(true);
                        slots[i].SetSlotAni(true);
                    }
                    // With a line bet of 10, a grid of only 4, 5 and 6 shows 2000 here. The same
                    // amount is added to currentWin 1.5 s later.
                    scoreShow.ShowNum(singleLineBet * tmpData.score);
                    yield return new WaitForSeconds( 1.5f );
                    currentWin += singleLineBet * tmpData.score;
                    Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
                    yield return new WaitForSeconds( 3f );
                    while( !scoreShow.CheckAllEnd()  || !CheckAllAnimationEnd() )
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    scoreShow.HidenAll();
                }
                else if (tmpData.destination != 1)
                {
                    // Symbol wins. Entries with destination 1 skip this branch and only get the
                    // cleanup below, because the second pass shows them.
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.bingo));
                    lineObjs[tmpData.linePosition].gameObject.SetActive( true ); 

                    // A left run covers lineFieldMap positions 0 to conti-1. The else branch
                    // covers 4 down to 5-conti, so conti 3 covers positions 4, 3 and 2.
                    if (tmpData.leftCount)
                    {
                        for (int j = 0; j < tmpData.conti; j++)
                        {
                            slots[lineFieldMap[tmpData.linePosition][j]].SetGreenFrameEffect(true);
                            // Wild cells in the run get an explosion and are redrawn with the name
                            // destination minus 1 while the win is shown. After the score is
                            // counted, they are redrawn with "0".
                            if (mainResult[lineFieldMap[tmpData.linePosition][j]] == 1)
                            {
                                slots[lineFieldMap[tmpData.linePosition][j]].SetGreenExplosionEffect(Game32Root.GetInstance.dictName2Atlas["Game32Main"]);
                                slots[lineFieldMap[tmpData.linePosition][j]].OnRevertResult((tmpData.destination - 1).ToString(), Game32Root.GetInstance.dictName2Atlas["Game32Ani"]);
                                slots[lineFieldMap[tmpData.linePosition][j]].SetSlotAni(true);
                            }
                        }
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.Marry));

                        lfireObjs[tmpData.linePosition].bPlayOnce = true;
                        rfireObjs[tmpData.linePosition].bPlayOnce = true;
                        if (tmpData.score > 0)
                        {
                            scoreShow.ShowNum(singleLineBet * tmpData.score);
                        }
                        // Fades the line in by 0.08 alpha every 0.01 s. The thirteenth step
                        // reaches about 1.04, so alpha is pinned to 1 after the loop.
                        while (lineObjs[tmpData.linePosition].alpha < 1f)
                        {
                            lineObjs[tmpData.linePosition].alpha += 0.08f;
                            yield return new WaitForSeconds(0.01f);
                        }
                        lineObjs[tmpData.linePosition].alpha = 1f;
                        while (!CheckAllAnimationEnd())
                        {
                            yield return new WaitForSeconds(0.05f);
                        }
                        // Once the first wild animations finish, every cell of the run is animated
                        // together.
                        for (int i = 0; i < tmpData.conti; i++)
                        {
                            slots[lineFieldMap[tmpData.linePosition][i]].SetSlotAni(true);
                        }
                        while( !CheckAllAnimationEnd() )
                        {
                            yield return new WaitForSeconds(0.1f);
                        }

                        yield return new WaitForSeconds( 1.0f );
                        // The win is counted only after the run's animations and a one-second
                        // hold. The score display must finish before the wilds are reverted.
                        currentWin += singleLineBet * tmpData.score;
                        Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
                        while( !scoreShow.CheckAllEnd()  || !CheckAllAnimationEnd() )
                        {
                            yield return new WaitForSeconds(0.1f);
                        }

                        // hitMarry records whether any wild was reverted, which decides the Marry
                        // sound and skips the extra 0.3 s pause.
                        bool hitMarry = false;
                        for (int i = 0; i < tmpData.conti; i++)
                        {
                            slots[lineFieldMap[tmpData.linePosition][i]].SetGreenFrameEffect(false);
                            if (mainResult[lineFieldMap[tmpData.linePosition][i]] == 1)
                            {
                                slots[lineFieldMap[tmpData.linePosition][i]].SetGreenExplosionEffect(Game32Root.GetInstance.dictName2Atlas["Game32Main"]);
                                slots[lineFieldMap[tmpData.linePosition][i]].OnRevertResult("0", Game32Root.GetInstance.dictName2Atlas["Game32Ani"]);
                                slots[lineFieldMap[tmpData.linePosition][i]].SetSlotAni(true);
                                hitMarry = true;
                            }
                        }
                        if ( hitMarry )
                        {
                            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.Marry));
                        }
                        scoreShow.HidenAll();
                        // Fades out the same way as the fade-in and pins alpha to 0.
                        while( lineObjs[tmpData.linePosition].alpha > 0f )
                        {
                            lineObjs[tmpData.linePosition].alpha -= 0.08f;
                            yield return new WaitForSeconds(0.01f);
                        }
                        lineObjs[tmpData.linePosition].alpha = 0f;
                        while( !CheckAllAnimationEnd() )
                        {
                            yield return new WaitForSeconds(0.1f);
                        }
                        if ( !hitMarry )
                        {
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                    else
                    {
                        // Right-hand runs repeat the left-hand steps over positions 4 down to
                        // 5-conti.
                        for (int j = 4; j >= 5 - tmpData.conti; j--)
                        {
                            slots[lineFieldMap[tmpData.linePosition][j]].SetGreenFrameEffect(true);
                            if (mainResult[lineFieldMap[tmpData.linePosition][j]] == 1)
                            {
                                slots[lineFieldMap[tmpData.linePosition][j]].SetGreenExplosionEffect(Game32Root.GetInstance.dictName2Atlas["Game32Main"]);
                                slots[lineFieldMap[tmpData.linePosition][j]].OnRevertResult((tmpData.destination - 1).ToString(), Game32Root.GetInstance.dictName2Atlas["Game32Ani"]);
                                slots[lineFieldMap[tmpData.linePosition][j]].SetSlotAni(true);
                            }
                        }
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.Marry));

                        if (tmpData.score > 0)
                        {
                            scoreShow.ShowNum(singleLineBet * tmpData.score);
                        }
                        lfireObjs[tmpData.linePosition].bPlayOnce = true;
                        rfireObjs[tmpData.linePosition].bPlayOnce = true;
                        while (lineObjs[tmpData.linePosition].alpha < 1f)
                        {
                            lineObjs[tmpData.linePosition].alpha += 0.08f;
                            yield return new WaitForSeconds(0.01f);
                        }
                        lineObjs[tmpData.linePosition].alpha = 1f;
                        while (!CheckAllAnimationEnd())
                        {
                            yield return new WaitForSeconds(0.05f);
                        }
                        for (int i = 4; i >= 5 - tmpData.conti; i--)
                        {
                            slots[lineFieldMap[tmpData.linePosition][i]].SetSlotAni(true);
                        }
                        while( !CheckAllAnimationEnd() )
                        {
                            yield return new WaitForSeconds(0.1f);
                        }

                        yield return new WaitForSeconds( 1.0f );
                        currentWin += singleLineBet * tmpData.score;
                        Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
                        while( !scoreShow.CheckAllEnd()  || !CheckAllAnimationEnd() )
                        {
                            yield return new WaitForSeconds(0.1f);
                        }

                        bool hitMarry = false;
                        for (int i = 4; i >= 5 - tmpData.conti; i--)
                        {
                            slots[lineFieldMap[tmpData.linePosition][i]].SetGreenFrameEffect(false);
                            if (mainResult[lineFieldMap[tmpData.linePosition][i]] == 1)
                            {
                                slots[lineFieldMap[tmpData.linePosition][i]].SetGreenExplosionEffect(Game32Root.GetInstance.dictName2Atlas["Game32Main"]);
                                slots[lineFieldMap[tmpData.linePosition][i]].OnRevertResult("0", Game32Root.GetInstance.dictName2Atlas["Game32Ani"]);
                                slots[lineFieldMap[tmpData.linePosition][i]].SetSlotAni(true);
                                hitMarry = true;
                            }
                        }
                        if ( hitMarry )
                        {
                            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.Marry));
                        }
                        scoreShow.HidenAll();
                        while( lineObjs[tmpData.linePosition].alpha > 0f )
                        {
                            lineObjs[tmpData.linePosition].alpha -= 0.08f;
                            yield return new WaitForSeconds(0.01f);
                        }
                        lineObjs[tmpData.linePosition].alpha = 0f;
                        while( !CheckAllAnimationEnd() )
                        {
                            yield return new WaitForSeconds(0.1f);
                        }
                        if ( !hitMarry )
                        {
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                }

                // Per-entry cleanup: every frame highlight is turned off, any active line sprite
                // is deactivated and the score is hidden, whatever branch ran.
                yield return new WaitForSeconds(0.1f);
                for (int i = 0; i < 15 && i < slots.Length; i++)
                {
                    slots[i].SetGreenFrameEffect(false);
                }
                for (int i = 0; i < lineObjs.Length; i++)
                {
                    if (lineObjs[i].gameObject.activeSelf)
                    {
                        lineObjs[i].gameObject.SetActive(false);
                    }
                }
                scoreShow.HidenAll();
            }

            //marry連線
            while (buffLine.Count > 0)
            {
                // Second pass: whole-grid entries are skipped and symbol entries only reach the
                // cleanup below, so only destination 1 entries are animated.
                tmpMarryData = buffLine[0];
                buffLine.RemoveAt(0);

                if (tmpMarryData.full == true)
                {
                    continue;
                }

                if (tmpMarryData.destination == 1)
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.bingo));
                    lineObjs[tmpMarryData.linePosition].gameObject.SetActive( true ); 

                    for (int k = 0; k < 2; k++)
                    {
                        if (tmpMarryData.leftCount)
                        {
                            for (int j = 0; j < tmpMarryData.conti; j++)
                            {
                                slots[lineFieldMap[tmpMarryData.linePosition][j]].SetGreenFrameEffect(true);
                                slots[lineFieldMap[tmpMarryData.linePosition][j]].SetSlotAni(true);
                            }
                        }
                        else
                        {
                            for (int j = 4; j >= 5 - tmpMarryData.conti; j--)
                            {
                                slots[lineFieldMap[tmpMarryData.linePosition][j]].SetGreenFrameEffect(true);
                                slots[lineFieldMap[tmpMarryData.linePosition][j]].SetSlotAni(true);
                            }
                        }
                    }

                    // Only a five-wild line carries a score here, 1000 per line bet. Bonus wild
                    // runs show no number and add 0 to currentWin.
                    if (tmpMarryData.score > 0)
                    {
                        scoreShow.ShowNum(singleLineBet * tmpMarryData.score);
                    }
                    lfireObjs[tmpMarryData.linePosition].bPlayOnce = true;
                    rfireObjs[tmpMarryData.linePosition].bPlayOnce = true;
                    while (lineObjs[tmpMarryData.linePosition].alpha < 1f)
                    {
                        lineObjs[tmpMarryData.linePosition].alpha += 0.08f;
                        yield return new WaitForSeconds(0.01f);
                    }
                    lineObjs[tmpMarryData.linePosition].alpha = 1f;
                    while (!CheckAllAnimationEnd())
                    {
                        yield return new WaitForSeconds(0.05f);
                    }

                    yield return new WaitForSeconds(1.5f);
                    currentWin += singleLineBet * tmpMarryData.score;
                    Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
                    while( !scoreShow.CheckAllEnd()  || !CheckAllAnimationEnd() )
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    scoreShow.HidenAll();
                    while( lineObjs[tmpMarryData.linePosition].alpha > 0f )
                    {
                        lineObjs[tmpMarryData.linePosition].alpha -= 0.08f;
                        yield return new WaitForSeconds(0.01f);
                    }
                    lineObjs[tmpMarryData.linePosition].alpha = 0f;

                    // bonusTimes grows by run length minus 2: 3 wilds add 1, 4 add 2, and a
                    // five-wild line adds 3.
                    bonusTimes += tmpMarryData.conti - 2;

                    while( !CheckAllAnimationEnd() )
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }

                for (int i = 0; i < 15 && i < slots.Length; i++)
                {
                    slots[i].SetGreenFrameEffect(false);
                }

                for (int i = 0; i < lineObjs.Length; i++)
                {
                    if (lineObjs[i].gameObject.activeSelf)
                    {
                        lineObjs[i].gameObject.SetActive(false);
                    }
                }
            }

            yield return new WaitForSeconds(0.3f);
            // Runs only after both passes and a 0.3 s pause, because it may change page or start
            // payout.
            mainProgressEnd();
        }

        /// <summary>
        /// Chooses how the spin ends. A non-empty marryResult leads to ShowChangeMarry. Otherwise,
        /// auto play (counter above 0, isAutoBet or bAlwaysAuto) collects at once through
        /// OnGetMoney, and manual play goes through ShowRateGet.
        /// </summary>
        public void mainProgressEnd()
        {
            //主程序結束
            if (marryResult.Count > 0)
            {
                CoroutineMgr.Instangce.StartCoroutine(ShowChangeMarry());
            }
            else
            {
                // Refreshes playTimes and isAutoBet from the counter before the choice below.
                ChangeAutoBetLabel();

                if (playTimes > 0 || isAutoBet || bAlwaysAuto)
                {
                    OnGetMoney();
                }
                else
                {
                    ShowRateGet();
                }
            }
        }

        /// <summary>
        /// Hands bonusTimes, currentWin and singleLineBet to Page3 before the transition effect. It
        /// then checks marryEffect every 0.1 s until its animation ends.
        /// </summary>
        IEnumerator ShowChangeMarry()
        {

            yield return new WaitForSeconds(0.08f);
            
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.TransferToMarry));

            Game32Root.GetInstance.Game32Page3.MarryTimes = bonusTimes;
            Game32Root.GetInstance.Game32Page3.WinBet = currentWin;
            Game32Root.GetInstance.Game32Page3.nPlayerBet = singleLineBet;
            marryEffect.gameObject.SetActive(true);
            marryEffect.AniPlay();

            while(marryEffect.isAnimationPlay )
            {
                    yield return new WaitForSeconds(0.1f);
            }


            CoroutineMgr.Instangce.StartCoroutine(OnFinishMarryEffect());
        }

        /// <summary>
        /// After a one-second hold, it hides the effect and switches with ChangePage(2, false,
        /// true). It then pushes bet and win through SetPage3 and starts the marry round with
        /// marryResult. marryEffect is reset last, ready for its next use.
        /// </summary>
        IEnumerator OnFinishMarryEffect()
        {
            yield return new WaitForSeconds(1f);
            marryEffect.gameObject.SetActive(false);
            Game32Root.ChangePage(2, false, true);
            SetPage3();
            Game32Root.GetInstance.Game32Page3.StartMarry( marryResult );
            marryEffect.Reset();
        }

        /// <summary>
        /// A manual spin with a win shows the RateOrScore choice and stops here, waiting for input
        /// such as OnRate. A zero win, or any auto mode, goes straight to OnGetMoney.
        /// </summary>
        public void ShowRateGet()
        {
            ChangeAutoBetLabel();
            if(currentWin > 0)
            {
                if (!isAutoBet && !bAlwaysAuto)
                {
                    SetRateOrScoreActive(true);
                }
                else
                {
                    OnGetMoney();
                }
            }
            else
            {
                OnGetMoney();
            }
        }

        /// <summary>
        /// Starts payout. In test mode the score run starts here; in live play it starts from
        /// serverFinalCheck instead.
        /// </summary>
        public void OnGetMoney()
        {
            getBountyFinishGame();
            if (Game32Root.bTestMode)
            {
                Game32Root.GetInstance.cGameControlMgr.RunScoreAfterFlash(false);
            }
        }

        /// <summary>
        /// Callback registered in Start. Each finished score run starts MoneyEffect.
        /// </summary>
        public void onRunScoreEnd()
        {
            CoroutineMgr.Instangce.StartCoroutine(MoneyEffect());
        }

        /// <summary>
        /// Takes the final balance fm. moneyScore is fm minus the spin-start balance: a start of
        /// 1000 and an fm of 1180 give 180. fm is stored for MoneyEffect, and the score run starts.
        /// </summary>
        public void serverFinalCheck( int fm ) 
        {
            int moneyScore = fm - crutifyStartMoney;
            if (moneyScore != currentWin) {

            }

            finalMoney = fm;
            Game32Root.GetInstance.cGameControlMgr.RunScoreAfterFlash(false);
        }

        /// <summary>
        /// Runs after the score run. It keeps the win for the history and applies finalMoney in
        /// live play, or prepares the next test grid in test mode. It waits 0.5 s after a win, or
        /// one frame otherwise, and then ends the spin in CheckAutoPlay.
        /// </summary>
        IEnumerator MoneyEffect() {
            setHistoricalScore = currentWin;
            if (!Game32Root.bTestMode)
            {
                Lobby.BasicInfo.Money = finalMoney;
            }

            if (Game32Root.bTestMode)
            {
                RandomResult();
            }
            if ( currentWin > 0 ) {
                yield return new WaitForSeconds( 0.5f );
            }
            else
            {
                yield return null;
            }

            if (!Game32Root.bTestMode)
            {
                MissionAchieveNetwork.CheckEventStatus();
            }

            CheckAutoPlay();
        }

        /// <summary>
        /// Plays the win sound, locks every control and sends a one-byte message whose only byte is
        /// 22 through the game tunnel.
        /// </summary>
        public void getBountyFinishGame()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.Win));
             
            disableAllButtons();

            GameNetworkMgr.Current.SendGameTunnelMessageSocketFoward(new byte[] { 22 });
        }

        /// <summary>
        /// Leaves StopAll showing but disabled, turns off the bet button and the RateOrScore panel,
        /// and sets the global lock-out.
        /// </summary>
        void disableAllButtons() {
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_StopAll);
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = true;
            Game32Root.GetInstance.cGameControlMgr.setBtnBetEnabled(false);
            SetRateOrScoreActive(false);

            Game32Root.bLockOut = true;
        }

        /// <summary>
        /// True only when each of the 15 slots reports its animation finished. The display
        /// coroutines poll it between steps, so all slots must already exist.
        /// </summary>
        public bool CheckAllAnimationEnd()
        {
            for(int i = 0; i < 15; ++i)
            {
                if (!slots[i].IsAnimationEnd())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An index of -1 toggles all five stop buttons and hands. Any other value selects one
        /// column, 0 to 4, through index.Value.
        /// </summary>
        public void SetStopActive(bool isShow, int? index)
        {
            if (index == -1)
            {
                for (int i = 0; i < 5; i++)
                {
                    btnStopSlot[i].SetActive(isShow);
                    hand[i].SetActive(isShow);
                }
            }
            else
            {
                btnStopSlot[index.Value].SetActive(isShow);
                hand[index.Value].SetActive(isShow);
            }
        }

        /// <summary>
        /// Toggles only the five hand objects and leaves the stop buttons unchanged.
        /// </summary>
        public void SetStopAni(bool isShow)
        {
            for (int i = 0; i < 5; i++)
            {
                hand[i].SetActive(isShow);
            }
        }

        public void StartShowBtnStop(bool isShow)
        {
            for (int i = 0; i < 5; i++)
            {
                btnStopSlot[i].SetActive(isShow);
            }
        }

        void OnDestroy()
        {
            _instance = null;
        }

        /// <summary>
        /// Parses the spin result. Byte 0 is skipped, a 4-byte integer gives the starting balance,
        /// the next 8 bytes pack the 15 symbols two to a byte, and any remaining bytes become
        /// marryResult. The full grid then goes to MainFrame.
        /// </summary>
        public void OnNetStart(byte[] data)
        {
            singleLineBet = Game32Root.GetInstance.cGameControlMgr.lineBetValue;
            ByteArray msgData = new ByteArray(data);
            msgData.position = 1;
            crutifyStartMoney = ByteArray.readInt(msgData, 4);
            if (!Game32Root.bTestMode)
            {
                Lobby.BasicInfo.Money = crutifyStartMoney;
            }
            int[] tmpData = new int[8];

            for (int i = 0; i < 8; i++)
            {
                tmpData[i] = msgData.readUnsignedByte();
            }

            for (int i = 0; i < 7; i++)
            {
                // The high nibble goes to the even cell and the low nibble to the odd cell, each
                // plus 1, so a byte of 0x25 gives symbols 3 and 6. Seven bytes fill cells 0 to 13,
                // and the eighth byte's high nibble fills cell 14; its low nibble is not used.
                mainResult[ i * 2 ] = tmpData[i] >> 4;
                mainResult[ i * 2 ] ++;
                mainResult[ i * 2 + 1 ] = tmpData[i] & 0x0f;
                mainResult[ i * 2 + 1 ] ++;
            }
            mainResult[14] = tmpData[7] >> 4;
            mainResult[14] ++;

            marryResult.Clear();
                    
            if( msgData.Count > 13 ) {

            }

            // Every byte after the 13-byte header becomes one marryResult entry, in order.
            while( msgData.position < msgData.Count ) {
                marryResult.Add(msgData.readUnsignedByte());
            }

            MainFrame.GetInstance.SetFrameMachinaResult(mainResult);
        }

        /// <summary>
        /// One button, two roles, chosen by isOpenStopAll.
        /// </summary>
        public void OnButtonClick()
        {
            if (isOpenStopAll)
            {
                OnbtnAllStop();
            }
            else
            {
                OnStart();
            }
        }

        /// <summary>
        /// Starts a spin with the control manager's current line bet. In live play it checks the
        /// balance, charges 9 lines and sends the bet. In test mode it rolls the fixed result and
        /// feeds it to MainFrame at once.
        /// </summary>
        public void OnStart()
        {
            singleLineBet = Game32Root.GetInstance.cGameControlMgr.lineBetValue;
            isTurbo = Game32Root.GetInstance.cGameControlMgr.IsTurbo();
            Game32Root.GetInstance.isReceiveResult = false;
            Game32Root.GetInstance.Game32Page2.SetLoopSound();
            // A zero line bet returns before input is locked. By then turbo, isReceiveResult and
            // the loop sound have already been updated.
            if (singleLineBet == 0)
            {
                return;
            }
            // Nine lines must be affordable: with a line bet of 10 the spin needs 90, so a balance
            // of 80 shows the message and leaves the Spin and bet buttons enabled.
            if( !Game32Root.bTestMode && Lobby.BasicInfo.Money - (singleLineBet * 9) < 0 )
            {
                UIMsgBox.Show( Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0 );
                Game32Root.bLockOut = false;
                Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
                Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(true);
                isOpenStopAll = false;
                Game32Root.GetInstance.cGameControlMgr.setBtnBetEnabled(true);
                return;
            }

                // SetItemInit runs once until Init clears the flag.
                if (!isSetItemInit) {
                    MainFrame.GetInstance.SetItemInit();
                    isSetItemInit = true;
                }

            Game32Root.bLockOut = true;
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(false);
            Game32Root.GetInstance.cGameControlMgr.setBtnBetEnabled(false);
            isOpenStopAll = false;


            if (!Game32Root.bTestMode){
                // The bet is taken from the local balance before sending. The message is byte 21
                // followed by the line bet as one byte, and UseDockCard receives the array by ref
                // before it is sent.
                Lobby.BasicInfo.Money -= singleLineBet*9;
                Game32Root.GetInstance.cGameControlMgr.m_HistoricalInfo._bPlaying = true;
                MainFrame.GetInstance.start0();
                byte[] sendArray = new byte[2];
                sendArray[0] = 21;
                sendArray[1] = (byte)singleLineBet;
                Lobby.ItemPanel.UseDockCard(ref sendArray);
                GameNetworkMgr.Current.SendGameTunnelMessageSocketFoward(sendArray);
            }

            // Test mode skips the network and enables StopAll at once, because the result is set
            // in the same call.
            if (Game32Root.bTestMode)
            {
                Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_StopAll);
                Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(true);
                isOpenStopAll = true;
                RandomResult();
                MainFrame.GetInstance.start0();
                MainFrame.GetInstance.SetFrameMachinaResult(mainResult);
            }

            ChangeAutoBetLabel();
        }

        /// <summary>
        /// Puts the main button into its enabled StopAll state, so the next OnButtonClick stops the
        /// reels.
        /// </summary>
        public void ChangeButton()
        {
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_StopAll);
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(true);
            isOpenStopAll = true;
        }

        /// <summary>
        /// Disables the StopAll button, then asks MainFrame to stop every reel.
        /// </summary>
        public void OnbtnAllStop()
        {
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_StopAll);
            Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = true;
            MainFrame.GetInstance.stopAll();
        }

        /// <summary>
        /// Does nothing unless the RateOrScore panel is showing. Otherwise it hides the panel and
        /// runs the transition to the rate page.
        /// </summary>
        public void OnRate()
        {
            if (!rateOrScore.activeSelf)
            {
                return;
            }
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.GameSound.Click2));
            SetRateOrScoreActive(false);
            CoroutineMgr.Instangce.StartCoroutine(ShowChangeRateGame());
        }

        /// <summary>
        /// Waits for both the effect animation and its word animation to end before finishing the
        /// switch.
        /// </summary>
        IEnumerator ShowChangeRateGame()
        {
            yield return new WaitForSeconds(0.2f);

            SetRateEffectActive();
            while (rateEffect.isAnimationPlay)// play animationEnd 
            {
                yield return new WaitForSeconds(0.1f);
            }

            while (!rateEffect.isWordAniDone) //等rate文字動畫結束
            {
                yield return new WaitForSeconds(0.1f);
            }

            CoroutineMgr.Instangce.StartCoroutine(OnFinishRateEffect());
        }

        /// <summary>
        /// After 0.8 s it hides and resets the effect, switches with ChangePage(1, false, false),
        /// copies bet and win through SetPage2 and resets Page2.
        /// </summary>
        IEnumerator OnFinishRateEffect()
        {
            yield return new WaitForSeconds(0.8f);
            rateEffect.gameObject.SetActive(false);
            rateEffect.Reset();
            Game32Root.ChangePage(1, false, false);
            SetPage2();
            Game32Root.GetInstance.Game32Page2.ReSet();
        }

        public void SetRateEffectActive()
        {
            rateEffect.gameObject.SetActive(true);
            rateEffect.PlayStart();
        }

        public void SetRateOrScoreActive(bool isShow)
        {
            rateOrScore.SetActive(isShow);
        }

        public void OnbtnDetail()
        {
            ChangeAutoBetLabel();
        }

        /// <summary>
        /// Reads the auto-bet counter into playTimes and sets isAutoBet when it is above 0. No
        /// label is touched here.
        /// </summary>
        public void ChangeAutoBetLabel()
        {
            playTimes = autoPlatObj.GetBetValue();
            isAutoBet = playTimes > 0;
        }

        /// <summary>
        /// Skips byte 0, then reads the current no-bonus count and six earlier counts as 2-byte
        /// integers into roundsTxt[0] to roundsTxt[5]. The rest of the buffer goes to
        /// HistoricalInfo from the position after those 14 bytes.
        /// </summary>
        public void SetInitHistoryData( byte[] historyData )
        {
            ByteArray msgData = new ByteArray( historyData );
            msgData.position = 1;
            noBonusRound.text = msgData.readInt(2)+string.Empty;
            for ( int i = 0; i < 6; i++ )
            {
                roundsTxt[i].text = msgData.readInt(2)+string.Empty;
            }
            Game32Root.GetInstance.cGameControlMgr.m_HistoricalInfo.setHistoricalData( msgData );
        }

        /// <summary>
        /// Passes everything after byte 0 to HistoricalInfo and leaves the round labels unchanged.
        /// </summary>
        public void SetNextDayHistoryData( byte[] historyData ) {
            ByteArray msgData = new ByteArray( historyData );
            msgData.position = 1;
            Game32Root.GetInstance.cGameControlMgr.m_HistoricalInfo.setHistoricalData( msgData );
        }
        
        /// <summary>
        /// On a bonus, the six earlier counts shift one place: roundsTxt[5] loses the oldest,
        /// roundsTxt[0] takes the current count, and the current count resets to 0. Without a
        /// bonus, the current count goes up by one, so 7 becomes 8.
        /// </summary>
        void UpdateNoBonus( bool _isBonus )
        {
            if (_isBonus)
            {
                for (int i = 5; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        roundsTxt[i].text = noBonusRound.text;
                    }
                    else
                    {
                        roundsTxt[i].text = roundsTxt[i - 1].text;
                    }
                }
                noBonusRound.text = "0";
            }
            else
            {
                noBonusRound.text = (int.Parse(noBonusRound.text) + 1) + string.Empty;
            }
        }
    }
}
