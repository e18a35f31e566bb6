/*
 * Runs one slot-machine scene as a singleton MonoBehaviour. It takes server packets (or TestPanel
 * data when offline), hands each round's reel targets to SlotBarMgr, and steps a per-frame state
 * machine in Update through win display, bonus entry, bonus rounds and the return to idle. The
 * shared counters m_nStep, m_nTick and m_nTick2 time each stage in frames and are zeroed on most
 * stage changes. A spin starts in onBtnPlayClick, which sends the bet; the reply reaches
 * RcvGameDataStart through NetworkHandle and sets m_bRecvData so eRollRun can stop the reels, and
 * SlotBarMgr's onSlotEnd callback moves play to eShow. The run ends when m_GameControl's
 * onRunScoreEnd leads to doStageIdle, which takes the balance from the server data and may start
 * the next spin for auto-play.
 */
using UnityEngine;
using Utility;

using Public;

namespace Elveria
{
/// <summary>
/// Outside code enters through the overridden GameInstance hooks NewGameInitialData, NetworkHandle
/// and backToSelector. Everything else runs from Unity's Awake, Start, Update and OnDestroy, or
/// from callbacks wired in Awake.
/// </summary>
public class GameRoot : GameInstance
{
    /// <summary>
    /// When true, Start builds the board from TestPanel data, SendBet routes to TestPanel instead
    /// of the network, the balance check before a spin is skipped, and Update calls RunTest each
    /// frame to cap the frame rate. Awake copies the flag to m_GameControl.offlineMode.
    /// </summary>
    public bool m_bOffline;
    /// <summary>
    /// When true, a received result skips the reel display and goes straight to doStageIdle, and
    /// onBtnPlayClick does not start the reels. doStageIdle also raises the auto-play count text by
    /// one while it is positive.
    /// </summary>
    public bool m_bCheckScore;
    /// <summary>
    /// Gates every m_lRecord and m_nRecord field below. RecordInit resets them in
    /// NewGameInitialData, RcvGameDataStart adds to them for each result, and RecodeWrite logs
    /// them.
    /// </summary>
    private bool m_bRecordMode;
    /// <summary>
    /// Set by RecodeWrite so that backToSelector and OnDestroy write the summary at most once;
    /// RecordInit clears it.
    /// </summary>
    private bool m_bIsRecodeWrite;
    /// <summary>
    /// Balance at RecordInit time, taken from Silver in silver mode and from Money otherwise, so it
    /// matches the currency that RecodeWrite prints as the final balance.
    /// </summary>
    private long m_lRecordInitTotalMoney;
    private long m_lRecordTotalBet;
    private long m_lRecordTotalWin;
    private int m_nRecordTotalPlayCount;
    private int m_nRecordTotalBonusCount;
    /// <summary>
    /// Number of cells holding icon value 10 in the first round of a result that has no bonus. It
    /// is reset for every received result and logged when it reaches 3 or more.
    /// </summary>
    private int m_nCheckBonusIconCount;
    /// <summary>
    /// Decimal bytes of the last received packet joined with commas, with " &gt; " inserted after
    /// the byte at index 8. Record-mode log lines use it.
    /// </summary>
    private string DebugStr = string.Empty;
    public TestPanel m_TestPanel;
    public GameData m_GameData;
    public GameBasicData m_GameBasicData;

    public SlotBarMgr m_SlotBarMgr;
    public BonusFrameMgr m_BonusFrameMgr;
    public IconAniMgr m_IconAniMgr;
    public IconFrameMgr m_IconFrameMgr;
    public Add20PercentMgr m_Add20PercentMgr;
    public CParticleEffect m_ParticleEffect;
    public GemTipMgr m_GemTipMgr;
    public TransformSceneMgr m_TransformSceneMgr;
    public RoundAniMgr m_RoundAniMgr;
    public BonusGameMgr m_BonusGameMgr;
    public ColorEffect m_colorBonusBg;
    public GameObject m_goLuckyWin;
    public ScoreRun m_ScoreRun;
    public CGameControlMgr m_GameControl;
    public CWinShowMgr m_WinShow;
    /// <summary>
    /// Sampled from the control when a spin starts. It shortens the automatic stop in eRollRun from
    /// 60 to 50 frames and is passed on to SetStop.
    /// </summary>
    private bool m_IsTurbo;
    /// <summary>
    /// Total bet captured when a spin starts. It is encoded into the bet packet, subtracted from
    /// the local balance, and fed to the history update and the record totals.
    /// </summary>
    private long m_lBetMoney;
    /// <summary>
    /// Sum of m_lWin over every round of one spin. It is added in eShow step 2 once the score has
    /// finished moving, then pushed to m_GameControl.scoreValue and to the final win display.
    /// </summary>
    private long m_lTotalWin;
    /// <summary>
    /// Win of the round on screen, copied from the round data at the moment its reel targets are
    /// set.
    /// </summary>
    private long m_lWin;
    /// <summary>
    /// Number of bonus rounds started; it is 0 for the base spin. eNextRun increments it after
    /// setting up a round, so delete stages read m_BonusDeleteIcon[m_nRound - 1] for the round just
    /// shown. A value of 9 selects the lucky-win path.
    /// </summary>
    private int m_nRound;
    /// <summary>
    /// True from the eCheck that enters the bonus until doStageIdle. It decides how eCheck routes
    /// and how long eWaitIdle waits, and it is reported to the history before it is cleared.
    /// </summary>
    private bool m_bIsInBonusGame;
    public eGameStage m_GameStage;
    /// <summary>
    /// Set when eNextRun brings m_nRound to 9, so that round's eShow uses the lucky-win object, the
    /// longer score run and the zoom. Reset clears it, which is why eNextRun sets it after calling
    /// Reset.
    /// </summary>
    private bool m_bShowLuckyWin;
    /// <summary>
    /// Frame counter inside the current step. m_nTick2 paces the icon animation in eShow step 1,
    /// and m_nStep selects the sub-step within the current stage.
    /// </summary>
    private int m_nTick;
    private int m_nTick2;
    private int m_nStep;
    /// <summary>
    /// Guards StopSlot so that SetStop is issued once per round; Reset clears it for the next
    /// round.
    /// </summary>
    private bool m_bStopSlot;
    /// <summary>
    /// Set once the result has been handed to SlotBarMgr; eRollRun counts frames only after that.
    /// It is cleared only in onBtnPlayClick, so during bonus rounds it is still true and the stop
    /// countdown starts at once.
    /// </summary>
    private bool m_bRecvData;
    /// <summary>
    /// Round being displayed, taken from m_RoundDataList[0]. eCheck later removes that element, so
    /// the next round becomes index 0.
    /// </summary>
    public SlotRoundData m_TempData;
    /// <summary>
    /// Position inside each line's prize list during eShow step 1, running from 0 to 4.
    /// </summary>
    private int roll;
    private bool m_bPlayIconAni;
    private static GameRoot m_Instance = null;

