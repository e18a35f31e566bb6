/*
 * Runs one slot machine scene in Unity, turning server packets into reel, free-game and
 * bonus-wheel results and stepping the screen through them with a state machine held in
 * m_GameState. A spin starts in onClickSpin, which takes the bet off the shown balance and sends
 * it; recvBetReturn turns the reply into a GameData whose m_RoundDataList holds the rounds to
 * show, in order. Callbacks from the managers wired in Start, and frame counters polled in Update,
 * carry each round through its run, show and check states. checkAndRemoveRoundDataList drops the
 * finished round and picks the next state from the next round's type. When the list runs out the
 * final score plays, and ScoreRunEnd returns to idle and takes the server's balance.
 */
using UnityEngine;
using System;

namespace Galnevik{
    /// <summary>
    /// Derives from GameInstance, whose overrides NewGameInitialData, gameInitialData,
    /// NetworkHandle and backToSelector are the entry points from outside. Everything else is
    /// driven by Unity messages (Awake, Start, OnEnable, Update, OnDestroy), by the play button
    /// through onClickSpin, and by callbacks from the managers registered in Start.
    /// </summary>
    public class GameRoot : GameInstance 
    {
        /// <summary>
        /// Each doState method checks for the state it expects to come from before it switches, so
        /// a callback that arrives in any other state does nothing. The three check states (normal,
        /// free, bonus) are where checkAndRemoveRoundDataList decides what follows.
        /// </summary>
        public enum eGameState
        {
            eIdle, // 0
            eNormalGameRun, //1
            eNormalGameShow, //2
            eNormalGameCheck, //3
            /// <summary>
            /// Entered only from eNormalGameCheck when the next round in the list is a free-game
            /// round; Update then plays the icon sequence and starts the enter transition.
            /// </summary>
            eEnterFreeGame, //4
            eEnterFreeGameEnd, //5
            eFreeGameRun, //6
            eFreeGameShow, //7
            eCheckFreeGameGetFreeGame, //8
            eFreeGameCheck, //9
            eEndFreeGame, //10
            /// <summary>
            /// Entered only from eNormalGameCheck when the next round is a bonus round; Update
            /// plays the icon sequence, then starts the wheel and its enter transition.
            /// </summary>
            eEnterBonusGame, //11
            eBonusGameRun, //12
            eBonusGameCheckAddPoint, //13
            eBonusGameShow, //14
            eBonusGameCheck, //15
            eBonusGameChangeNext, //16
            eEndBonusGame, //17
            /// <summary>
            /// Entered only from eNormalGameCheck once no rounds are left; ScoreRunEnd is the path
            /// that brings the state back to eIdle.
            /// </summary>
            eFinalScore, //18
        }

        /// <summary>
        /// When true, a bet reply is put straight onto the reels by checkServerPacketNoRun with no
        /// spin or show states, and onClickSpin does not start the reel run, so the state stays
        /// eIdle; with auto bet on, the next spin is sent at once, so spins run back to back.
        /// </summary>
        public static bool checkServerPacketMode = false;
        /// <summary>
        /// Enables the session counters in GameData: OnEnable clears them and OnDestroy sums them
        /// into one log string.
        /// </summary>
        public static bool recordMode = false;
        /// <summary>
        /// Awake sets this to false on every load. When true, onClickSpin answers itself with
        /// btTest instead of checking the balance and sending a packet.
        /// </summary>
        public static bool offlineMode = false;

        /// <summary>
        /// Replaced on every bet reply. Its m_RoundDataList is used up from the front as each round
        /// finishes, and its total game money and server money are read by the final score and by
        /// ScoreRunEnd.
        /// </summary>
        public     GameData                   m_GameData;
        /// <summary>
        /// The normal and free-game reels are separate sets; each reports "can stop" and "slot end"
        /// through the callbacks given to it in Start.
        /// </summary>
        public     SlotBarMgr                 m_NormalGameSlotBarMgr;
        public     SlotBarMgr                 m_FreeGameSlotBarMgr;
        /// <summary>
        /// Reports wheel end, add-point end and change-next end, which drive the bonus states from
        /// eBonusGameRun to eBonusGameShow and from eBonusGameChangeNext back to eBonusGameRun.
        /// </summary>
        public     WheelMgr                   m_BonusGameWheelMgr;
        public     FreeSpinMgr                m_FreeGameRoundNumberMgr;
        public     RoundNumberMgr             m_BonusGameRoundNumberMgr;
        /// <summary>
        /// The enter and exit animation end callbacks of both transition managers are what move the
        /// state out of eEnterFreeGame, eEndFreeGame, eEnterBonusGame and eEndBonusGame; Update
        /// only starts the animations.
        /// </summary>
        public     FreeGameTransitionMgr      m_FreeGameTransitionMgr;
        public     BonusGameTransitionMgr     m_BonusGameTransitionMgr;
        /// <summary>
        /// Shared control panel: buttons, bet value, auto bet, turbo flag, score display and
        /// history. Awake already writes to it, so it has to be assigned in the scene.
        /// </summary>
        public     Public.CGameControlMgr     m_GameControl;
        public     CWinShowMgr                m_WinShow;
        public     CParticleEffect            m_ParticleEffect;
        /// <summary>
        /// Moved together with the particle panel by setScoreAndCoinPos, so coins fall from the
        /// same height the particles start from.
        /// </summary>
        public     GameObject                 m_goCoinFallPanel;
        public     WaterAniMgr                m_WaterAniMgr;
        public     ScoreRun                   m_ScoreRun;
        public     FrameEffectMgr             m_FrameEffectMgr;
        public     TrailLineMgr               m_TrailLineMgr;
        public     SingleIconMgr              m_SingleIconMgr;
        public     FreeGameFireworkMgr        m_FreeGameFireworkMgr;
        /// <summary>
        /// init3DCamera turns this camera on and points it at m_3DRednerTexture when it has no
        /// target texture yet.
        /// </summary>
        public     Camera                     m_3DCamera;
        public     RenderTexture              m_3DRednerTexture;

        // 半織成合併功能
        // 因為老主機的絕對圖面太過於設計圖有出入, 大量擴寫Icon數量
        MergeMegaIconMgr m_MergeMegaIconMgr;

        //eGameState
        public eGameState              m_GameState;

        // 一般局的暫存RoundData
        GameData.RoundData                 m_NormalGameTempRoundData = null;
        // 目前正在開獎的Round
        GameData.RoundData                 m_CurrentRoundData = null;
        // 獎項資訊 - 中獎條件
        PrizeEffectData m_PrizeEffectData;

        //----------
        public bool                   m_bIsTurboMode = false;
        
        /// <summary>
        /// Bet of the spin in progress, copied from the control's totalBetValue in onClickSpin,
        /// online only. It is passed to GameData, used for the prize sound thresholds, handed back
        /// by recvBetFail and written to history; RxEnterRoom resets it to 0.
        /// </summary>
        long m_nTotalBet = 0;
        /// <summary>
        /// True only while RxEnterRoom runs; resetEffectScreen passes it on, so trail lines get
        /// reset(true) on room entry and reset(false) for every later reset.
        /// </summary>
        bool m_bGameInitialData = false;

        /// <summary>
        /// Filled only in checkServerPacketMode, by checkServerPacketNoRun, with the first round's
        /// raw targets.
        /// </summary>
        int[] recvBetReturn_Target;
        /// <summary>
        /// Holds what changeMergeIcon returns, which is the shared changeMergeIcon_temp buffer
        /// rather than a new array.
        /// </summary>
        int[] recvBetReturn_changeMergeTarget;

        /// <summary>
        /// Frame counter for Update's timed steps. Each state change and each step change sets it
        /// back to 0, so a threshold such as 10 means ten frames after that point.
        /// </summary>
        int m_nTime = 0;
        /// <summary>
        /// The three show flags are chosen when a show state starts: true when the round has a win
        /// to count up and animate, false when the state only waits a fixed number of frames and
        /// moves on.
        /// </summary>
        bool m_bNormalGameShow = false;
        bool m_bFreeGameShow = false;
        bool m_bBonusGameShow = false;
        /// <summary>
        /// Sub-step index inside the Update branch of the current state. The same number means
        /// different things in different states, so every state entry that uses it resets it to 0.
        /// </summary>
        int m_nCountingStep = 0;

        // Use this for initialization
        void Start () 
		{
            // ScoreRunEnd is the only path in this class back to eIdle, so every spin cycle
            // depends on the control raising onRunScoreEnd.
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));            

            // 初始化拼出合併Icon的工具
            {
                // changeMergeIcon depends on this object, so no board can be built before Start
                // has run.
                m_MergeMegaIconMgr = new MergeMegaIconMgr();
            }

            // Both reel sets share onSlotGameCanStop, but their end callbacks differ so the normal
            // and free-game state chains stay apart.
            m_NormalGameSlotBarMgr.onStartInit(onSlotGameCanStop, onNormalGameSlotEnd);
            m_FreeGameSlotBarMgr.onStartInit(onSlotGameCanStop, onFreeGameSlotEnd);
            m_FreeGameTransitionMgr.onStartInit(onEnterFreeGameAniEnd, onExitFreeGameAniEnd);
            m_FreeGameRoundNumberMgr.onStartInit();
            // The three wheel callbacks map onto the bonus chain: wheel end leads to the add-point
            // check, add-point end leads to the show, and change-next end leads back to the run.
            m_BonusGameWheelMgr.onStartInit(onBonusWheelEnd, onBonusGameCheckAddPointEnd, onBonusGameChangeNextEnd);
            m_BonusGameTransitionMgr.onStartInit(onEnterBonusGameAniEnd, onExitBonusGameAniEnd);
            m_BonusGameRoundNumberMgr.onStartInit();
            m_WaterAniMgr.onStartInit();
            m_PrizeEffectData = new PrizeEffectData();
            m_FrameEffectMgr.onStartInit();
            // Trail lines and single icons both call setFrameEffectAndSingleIconShow for each cell
            // they light up; LineReadyFinish and LineFinish set the flags that the show steps in
            // Update poll.
            m_TrailLineMgr.onStartInit(setFrameEffectAndSingleIconShow, LineReadyFinish, LineFinish);
            // When all single icons have shown, singleIconAllShow switches the frame effects to
            // their big frames.
            m_SingleIconMgr.onStartInit(setFrameEffectAndSingleIconShow, singleIconAniInSequenceFinish, singleIconAllShow);

			// The win display is placed under the control panel's transform.
			m_WinShow.Init (m_GameControl.transform);
		}

        static GameRoot _m_instance = null;
        /// <summary>
        /// Returns the object Awake stored. If that is null, before Awake or after OnDestroy, each
        /// call searches the scene again, and the result can still be null if no GameRoot exists.
        /// </summary>
        public static GameRoot instance
        {
            get
            {
                if (_m_instance == null)
                {
                    _m_instance = FindObjectOfType(typeof(GameRoot)) as GameRoot;
                }
                return _m_instance;
            }
        }


        void Awake()
        {
            // offlineMode is reset to false on every load whatever its static value was, and the
            // control panel gets the same flag so both agree.
            offlineMode = false;
            m_GameControl.offlineMode = offlineMode;

            // Stored before Start runs, so the instance getter does not need to search the scene.
            _m_instance = this;
        }

        /// <summary>
        /// Makes Update call initTest at most once per object while offlineMode is set.
        /// </summary>
        bool m_bTestInie = false;
        void initTest()
        {
            // In offline mode passes a fixed buffer to gameInitialData, the override that takes
            // raw room data.
            if (offlineMode)
            {
                byte[] btTest = new byte[] { 11, 0, 0, 0,
                                    7,7,7,7,7,
                                    7,7,7,7,7,
                                    7,7,7,7,7,
                                    7,7,7,7,7,
                                    };
                gameInitialData(btTest);
            }
        }
        void OnEnable()
        {
            // Counters are cleared each time the object is enabled, so one log covers one enabled
            // period.
            if (recordMode)
            {
                // State
                if (!offlineMode)
                {
                    // Starting balance is only taken online; offline there is no real balance to
                    // compare with.
                    GameData.testOriMoney = Lobby.BasicInfo.Money;
                }
                GameData.testTotalGameRound = 0;

                GameData.testFreeGameGetFreeGame = 0;
                // The free-game array's length drives both arrays, so testLogBonusGameCount must
                // be at least as long as testLogFreeGameCount.
                for (int i = 0; i < GameData.testLogFreeGameCount.Length; i++)
                {
                    GameData.testLogFreeGameCount[i] = 0;
                    GameData.testLogBonusGameCount[i] = 0;
                }
            }
        }
        void OnDestroy()
        {
            // Cleared so the instance getter does not return a destroyed object.
            _m_instance = null;
            if (recordMode)
            {
                string logStr = string.Empty;
                logStr += "總共玩了 " + GameData.testTotalGameRound + " 局, \n";
                // Bet and balance lines are only added online, since the balance does not change
                // offline.
                if (!offlineMode)
                {
                    logStr += "押注額 : " + GameData.testBetMoney + " , \n";
                    logStr += "原本星幣 : " + GameData.testOriMoney + " , \n";
                    logStr += "目前星幣 : " + Lobby.BasicInfo.Money + " , \n";
                    logStr += "贏得星幣 : " + (Lobby.BasicInfo.Money - GameData.testOriMoney) + " , \n";
                }
                
                // Adds up every free-game entry to get the total number of free-game triggers,
                // while each entry is also logged against its label from testLogCount.
                int totalGetFreeGameCount = 0;
                for (int i = 0; i < GameData.testLogFreeGameCount.Length; i++)
                {
                    logStr += "FreeGame " + GameData.testLogCount[i] + " 局獲得次數為 " + GameData.testLogFreeGameCount[i] + " 次 , \n";
                    totalGetFreeGameCount = totalGetFreeGameCount + GameData.testLogFreeGameCount[i];
                }
                logStr += " , FreeGame內又中FreeGame的次數有 " + GameData.testFreeGameGetFreeGame + " 次 , \n";
                
                float percentA = 0;
                if (GameData.testTotalGameRound > 0)
                {
                    // Percentage of rounds that gave a free game: 12 triggers in 400 rounds gives
                    // 1200 / 400 = 3. With no rounds it stays 0 and no division is done.
                    percentA = (float)(totalGetFreeGameCount * 100) / GameData.testTotalGameRound;
                }
                logStr += " , FreeGame總共獲得次數 " + totalGetFreeGameCount + " 次 , 百分比 : " + percentA + "% \n";

                int totalGETBonusGameCount = 0;
                for (int i = 0; i < GameData.testLogBonusGameCount.Length; i++)
                {
                    logStr += "BonusGame " + GameData.testLogCount[i] + " 個Icon獲得次數為 " + GameData.testLogBonusGameCount[i] + " 次 , \n";
                    // Only entries from index 2 up go into the bonus total; entries 0 and 1 are
                    // logged but not counted.
                    if (i >= 2)
                    {
                        totalGETBonusGameCount = totalGETBonusGameCount + GameData.testLogBonusGameCount[i];
                    }
                }

                float percentB = 0;
                if (GameData.testTotalGameRound > 0)
                {
                    // Same percentage rule as above, for bonus triggers.
                    percentB = (float)(totalGETBonusGameCount * 100) / GameData.testTotalGameRound;
                }
                logStr += " , BonusGame總共獲得次數 " + totalGETBonusGameCount + " 次 , 百分比 : " + percentB + "% \n";
                // The whole summary is handed to XMainLog as one string.
                XMainLog("Galnevik", logStr);
            }
        }


        // 初始化一般局
        void gameInitialNormalGame(int[] initData)
        {
            // Builds the idle normal board from room data: icon ids are converted by
            // GameData.changeIconType, grouped into merged icons by changeMergeIcon in normal
            // mode, and given to the normal reels' init.
            int[] changeIconType = GameData.changeIconType(initData);

            // 判斷是否有合併圖像
            int[] changeMergeTarget = changeMergeIcon(changeIconType, false);

            m_NormalGameSlotBarMgr.init(changeMergeTarget);
        }
        // 初始化免費遊戲
        void gameInitialFreeGame()
        {
            // Starts from a 20-cell board of 5 columns by 4 rows, where cell index = column + row
            // * 5, with every cell set to -1 to mark it unfilled.
            int[] changeTarget = new int[20];
            for (int i = 0; i < 20; i++)
            {
                changeTarget[i] = -1;
            }

            {
                // Random
                int lastIcon1 = 0;
                int lastIcon2 = 0;

                // 出現FreeGameIcon的長方形
                int ranInt = UnityEngine.Random.Range(0, 2); // 0 ~ 1
                // 1 : 中間空格
                // 0 : 旁邊空格
                // 共有4種組合

                int rectColumn = 4;
                // In the fill loops below, rectRow counts columns, rectColumn counts rows,
                // rectColumnLeft is the first column and rectRowLeft the first row of a block.
                int rectRow = 1;
                int rectColumnLeft = 1;
                int rectRowLeft = 0;
                // Half the time the first block spans the four columns 1 to 4; otherwise it spans
                // three columns starting at column 1 or 2.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    // 有固定
                    rectRow = 4;
                    rectColumnLeft = 1;

                    // 檢查中間空格或旁邊空格
                    if (ranInt == 0)
                    {
                        // With ranInt 0 the block covers all four rows, so one icon fills columns
                        // 1 to 4 and only column 0 is left for random icons.
                        rectColumn = 4;
                    }
                    else
                    {
                        rectRowLeft = 0;
                        // Otherwise the block covers rows 0 to rectColumn-1, one to three rows,
                        // and the rows below are left for the second block.
                        rectColumn = UnityEngine.Random.Range(1, 4); // 1~3
                    }
                }
                else
                {
                    // 有固定
                    rectRow = 3;
                    // Random.Range with int arguments never returns the upper bound, so this gives
                    // 1 or 2, and the three-column block ends at column 3 or 4.
                    rectColumnLeft = UnityEngine.Random.Range(1, 3); // 1~2

                    // 檢查中間空格或旁邊空格
                    if (ranInt == 0)
                    {
                        rectRowLeft = 0;
                        // Three rows, rows 0 to 2; row 3 is left for the second block.
                        rectColumn = 3;
                    }
                    else
                    {
                        rectRowLeft = 0;
                        // One or two rows from the top, so the second block gets two or three
                        // rows.
                        rectColumn = UnityEngine.Random.Range(1, 3); // 1~2
                    }
                }

                int iconFreeGame;
                // Draws an icon from 1 to 9, redrawing when it gets 8. lastIcon1 and lastIcon2 are
                // drawn separately and can come out equal.
                do {
                    iconFreeGame = UnityEngine.Random.Range(1, 10);
                } while (iconFreeGame == 8);
                lastIcon1 = iconFreeGame;
                do
                {
                    iconFreeGame = UnityEngine.Random.Range(1, 10);
                } while (iconFreeGame == 8);
                lastIcon2 = iconFreeGame;

                // Fills the first block with lastIcon1. Example: rectRow 3, rectColumnLeft 2 and
                // rectColumn 3 fill cells 2, 3, 4, 7, 8, 9, 12, 13 and 14.
                for (int xx = 0; xx < rectRow; xx++)
                {
                    for (int yy = 0; yy < rectColumn; yy++)
                    {
                        changeTarget[(xx + rectColumnLeft) + (yy + rectRowLeft) * 5] = lastIcon1;
                    }
                }
                
                // 剩下的格
                if (4 - rectColumn > 0)
                {
                    // The second block starts on the first row the first block did not reach and
                    // runs to row 3: a first block of 2 rows gives rectRowLeft 2 and rectColumn 2,
                    // covering rows 2 and 3.
                    rectRowLeft = rectColumn;
                    // The width of the second block is chosen the same way as the first,
                    // independently of it, so the two blocks may line up or be offset.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        rectRow = 4;
                        rectColumnLeft = 1;
                        rectColumn = 4 - rectRowLeft;
                    }
                    else
                    {
                        rectRow = 3;
                        rectColumnLeft = UnityEngine.Random.Range(1, 3); // 1~2
                        rectColumn = 4 - rectRowLeft;
                    }

                    for (int xx = 0; xx < rectRow; xx++)
                    {
                        for (int yy = 0; yy < rectColumn; yy++)
                        {
                            // Fills the second block with lastIcon2; with a 3-wide block at column
                            // 2 the highest index is 4 + 3 * 5 = 19, so the board's 20 cells are
                            // never overrun.
                            changeTarget[(xx + rectColumnLeft) + (yy + rectRowLeft) * 5] = lastIcon2;
                        }
                    }
                }


                int iconRamdom;
                // 剩下隨機圖
                for (int i = 0; i < 20; i++)
                {
                    // Every cell still at -1 gets a random icon from 1 to 6 other than both block
                    // icons. At most two of the six values are excluded, so the redraw loop always
                    // ends.
                    if (changeTarget[i] == -1)
                    {
                        do
                        {
                            iconRamdom = UnityEngine.Random.Range(1, 7);
                        } while (iconRamdom == lastIcon1 || iconRamdom == lastIcon2);
                        changeTarget[i] = iconRamdom;
                    }
                }
            }

            // The random board goes through the same conversion as room data, then changeMergeIcon
            // in free-game mode, before it is given to the free reels.
            int[] changeIconType = GameData.changeIconType(changeTarget);

            // 判斷是否有合併圖像
            int[] changeMergeTarget = changeMergeIcon(changeIconType, true);

            m_FreeGameSlotBarMgr.init(changeMergeTarget);
        }
        // 把string資料傳過來後呼叫
        // 需要的資料內容  滾輪的結果資料 有特獎的顯示資料
        public override void NewGameInitialData(byte[] data)
        {
            ByteArray ba = new ByteArray(data);
            // Position 1 skips the first byte here, and RxEnterRoom skips one more, so room data
            // is read from offset 2.
            ba.position = 1;
            RxEnterRoom(ba);
        }

        public override void gameInitialData(byte[] data)
        {
        }
        void RxEnterRoom(ByteArray bt)
        {
            // Skips one more byte before the machine number; together with NewGameInitialData this
            // skips the first two bytes of the packet.
            bt.position += 1;

            // The control panel is reset before any room values are written into it.
            m_GameControl.reset();
			m_GameControl.machineNo = bt.readInt (3);
			m_GameControl.setTxtWays("Lines", "40");
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            
            // Set before resetEffectScreen runs below, so the trail lines get a reset(true) while
            // the room is being entered.
            m_bGameInitialData = true;

            SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngBgm, 0, true);

            // The board length comes from the packet; that many unsigned bytes follow, and they
            // are the icon ids of the idle normal board.
            int ran = bt.readInt(2);
            int[] initData = new int[ran]; 

            for (int i = 0 ; i < ran; i++)
            {
                initData[i] = bt.readUnsignedByte();
            }

            gameInitialNormalGame(initData);
            // The free-game board is random rather than taken from the packet; it only fills the
            // free reels until a real free-game round replaces it.
            gameInitialFreeGame();

            m_FreeGameTransitionMgr.init();
            m_FreeGameRoundNumberMgr.init();
            
            m_BonusGameTransitionMgr.init();

            m_GameControl.m_HistoricalInfo.init();

            // Both round references are cleared, so a reply left over from before this room entry
            // cannot be shown.
            m_NormalGameTempRoundData = null;
            m_CurrentRoundData = null;

            // Runs while m_bGameInitialData is still true, which gives the trail lines their
            // reset(true).
            resetEffectScreen();
            m_WinShow.SetVisible(false);

            init3DCamera();
            // Places particles, coins and score counter in the reel layout.
            setScoreAndCoinPos(false);
            // From here on every resetEffectScreen call passes false to the trail line reset.
            m_bGameInitialData = false;

            m_nTotalBet = 0;

            // 無中, 沙發秀歷史資訊
            m_GameControl.m_HistoricalInfo.SetNoBonusRounds_New(bt);
            m_GameControl.m_HistoricalInfo.SetHistoricalData_New(bt);
        }


        /// <summary>
        /// Moves particles, coin panel and score counter up for the bonus wheel and back down for
        /// the reels. The coin panel and the particle panel's start point always get the same y:
        /// -305 in the bonus layout, -255 otherwise.
        /// </summary>
        void setScoreAndCoinPos(bool inBonus)
        {
            if (inBonus)
            {
                m_ParticleEffect.transform.localPosition = new Vector3(0f, 30f, 0f);
                m_goCoinFallPanel.transform.localPosition = new Vector3(0f, -305f, 0f);
                m_ParticleEffect.setPanelInitPos(new Vector3(0f, -305f, 0f));
                m_ScoreRun.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                m_ParticleEffect.transform.localPosition = new Vector3(0f, -20f, 0f);
                m_goCoinFallPanel.transform.localPosition = new Vector3(0f, -255f, 0f);
                m_ParticleEffect.setPanelInitPos(new Vector3(0f, -255f, 0f));
                m_ScoreRun.transform.localPosition = new Vector3(0f, -20f, 0f);
            }
        }
        void init3DCamera()
        {
            m_3DCamera.enabled = true;
            m_3DCamera.gameObject.SetActive(true);

            // A target set earlier is kept; only a camera with no target is pointed at
            // m_3DRednerTexture, and that texture is also made the active render texture.
            if (m_3DCamera.targetTexture == null)
            {
                m_3DCamera.targetTexture = m_3DRednerTexture;
                RenderTexture.active = m_3DRednerTexture;
            }
        }
        public override void NetworkHandle(ref byte[] data)
        {
            // The first byte picks the handler: 20 goes to recvBetReturn, 21 to recvBetFail and
            // 184 to the history handler; any other id is ignored.
            switch (data[0])
            {
                case 20:
                    recvBetReturn(ref data);
                    break;
                case 21:
                    recvBetFail(ref data);
                    break;
                case 184:
                    recvHistoricalData(ref data);
                    break;
            }
        }

        void leaveGame()
        {

        }
        bool recvBetReturn(ref byte[] data)
        {
            // The old round is dropped before the new GameData is built, so nothing reads a round
            // from the previous reply.
            m_CurrentRoundData = null;

            // data的格式在電腦端的測試DEMO是用byte, 
            // 轉到手機上都當成int來看
            m_GameData = new GameData(data, m_nTotalBet);
            

            if (!offlineMode)
            {
                // Online, a reply that reports too little credit shows a message, leaves only the
                // exit button enabled, and stops here with the state unchanged.
                if (m_GameData.m_bNotEnoughCredit)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(true);
                    return false;
                }
            }

            // A leave-game reply stops processing before any round is shown.
            if (m_GameData.m_bLeaveGame)
            {
                leaveGame();
                return false;
            }
            

            // In this mode the reply is put on the reels at once, and with auto bet the next spin
            // follows from inside this call.
            if (checkServerPacketMode)
            {
                checkServerPacketNoRun();

				if(!offlineMode){
					// Stops the chain of instant spins once the balance reaches 200000000.
					if (Lobby.BasicInfo.Money >= 200000000)
					{
                        XMainLog("Galnevik", "RentetiaMoney over 2 billion");
                        return false;
					}
				}

				// A positive auto-bet value sends the next spin straight away; onClickSpin accepts
				// it because the state never left eIdle in this mode.
				if(m_GameControl.m_AutoBet.GetBetValue() > 0){
					onClickSpin();
				}
            }
            else
            {
                // Reels only receive targets while they are spinning. onClickSpin enters
                // eNormalGameRun before the reply can arrive, so a normal reply finds this state.
                if (m_GameState == eGameState.eNormalGameRun)
                {
                    setNormalGameSlotData();
                }
            }

            return true;
        }

        bool recvBetFail(ref byte[] data)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            // The bet taken off the displayed balance in onClickSpin is given back.
            if (!offlineMode)
                Lobby.BasicInfo.Money += m_nTotalBet;
            // Only exit stays enabled after a failed bet; the state is not moved back to idle
            // here.
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(true);

            return true;
        }

        public override void backToSelector()
        {
            // Leaving the game stops all music and sound.
            SoundMgr.m_Instance.StopAllMusic();
        }

        bool recvHistoricalData(ref byte[] data)
        {
            // History packets are passed whole to the history panel.
            m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
            return true;
        }

        void Update ()
        {
            // In offline mode initTest runs on the first Update, guarded by m_bTestInie.
            if (offlineMode)
            {
                if (!m_bTestInie)
                {
                    initTest();
                    m_bTestInie = true;
                }
            }

            // Normal show. Which path runs is fixed by doStateNormalGameShow: m_bNormalGameShow
            // means there is a win to count, and m_bRunScoreAndLine means the count runs while the
            // lines play.
            if (m_GameState == eGameState.eNormalGameShow)
            {
                if (m_bNormalGameShow)
                {
                    if (m_bRunScoreAndLine)
                    {
                        // Step 0 starts lines and score count on the first frame, then waits for
                        // the lines to report they are ready.
                        if (m_nCountingStep == 0)
                        {
                            m_nTime++;
                            if (m_nTime == 1)
                            {
                                setTrailLineShow(m_CurrentRoundData);

                                playNumSound();

                                // The count lasts as long as the lines: 3 lines with an interval
                                // tick of 20 give a duration of 60.
                                m_ScoreRun.playRunScore(m_CurrentRoundData.m_nTotalWin, (m_CurrentRoundData.getShowLine().Count * m_TrailLineMgr.getIntervalTick()),false);
                            }

                            // When the lines are ready the prize sound, score zoom and particles
                            // start; the isRunEnd check below, in the same frame, stops the
                            // counting sound once the count has finished.
                            if (m_bIsLineAniReadyFinish)
                            {
                                playPrizeSound(m_nTotalBet, m_CurrentRoundData.m_nTotalWin);

                                m_ScoreRun.setScoreZoomIn();
                                m_ParticleEffect.PlayParticle(m_CurrentRoundData.m_nTotalWin);
                                m_nCountingStep = 1;
                                m_nTime = 0;
                            }


                            if (m_ScoreRun.isRunEnd())
                            {
                                stopNumSound();
                            }
                        }
                        else if (m_nCountingStep == 1)
                        {
                            if (m_ScoreRun.isRunEnd())
                            {
                                stopNumSound();
                            }

                            // Step 1 ends only when both the line animation and the score count
                            // have finished, in either order.
                            if (m_bIsLineAniFinish)
                            {
                                if (m_ScoreRun.isRunEnd())
                                {
                                    m_nCountingStep = 2;
                                    m_nTime = 0;
                                }
                            }
                        }
                        else if (m_nCountingStep == 2)
                        {
                            // Step 2 holds the final score for 10 frames before it moves towards
                            // its target.
                            m_nTime++;
                            if (m_nTime >= 10)
                            {
                                m_ScoreRun.SetScoreMove();

                                m_nCountingStep = 3;
                                m_nTime = 0;
                            }
                        }
                        else if (m_nCountingStep == 3)
                        {
                            // Step 3 starts the particles moving 5 frames after the score began to
                            // move.
                            m_nTime++;
                            if (m_nTime >= 5)
                            {
                                m_ParticleEffect.MoveToTarget();

                                m_nCountingStep = 4;
                                m_nTime = 0;
                            }
                        }
                        else if (m_nCountingStep == 4)
                        {
                            // The win is added to m_iTotalWin only after the move ends, so the
                            // panel score steps up once per round, and free or bonus rounds add to
                            // the same total until ScoreRunEnd clears it.
                            if (m_ScoreRun.isMoveEnd())
                            {
                                m_nCountingStep = 5;
                                m_nTime = 0;

                                m_ScoreRun.reset();
                                m_ParticleEffect.Reset();

                                m_iTotalWin = m_iTotalWin + m_CurrentRoundData.m_nTotalWin;
                                m_GameControl.scoreValue = m_iTotalWin;
                            }
                        }
                        else if (m_nCountingStep == 5)
                        {
                            m_nTime++;
                            // Because m_nTime starts at 0, this ends the show on the very next
                            // frame.
                            if (m_nTime >= 1)
                            {
                                m_nTime = 0;
                                onNormalGameShowEnd();
                            }
                        }

                    }
                    else
                    {
                        // Path used when the count does not run with the lines: lines play first,
                        // and the score count starts only after they finish, with a fixed duration
                        // of 20.
                        if (m_nCountingStep == 0)
                        {
                            m_nTime++;
                            if (m_nTime == 1)
                            {
                                setTrailLineShow(m_CurrentRoundData);
                            }

                            if (m_bIsLineAniFinish)
                            {
                                playPrizeSound(m_nTotalBet, m_CurrentRoundData.m_nTotalWin);
                                playNumSound();
                                m_ScoreRun.playRunScore(m_CurrentRoundData.m_nTotalWin, (20),false);
                                m_ParticleEffect.PlayParticle(m_CurrentRoundData.m_nTotalWin);
                                m_nCountingStep = 1;
                                m_nTime = 0;
                            }
                        }
                        else if (m_nCountingStep == 1)
                        {
                            // The score is held for 20 frames in this path instead of 10.
                            if (m_ScoreRun.isRunEnd())
                            {
                                stopNumSound();

                                m_nCountingStep = 2;
                                m_nTime = 0;
                            }
                        }
                        else if (m_nCountingStep == 2)
                        {
                            m_nTime++;
                            if (m_nTime >= 20)
                            {
                                m_ScoreRun.SetScoreMove();

                                m_nCountingStep = 3;
                                m_nTime = 0;
                            }
                        }
                        else if (m_nCountingStep == 3)
                        {
                            m_nTime++;
                            if (m_nTime >= 5)
                            {
                                m_ParticleEffect.MoveToTarget();

                                m_nCountingStep = 4;
                                m_nTime = 0;
                            }
                        }
                        else if (m_nCountingStep == 4)
                        {
                            if (m_ScoreRun.isMoveEnd())
                            {
                                m_nCountingStep = 5;
                                m_nTime = 0;

                                m_ScoreRun.reset();
                                m_ParticleEffect.Reset();

                                m_iTotalWin = m_iTotalWin + m_CurrentRoundData.m_nTotalWin;
                                m_GameControl.scoreValue = m_iTotalWin;
                            }
                        }
                        else if (m_nCountingStep == 5)
                        {
                            m_nTime++;
                            if (m_nTime >= 1)
                            {
                                m_nTime = 0;
                                onNormalGameShowEnd();
                            }
                        }
                    }
                }
                else
                {
                    // No win to count: the state moves on after 10 frames. A round with only free
                    // or bonus icons still shows its frame effects during this wait.
                    m_nTime++;
                    if (m_nTime == 10)
                    {
                        m_nTime = 0;
                        onNormalGameShowEnd();
                    }
                }
            }
            else if (m_GameState == eGameState.eEnterFreeGame)
            {
                if (m_nCountingStep == 0)
                {
                    m_nTime++;
                    if (m_nTime == 1)
                    {
                        // Plays icon type 7 in sequence on the normal round that gave the free
                        // games. That round is kept in m_NormalGameTempRoundData because
                        // m_CurrentRoundData already points at the first free-game round.
                        setSingleIconAniShowInSequence(m_NormalGameTempRoundData, 7);
                    }
                    else if (m_nTime > 1)
                    {
                        // Checked from the second frame on, so the flag cleared by
                        // resetEffectScreen is not read in the same frame the sequence starts.
                        if (m_bIsSingleIconAniInSequenceFinish)
                        {
                            m_nTime = 0;
                            m_nCountingStep = 1;
                        }
                    }
                }
                else if (m_nCountingStep == 1)
                {
                    m_nTime++;
                    // Step 1 is a 60-frame pause after the icon sequence.
                    if (m_nTime == 60)
                    {
                        m_nTime = 0;
                        m_nCountingStep = 2;
                    }
                }
				else if(m_nCountingStep == 2){
					m_nTime++;
					if(m_nTime == 1){
						// Frame 1 clears effects in enter mode and frame 10 starts the transition.
						// The state then waits for onEnterFreeGameAniEnd while m_nTime keeps
						// counting with no further effect.
						resetEffectScreen(true);
					}else if(m_nTime == 10){
						m_FreeGameTransitionMgr.playEnter();
					}
				}
            }
            else if (m_GameState == eGameState.eEnterFreeGameEnd)
            {
                m_nTime++;
                // The first free spin starts 20 frames after the enter transition ends.
                if (m_nTime == 20)
                {
                    doStateFreeGameRun();
                }
            }
            else if (m_GameState == eGameState.eFreeGameRun)
            {
                m_nTime++;
                // Hides the free-game counter 30 frames into a spin; onFreeGameSlotEnd also hides
                // it if the reels stop first.
                if (m_nTime == 30)
                {
                    hideFreeGameCound();
                }
            }
            else if (m_GameState == eGameState.eFreeGameShow)
            {
				// Free-game show. It follows the same steps as the normal show, adds fireworks,
				// and uses longer waits in steps 4 and 5.
				if(m_bFreeGameShow){
					if(m_bRunScoreAndLine){
						if (m_nCountingStep == 0)
						{
							m_nTime++;
							if (m_nTime == 1)
							{
								setTrailLineShow(m_CurrentRoundData);
                                // Fireworks start with the lines and keep playing until
                                // doStateEndFreeGame or the next free spin stops them.
                                m_FreeGameFireworkMgr.playParticle();

								playNumSound();
								
								m_ScoreRun.playRunScore(m_CurrentRoundData.m_nTotalWin, (m_CurrentRoundData.getShowLine().Count * m_TrailLineMgr.getIntervalTick()),false);
							}

							if (m_bIsLineAniReadyFinish){
								playPrizeSound(m_nTotalBet, m_CurrentRoundData.m_nTotalWin);

								m_ScoreRun.setScoreZoomIn();
								m_ParticleEffect.PlayParticle(m_CurrentRoundData.m_nTotalWin);
								m_nCountingStep = 1;
								m_nTime = 0;
							}


							if (m_ScoreRun.isRunEnd()){
								stopNumSound();
							}
						}
						else if (m_nCountingStep == 1)
						{
							if (m_ScoreRun.isRunEnd()){
								stopNumSound();
							}

							if (m_bIsLineAniFinish){
								if (m_ScoreRun.isRunEnd()){
									m_nCountingStep = 2;
									m_nTime = 0;
								}
							}
						}else if (m_nCountingStep == 2)
						{
							m_nTime++;
							if (m_nTime >= 10){
								m_ScoreRun.SetScoreMove();

								m_nCountingStep = 3;
								m_nTime = 0;
							}
						}
						else if (m_nCountingStep == 3)
						{
							m_nTime++;
							if (m_nTime >= 5){
								m_ParticleEffect.MoveToTarget();

								m_nCountingStep = 4;
								m_nTime = 0;
							}
						}
						else if (m_nCountingStep == 4)
						{
							// Unlike the normal show, waits at least 10 frames before checking
							// whether the score move has ended.
							m_nTime++;

							if (m_nTime >= 10){
								if (m_ScoreRun.isMoveEnd()){
									m_nCountingStep = 5;
									m_nTime = 0;

									m_ScoreRun.reset();
									m_ParticleEffect.Reset();

									m_iTotalWin = m_iTotalWin + m_CurrentRoundData.m_nTotalWin;
									m_GameControl.scoreValue = m_iTotalWin;
								}
							}
						}
						else if (m_nCountingStep == 5)
						{
							m_nTime++;
							// Waits 10 frames after the win is added, where the normal show moves
							// on after one frame.
							if (m_nTime >= 10){
								m_nTime = 0;
								onFreeGameShowEnd();
							}
						}


					}else{
						// Path with the count after the lines, as in the normal show, with
						// 20-frame waits in steps 2 and 5.
						if (m_nCountingStep == 0)
						{
							m_nTime++;
							if (m_nTime == 1)
							{
								setTrailLineShow(m_CurrentRoundData);
							}

							if (m_bIsLineAniFinish){
								playPrizeSound(m_nTotalBet, m_CurrentRoundData.m_nTotalWin);
								playNumSound();
								m_ScoreRun.playRunScore(m_CurrentRoundData.m_nTotalWin, (20),false);
								m_ParticleEffect.PlayParticle(m_CurrentRoundData.m_nTotalWin);
								m_nCountingStep = 1;
								m_nTime = 0;
							}
						}
						else if (m_nCountingStep == 1)
						{
							if (m_ScoreRun.isRunEnd()){
								stopNumSound();

								m_nCountingStep = 2;
								m_nTime = 0;
							}
						}
						else if (m_nCountingStep == 2)
						{
							m_nTime++;
							if (m_nTime >= 20){
								m_ScoreRun.SetScoreMove();

								m_nCountingStep = 3;
								m_nTime = 0;
							}
						}
						else if (m_nCountingStep == 3)
						{
							m_nTime++;
							if (m_nTime >= 5){
								m_ParticleEffect.MoveToTarget();

								m_nCountingStep = 4;
								m_nTime = 0;
							}
						}
						else if (m_nCountingStep == 4)
						{
							m_nTime++;
							if (m_nTime >= 10){
								if (m_ScoreRun.isMoveEnd()){
									m_nCountingStep = 5;
									m_nTime = 0;

									m_ScoreRun.reset();
									m_ParticleEffect.Reset();

									m_iTotalWin = m_iTotalWin + m_CurrentRoundData.m_nTotalWin;
									m_GameControl.scoreValue = m_iTotalWin;
								}
							}
						}
						else if (m_nCountingStep == 5)
						{
							m_nTime++;
							if (m_nTime >= 20){
								m_nTime = 0;
								onFreeGameShowEnd();
							}
						}
					}
				}
				else{
					// Free round with no win to count: moves on after 30 frames.
					m_nTime++;
					if (m_nTime == 30)
					{
						m_nTime = 0;
						onFreeGameShowEnd();
					}
				}
            }
            else if (m_GameState == eGameState.eCheckFreeGameGetFreeGame)
            {
                // Free games won during free games: the counter is raised one by one up to
                // m_nTempTotalFreeGameCount.
                if (m_bFreeGameGetFreeGame)
                {
                    if (m_nCountingStep == 0)
                    {
                        m_nTime++;
                        if (m_nTime == 1)
                        {
                            m_FreeGameFireworkMgr.playParticle();
                            // Runs on the current free round, which is still the one just shown
                            // because the list is only advanced in eFreeGameCheck.
                            setSingleIconAniShowInSequence(m_CurrentRoundData, 7);
                            m_nTime = 0;
                            m_nCountingStep = 1;
                        }
                    }
                    else if (m_nCountingStep == 1)
                    {
                        m_nTime++;
                        // Every 6 frames the counter goes up by one: from 3 with a target of 5 it
                        // reaches 4 at frame 6 and 5 at frame 12, and then step 2 starts.
                        if (m_nTime == 6)
                        {
                            m_nTime = 0;
                            m_CurrentFreeGameCount++;
                            if (m_CurrentFreeGameCount >= m_nTempTotalFreeGameCount)
                            {
                                m_nCountingStep = 2;
                            }
                        }
                    }
                    else if (m_nCountingStep == 2)
                    {
                        m_nTime++;
                        // The new count is shown 20 frames into step 2, and the state moves on at
                        // frame 60.
                        if (m_nTime == 20)
                        {
                            showFreeGameCount(m_CurrentFreeGameCount);
                        }
                        else if (m_nTime == 60)
                        {
                            onFreeGameGetFreeGameEnd();
                            m_nTime = 0;
                        }
                    }
                }
                else
                {
                    // No new free games: moves on at once.
                    m_nTime = 0;
                    onFreeGameGetFreeGameEnd();
                }                
            }
            else if (m_GameState == eGameState.eEndFreeGame)
            {
                if (m_nCountingStep == 0)
                {
                    m_nTime++;
                    // 10 frames after the last free round, effects are cleared and the exit
                    // transition starts; step 1 then waits for onExitFreeGameAniEnd.
                    if (m_nTime == 10)
                    {
                        m_nTime = 0;
                        m_nCountingStep = 1;
                        resetEffectScreen();
                        m_FreeGameTransitionMgr.playExit();
                    }
                }
            }
            else if (m_GameState == eGameState.eEnterBonusGame)
            {
                if (m_nCountingStep == 0)
                {
                    m_nTime++;
                    if (m_nTime == 1)
                    {
                        // Same sequence as for free games but with icon type 8, again on the
                        // normal round kept in m_NormalGameTempRoundData.
                        setSingleIconAniShowInSequence(m_NormalGameTempRoundData, 8);
                    }
                    else if (m_nTime > 1)
                    {
                        if (m_bIsSingleIconAniInSequenceFinish)
                        {
                            m_nTime = 0;
                            m_nCountingStep = 1;
                            
						}
                    }
                }
                else if (m_nCountingStep == 1)
                {
                    m_nTime++;
                    if (m_nTime >= 60)
                    {
                        m_nTime = 0;
                        m_nCountingStep = 2;
                    }
                }
				else if(m_nCountingStep == 2){
					m_nTime++;
					if(m_nTime == 1){
						resetEffectScreen(true);
					}else if(m_nTime == 10){
						// Order matters here: setBonusGameWheelData runs while the state is still
						// eEnterBonusGame, which is how setSlotRecvTarget tells the wheel this is
						// its first round. The number shown is the value
						// checkAndRemoveRoundDataList set.
						m_BonusGameWheelMgr.start();
						setBonusGameWheelData();
						m_BonusGameTransitionMgr.playEnter();
						showBonusGameCount(m_CurrentBonusGameCount);
					}
				}
            }
            else if (m_GameState == eGameState.eBonusGameShow)
            {
                // Bonus show with a win: water and wheel win animations, then score count, hold,
                // move and total, as in the reel shows.
                if (m_bBonusGameShow)
                {
                    if (m_nCountingStep == 0)
                    {
                        m_nTime++;
                        if (m_nTime == 10)
                        {
                            m_BonusGameWheelMgr.setMaskShow();
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgLight);
                            // getBonusRoundPrizeCount is passed to both the water animation and
                            // the wheel's win animation.
                            m_WaterAniMgr.play(m_CurrentRoundData.getBonusRoundPrizeCount());

                            m_BonusGameWheelMgr.playPointWinAni(m_CurrentRoundData.getBonusRoundPrizeCount());
                        }
                        else if (m_nTime > 10 && m_WaterAniMgr.isPlayEnd())
                        {
                            // Step 1 starts once the water animation reports it has ended, checked
                            // only after frame 10.
                            m_nCountingStep = 1;
                            m_nTime = 0;
                        }
                    }
                    else if (m_nCountingStep == 1)
                    {
                        m_nTime++;
                        if (m_nTime == 10)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgPrize);
                            playNumSound();
                            // Ten frames later the score count starts with a fixed duration of 20
                            // and its third argument true, which only the bonus show uses.
                            m_ScoreRun.playRunScore(m_CurrentRoundData.m_nTotalWin, (20), true);
                            m_ParticleEffect.PlayParticle(m_CurrentRoundData.m_nTotalWin);
                            m_nCountingStep = 2;
                            m_nTime = 0;
                        }
                    }
                    else if (m_nCountingStep == 2)
                    {
                        if (m_ScoreRun.isRunEnd())
                        {
                            stopNumSound();
                            m_nCountingStep = 3;
                            m_nTime = 0;
                        }
                    }
                    else if (m_nCountingStep == 3)
                    {
                        m_nTime++;
                        // The score is held for 50 frames before it moves, longer than in the reel
                        // shows.
                        if (m_nTime >= 50)
                        {
                            m_ScoreRun.SetScoreMove();

                            m_nCountingStep = 4;
                            m_nTime = 0;
                        }
                    }
                    else if (m_nCountingStep == 4)
                    {
                        m_nTime++;
                        if (m_nTime >= 5)
                        {
                            m_ParticleEffect.MoveToTarget();

                            m_nCountingStep = 5;
                            m_nTime = 0;
                        }
                    }
                    else if (m_nCountingStep == 5)
                    {
                        m_nTime++;
                        // Waits for the score move with no minimum frame count, then stops the
                        // water and adds the win.
                        if (m_ScoreRun.isMoveEnd())
                        {
                            m_nTime = 0;
                            m_nCountingStep = 6;
                            m_WaterAniMgr.stopAll();

                            m_ScoreRun.reset();
                            m_ParticleEffect.Reset();

                            m_iTotalWin = m_iTotalWin + m_CurrentRoundData.m_nTotalWin;
                            
                            m_GameControl.scoreValue = m_iTotalWin;
                        }
                    }
                    else if (m_nCountingStep == 6)
                    {
                        m_nTime++;
                        // 10 frames after the win is added, the bonus check runs.
                        if (m_nTime >= 10)
                        {
                            m_nTime = 0;
                            onBonusShowEnd();
                        }
                    }                    
                }
                else
                {
                    // Bonus round with no win: the same water and wheel animations play, then the
                    // water is stopped at frame 20 of step 1 and the state moves on at frame 30.
                    if (m_nCountingStep == 0)
                    {
                        m_nTime++;
                        if (m_nTime == 10)
                        {
                            m_BonusGameWheelMgr.setMaskShow();
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgLight);
                            m_WaterAniMgr.play(m_CurrentRoundData.getBonusRoundPrizeCount());

                            m_BonusGameWheelMgr.playPointWinAni(m_CurrentRoundData.getBonusRoundPrizeCount());
                        }
                        else if (m_nTime > 10 && m_WaterAniMgr.isPlayEnd())
                        {
                            m_nCountingStep = 1;
                            m_nTime = 0;
                        }
                    }
                    else if (m_nCountingStep == 1)
                    {
                        m_nTime++;
                        if (m_nTime == 20)
                        {
                            m_WaterAniMgr.stopAll();
                        }
                        else if(m_nTime == 30)
                        {
                            m_nTime = 0;
                            onBonusShowEnd();
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Canned bet reply used by onClickSpin in offline mode; testPanelSpin replaces it.
		/// HideInInspector keeps this public field out of the Inspector.
		/// </summary>
		[HideInInspector]
		public byte[] btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10, //0
                                    10,2,3,5,6, 
                                    1,3,4,5,6,
                                    3,2,1,1,3,//10
                                    5,3,1,1,6,
                                    4,//20
									};

        /// <summary>
        /// The play button spins in eIdle and stops the reels in eNormalGameRun and eFreeGameRun;
        /// in any other state a click does nothing.
        /// </summary>
        public void onClickSpin()
        {
            if (m_GameState == eGameState.eIdle)
            {
                if (!offlineMode)
                {
                    // The balance is checked against the bet before anything is sent; a short
                    // balance only shows a message.
                    if (Lobby.BasicInfo.Money < m_GameControl.totalBetValue)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        return;
                    }

                    // Bet packet: id 20 followed by the bet divided by 100 as one byte, so a
                    // totalBetValue of 1000 sends 10.
                    byte[] dg = { 20, (byte)(m_GameControl.totalBetValue / 100) };
                    m_nTotalBet = m_GameControl.totalBetValue;

                    // UseDockCard gets the packet by ref before it is sent, so it may change or
                    // replace it.
                    Lobby.ItemPanel.UseDockCard(ref dg);
                    GameNetworkMgr.Current.SendToGameServer(dg);
                    // The bet comes off the shown balance at once. ScoreRunEnd later replaces the
                    // balance with the server's figure, and recvBetFail adds the bet back.
                    Lobby.BasicInfo.Money -= m_nTotalBet;

                    m_bIsTurboMode = m_GameControl.IsTurbo();
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(false);
                    // Marks the history panel as busy while the spin is in progress.
                    m_GameControl.m_HistoricalInfo._bPlaying = true;

                    m_WinShow.FadeOut(5, null);
                    resetEffectScreen();

                    // The reels start before the reply arrives, which is why recvBetReturn expects
                    // eNormalGameRun. In checkServerPacketMode the state stays eIdle and the reply
                    // is applied directly.
                    if (!checkServerPacketMode)
                    {
                        doStateNormalGameRun();
                    }
                }
                else
                {
                    // Offline there is no balance check and no packet, and m_nTotalBet keeps
                    // whatever value it had.
                    m_bIsTurboMode = m_GameControl.IsTurbo();

                    if (!checkServerPacketMode)
                    {
                        m_GameControl.setBtnPlayEnabled(false);
                        m_GameControl.setBtnBetEnabled(false);
                        m_GameControl.setBtnExitEnabled(false);
                        m_WinShow.FadeOut(5, null);
                        resetEffectScreen();

                        doStateNormalGameRun();
                    }
                    // The canned reply is applied in the same call, after doStateNormalGameRun, so
                    // the reels get their targets at once.
                    recvBetReturn(ref btTest);
                }  

                

            }
            else if (m_GameState == eGameState.eNormalGameRun || m_GameState == eGameState.eFreeGameRun)
            {
                // During a spin the same button stops the reels.
                stopSlot();
            }
        }


        void stopSlot()
        {
            // The button stays disabled until a reel set calls onSlotGameCanStop again or
            // ScoreRunEnd enables it.
            if (m_GameState == eGameState.eNormalGameRun)
            {
                m_GameControl.setBtnPlayEnabled(false);
                m_NormalGameSlotBarMgr.setStop();
            }
            else if (m_GameState == eGameState.eFreeGameRun)
            {
                m_GameControl.setBtnPlayEnabled(false);
                m_FreeGameSlotBarMgr.setStop();
            }
        }

        #region SetEffect
        /// <summary>
        /// Set by callbacks from the trail line and single icon managers and polled by Update;
        /// resetEffectScreen clears these three.
        /// </summary>
        bool m_bIsLineAniReadyFinish = false;
        bool m_bIsLineAniFinish = false;
        bool m_bIsSingleIconAniInSequenceFinish = false;
        /// <summary>
        /// Chooses between the two win paths in the normal and free-game shows; in this class it is
        /// only ever assigned true, when a show with a win starts.
        /// </summary>
        bool m_bRunScoreAndLine = false;
        void LineReadyFinish()
        {
            m_bIsLineAniReadyFinish = true;
        }
        void LineFinish()
        {
            m_bIsLineAniFinish = true;
        }
        void singleIconAniInSequenceFinish()
        {
            m_bIsSingleIconAniInSequenceFinish = true;
        }
        /// <summary>
        /// Fires once all single icons are shown, and switches the frame effects to their big
        /// frames.
        /// </summary>
        void singleIconAllShow()
        {
            setChangeBigFrame();
        }


        /// <summary>
        /// Clears the line and icon flags so a new show waits for fresh callbacks.
        /// isEnterBonusOrFree is passed to the frame and icon managers and is true only on the way
        /// into free or bonus games.
        /// </summary>
        void resetEffectScreen(bool isEnterBonusOrFree = false)
        {
            m_bIsLineAniReadyFinish = false;
            m_bIsLineAniFinish = false;
            m_bIsSingleIconAniInSequenceFinish = false;
            m_FrameEffectMgr.resetScreen(isEnterBonusOrFree);
            m_SingleIconMgr.resetScreen(isEnterBonusOrFree);

            // The trail line reset follows m_bGameInitialData, which is only true during
            // RxEnterRoom.
            if (m_bGameInitialData)
            {
                m_TrailLineMgr.reset(true);
            }
            else
            {
                m_TrailLineMgr.reset(false);
            }
        }
        #endregion



        #region run state 


        // 下注前的狀態
        void doStateIdle()
        {
            // Entered only from ScoreRunEnd; onClickSpin accepts a new spin only in this state.
            m_GameState = eGameState.eIdle;
        }


        // 一般局

        // 第一狀態 - NormalGameRun
        void doStateNormalGameRun()
        {
            // The idle guard means a second call during a spin does not restart the reels.
            if (m_GameState == eGameState.eIdle)
            {
                m_GameState = eGameState.eNormalGameRun;
                
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStart);
                SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngRoll, 6, false);

                m_NormalGameSlotBarMgr.reset();
                // The reels are reset and started with no targets; recvBetReturn supplies them
                // later through setNormalGameSlotData.
                m_NormalGameSlotBarMgr.startRun();
            }
            
        }

        // 轉盤狀態 - 啟用停止按鈕
        void onSlotGameCanStop()
        {
            // Called by either reel set once it can be stopped; the play button comes back as a
            // stop button.
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
        }

        // 第一狀態結束 - NormalGameRun end
        void onNormalGameSlotEnd()
        {
            m_GameControl.setBtnPlayEnabled(false);
            // Stops the rolling music started in doStateNormalGameRun, using the same arguments.
            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.ngRoll, 6, false);
            doStateNormalGameShow();
        }


        // 第二狀態 - NormalGameShow
        void doStateNormalGameShow()
        {
            if (m_GameState == eGameState.eNormalGameRun)
            {   
                m_GameState = eGameState.eNormalGameShow;

                m_nTime = 0;

                // A round gets frame and icon effects when it wins or shows any free or bonus
                // icons. With icons only, m_bIsLineAniFinish is set because no lines will play,
                // and the show just waits 10 frames.
                if (m_CurrentRoundData != null)
                {
                    if (m_CurrentRoundData.m_nTotalWin > 0 || m_CurrentRoundData.getFreeGameIconCount() > 0 || m_CurrentRoundData.getBonusGameIconCount() > 0)
                    {
                        setFrameEffectData(m_NormalGameChangeTarget, m_CurrentRoundData);
                        setSingleIconData(m_CurrentRoundData);

                        if (m_CurrentRoundData.m_nTotalWin > 0)
                        {
                            m_bNormalGameShow = true;
                            m_bIsLineAniReadyFinish = false;
                            m_bIsLineAniFinish = false;
                            m_nCountingStep = 0;
                            m_bRunScoreAndLine = true;
                        }
                        else
                        {
                            m_bNormalGameShow = false;
                            m_bIsLineAniFinish = true;
                        }
                    }
                    else
                    {
                        m_bNormalGameShow = false;
                    }
                }
                else
                {
                    // With no current round, for example a reply that never arrived or was not a
                    // normal round, the show only waits 10 frames.
                    m_bNormalGameShow = false;
                }
            }
        }
        void onNormalGameShowEnd()
        {
            // Every normal show ends in the normal check, which decides what follows.
            doStateNormalGameCheck();
        }

        // 第三狀態 - NormalGameCheck
        #region Third
        void doStateNormalGameCheck()
        {
            // No guard, since this is reached from the normal show and from both exit transitions.
            m_GameState = eGameState.eNormalGameCheck;
            // Drops the finished round and either starts free or bonus games or the final score.
            checkAndRemoveRoundDataList();
        }

        // 免費遊戲
        // 第四狀態 - EnterFreeGame
        void doStateEnterFreeGame()
        {
            // Only the normal check may start free games.
            if (m_GameState == eGameState.eNormalGameCheck)
            {
                m_GameState = eGameState.eEnterFreeGame;

                m_nTime = 0;
                m_nCountingStep = 0;

                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.fgLinto);
                // Clears effects in enter mode; Update clears them again in step 2 before the
                // transition.
                resetEffectScreen(true);
            }
        }
        void onEnterFreeGameAniEnd()
        {
            if (m_GameState == eGameState.eEnterFreeGame)
            {
                // Fireworks from the entry sequence are stopped once the free-game scene is up.
                m_FreeGameFireworkMgr.stopParticle();

                m_GameState = eGameState.eEnterFreeGameEnd;
                
                m_nTime = 0;

                // Shows the full count before the first spin; doStateFreeGameRun then takes one
                // off.
                showFreeGameCount(m_CurrentFreeGameCount);
            }
        }
        #endregion


        // 第六狀態 - FreeGameRun
        void doStateFreeGameRun()
        {
            // Entered after the enter transition or from eFreeGameCheck when another free round
            // follows.
            if (m_GameState == eGameState.eEnterFreeGameEnd || m_GameState == eGameState.eFreeGameCheck)
            {
                m_GameState = eGameState.eFreeGameRun;
                m_nTime = 0;

                resetEffectScreen();

                // The counter drops by one as each free spin starts: with 3 free games it shows 2
                // during the first spin and 0 during the last.
                minusOneFreeGameCound();

                // Gives the free reels their targets and starts them in one step, because the
                // round data is already known.
                doFreeGameStartRunAndSetData();
            }
        }
        void onFreeGameSlotEnd()
        {
            m_GameControl.setBtnPlayEnabled(false);
            // Hides the counter in case the reels stop before Update hides it at frame 30.
            hideFreeGameCound();

            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.ngRoll, 6, false);

            doStateFreeGameShow();
        }

        // 第七狀態 - FreeGameShow
        void doStateFreeGameShow()
        {
            if (m_GameState == eGameState.eFreeGameRun)
            {
                m_GameState = eGameState.eFreeGameShow;
                
                m_nTime = 0;
                if (m_CurrentRoundData != null)
                {
                    // Same rule as the normal show: effects when the round wins or shows any free
                    // or bonus icons, with the line-finished flag set when there is nothing to
                    // count.
                    if (m_CurrentRoundData.m_nTotalWin > 0 || m_CurrentRoundData.getFreeGameIconCount() > 0 || m_CurrentRoundData.getBonusGameIconCount() > 0)
                    {
                        setFrameEffectData(m_FreeGameChangeTarget, m_CurrentRoundData);
                        setSingleIconData(m_CurrentRoundData);

                        if (m_CurrentRoundData.m_nTotalWin > 0)
                        {
                            m_bFreeGameShow = true;
                            m_nCountingStep = 0;
                            m_bIsLineAniReadyFinish = false;
                            m_bIsLineAniFinish = false;
                            m_bRunScoreAndLine = true;
                        }
                        else
                        {
                            m_bFreeGameShow = false;
                            m_bIsLineAniFinish = true;
                        }
                    }
                    else
                    {
                        m_bFreeGameShow = false;
                    }
                }
                else
                {
                    m_bFreeGameShow = false;
                }
            }
        }

        /// <summary>
        /// Every free show goes through the check for free games won inside free games.
        /// </summary>
        void onFreeGameShowEnd()
        {
            doStateCheckFreeGameGetFreeGame();
        }


        bool m_bFreeGameGetFreeGame = false;
        // 第八狀態 - CheckFreeGameGetFreeGame
        void doStateCheckFreeGameGetFreeGame()
        {
            if (m_GameState == eGameState.eFreeGameShow)
            {
                m_GameState = eGameState.eCheckFreeGameGetFreeGame;
                m_nTime = 0;
                m_nCountingStep = 0;
                // Cleared on every entry, so a target from an earlier free round is never reused.
                m_nTempTotalFreeGameCount = 0;

                if (isAddFreeGame())
                {
                    resetEffectScreen();
                    m_bFreeGameGetFreeGame = true;

                    // The target is the current count plus the free icons in this round: 1 left
                    // and 3 icons gives 4, which Update then counts up to.
                    m_nTempTotalFreeGameCount = m_CurrentFreeGameCount + getCurrentRoundGetFreeGameCount();
                }
                else
                {
                    m_bFreeGameGetFreeGame = false;
                }
            }
        }
        void onFreeGameGetFreeGameEnd()
        {
            // After any new free games have been counted, the free check drops the round and picks
            // the next step.
            doStateFreeGameCheck();
        }

        // 第九狀態 - FreeGameCheck
        void doStateFreeGameCheck()
        {
            if (m_GameState == eGameState.eCheckFreeGameGetFreeGame)
            {
                m_GameState = eGameState.eFreeGameCheck;

                // Drops the finished free round; another free round starts the next spin, and an
                // empty list ends the free games.
                checkAndRemoveRoundDataList();
            }
        }


        // 第十狀態 - EndFreeGame
        void doStateEndFreeGame()
        {
            if (m_GameState == eGameState.eFreeGameCheck)
            {
                // Only reached from the free check when no rounds are left.
                m_GameState = eGameState.eEndFreeGame;

                m_nTime = 0;
                m_nCountingStep = 0;

                // Fireworks stop before the exit transition starts.
                m_FreeGameFireworkMgr.stopParticle();
            }
        }
        void onExitFreeGameAniEnd()
        {
            
            // No rounds are left when this runs, since doStateEndFreeGame is only reached with an
            // empty list, so the normal check goes straight to the final score.
            doStateNormalGameCheck();
        }


        // 免費獎遊戲  -  Bonus Game,
        // 第四狀態 - EnterBonusGame
        void doStateEnterBonusGame()
        {
            if (m_GameState == eGameState.eNormalGameCheck)
            {
                m_GameState = eGameState.eEnterBonusGame;

                m_nTime = 0;
                m_nCountingStep = 0;

                // Plays the bonus intro sound when the bonus entry sequence starts.
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgLinto);

                resetEffectScreen(true);

                // Switches particles, coins and score counter to the wheel layout before the wheel
                // appears.
                setScoreAndCoinPos(true);
            }
        }
        void onEnterBonusGameAniEnd()
        {
            if (m_GameState == eGameState.eEnterBonusGame)
            {
                // Counts the first bonus round, 0 becoming 1, before the wheel is played.
                addOneBonusGameCound();

                doStateBonusGameRun();
            }
        }

        // 第六狀態 - BonusGameRun
        void doStateBonusGameRun()
        {
            // Entered after the enter transition or after the wheel has changed to the next round.
            if (m_GameState == eGameState.eEnterBonusGame || m_GameState == eGameState.eBonusGameChangeNext)
            {
                m_GameState = eGameState.eBonusGameRun;
                doBonusGameStartRun();
            }
        }

        // BonusGameChangeNext - 換下一局轉盤
        void doStateBonusGameChangeNext()
        {
            // No state guard; it is only called from checkAndRemoveRoundDataList in
            // eBonusGameCheck. Because the state is already eBonusGameChangeNext when
            // setBonusGameWheelData runs, the wheel is told this is not its first round.
            m_GameState = eGameState.eBonusGameChangeNext;

            setBonusGameWheelData();
            addOneBonusGameCound();
            // Hiding the mask leads to onBonusGameChangeNextEnd, which starts the next wheel run.
            m_BonusGameWheelMgr.setMaskHide();
        }
        void onBonusGameChangeNextEnd()
        {
            if (m_GameState == eGameState.eBonusGameChangeNext)
            {
                doStateBonusGameRun();
            }
        }

        //轉盤是兩個地方進去
        //要呼叫這裡切換狀態的方法
        /// <summary>
        /// 輪盤跑完
        ///觸發checkAddPoint
        ///更改狀態-->BonusGameCheckAddPoint
        /// </summary>
        void onBonusWheelEnd()
        {
            // Wheel end leads to the add-point check; the guard there ignores this callback
            // outside eBonusGameRun.
            doStateBonusGameCheckAddPoint();
        }

        void doStateBonusGameCheckAddPoint()
        {
            if (m_GameState == eGameState.eBonusGameRun)
            {
                m_GameState = eGameState.eBonusGameCheckAddPoint;

                // When the wheel finishes adding points it calls onBonusGameCheckAddPointEnd,
                // which starts the show.
                m_BonusGameWheelMgr.checkAddPoint();
            }
        }
        
        void onBonusGameCheckAddPointEnd()
        {
            doStateBonusGameShow();
        }


        // 第二十四狀態 - BonusGameShow
        void doStateBonusGameShow()
        {
            // Every branch resets m_nCountingStep, so both show paths in Update start from step 0.
            if (m_GameState == eGameState.eBonusGameCheckAddPoint)
            {
                m_GameState = eGameState.eBonusGameShow;
                m_nTime = 0;
                if (m_CurrentRoundData != null)
                {
                    if (m_CurrentRoundData.m_nTotalWin > 0)
                    {
                        m_bBonusGameShow = true;
                        m_nCountingStep = 0;
                    }
                    else
                    {
                        m_bBonusGameShow = false;
                        m_nCountingStep = 0;
                    }
                }
                else
                {
                    m_bBonusGameShow = false;
                    m_nCountingStep = 0;
                }
            }
            
        }
        void onBonusShowEnd()
        {
            doStateBonusGameCheck();
        }
        // 第二十五狀態 - BonusGameCheck
        void doStateBonusGameCheck()
        {
            // Drops the finished bonus round; another bonus round changes the wheel, and an empty
            // list ends the bonus game.
            if (m_GameState == eGameState.eBonusGameShow)
            {
                m_GameState = eGameState.eBonusGameCheck;

                checkAndRemoveRoundDataList();
            }
        }


        // 第二十六狀態 - EndBonusGame
        void doStateEndBonusGame()
        {
            // No state guard; it is only called from the bonus check when no rounds are left.
            m_GameState = eGameState.eEndBonusGame;

            m_BonusGameTransitionMgr.playExit();
        }
        void onExitBonusGameAniEnd()
        {
            // The layout goes back to reels before the normal check, which at this point leads
            // straight to the final score.
            setScoreAndCoinPos(false);
            doStateNormalGameCheck();
        }




        // 第二十八狀態 - FinalScore
        void doStateFinalScore()
        {
            if (m_GameState == eGameState.eNormalGameCheck)
            {
                m_GameState = eGameState.eFinalScore;

                // Starts the control's final score run; the spin returns to idle through
                // onRunScoreEnd and ScoreRunEnd.
                m_GameControl.RunScoreAfterFlash(false);

                // The win display only appears when the spin as a whole won, and the win sound is
                // skipped when the control has picked a big-win type.
                if (m_GameData.m_nTotalGameMoney > 0)
                {
                    if (m_GameControl.m_eBigWinType == Public.BigWinType.BigWinType_None)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngYouWon);
                    }
                    m_WinShow.FadeIn(5, m_GameData.m_nTotalGameMoney, m_GameControl.m_eBigWinType, null);
                }
            }
        }



        #endregion


        void ScoreRunEnd()
        {
            // Back to eIdle first, so an auto-bet onClickSpin at the end of this method is
            // accepted.
            doStateIdle();

            // History is updated with the bonus flag, bet and server score of the finished spin.
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_GameData.m_hasBonus, m_nTotalBet, m_GameData.m_nServerScore, 1);

            // Clears the total shown during the spin, so the next spin counts from 0.
            m_iTotalWin = 0;

            // Sends a packet holding the single byte 23, built through PacketUtility.Combine, once
            // the score has finished.
            byte[] data = PacketUtility.Instance.Combine(new byte[][] { new byte[] { 23 } });
            GameNetworkMgr.Current.SendToGameServer(data);



            if (!offlineMode)
            {
                // The balance is replaced with the server's figure, which also undoes the local
                // deduction made in onClickSpin.
                Lobby.BasicInfo.Money = m_GameData.m_nServerMoney;
            }

			m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
			m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);

            // With auto bet on, the next spin starts from inside this callback.
            if (m_GameControl.IsAutoBet (true))
            {
                onClickSpin();
            }
        }


        /// <summary>
        /// 呼叫一下送給伺服器直接取得結果
        ///伺服器取得結果後先執行checkServerPacketNoRun
        ///把轉動結果的targets抓出來製作中間版轉動結果的targets（用來操作轉軸轉動而已）
        ///1.把結果送回裡面布穀圖
        ///2.讓滾輪停下來成為函式內傳的陣列內容
        ///3.更新玩家金錢
        ///4.開啟轉動按鈕
        /// </summary>
        #region 進入點

         void checkServerPacketNoRun()
        {
            // 把伺服器回傳的Data拿出來

            m_CurrentRoundData = m_GameData.m_RoundDataList[0];
            // Only the first round in the list is used; later rounds are not played in this mode.
            recvBetReturn_Target = m_CurrentRoundData.getTargets();

            // 判斷是否有合併圖像
            recvBetReturn_changeMergeTarget = changeMergeIcon(recvBetReturn_Target, false);

            // 把圖Icon塞到布穀中讓他跑跑看
            m_NormalGameSlotBarMgr.setIconWithHasChangeMerge(recvBetReturn_changeMergeTarget);

            // The balance is set from the server at once instead of after a final score.
            if (!offlineMode)
            {
                // 把星幣加上去
                Lobby.BasicInfo.Money = m_GameData.m_nServerMoney;
            }

            // Buttons are enabled straight away because no show states run in this mode.
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
        }

        void setNormalGameSlotData()
        {
            // Does nothing for an empty list or when the first round is not a normal round.
            if (m_GameData.m_RoundDataList == null || m_GameData.m_RoundDataList.Count <= 0) return;
            if (m_GameData.m_RoundDataList[0].getRoundType() != GameData.RoundType.eNormal) return;

            // The normal round is also kept in m_NormalGameTempRoundData because
            // m_CurrentRoundData moves on to later rounds while Update still needs it for the
            // enter sequences.
            m_NormalGameTempRoundData = m_GameData.m_RoundDataList[0];
            m_CurrentRoundData = m_GameData.m_RoundDataList[0];
			
            setSlotRecvTarget();
        }

        /// <summary>
        /// Both setters only delegate; the current round's type decides whether targets go to the
        /// free reels or to the wheel.
        /// </summary>
        void setFreeGameSlotData()
        {
            setSlotRecvTarget();
        }
        void setBonusGameWheelData()
        {
            setSlotRecvTarget();
        }
        

        void setSlotRecvTarget()
        { 
            // With no current round, no targets are sent anywhere.
            if (m_CurrentRoundData == null)  return;

            int[] target = m_CurrentRoundData.getTargets();

            if (m_CurrentRoundData.getRoundType() == GameData.RoundType.eNormal)
            {
                //轉動結果陣列值交給轉軸
                m_NormalGameChangeTarget = changeMergeIcon(target, false);
                // m_NormalGameChangeTarget keeps the merged board for setFrameEffectData when the
                // show starts.
                m_NormalGameSlotBarMgr.recvTarget(m_NormalGameChangeTarget);
            }
            else if (m_CurrentRoundData.getRoundType() == GameData.RoundType.eFreeGame)
            {
                // Free-game rounds are merged in free-game mode, as the random free board was in
                // gameInitialFreeGame.
                m_FreeGameChangeTarget = changeMergeIcon(target, true);
                m_FreeGameSlotBarMgr.recvTarget(m_FreeGameChangeTarget);
            }
            else if (m_CurrentRoundData.getRoundType() == GameData.RoundType.eBonusGame)
            {
                //判斷轉盤是不是第一次轉動
                // 1. 第一次轉動
                //      老主機如果為進去BonusGame首局且贏分的話
                //      會直接從進入遊戲的前一個狀態往Show直接扯開, 畫面會不一樣
                //      所以Main機要設一個變成True, 分數跑, 搭配盤面畫面為直接亮起(流粉點不用亮)
                // 2. 第二次以上
                //      可自行運作
                bool bIsFisrtTime = false;
                // The wheel is told it is on its first round only while the state is still
                // eEnterBonusGame; from eBonusGameChangeNext the flag is false.
                if (m_GameState == eGameState.eEnterBonusGame)
                {
                    bIsFisrtTime = true;
                }
                // The wheel gets the raw targets, with no merging.
                m_BonusGameWheelMgr.recvTarget(target, bIsFisrtTime);
            }
        }

        /// <summary>
        /// One 20-cell buffer reused by every changeMergeIcon call. Every array it has returned,
        /// including m_NormalGameChangeTarget and m_FreeGameChangeTarget, is this same object and
        /// holds the latest result.
        /// </summary>
        int[] changeMergeIcon_temp = new int[20];
        int[][] changeMergeIcon_temp2;

        /// <summary>
        /// 會把12個普通獎項 & 8個免費遊戲 & 10個點數中佔格數大於兩格的 題做 
        /// 把A0A1 B0B1 C0C1 D0D1 A0A1 B0B1合在一起
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        int[] changeMergeIcon(int[] target, bool freeGameMode)
        {
            // changeIcons returns a grid indexed [column][row]; the loop flattens it row by row
            // with 5 columns, so cell 7 takes temp2[2][1], column 2 of row 1.
            changeMergeIcon_temp2 = m_MergeMegaIconMgr.changeIcons(target, freeGameMode);
            for (int i = 0; i < changeMergeIcon_temp.Length; ++i)
            {
                changeMergeIcon_temp[i] = changeMergeIcon_temp2[i % 5][i / 5];
            }

            return changeMergeIcon_temp;
        }
        
        void checkAndRemoveRoundDataList()
        {
            // 將已經開過的RoundData刪掉
            if (m_GameData.m_RoundDataList.Count > 0) m_GameData.m_RoundDataList.RemoveAt(0);

            // 載下個RoundData資料
            if (m_GameData.m_RoundDataList.Count > 0)
            {
                // These counts are read before m_CurrentRoundData moves on, so they come from the
                // normal round just finished: 3 free icons set m_CurrentFreeGameCount to 3, and at
                // least 4 bonus icons reset the bonus counter to 0.
                if (m_GameState == eGameState.eNormalGameCheck)
                {
                    if (isAddFreeGame())
                    {
                        m_CurrentFreeGameCount = getCurrentRoundGetFreeGameCount();
                    }
                    else if (isAddBonusGame())
                    {
                        m_CurrentBonusGameCount = 0;
                    }
                }

                // From here on m_CurrentRoundData is the next round, and every later show and
                // setter works on it.
                m_CurrentRoundData = m_GameData.m_RoundDataList[0];
                GameData.RoundType nextIsRoundType = m_CurrentRoundData.getRoundType();

                if (m_GameState == eGameState.eNormalGameCheck)
                {
                    // From the normal check, a following free or bonus round starts the matching
                    // enter sequence.
                    if (nextIsRoundType == GameData.RoundType.eFreeGame)
                    {
                        doStateEnterFreeGame();
                    }
                    else if (nextIsRoundType == GameData.RoundType.eBonusGame)
                    {
                        doStateEnterBonusGame();
                    }
                }
                else if (m_GameState == eGameState.eFreeGameCheck)
                {
                    if (nextIsRoundType == GameData.RoundType.eFreeGame)
                    {
                        // Between free spins the fireworks are stopped before the next spin
                        // starts.
                        m_FreeGameFireworkMgr.stopParticle();
                        doStateFreeGameRun();
                    }
                }
                else if (m_GameState == eGameState.eBonusGameCheck)
                {
                    if (nextIsRoundType == GameData.RoundType.eBonusGame)
                    {
                        // Another bonus round changes the wheel to the next round instead of
                        // leaving the bonus game.
                        doStateBonusGameChangeNext();
                    }
                }
            }
            else
            {
                // With nothing left, the check state decides how to leave: the final score from
                // the normal check, the exit transition from the free or bonus check.
                if (m_GameState == eGameState.eNormalGameCheck)
                {
                    doStateFinalScore();
                }
                else if (m_GameState == eGameState.eFreeGameCheck)
                {
                    doStateEndFreeGame();
                }
                else if (m_GameState == eGameState.eBonusGameCheck)
                {
                    doStateEndBonusGame();
                }
            }
        }

        void doFreeGameStartRunAndSetData()
        {
            // Targets are given to the freshly reset free reels before startRun, unlike the normal
            // reels, which get theirs when the reply arrives.
            m_FreeGameSlotBarMgr.reset();
            setFreeGameSlotData();

            // 視窗把布谷開啟
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStart);
            // Free spins use the same start sound and rolling music as normal spins;
            // onFreeGameSlotEnd stops the music.
            SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngRoll, 6, false);
            m_FreeGameSlotBarMgr.startRun();
        }
        void doBonusGameStartRun()
        {
            // Starts the wheel; it reports back through onBonusWheelEnd.
            m_BonusGameWheelMgr.play();
        }

        /// <summary>
        /// Called by the trail line and single icon managers for each cell to light; the frame
        /// effect and the single icon are shown for the same position and icon type.
        /// </summary>
        public void setFrameEffectAndSingleIconShow(int pos, int iconType)
        {
            m_FrameEffectMgr.showEffect1x1(pos, iconType);

            m_SingleIconMgr.showSingleIcon(pos, iconType);
        }
        public void setChangeBigFrame()
        {
            m_FrameEffectMgr.changeBigFrame();
        }
        void setFrameEffectData(int[] changeTarget, GameData.RoundData roundData)
        {
            if (roundData == null) return;
            // PrizeEffectData combines the merged board, the raw targets and the round's prize
            // positions into lists of 1x1 frames and big frames for the frame manager.
            m_PrizeEffectData.setData(changeTarget, roundData.getTargets(), roundData.getShowPrizeEffectPos());
            
            m_FrameEffectMgr.setShowFrameEffectPos(m_PrizeEffectData.getListFrameEffect1x1(), m_PrizeEffectData.getListFrameEffectBig()); 
        }
        void setSingleIconData(GameData.RoundData roundData)
        {
            if (roundData == null) return;

            // The single icon manager gets the same prize positions as the frame effects.
            m_SingleIconMgr.setData(roundData.getShowPrizeEffectPos());
        }
        void setTrailLineShow(GameData.RoundData roundData)
        {
            if (roundData == null) return;

            // Lines are drawn from the round's line data over the raw targets.
            m_TrailLineMgr.SetLine(roundData.getLineData(), roundData.getTargets());
        }

        void setSingleIconAniShowInSequence(GameData.RoundData roundData, int iconType)
        {
            // There is no null check here, so roundData must be set; callers pass the normal round
            // kept in m_NormalGameTempRoundData or the current free round.
            m_SingleIconMgr.setSingleIconsShowInSequence(roundData.getTargets(), iconType);
        }


        void playPrizeSound(long totalBet, long totalWin)
        {
            // Picks one of three prize sounds by win size: with a bet of 1000, a win of 12000
            // plays ngPrize3, 2500 plays ngPrize2 and 1500 plays ngPrize1. With a bet of 0 every
            // win takes the first branch.
            if (totalWin >= (totalBet * 10))
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngPrize3);
            }
            else if (totalWin >= (totalBet * 2))
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngPrize2);
            }
            else
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngPrize1);
            }
        }
        void playNumSound()
        {
            // Start and stop use the same arguments, so stopNumSound ends the sound started here.
            SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngNum, 7, false);
        }
        void stopNumSound()
        {
            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.ngNum, 7, false);
        }

        void XMainLog(string function, string reason)
        {
        }

        #endregion

        #region FreeGame

        int currentFreeGameCount = 0;
        /// <summary>
        /// Negative values are clamped to 0, so taking one off at 0 leaves 0.
        /// </summary>
        public int m_CurrentFreeGameCount
        {
            get
            {
                return currentFreeGameCount;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                currentFreeGameCount = value;
            }
        }
        /// <summary>
        /// Target for the free-game counter while new free games are counted up; set in
        /// doStateCheckFreeGameGetFreeGame.
        /// </summary>
        int m_nTempTotalFreeGameCount = 0;
        void showFreeGameCount(int value)
        {
            // Shows the counter before setting it, so the number is visible even after
            // hideFreeGameCound.
            m_FreeGameRoundNumberMgr.show();
            m_FreeGameRoundNumberMgr.SetNumber(value);
        }
        void minusOneFreeGameCound()
        {
            // Takes one off through the clamping property, then shows the new value.
            m_CurrentFreeGameCount--;
            m_FreeGameRoundNumberMgr.show();
            m_FreeGameRoundNumberMgr.SetNumber(m_CurrentFreeGameCount);
        }
        void hideFreeGameCound()
        {
            m_FreeGameRoundNumberMgr.hide();
        }

        // true : 是FreeGame再FreeGame
        // false : 不是
        bool isAddFreeGame()
        {
            // Round抽中的FreeGame數量
            if (getCurrentRoundGetFreeGameCount() > 0)
            {
                // Any free icon on the current round counts as a free-game award; the count itself
                // is how many free games are added.
                return true;
            }

            return false;
        }

        // data的圖
        int getCurrentRoundGetFreeGameCount_FGCount = 0;
        int getCurrentRoundGetFreeGameCount()
        {
            // The result goes through a field that is set to 0 first, so a null current round
            // gives 0.
            getCurrentRoundGetFreeGameCount_FGCount = 0;

            if (m_CurrentRoundData != null)
            {
                getCurrentRoundGetFreeGameCount_FGCount = m_CurrentRoundData.getFreeGameIconCount();
            }

            return getCurrentRoundGetFreeGameCount_FGCount;
        }





        #endregion

        #region BonusGame

        int currentBonusGameCount = 0;
        /// <summary>
        /// Negative values are clamped to 0, like the free-game counter.
        /// </summary>
        public int m_CurrentBonusGameCount
        {
            get
            {
                return currentBonusGameCount;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                currentBonusGameCount = value;
            }
        }
        void showBonusGameCount(int value)
        {
            // Unlike showFreeGameCount, this only sets the number and does not call show.
            m_BonusGameRoundNumberMgr.SetNumber(value);
        }
        void addOneBonusGameCound()
        {
            // Increments through the property, then displays: 0 becomes 1 for the first bonus
            // round.
            m_CurrentBonusGameCount++;
            m_BonusGameRoundNumberMgr.SetNumber(m_CurrentBonusGameCount);
        }

        // true : 是BonusGame再BonusGame
        // false : 不是
        bool isAddBonusGame()
        {
            // Round抽中的BonusGame數量
            if (getCurrentRoundGetBonusGameCount() >= 4)
            {
                // Needs at least 4 bonus icons, where free games need only one icon.
                return true;
            }

            return false;
        }

        // data的圖
        int getCurrentRoundGetBonusGameCount_BGCount = 0;
        int getCurrentRoundGetBonusGameCount()
        {
            // Same pattern as the free-game count: the field is reset first, so a null round gives
            // 0.
            getCurrentRoundGetBonusGameCount_BGCount = 0;

            if (m_CurrentRoundData != null)
            {
                getCurrentRoundGetBonusGameCount_BGCount = m_CurrentRoundData.getBonusGameIconCount();
            }

            return getCurrentRoundGetBonusGameCount_BGCount;
        }

        #endregion


        /// <summary>
        /// Both hold the shared changeMergeIcon_temp buffer, so each reads whatever the last
        /// changeMergeIcon call wrote.
        /// </summary>
        int[] m_NormalGameChangeTarget;
        int[] m_FreeGameChangeTarget;

        /// <summary>
        /// Sum of the wins shown so far in this spin, written to the panel's scoreValue after each
        /// round and cleared by ScoreRunEnd.
        /// </summary>
        public long m_iTotalWin = 0;

        private void testSetBet()
        {
            // Gives test spins a bet of 1000 when none is set.
            if (m_GameControl.totalBetValue <= 0)
            {
                m_GameControl.totalBetValue = 1000;
            }
        }

        /// <summary>
        /// Counter stepped by testPanelSpin; it is separate from the local of the same name in
        /// RxEnterRoom.
        /// </summary>
        int ran = 0;
        /// <summary>
        /// Test entry point: replaces btTest with a canned reply picked by type, sets a bet if
        /// needed and spins.
        /// </summary>
        public void testPanelSpin(int type)
        {
            // Types 0 to 25 each set a canned reply; any other type keeps the previous btTest.
            if (type == 0)
            {
                //Normal
                btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10, //0
                                    10,2,3,3,1,
                                    1,1,3,3,1,
                                    1,7,7,6,6,//10
                                    2,7,7,6,6,
                                    2,//20										
                                    };
            }
            else if (type == 1)
            {
                //FG
                btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10, //0
                                    10,1,1,1,1,
                                    4,1,1,1,1,
                                    3,1,1,6,6,//10
                                    2,1,1,6,6,
                                    2,//20										
                                    };
            }
            else if (type == 2)
            {
                //BG
                btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10, //0
                                    10,1,1,1,1,
                                    4,1,1,1,1,
                                    1,1,1,6,1,//10
                                    1,1,1,6,1,
                                    1,//20										
                                    };
            }
            else if (type == 3)
            {
                //WildReel
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,4,4,4,2,
                                        1,4,4,2,7,
                                        6,6,6,2,7,//10
                                        2,4,2,2,3,
                                        3,//20										
                                        };
            }
            else if (type == 4)
            {
                //MegaReel
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,2,2,5,5,
                                        5,2,2,5,5,
                                        5,2,3,1,6,//10
                                        5,3,2,6,4,
                                        7,//20										
                                        };
            }
            else if (type == 5)
            {
                //MegaReel
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,2,2,2,4,
                                        5,5,4,6,2,
                                        4,3,4,1,4,//10
                                        4,3,2,6,4,
                                        4,//20										
                                        };
            }
            else if (type == 6)
            {
                //MegaReel
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,5,5,7,4,
                                        5,5,5,5,7,
                                        3,7,2,6,3,//10
                                        5,7,1,2,3,
                                        4,//20										
                                        };
            }
            else if (type == 7)
            {
                //MegaReel
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,1,1,7,2,
                                        7,1,1,7,6,
                                        2,4,7,4,3,//10
                                        5,6,7,2,6,
                                        3,//20										
                                        };
            }
            else if (type == 8)
            {
                //BonusGame結果, 共連兩局
                btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10,
                                    10,9,9,3,4,
                                    5,9,9,7,2,
                                    3,7,3,6,4,
                                    5,4,2,3,9,
                                    9,

                                    4,2,3,3,3,
                                    3,3,3,3,3,
                                    7,7,6,6,6,
                                    5,2,6,6,6,
                                    7,6,6,6,6,
                                    6,6,6,6,6,
                                    7,6,6,6,6,
                                    3,6,6,6,6,
                                    7,2,2,2,3,
                                    4,2,2,2,3,
                                    6,2,2,2,5,
                                    4,7,7,7,5,
                                    2,1,1,1,1,
                                    3,4,4,4,4,
                                    3,4,4,4,4,
                                    4,4,4,4,4,
                                    7,2,5,5,5,
                                    3,2,5,5,5,
                                    3,5,7,7,7,
                                    4,2,7,7,7,
                                    3,3,3,3,7,
                                    3,3,3,3,2,
                                    3,3,3,3,5,
                                    4,6,6,6,6
                                    };
            }
            else if (type == 9)
            {
                //FreeGame結果, 共連兩局
                btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10, //0
                                    10,5,6,5,4,
                                    5,2,2,1,2,
                                    3,6,6,6,4,//10
                                    5,6,6,6,9,
                                    9,//20 

                                    4,3,3,3,3,//0
                                    1,3,3,3,3,
                                    3,3,3,3,3,//10
                                    3,1,3,3,3,
                                    3,7,5,5,5,//20
                                    7,5,5,5,5,
                                    7,4,5,5,5,//30
                                    6,4,9,9,9,
                                    9,5,7,7,7,//40
                                    1,7,7,7,7,
                                    6,7,7,7,7,//50
                                    6,2,6,6,6,
                                    6,4,4,2,2,//60
                                    2,4,1,4,4,
                                    4,4,1,4,4,//10
                                    4,4,3,4,4,
                                    4,2,2,1,1,//20
                                    1,3,3,1,1,
                                    1,3,3,1,1,//30
                                    1,4,3,7,6,
                                    5,5,6,5,6,//70
                                    6,1,2,2,2,
                                    2,1,2,2,2,//80
                                    3,2,2,2,2,
                                    5
                                    };
            }
            else if (type == 10)
            {
                //Back one
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,8,8,2,2,
                                        3,2,2,6,2,
                                        3,5,7,3,6,//10
                                        4,7,4,2,8,
                                        8,10,20,20,30,//20
                                        10,20,10,20,30,
                                        41,52,63,20,11,//30
                                        16,22,31,14,62,
                                        51,42,45,61,26,//40
                                        33,22,34,16,10,
                                        24,31,42,1,35,//50
                                        24,56,//20										
                                        };
            }
            else if (type == 11)
            {
                //Back one(new)
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,5,6,6,7,
                                        3,4,6,6,2,
                                        3,5,7,3,8,//10
                                        8,7,4,2,8,
                                        8,12,34,20,15,//20
                                        62,1,34,//20										
                                        };
            }
            else if (type == 12)
            {
                //畫兩個3*1縱向1格橫向4格
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,6,6,6,4,
                                        5,5,5,4,2,
                                        1,5,5,5,7,//10
                                        5,7,2,7,3,
                                        7,//20										
                                        };
            }
            else if (type == 13)
            {
                //畫2個2*2, 都是橫向2格縱向2格
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,7,7,6,4,
                                        5,7,7,5,2,
                                        3,4,2,4,6,//10
                                        5,6,8,8,7,
                                        5,//20										
                                        };
            }
            else if (type == 14)
            {
                //FreeGame滿版-->滿版滿版滿版滿版格
                btTest = new byte[] { 20, 0, 0, 20, 
                                    1,0,0,10,
                                    10,5,5,6,6,
                                    5,5,5,6,6,
                                    3,6,2,3,4,
                                    5,3,2,6,9,
                                    9,

                                    4,2,2,2,4,
                                    4,2,2,2,3,
                                    7,3,3,3,3,
                                    5,3,3,3,3,
                                    7,5,9,9,9,
                                    5,5,9,9,9,
                                    4,5,9,9,9,
                                    4,9,9,9,9,
                                    5,7,7,7,1,
                                    4,6,6,6,6,
                                    7,6,6,6,6,
                                    2,6,6,6,6,
                                    5,2,3,3,3,
                                    3,5,6,6,6,
                                    7,7,6,6,6,
                                    5,5,6,6,6,
                                    4,2,3,3,3,
                                    3,3,3,3,3,
                                    7,7,6,6,6,
                                    5,2,6,6,6,
                                    3,3,2,2,2,
                                    4,6,2,2,2,
                                    6,4,4,4,7,
                                    4,4,4,4,5,
                                    5,2,2,2,3,
                                    3,2,2,2,6,
                                    7,7,6,6,6,
                                    5,5,6,6,6,
                                    6,2,2,2,3,
                                    5,7,7,7,7,
                                    4,7,7,7,7,
                                    5,7,7,7,7,
                                    5,7,7,7,3,
                                    1,7,7,7,6,
                                    3,7,4,4,4,
                                    5,5,4,4,4,
                                    5,2,2,2,3,
                                    3,2,2,2,6,
                                    3,7,3,3,3,
                                    5,5,3,3,3,
                                    6,2,2,2,3,
                                    4,2,2,2,6,
                                    6,7,1,1,1,
                                    2,5,1,1,1,
                                    4,2,2,2,2,
                                    6,2,4,4,4,
                                    5,7,4,4,4,
                                    6,5,4,4,4,
                                    3,2,2,2,3,
                                    2,2,2,2,6,
                                    3,2,2,2,2,
                                    5,5,2,2,2,
                                    5,7,7,7,7,
                                    3,7,7,7,7,
                                    3,7,4,4,4,
                                    5,5,4,4,4,
                                    5,2,4,4,4,
                                    7,2,4,4,4,
                                    3,7,4,4,4,
                                    5,7,7,7,7
									 };
            }
            else if (type == 15)
            {
                //FS滿版滿版滿版滿版格
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10,
                                        10,
                                        6,8,8,8,8,
                                        6,8,8,8,8,
                                        5,8,8,8,8,
                                        7,8,8,8,8,

                                        0,12,0,34,0,
                                        56,0,70,1,23,
                                        45,1,33,44,1,
                                        0,11,1,30,10,
                                        2,46,60,26,2,
                                        34,22,3,2,45,
                                        61,55,2,56,12,
                                        34,3,10,22,31,
                                        45,3,14,45,36,
                                        50,3,10,20,30,
                                        40,3,75,65,55,
                                        45
                                        };
            }
            else if (type == 16)
            {
                //normal adv 6戳
                // [1,2,7,4,5]
                // [3,2,2,6,1]
                // [1,2,2,6,4]
                // [3,7,6,5,6]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        1,2,7,4,5,
                                        3,2,2,6,1,
                                        1,2,2,6,4,
                                        3,7,6,5,6
                                        };
            }
            else if (type == 17)
            {
                //normal adv WR
                // [3,3,3,4,5]
                // [2,3,3,6,1]
                // [3,3,4,5,6]
                // [4,3,7,6,5]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        3,3,3,4,5,
                                        2,3,3,6,1,
                                        3,3,4,5,6,
                                        4,3,7,6,5,
                                        6
                                        };
            }
            else if (type == 18)
            {
                //norma adv FS(2>0>1>0)
                // [7,2,6,7,5]
                // [7,6,3,1,2]
                // [4,4,1,2,3]
                // [4,4,5,2,6]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        7,2,6,7,5,
                                        7,6,3,1,2,
                                        4,4,1,2,3,
                                        4,4,5,2,6
                                        };
            }
            else if (type == 19)
            {
                //normal adv BG(6),(7,)
                // [3,1,1,2,5]
                // [1,1,1,6,1]
                // [6,5,2,6,7]
                // [3,7,6,5,6]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        3,1,1,2,5,
                                        1,1,1,6,1,
                                        6,5,2,6,7,
                                        3,7,6,5,6
                                        };
            }
            else if (type == 20)
            {
                //normal adv WI
                // [1,5,5,6,7]
                // [4,5,5,6,1]
                // [3,5,2,6,5]
                // [3,7,6,5,6]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        1,5,5,6,7,
                                        4,5,5,6,1,
                                        3,5,2,6,5,
                                        3,7,6,5,6
                                        };
            }
            else if (type == 21)
            {
                //normal adv EX
                // [6,1,6,6,5]
                // [7,5,6,6,1]
                // [4,6,2,3,5]
                // [6,1,2,7,2]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        6,1,6,6,5,
                                        7,5,6,6,1,
                                        4,6,2,3,5,
                                        6,1,2,7,2
                                        };
            }
            else if (type == 22)
            {
                //normal adv 20G
                // [7,1,3,7,5]
                // [7,5,7,7,1]
                // [6,3,7,7,7]
                // [2,3,3,7,4]
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10, //0
                                        10,
                                        7,1,3,7,5,
                                        7,5,7,7,1,
                                        6,3,7,7,7,
                                        2,3,3,7,4
                                        };
            }
            else if (type == 23)
            {
                //free test
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10,
                                        10,
                                        2,9,9,9,9,
                                        2,9,9,9,9,
                                        6,5,3,2,5,
                                        3,2,6,7,2,

                                        4,3,3,3,3,
                                        2,3,3,3,3,
                                        7,3,3,3,3,
                                        5,3,3,3,3,
                                        4,3,3,3,3,
                                        4,9,9,9,9,
                                        2,9,9,9,9,
                                        5,9,9,9,9,
                                        5,7,7,7,7,
                                        5,7,7,7,7,
                                        4,2,2,2,2,
                                        7,2,2,2,2,
                                        5,7,7,7,7,
                                        7,6,6,6,6,
                                        7,6,6,6,6,
                                        2,6,6,6,6,
                                        3,4,4,4,4,
                                        6,4,4,4,4,
                                        6,2,2,2,2,
                                        3,2,2,2,2,
                                        5,7,7,7,7,
                                        4,6,6,6,6,
                                        7,6,6,6,6,
                                        2,6,6,6,6,
                                        7,7,7,7,7,
                                        5,7,7,7,7,
                                        4,7,7,7,7,
                                        4,1,1,1,1,
                                        4,2,2,2,2,
                                        7,2,2,2,2,
                                        6,7,7,7,7,
                                        5,7,7,7,7,
                                        4,1,1,1,1,
                                        4,3,3,3,3,
                                        7,3,3,3,3,
                                        5,3,3,3,3,
                                        3,6,6,6,6,
                                        3,6,6,6,6,
                                        4,6,6,6,6,
                                        6,6,6,6,6,
                                        5,7,7,7,7,
                                        4,6,6,6,6,
                                        7,6,6,6,6,
                                        2,6,6,6,6,
                                        4,2,2,2,2,
                                        7,2,2,2,2,
                                        6,4,4,4,4,
                                        6,4,4,4,4,
                                        5,2,2,2,2,
                                        4,3,3,3,3,
                                        7,3,3,3,3,
                                        5,3,3,3,3,
                                        3,6,6,6,6,
                                        2,6,6,6,6,
                                        6,2,2,2,2,
                                        4,2,2,2,2,
                                        7,7,7,7,7,
                                        4,6,6,6,6,
                                        7,6,6,6,6,
                                        2,6,6,6,6,
                                        5,3,3,3,3,
                                        6,3,3,3,3,
                                        5,3,3,3,3,
                                        6,4,4,4,4,
                                        4,5,5,5,5,
                                        4,5,5,5,5,
                                        7,5,5,5,5,
                                        2,5,5,5,5,
                                        3,6,6,6,6,
                                        3,6,6,6,6,
                                        4,2,2,2,2,
                                        4,2,2,2,2,
                                        5,7,7,7,7,
                                        4,6,6,6,6,
                                        7,6,6,6,6,
                                        2,6,6,6,6,
                                        4,2,2,2,2,
                                        2,7,7,7,7,
                                        5,7,7,7,7,
                                        4,7,7,7,7
									    };
            }
            else if (type == 24)
            {
                //normal adv FS BG WR
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10,
                                        10,
                                        9,9,6,6,6,
                                        5,5,6,6,4,
                                        6,5,7,2,5,
                                        3,2,6,7,7,
                                        6,1,3,3,3,
                                        7,3,3,3,3,
                                        5,5,7,7,7,
                                        4,6,7,7,7,
                                        5,7,7,7,7,
                                        5,7,7,7,7,
                                        4,1,2,2,2,
                                        7,4,2,2,2
                                        };
            }
            else if (type == 25)
            {
                //滿格10連勝
                btTest = new byte[] { 20, 0, 0, 20,
                                        1,0,0,10,
                                        10,
                                        6,5,7,8,8,
                                        6,2,7,7,7,
                                        5,4,5,5,5,
                                        8,8,6,2,7,
                                        20,1
                                        };
            }
			// Counts 0, 1, 2, 3 and then wraps back to 0.
			ran ++;
			if(ran >= 4){
				ran = 0;
			}
            // A bet is set before the spin, because the online branch of onClickSpin compares the
            // balance with totalBetValue.
            testSetBet();
            // Goes through the normal spin path, which uses btTest only when offlineMode is set.
            onClickSpin();
        }
    }
}