    /// <summary>
    /// Base spin path: eIdle → eRollRun → eShow → eCheck → eEnd, then eWaitIdle or straight to
    /// idle. Bonus path: eCheck → eEnterBonusGame → eNextRun → eRollRun → eShow → eCheck →
    /// eShowDeleteIcon → eNextRun, repeating until no rounds remain. It then leaves through
    /// eShowFinalDeleteIcon, or eShowLuckyWinEnd at round 9, into eEnd.
    /// </summary>
    public enum eGameStage
    {
        eIdle,
        eRollRun,
        eShow,
        eCheck,
        eEnterBonusGame,
        eExitBonusGame,
        eShowDeleteIcon,
        eNextRun,
        eShowFinalDeleteIcon,
        eShowLuckyWinEnd,
        eEnd,
        eWaitIdle
    }
    #region 錄音

    /// <summary>
    /// 錄音初始化
    /// </summary>
    private void RecordInit()
    {
        // Records the starting balance from the same currency that SendBet deducts from, then
        // zeroes the running totals.
        if (MachineSelector.isSilverMode)
        {
            m_lRecordInitTotalMoney = Lobby.BasicInfo.Silver;

        }
        else
        {
            m_lRecordInitTotalMoney = Lobby.BasicInfo.Money;
        }

        m_lRecordTotalBet = 0;
        m_lRecordTotalWin = 0;
        m_nRecordTotalPlayCount = 0;
        m_nRecordTotalBonusCount = 0;

        m_bIsRecodeWrite = false;
    }

    /// <summary>
    /// 寫出錄音紀錄
    /// </summary>
    private void RecodeWrite()
    {

        // Builds a multi-line summary and writes it through Debug.Log. The lines are start
        // balance, current balance, play count, bonus count, bonus rate, total bet and total win.
        string record = string.Empty;
        record += "初始金錢餘額 : " + m_lRecordInitTotalMoney + ", \n";
        if (MachineSelector.isSilverMode)
        {
            record += "最後金錢餘額 : " + Lobby.BasicInfo.Silver + ", \n";
        }
        else
        {
            record += "最後金錢餘額 : " + Lobby.BasicInfo.Money + ", \n";
        }

        record += "遊玩次數:" + m_nRecordTotalPlayCount + ", \n";
        record += "BONUS次數:" + m_nRecordTotalBonusCount + ", \n";
        // Float division gives a percentage; for example 3 bonuses in 200 plays gives 3 * 100 /
        // 200 = 1.5 %.
        record += "進入BONUS率:" + (((float)m_nRecordTotalBonusCount * 100) / m_nRecordTotalPlayCount) + " % , \n";
        record += "總共押注額:" + m_lRecordTotalBet + ", \n";
        record += "總共得分:" + m_lRecordTotalWin + ", \n";

        Debug.Log(record);
        m_bIsRecodeWrite = true;
    }
    #endregion
    /// <summary>
    /// Returns the cached instance, searching the scene with FindObjectOfType only when the cache
    /// is null. Awake fills the cache directly and OnDestroy clears it, so a reloaded scene picks
    /// up its new object.
    /// </summary>
    public static GameRoot instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(GameRoot)) as GameRoot;
            }
            return m_Instance;
        }

    }



    // Use this for initialization
    void Awake()
    {
        // Pushes the offline flag to the control before anything else. It then creates fresh data
        // holders and wires the three callbacks that drive stage changes: score-run end, reel end
        // and reel can-stop. These must be in place before the first spin.
        m_GameControl.offlineMode = m_bOffline;
        m_Instance = this;
        m_GameData = new GameData();
        m_GameBasicData = new GameBasicData();
        m_GameControl.onRunScoreEnd.Add(new EventDelegate(this.onRunScoreEnd));
        m_TestPanel.OnStartInit();
        m_SlotBarMgr.OnStartInit();
        // SlotBarMgr calls m_onSlotEnd when the reels have stopped, which moves play to eShow. It
        // calls m_onSlotCanStop when a stop is allowed, which turns the play button into a stop
        // button.
        m_SlotBarMgr.m_onSlotEnd = this.onSlotEnd;
        m_SlotBarMgr.m_onSlotCanStop = this.onSlotCanStop;

        m_WinShow.Init(m_WinShow.transform);

        m_BonusFrameMgr.OnStartInit();
        m_IconAniMgr.OnStartInit();
        m_IconFrameMgr.OnStartInit();
        m_Add20PercentMgr.OnStartInit();
        m_BonusGameMgr.OnStartInit();
        m_GemTipMgr.OnStartInit();
        m_RoundAniMgr.OnStartInit();
        m_TransformSceneMgr.OnStartInit();
        m_goLuckyWin.SetActive(false);
    }

    void Start()
    {
        // Only the offline build boots here. Online, the board is built when the server's initial
        // packet reaches NewGameInitialData.
        if (m_bOffline)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = 1457; //假資料用的

            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            MusicPlayer.Mute();
            //初始歷史資訊
            m_GameControl.m_HistoricalInfo.init();

            m_WinShow.SetVisible(false);


            InitMainGame(null);
        }
    }
    void OnDestroy()
    {
        m_Instance = null;
        if (m_bRecordMode && !m_bIsRecodeWrite)
        {
            RecodeWrite();
        }
    }

    /// <summary>
    /// Parses the initial packet. The scene is the byte at position 1, and the machine number is
    /// read with ByteArray.readInt at argument 3. InitMainGame then reads icon data from the same
    /// ByteArray, and the history gets it afterwards, so each reader continues where the previous
    /// one stopped. The max bet is 50 in silver mode and 20 otherwise.
    /// </summary>
    public override void NewGameInitialData(byte[] data)
    {
        m_GameControl.reset();
        //初始歷史資訊
        m_GameControl.m_HistoricalInfo.init();
        m_WinShow.SetVisible(false);

        ByteArray _data = new ByteArray(data);
        _data.position = 1;
        int _scene = _data.readUnsignedByte();


        m_GameControl.machineNo = ByteArray.readInt(_data, 3);


        m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);


        // Must come before setNewHistoricalData, which is handed _data after InitMainGame's reads.
        InitMainGame(_data);

        //設置咚咚圖
        m_GameControl.m_HistoricalInfo.setNewHistoricalData(m_GameControl.machineNo, _scene, _data);

        if (MachineSelector.isSilverMode)
        {
            m_GameControl.setMaxBet(50);
        }
        else
        {
            m_GameControl.setMaxBet(20);
        }


        if (m_bRecordMode)
        {
            RecordInit();
        }

    }

    public override void gameInitialData(byte[] data)
    {
    }

    /// <summary>
    /// Dispatches on the first byte of the packet: 20 is a spin result and 184 is history data. Any
    /// other value is ignored here.
    /// </summary>
    public override void NetworkHandle(ref byte[] data)
    {
        switch (data[0])
        {
            case 20:
                RcvGameDataStart(data);
                break;

            case 184:
                this.recvHistoricalData(ref data);
                break;
        }
    }

    /// <summary>
    /// Parses the spin result into m_GameData using the current total bet. It optionally updates
    /// record statistics, then either returns to idle in check-score mode or hands the first
    /// round's grid to the reels and sets m_bRecvData.
    /// </summary>
    public void RcvGameDataStart(byte[] data)
    {
        DebugStr = string.Empty;

        for (int i = 0; i < data.Length; i++)
        {
            DebugStr += data[i] + ",";
            // Marks the boundary after the byte at index 8 in the logged packet text.
            if (i == 8)
                DebugStr += " > ";
        }

        m_GameData.RecvGameData(data, m_GameControl.totalBetValue);


        if (m_bRecordMode)
        {
            m_nCheckBonusIconCount = 0;
            m_nRecordTotalPlayCount++;

            // Rounds after index 0 are the bonus rounds; their wins are summed only so that a
            // bonus paying 0 can be logged with its packet.
            if (m_GameData.m_bHasBonus)
            {
                long tempTotalWin = 0;
                for (int i = 1; i < m_GameData.m_RoundDataList.Count; i++)
                {
                    tempTotalWin += m_GameData.m_RoundDataList[i].m_lTotalWin;
                }

                if (tempTotalWin == 0)
                {
                    Debug.Log("有0分的Bonus! 封包 : " + DebugStr);
                }
                m_nRecordTotalBonusCount++;
            }
            else
            {
                // Scans every cell of the first round's grid, column by column, counting icon
                // value 10 for the log below.
                int rollID = m_GameData.m_RoundDataList[0].m_IconData.Length;
                int tempRow = 0;
                for (int i = 0; i < rollID; i++)
                {
                    tempRow = m_GameData.m_RoundDataList[0].m_IconData[i].Length;
                    for (int j = 0; j < tempRow; j++)
                    {
                        if (m_GameData.m_RoundDataList[0].m_IconData[i][j].m_Icon == 10)
                        {
                            m_nCheckBonusIconCount += 1;
                        }
                    }
                }

                if (m_nCheckBonusIconCount >= 3)
                {
                    Debug.Log("沒有進BONUS，BONUS圖示數量 : " + m_nCheckBonusIconCount + " , 封包 : " + DebugStr);
                }
            }
            // Adds the bet captured at spin start and the server's reported score for this result.
            m_lRecordTotalBet += m_lBetMoney;
            m_lRecordTotalWin += m_GameData.m_nServerScore;
        }


        // In check-score mode the result is not shown and play returns to idle straight away.
        if (m_bCheckScore)
        {
            doStageIdle();
        }
        else
        {
            m_TempData = m_GameData.m_RoundDataList[0];

            if (m_GameData.m_bHasBonus)
            {
                // With a bonus pending, icon value 10 is passed to SetDeleteNextCanShowIcon before
                // the targets are set, as eNextRun does with its own values.
                m_SlotBarMgr.SetDeleteNextCanShowIcon(10);
            }

            m_SlotBarMgr.RecvTarget(m_TempData.m_IconData);
            m_lWin = m_TempData.m_lTotalWin;
            m_bRecvData = true;
        }
    }

    /// <summary>
    /// Test variant of the display path. When a bonus's rounds total 0 it discards the result and
    /// sends the same bet again through TestPanel, so only bonuses that pay reach the screen.
    /// </summary>
    public void TestRcvGameDataStart2(byte[] data)
    {
        m_GameData.RecvGameData(data, m_GameControl.totalBetValue);

        if (m_GameData.m_bHasBonus)
        {
            long tempTotalWin = 0;
            for (int i = 1; i < m_GameData.m_RoundDataList.Count; i++)
            {
                tempTotalWin += m_GameData.m_RoundDataList[i].m_lTotalWin;
            }

            Debug.Log("bonusTotalMoney : " + tempTotalWin);
            if (tempTotalWin == 0)
            {
                Debug.Log("bonusTotalMoney 0! 重新送");
                m_TestPanel.SendBet(m_lBetMoney);
                return;
            }
        }

        m_TempData = m_GameData.m_RoundDataList[0];

        if (m_GameData.m_bHasBonus)
        {
            m_SlotBarMgr.SetDeleteNextCanShowIcon(10);
        }

        m_SlotBarMgr.RecvTarget(m_TempData.m_IconData);
        m_lWin = m_TempData.m_lTotalWin;
        m_bRecvData = true;
    }

    public bool recvHistoricalData(ref byte[] data)
    {
        m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
        return true;
    }

    /// <summary>
    /// Stops all music and, in record mode, writes the summary if it has not been written yet.
    /// </summary>
    public override void backToSelector()
    {
        SoundMgr.m_Instance.StopAllMusic();

        if (m_bRecordMode)
        {
            if (!m_bIsRecodeWrite)
            {
                RecodeWrite();
            }
        }
    }

    #region 初始遊戲用

    /// <summary>
    /// Starts the base-game music and fills the reels. Offline, the grid comes from TestPanel.
    /// Online, a jagged array of ROLL_NUM columns, each ROW_NUM[i] tall, is built and then filled
    /// from the packet. Gem tips are set to idle in both cases.
    /// </summary>
    public void InitMainGame(ByteArray data)
    {
        //背景音樂
        SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0, true);


        if (GameRoot.instance.m_bOffline)
        {
            GameRoot.instance.m_TestPanel.CreateNormalGame();
            m_SlotBarMgr.InitIcon(GameRoot.instance.m_TestPanel.GetTestIconDataTwoArray());
        }
        else
        {
            int round = GameRoot.instance.m_GameBasicData.ROLL_NUM;
            int row = 0;
            SingleRoller.IconData[][] m_F_IconData = new SingleRoller.IconData[round][];
            for (int i = 0; i < round; i++)
            {
                row = GameRoot.instance.m_GameBasicData.ROW_NUM[i];
                m_F_IconData[i] = new SingleRoller.IconData[row];
                for (int j = 0; j < row; j++)
                {
                    m_F_IconData[i][j] = new SingleRoller.IconData();
                }
            }

            // totalWheel is the number of cells in the packet. Two passes of that many bytes
            // follow: first the icons, then the 20% flags.
            int totalWheel = ByteArray.readInt(data, 2);
            int _roll = 0, _row = 0;

            //第1輪,
            for (int i = 0; i < totalWheel; i++)
            {
                // m_DataPosChangeFieldData maps the packet order to grid cells. If entry 0 maps to
                // column 2, row 1, then the first icon byte fills [2][1], and the first byte of
                // the second pass sets that same cell's flag.
                _roll = GameRoot.instance.m_GameBasicData.m_DataPosChangeFieldData[i].m_nRoll;
                _row = GameRoot.instance.m_GameBasicData.m_DataPosChangeFieldData[i].m_nRow;
                m_F_IconData[_roll][_row].m_Icon = data.readUnsignedByte();
            }
            //第1-4輪有沒有20%的k
            for (int i = 0; i < totalWheel; i++)
            {
                _roll = GameRoot.instance.m_GameBasicData.m_DataPosChangeFieldData[i].m_nRoll;
                _row = GameRoot.instance.m_GameBasicData.m_DataPosChangeFieldData[i].m_nRow;
                // A flag byte equal to 20 turns on m_Show20Percent for that cell; any other value
                // leaves it off.
                m_F_IconData[_roll][_row].m_Show20Percent = data.readUnsignedByte() == 20;
            }

            m_SlotBarMgr.InitIcon(m_F_IconData);

            Reset();
        }

        //每格初始化成idle
        m_GemTipMgr.SetAllGemStage(GemTipMgr.eGemStage.eIdle);
    }

    #endregion


    /// <summary>
    /// Timing state for RunTest, in DateTime ticks of 100 ns. lastCheckTime starts at 0, so the
    /// first call sees a huge delta and does not sleep.
    /// </summary>
    private long currentCheckTime = 0;
    private long lastCheckTime = 0;
    private long deltaTime = 0;
    private int sleepTime = 0;

    /// <summary>
    /// Caps offline frames at one per 30 ms (300000 ticks) by blocking the main thread for the
    /// remainder. For example, 100000 ticks (10 ms) since the last frame gives (300000 - 100000) /
    /// 10000 = 20 ms of sleep.
    /// </summary>
    private void RunTest()
    {
        currentCheckTime = System.DateTime.UtcNow.Ticks;
        deltaTime = (currentCheckTime - lastCheckTime);
        if (deltaTime < 300000)
        {
            sleepTime = (int)(300000 - deltaTime) / 10000;
            System.Threading.Thread.Sleep(sleepTime);
        }
        lastCheckTime = System.DateTime.UtcNow.Ticks;
    }


    /// <summary>
    /// Every stage is timed in frames rather than seconds, so durations follow the frame rate.
    /// Offline, RunTest keeps that rate at or below about 33 frames per second.
    /// </summary>
    void Update()
    {

        if (m_bOffline)//電腦
        {
            RunTest();
        }

        switch (m_GameStage)
        {
            case eGameStage.eIdle:

                break;

            case eGameStage.eRollRun:

                // The countdown starts only after the result has arrived. StopSlot fires at
                // exactly frame 50 in turbo or frame 60 otherwise. The player can stop earlier
                // through the play button, and StopSlot's guard ignores repeat calls.
                if (m_bRecvData)
                {                   
                    m_nTick += 1;
                    if (m_IsTurbo)
                    {
                        if (m_nTick == 50)
                        {
                            StopSlot();
                        }
                    }
                    else
                    {
                        if (m_nTick == 60)
                        {
                            StopSlot();
                        }
                    }
                }

                break;

            case eGameStage.eShow:

                // Step 0 darkens the whole grid and relights every prize cell of every winning
                // line, then moves to step 1. A round with no winning lines jumps to step 3.
                if (m_nStep == 0)
                {
                    if (m_TempData.m_LineData.Count > 0)
                    {

                        m_SlotBarMgr.SetAllIconDark(true, true);
                        int lineDataCount = m_TempData.m_LineData.Count;

                        for (int i = 0; i < lineDataCount; i++)
                        {
                            int prizeCount = m_TempData.m_LineData[i].m_nPrizeData.Count;

                            for (int j = 0; j < prizeCount; j++)
                            {
                                GameBasicData.FieldData field = m_TempData.m_LineData[i].m_nPrizeData[j].m_FieldData;
                                // SetIconDark, like SetIconAlpha in eEnterBonusGame, takes the row
                                // index plus one.
                                m_SlotBarMgr.m_SlotBar[field.m_nRoll].SetIconDark(field.m_nRow + 1, false);
                            }
                        }
                        // 高分押韻聲
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngPane);

                        m_nStep = 1;
                        m_bPlayIconAni = true;
                        roll = 0;
                        m_nTick2 = 0;
                    }
                    else
                    {
                        //沒中獎
                        m_nStep = 3;

                    }

                }
                else if (m_nStep == 1)
                {
                    // Every 3 frames, the prize at index roll of each line is animated. The 20%
                    // effect plays if the cell is flagged, icon 9 plays PlayWild, and any other
                    // icon gets a frame and stays lit. After 5 passes (15 frames) the animation
                    // ends; a line with 3 prizes is animated on passes 0–2 and skipped on passes 3
                    // and 4.
                    if (m_bPlayIconAni)
                    {
                        m_nTick2++;
                        if (m_nTick2 == 3)
                        {
                            m_nTick2 = 0;
                            int lineDataCount = m_TempData.m_LineData.Count;
                            int icon = 0;
                            for (int i = 0; i < lineDataCount; i++)
                            {
                                if (m_TempData.m_LineData[i].m_nPrizeData.Count <= roll) continue;

                                icon = m_TempData.m_LineData[i].m_nPrizeData[roll].m_IconData.m_Icon;
                                GameBasicData.FieldData field = m_TempData.m_LineData[i].m_nPrizeData[roll].m_FieldData;
                                if (m_TempData.m_LineData[i].m_nPrizeData[roll].m_IconData.m_Show20Percent)
                                {
                                    m_Add20PercentMgr.Play(field.m_nRoll, field.m_nRow);
                                }

                                if (icon == 9)
                                {
                                    m_IconAniMgr.PlayWild(field.m_nRoll, field.m_nRow);
                                }
                                else
                                {
                                    m_IconFrameMgr.Play(field.m_nRoll, field.m_nRow);
                                    m_SlotBarMgr.m_SlotBar[field.m_nRoll].SetIconDark(field.m_nRow + 1, false);
                                }
                            }

                            roll += 1;
                            if (roll >= 5)
                            {
                                m_bPlayIconAni = false;
                                roll = 0;
                                m_nTick2 = 0;
                            }
                        }
                    }

                    // m_nTick counts from 0 here because step 0 does not advance it. At frame 10
                    // the score run starts from 0 up to the round win, with the lucky-win object
                    // and arguments 115 and true, or 30 and false otherwise. Particles start at
                    // the same moment.
                    m_nTick += 1;
                    if (m_nTick == 10)
                    {
                        // 高分押韻聲
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngIcon);

                        if (m_bShowLuckyWin)
                        {
                            m_goLuckyWin.SetActive(true);
                            m_ScoreRun.playRunScore(0, (int)m_lWin, 115, true);
                        }
                        else
                        {
                            m_ScoreRun.playRunScore(0, (int)m_lWin, 30, false);
                        }
                        m_ParticleEffect.PlayParticle((int)m_lWin);
                    }

                    if (m_nTick == 60)
                    {
                        if (m_bShowLuckyWin)
                        {
                            m_ScoreRun.setScoreZoomIn(20, 1.5f);
                        }
                    }

                    // Leaves for step 2 only once the frame count has passed 70, the score run has
                    // ended and the icon animation has finished.
                    if (m_nTick > 70)
                    {
                        if (m_ScoreRun.isRunEnd() && !m_bPlayIconAni)
                        {
                            m_nStep = 2;
                            m_nTick = 0;
                        }

                    }
                }
                else if (m_nStep == 2)
                {
                    // Starts the score and particle move at frame 71 for a lucky win or frame 16
                    // otherwise. Once the move ends, the round win is added to m_lTotalWin and the
                    // effects are reset.
                    m_nTick += 1;
                    if (m_bShowLuckyWin)
                    {
                        if (m_nTick == 71)
                        {
                            m_goLuckyWin.SetActive(false);
                            m_ScoreRun.SetScoreMove();
                            m_ParticleEffect.MoveToTarget();
                        }
                    }
                    else
                    {
                        if (m_nTick == 16)
                        {
                            m_ScoreRun.SetScoreMove();
                            m_ParticleEffect.MoveToTarget();
                        }
                    }

                    if (m_ScoreRun.isMoveEnd())
                    {
                        m_lTotalWin += m_lWin;
                        m_GameControl.scoreValue = m_lTotalWin;
                        m_nStep = 3;
                        m_nTick = 0;
                        m_ParticleEffect.Reset();
                        m_ScoreRun.reset();
                    }
                }
                else if (m_nStep == 3)
                {
                    // Reached directly for a round without a win, or after the win has been
                    // banked.
                    m_nStep = 0;
                    m_nTick = 0;
                    m_GameStage = eGameStage.eCheck;
                }

                break;

            case eGameStage.eCheck:

                // Drops the round just shown. In the bonus, remaining rounds lead to the next gem
                // deletion, and an empty list ends the bonus through the lucky-win path at round 9
                // or later. Outside the bonus, a result with a bonus keeps its remaining rounds
                // and enters the bonus game, and any other result goes to eEnd.
                if (m_GameData.m_RoundDataList.Count > 0)
                {
                    m_GameData.m_RoundDataList.RemoveAt(0);
                }

                if (m_bIsInBonusGame)
                {
                    if (m_GameData.m_RoundDataList.Count > 0)
                    {
                        m_GameStage = eGameStage.eShowDeleteIcon;
                    }
                    else
                    {
                        if (m_nRound >= 9)//進度時
                        {
                            m_nStep = 0;
                            m_nTick = 0;
                            m_GameStage = eGameStage.eShowLuckyWinEnd;
                        }
                        else
                        {
                            m_nStep = 0;
                            m_nTick = 0;
                            m_GameStage = eGameStage.eShowFinalDeleteIcon;
                        }
                    }
                }
                else
                {
                    if (m_GameData.m_bHasBonus)
                    {
                        m_GameStage = eGameStage.eEnterBonusGame;
                        m_bIsInBonusGame = true;
                        m_nStep = 0;
                        m_nTick = 0;
                    }
                    else
                    {
                        m_nStep = 0;
                        m_nTick = 0;
                        m_GameStage = eGameStage.eEnd;
                    }
                }

                break;

            case eGameStage.eEnterBonusGame:

                if (m_nStep == 0)
                {
                    // Waits 10 frames, then stops the frame, 20% and wild effects, darkens the
                    // grid, enlarges each flagged bonus cell in columns 2 to 4 and hides the reel
                    // icon under it.
                    if (m_nTick == 10)
                    {
                        //關掉框架聲 20% k聲 wild聲
                        m_IconFrameMgr.StopAll();
                        m_Add20PercentMgr.StopAll();
                        m_IconAniMgr.StopAllWild();

                        m_SlotBarMgr.SetAllIconDark(true);

                        // 高分進入BONUS
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngBgIcon);
                        int row_count = 0;
                        //Bonus圖放大
                        for (int i = 2; i < 5; i++)
                        {
                            row_count = m_TempData.m_bBonusIcon[i].Length;
                            for (int j = 0; j < row_count; j++)
                            {
                                if (m_TempData.m_bBonusIcon[i][j])
                                {
                                    m_IconAniMgr.PlayBonusIn(i, j);
                                    m_SlotBarMgr.m_SlotBar[i].SetIconAlpha(j + 1, 0);
                                }
                            }
                        }
                        m_nTick = 0;
                        m_nStep = 1;
                    }
                    m_nTick += 1;
                }
                else if (m_nStep == 1)
                {
                    // Plays the entry sound at frame 16. At frame 60 it swaps the base music for
                    // the bonus music, starts the scene transition, and clears the enlarged icons,
                    // restoring alpha and darkening the reels.
                    if (m_nTick == 16)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgInto);
                    }
                    if (m_nTick == 60)
                    {
                        //暫時背景音樂
                        SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngBgm, 0, false);
                        SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.bgBgm, 1, false);

                        //進入BONUS
                        m_TransformSceneMgr.PlayEnterBonusStart();

                        //收掉Bonus放大
                        m_IconAniMgr.StopAllBounsIn();

                        //關掉卷軸上所有icon
                        m_SlotBarMgr.ResetAllIconAlpha();
                        m_SlotBarMgr.SetAllIconDark(true);

                        m_colorBonusBg.SetColor(Color.gray);
                        m_BonusGameMgr.Reset();

                        m_nTick = 0;
                        m_nStep = 2;
                    }
                    m_nTick += 1;
                }
                else if (m_nStep == 2)
                {
                    // Steps 2 and 3 wait on completion flags from the transition and the gem intro
                    // rather than on frame counts. Step 4 then holds for 30 frames before the
                    // first bonus round.
                    if (m_TransformSceneMgr.m_bIsEnterBonusGameEnd)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStart);

                        m_BonusGameMgr.PlayGemInitShow();
                        m_nTick = 0;
                        m_nStep = 3;
                    }
                }
                else if (m_nStep == 3)
                {
                    if (m_BonusGameMgr.m_bIsGemInitShowEnd)
                    {
                        m_GemTipMgr.SetAllGemStage(GemTipMgr.eGemStage.eLive);
                        m_GemTipMgr.PlayGemLightEffect();
                        m_nTick = 0;
                        m_nStep = 4;
                    }
                }
                else if (m_nStep == 4)
                {
                    if (m_nTick == 30)
                    {
                        m_nTick = 0;
                        m_nStep = 0;
                        m_GameStage = eGameStage.eNextRun;
                    }
                    m_nTick += 1;
                }

                break;

            case eGameStage.eShowDeleteIcon:

                if (m_nStep == 0)
                {
                    // At frame 20 it stops the round effects and fades the bonus background to
                    // grey. At frame 22 it deletes the gem for the round just finished; m_nRound
                    // was already incremented in eNextRun, so after round 1 this reads index 0.
                    if (m_nTick == 20)
                    {
                        //關掉框架聲 20% k聲 wild聲
                        m_IconFrameMgr.StopAll();
                        m_Add20PercentMgr.StopAll();
                        m_IconAniMgr.StopAllWild();

                        m_colorBonusBg.PlayChangeColor(10, m_colorBonusBg.GetColor(), Color.gray);
                        m_SlotBarMgr.SetAllIconDark(true, true);
                    }
                    if (m_nTick == 22)
                    {
                        int id = m_GameData.m_BonusDeleteIcon[m_nRound - 1];
                        m_BonusGameMgr.PlayDeleteGem(id, false);

                        m_nStep = 1;
                        m_nTick = 0;
                    }
                    m_nTick += 1;
                }
                else if (m_nStep == 1)
                {
                    if (m_BonusGameMgr.m_bIsDeleteGemEnd)
                    {
                        m_nStep = 2;
                        m_nTick = 0;
                    }
                }
                else if (m_nStep == 2)
                {
                    m_nStep = 0;
                    m_nTick = 0;

                    m_GameStage = eGameStage.eNextRun;
                }

                break;

            case eGameStage.eShowLuckyWinEnd:

                // Lucky-win exit: stops the bonus music, resets the bonus board, plays the
                // lucky-win exit and marks every gem dead. When the transition's flag is set it
                // relights the grid and goes to eEnd.
                if (m_nStep == 0)
                {
                    SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.bgBgm, 1, true);
                    m_BonusGameMgr.Reset();
                    m_TransformSceneMgr.PlayExitBonusLuckyWin();
                    m_GemTipMgr.SetAllGemStage(GemTipMgr.eGemStage.eDeadOver);
                    m_nTick = 0;
                    m_nStep = 1;
                }
                else if (m_nStep == 1)
                {
                    if (m_TransformSceneMgr.m_bIsLuckyWinEnd)
                    {
                        m_SlotBarMgr.SetAllIconDark(false, true);

                        m_nStep = 0;
                        m_nTick = 0;
                        m_GameStage = eGameStage.eEnd;
                    }
                }

                break;

            case eGameStage.eShowFinalDeleteIcon:

                if (m_nStep == 0)
                {
                    // The same deletion as eShowDeleteIcon, run at frames 0 and 2 with the final
                    // flag set. It is followed by the game-over animation, the exit transition,
                    // the bonus music stopping at frame 30, and eEnd once the exit flag is set
                    // after frame 30.
                    if (m_nTick == 0)
                    {
                        //關掉框架聲 20% k聲 wild聲
                        m_IconFrameMgr.StopAll();
                        m_Add20PercentMgr.StopAll();
                        m_IconAniMgr.StopAllWild();

                        m_colorBonusBg.PlayChangeColor(10, m_colorBonusBg.GetColor(), Color.gray);
                        m_SlotBarMgr.SetAllIconDark(true, true);
                    }
                    if (m_nTick == 2)
                    {
                        int id = m_GameData.m_BonusDeleteIcon[m_nRound - 1];
                        m_BonusGameMgr.PlayDeleteGem(id, true);

                        m_nStep = 1;
                        m_nTick = 0;
                    }
                    m_nTick += 1;
                }
                else if (m_nStep == 1)
                {
                    if (m_BonusGameMgr.m_bIsDeleteGemEnd)
                    {
                        m_BonusGameMgr.PlayGameOver();
                        m_GemTipMgr.SetAllGemStage(GemTipMgr.eGemStage.eDeadOver);

                        m_nStep = 2;
                        m_nTick = 0;
                    }
                }
                else if (m_nStep == 2)
                {
                    if (m_BonusGameMgr.m_bIsGameOverEnd)
                    {
                        m_nStep = 3;
                        m_nTick = 0;
                    }
                }
                else if (m_nStep == 3)
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgOut);

                    m_BonusGameMgr.Reset();
                    m_TransformSceneMgr.PlayExitBonusGameOverStart();
                    m_nTick = 0;
                    m_nStep = 4;
                }
                else if (m_nStep == 4)
                {
                    if (m_nTick == 30)
                    {
                        SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.bgBgm, 1, true);
                    }
                    if (m_nTick > 30)
                    {
                        if (m_TransformSceneMgr.m_bIsExitBonusGameEnd)
                        {
                            m_SlotBarMgr.SetAllIconDark(false, true);

                            m_nStep = 0;
                            m_nTick = 0;
                            m_GameStage = eGameStage.eEnd;
                            return;
                        }
                    }
                    m_nTick += 1;
                }

                break;

            case eGameStage.eNextRun:

                // Single-frame stage that prepares and starts one bonus round, then hands over to
                // eRollRun.
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRound);
                m_RoundAniMgr.Play(m_nRound + 1);

                // Round 0 uses icon value 10 as the current entry and the first delete icon as the
                // next. Later rounds use entry m_nRound - 1 as current and entry m_nRound as next,
                // each only when it exists. With 3 entries, round 3 sets entry 2 as current and
                // sets no next.
                if (m_nRound == 0)
                {
                    m_SlotBarMgr.SetDeleteCanShowIcon(10);
                    m_SlotBarMgr.SetDeleteNextCanShowIcon(m_GameData.m_BonusDeleteIcon[m_nRound]);
                }
                else
                {
                    if (m_nRound <= m_GameData.m_BonusDeleteIcon.Count)
                    {
                        m_SlotBarMgr.SetDeleteCanShowIcon(m_GameData.m_BonusDeleteIcon[m_nRound - 1]);
                    }

                    if (m_nRound < m_GameData.m_BonusDeleteIcon.Count)
                    {
                        m_SlotBarMgr.SetDeleteNextCanShowIcon(m_GameData.m_BonusDeleteIcon[m_nRound]);
                    }
                }

                m_TempData = m_GameData.m_RoundDataList[0];
                m_GameStage = eGameStage.eRollRun;

                for (int i = 0; i < 5; i++)
                {
                    m_SlotBarMgr.setRandomIconData(i);
                }

                // Reset runs before StartSlot and RecvTarget so the new round starts without the
                // previous round's stop flag, effects or dark cells.
                Reset();
                StartSlot();
                m_SlotBarMgr.RecvTarget(m_TempData.m_IconData);
                m_lWin = m_TempData.m_lTotalWin;

                m_nRound++;

                // Set after Reset, which would otherwise clear it, so that this round's eShow uses
                // the lucky-win display.
                if (m_nRound == 9)
                {
                    m_bShowLuckyWin = true;
                }

                break;

            case eGameStage.eEnd:
                {
                    // With no score, it flashes at once and parks in step 2. Otherwise it waits 10
                    // frames, then flashes, plays the win sound only when there is no big-win
                    // type, lowers the music and fades in the total win. Step 2 does nothing here;
                    // the stage changes when m_GameControl raises onRunScoreEnd, wired in Awake.
                    if (m_nStep == 0)
                    {
                        if (m_GameControl.scoreValue <= 0)
                        {
                            m_GameControl.RunScoreAfterFlash(false);
                            m_nStep = 2;
                        }
                        else
                        {
                            m_nTick = 0;
                            m_nStep = 1;
                        }
                    }
                    else if (m_nStep == 1)
                    {
                        m_nTick += 1;
                        if (m_nTick == 10)
                        {
                            m_nTick = 0;
                            m_nStep = 2;
                            m_GameControl.RunScoreAfterFlash(false);

                            if (m_GameControl.m_eBigWinType == BigWinType.BigWinType_None)
                            {
                                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.youWin);
                            }
                            SoundMgr.m_Instance.SetBGMMusicLow(true);
                            m_WinShow.FadeIn(5, m_lTotalWin, m_GameControl.m_eBigWinType);
                        }
                    }
                }
                break;

            case eGameStage.eWaitIdle:
                // Holds 10 frames after a bonus or 30 frames after a base win before returning to
                // idle.
                if (m_bIsInBonusGame)
                {
                    m_nTick += 1;
                    if (m_nTick == 10)
                    {
                        this.doStageIdle();
                    }
                }
                else
                {
                    m_nTick += 1;
                    if (m_nTick == 30)
                    {
                        this.doStageIdle();
                    }
                }

                break;


        }
    }

    /// <summary>
    /// Matches the clicked object by its GameObject name, so only an object named exactly "BtnPlay"
    /// triggers play.
    /// </summary>
    public void OnButtonClick(GameObject go)
    {
        if (go.name == "BtnPlay")
        {
            onBtnPlayClick();
        }
    }

    private void UpdateHistoricalData()
    {
        // Passes the bet and the total win as int, together with whether the spin reached the
        // bonus.
        m_GameControl.m_HistoricalInfo.updateHistoricalData(m_bIsInBonusGame, (int)m_lBetMoney, (int)m_lTotalWin, 1);
    }

    /// <summary>
    /// In idle, starts a spin. In any other stage it is a stop request, which StopSlot ignores once
    /// a stop has been issued.
    /// </summary>
    private void onBtnPlayClick()
    {
        if (m_GameStage == eGameStage.eIdle)
        {
            //檢查持有有沒有超過押注額
            if (!m_bOffline)
            {
                long haveKing = 0;
                if (MachineSelector.isSilverMode)
                {
                    haveKing = Lobby.BasicInfo.Silver;
                }
                else
                {
                    haveKing = Lobby.BasicInfo.Money;
                }

                // Online, a balance below the total bet shows a currency-specific message and
                // starts nothing.
                if (haveKing < m_GameControl.totalBetValue)
                {
                    if (MachineSelector.isSilverMode)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(520019), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    else
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }

                    return;
                }
            }

            m_WinShow.FadeOut(5);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);
            m_GameControl.setBtnPlayEnabled(false);

            // Captures the bet and clears the per-spin state. m_bRecvData is cleared before the
            // bet goes out so that eRollRun waits for this spin's reply, and the reels start
            // turning before the reply arrives.
            m_lBetMoney = m_GameControl.totalBetValue;
            m_GameControl.m_HistoricalInfo._bPlaying = true;
            m_SlotBarMgr.InitCanShowIcon();

            m_nRound = 0;
            m_GameStage = eGameStage.eRollRun;
            m_lWin = 0;
            m_lTotalWin = 0;
            m_bRecvData = false;
            m_IsTurbo = m_GameControl.IsTurbo();

            for (int i = 0; i < 5; i++)
            {
                m_SlotBarMgr.setRandomIconData(i);
            }
            Reset();

            if (!m_bCheckScore)
            {
                StartSlot();
            }

            SendBet();
        }
        else
        {
            StopSlot();
        }
    }

    /// <summary>
    /// Offline, the bet goes to TestPanel. Online it sends a two-byte packet of 20 and the bet
    /// divided by 100; for example a bet of 500 sends 5. UseDockCard receives the packet by ref
    /// before it is sent. The bet is deducted from the local balance at once, and doStageIdle later
    /// overwrites that balance with the server's figure.
    /// </summary>
    private void SendBet()
    {
        if (m_bOffline)
        {
            m_TestPanel.SendBet(m_lBetMoney);
        }
        else
        {
            // 支援卡片
            byte[] bet = new byte[2] { 20, (byte)(m_lBetMoney / 100) };

            Lobby.ItemPanel.UseDockCard(ref bet);
            GameNetworkMgr.Current.SendPacket(bet);
            if (MachineSelector.isSilverMode)
            {
                Lobby.BasicInfo.Silver -= m_lBetMoney;
            }
            else
            {
                Lobby.BasicInfo.Money -= m_lBetMoney;
            }
        }
    }

    /// <summary>
    /// Plays the start sound and the looping roll music on channel 2, which onSlotEnd stops, then
    /// sets the reels running.
    /// </summary>
    private void StartSlot()
    {
        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStart);
        SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRoll, 2, false);

        m_SlotBarMgr.StartRun();
    }

    private void StopSlot()
    {
        // Only the first call in a round reaches SetStop. It also disables the play button.
        if (!m_bStopSlot)
        {
            m_bStopSlot = true;
            m_SlotBarMgr.SetStop(m_IsTurbo);
            m_GameControl.setBtnPlayEnabled(false);
        }
    }

    /// <summary>
    /// Called by SlotBarMgr when the reels have stopped. It ends the roll music, fades the bonus
    /// frames, stops bonus start animations, restores icon alpha and enters eShow with fresh
    /// counters.
    /// </summary>
    private void onSlotEnd()
    {
        SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngRoll, 2, false);

        instance.m_BonusFrameMgr.FadeAll();
        instance.m_IconAniMgr.StopAllBounsStart();
        m_SlotBarMgr.ResetAllIconAlpha();
        doStageShow();
    }

    private void doStageShow()
    {
        m_nTick = 0;
        m_nStep = 0;
        m_GameStage = eGameStage.eShow;
    }

    /// <summary>
    /// Returns to idle: restores the music, re-enables the buttons and clears the counters.
    /// UpdateHistoricalData runs before m_bIsInBonusGame is cleared so the history sees whether
    /// this spin had a bonus. The local balance is then replaced by the server money, a one-byte
    /// packet of 23 is sent, and auto-play may start the next spin inside this call.
    /// </summary>
    private void doStageIdle()
    {
        SoundMgr.m_Instance.SetBGMMusicLow(false);
        SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0, true);

        m_GemTipMgr.StopGemLightEffect();

        m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
        m_GameControl.setBtnPlayEnabled(true);
        m_GameControl.setBtnBetEnabled(true);
        m_GameControl.setBtnExitEnabled(true);

        m_GameStage = eGameStage.eIdle;

        m_GemTipMgr.SetAllGemStage(GemTipMgr.eGemStage.eIdle);

        m_nTick = 0;
        m_nTick2 = 0;
        m_nStep = 0;

        UpdateHistoricalData();
        m_bIsInBonusGame = false;

        if (MachineSelector.isSilverMode)
        {
            Lobby.BasicInfo.Silver = m_GameData.m_nServerMoney;
        }
        else
        {
            Lobby.BasicInfo.Money = m_GameData.m_nServerMoney;
        }

        GameNetworkMgr.Current.SendPacket(PacketUtil.Instance.Combine(new byte[][] { new byte[] { 23 } }));

        if (m_GameControl.IsAutoBet(true))
        {
            onBtnPlayClick();
        }


        if (this.m_bCheckScore)
        {
            // In check-score mode the auto-play count shown in the control is raised by one while
            // it is positive.
            int autoCount = int.Parse(m_GameControl.m_AutoBet.autoNumber.value);
            if (autoCount > 0)
            {
                autoCount++;
                m_GameControl.m_AutoBet.autoNumber.value = autoCount.ToString();
            }
        }
    }

    /// <summary>
    /// Turns the play button into an enabled stop button once the reels allow a stop.
    /// </summary>
    private void onSlotCanStop()
    {
        m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
        m_GameControl.setBtnPlayEnabled(true);
    }

    /// <summary>
    /// A spin with a win goes through eWaitIdle for a short pause; a spin with no win returns to
    /// idle straight away.
    /// </summary>
    private void onRunScoreEnd()
    {
        if (m_lTotalWin > 0)
        {
            m_nTick = 0;
            m_GameStage = eGameStage.eWaitIdle;
        }
        else
        {
            this.doStageIdle();
        }
    }

    /// <summary>
    /// Clears the per-round state: counters, stop guard, lucky-win flag, icon effects, dark cells
    /// and background colour. It leaves m_nRound, m_bRecvData and m_lTotalWin untouched, so
    /// spin-wide values survive across bonus rounds.
    /// </summary>
    private void Reset()
    {
        m_nTick = 0;
        m_nStep = 0;
        m_bStopSlot = false;
        m_bShowLuckyWin = false;

        m_IconFrameMgr.StopAll();
        m_Add20PercentMgr.StopAll();
        m_IconAniMgr.StopAllWild();
        m_SlotBarMgr.SetAllIconDark(false);

        m_colorBonusBg.SetColor(Color.white);

    }

}




}
