/*
 * Runs one three-reel slot machine screen: choosing a bet, starting a spin, stopping the reels,
 * and playing out the result, including bonus rounds and automatic spins. A spin starts in
 * OnbtnStartClick, which deducts the stake and sends a code 21 packet. handleOnGameRun reads the
 * reply and enables the stop buttons; the player stops the reels with buttons, the Z/X/C keys or
 * stop-all. GetGameResult sends a code 22 packet, and handleOnGameCheck passes the answer through
 * endupInitial, GameFinish, MainManager, endupFinish and ButtonReset, which can start the next
 * spin through AutoPlay. These steps share currentBet, stopLineState, bountyRound/bountyTimes,
 * sceen and finalMoney.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Public;
using System.Collections;
using Utility;

namespace Game24
{
    /// <summary>
    /// Server traffic comes in through the GameInstance overrides gameInitialData and
    /// NetworkHandle; backToSelector is the exit path.
    /// </summary>
    public class Game24Main : GameInstance
    {
        //---from 資料庫資料
        [HideInInspector]
        public string currentRun = "0";
        /// <summary>
        /// currentAwardTimes holds "round-times" text, for example "2-5" when bountyRound is 2 and
        /// bountyTimes is 5; it is empty outside a bonus section and is copied to the award label
        /// in GameFinish.
        /// </summary>
        [HideInInspector]
        public string currentAwardTimes = string.Empty;
        /// <summary>
        /// ratePageIndex is emptied in Init, at each start and in OnDestroy; GameFinish lights each
        /// listed index with ratePage.SetLight, and the next start turns it off with CloseRatePic.
        /// </summary>
        [HideInInspector]
        public List<int> ratePageIndex = new List<int>();
        //---end

        public UIButton[] stopLine;
        /// <summary>
        /// hand holds one gesture object per stop button. InitStopObj rebuilds both arrays from
        /// children of Stop, so any values set in the inspector are replaced at Start.
        /// </summary>
        [HideInInspector]
        public GameObject[] hand;  // 用來顯示手勢

        public UIButton[] ButtonCollider;
        /// <summary>
        /// stopLineState[i] becomes true once reel i has been stopped in the current spin; it
        /// blocks repeated stops from buttons and keys and is reset to false in ButtonReset.
        /// </summary>
        public bool[] stopLineState;
        /// <summary>
        /// gotReplay is set from the result of the last spin; when true, the next start takes the
        /// replay branch of OnbtnStartClick and the bet button stays locked.
        /// </summary>
        public bool gotReplay;
        /// <summary>
        /// A bountyRound above 0 marks the bonus section. There the bet is forced to 3 when
        /// bountyTimes is above 8 and to 1 otherwise.
        /// </summary>
        public int bountyRound; // 第幾輪
        public int bountyTimes; // 輪到第幾次

        /// <summary>
        /// savedCurrentBet is written only when a code 21 reply shows no bonus round.
        /// </summary>
        [HideInInspector]
        public long savedCurrentBet;
        /// <summary>
        /// isUpdata31Data is set when a code 31 history packet arrives during a spin. GameFinish
        /// then reloads the full history instead of text data, and ButtonReset clears the flag.
        /// </summary>
        [HideInInspector]
        public bool isUpdata31Data;
        /// <summary>
        /// crutifyStartMoney is assembled big-endian from bytes 7 to 10 of the code 21 reply.
        /// </summary>
        [HideInInspector]
        public int crutifyStartMoney;

        public bool isAutoGame;
        /// <summary>
        /// isStopGogoLight is consumed once in GameFinish, where it turns on the GOGO icon effects
        /// and suppresses SetProbaGOGOShine for that win.
        /// </summary>
        public bool isStopGogoLight;

        /// <summary>
        /// currentBet counts bet units from 0 to 3; cGameControlMgr.totalBetValue and money checks
        /// use currentBet * 400, so a bet of 3 is 1200.
        /// </summary>
        [HideInInspector]
        public long currentBet;
        /// <summary>
        /// currentWin is the points of the last result; MainManager copies it into the score
        /// display when sceen is 2.
        /// </summary>
        [HideInInspector]
        public int currentWin;
        /// <summary>
        /// rememberBet is the last bet accepted outside the bonus section. ButtonReset restores it
        /// after a normal round, and a value of 0 stops automatic spins.
        /// </summary>
        [HideInInspector]
        public long rememberBet;

        public CGameControlMgr cGameControlMgr;
        /// <summary>
        /// autoPlatObj is taken from cGameControlMgr in Awake; its bet value is used as the count
        /// of remaining automatic spins.
        /// </summary>
        AutoBet autoPlatObj;
        public int autoPlayNum = 0;

        private static int Max_Bar_Num;

        /// <summary>
        /// oneRound becomes true when a normal round ends; if the player then cannot afford the
        /// bet, OnbtnBetClick clears the bet to zero instead of lowering it.
        /// </summary>
        bool oneRound = false;

        Transform secondPanel;
        Transform text;
        Transform stop;
        UIPanel history;
        /// <summary>
        /// finalMoney is the balance from the result packet; endupFinish writes it over
        /// Lobby.BasicInfo.Money.
        /// </summary>
        int finalMoney;
        int finalPoint;
        /// <summary>
        /// sceen selects the ending in MainManager: 0 for no win, 1 for a replay, 2 for a win.
        /// endupInitial sets it.
        /// </summary>
        int sceen;

        /// <summary>
        /// probableGogoChance is set when tryToEndGame sees a possible line; GameFinish uses it to
        /// reset the near-miss lights, then clears it.
        /// </summary>
        bool probableGogoChance = false;
        /// <summary>
        /// While isOpenStopAll is true, the BtnStart click calls OnbtnAllStopClick instead of
        /// starting a spin.
        /// </summary>
        public bool isOpenStopAll = false;

        public UILabel runNum;
        public AwardTimeNum awardTimes;
        /// <summary>
        /// beforeBountyTimes keeps the bountyTimes from the previous ButtonReset, so the bonus
        /// messages appear only on the step where the count first reaches 8 or 30.
        /// </summary>
        int beforeBountyTimes;
        int machineNO;

        public Game24RollingMachine game24RollingMachine;
        public Game24NumberMachine game24NumberMachine;
        public GoReplayMachine goReplayMachine;
        public HistoryMachine historyMachine;
        public LineMachine lineMachine;
        public FrameMachine frameMachine;
        public RatePage ratePage;

        public Game24LittlePontLight SmallLightRightT;
        public Game24LittlePontLight SmallLightRightM;
        public Game24LittlePontLight SmallLightRightB;
        public Game24LittlePontLight SmallLightLeft;
        public Game24LittlePontLight SmallLighTop;  // 周邊的燈
        public Game24SideBarAnim sideBarAnim;

        public Game24CentralDogma game24CentralDogma;

        public PointLight pointLight;

        /// <summary>
        /// Copied into cGameControlMgr in Awake. When it is true, starts use local random results,
        /// no packets are sent and money is not touched.
        /// </summary>
        public bool OfflineMode = false;

        /// <summary>
        /// isPlaying is true from sending a start packet until GameFinish; while it is set,
        /// handleOnGameHistory stores history without refreshing the display.
        /// </summary>
        private bool isPlaying;

        private void Awake()
        {
            // Awake needs cGameControlMgr assigned in the inspector and children named
            // SecondPanel/Text, SecondPanel/Stop and History; a missing child stops the setup with
            // a null reference.
            secondPanel = gameObject.transform.Find("SecondPanel");
            text = secondPanel.Find("Text");
            stop = secondPanel.Find("Stop");
            history = cGameControlMgr.transform.Find("History").GetComponent<UIPanel>();
            // The history panel is hidden by alpha, not deactivated; OnbtnDetailClick and
            // OnbtnDetailCloseClick switch it between 1 and 0.
            history.alpha = 0;

            awardTimes = text.Find("awardTimesNum").GetComponent<AwardTimeNum>();

            cGameControlMgr.offlineMode = OfflineMode;
            autoPlatObj = cGameControlMgr.m_AutoBet;
        }

        private void Start()
        {
            // Runs in Start because it needs the stop transform that Awake finds.
            InitStopObj();
        }

        private void Update()
        {
            // The keys are polled only while a stop button is enabled, so Z, X and C do nothing
            // between spins.
            if ((stopLine[0].isEnabled || stopLine[1].isEnabled || stopLine[2].isEnabled))
                KeyBoardClick();
        }

        /// <summary>
        /// An index of -1 switches all three buttons and hands; any other index switches only that
        /// reel's button and hand. The overload with no parameters further down does something
        /// else: it sets up the stop-all button.
        /// </summary>
        public void SetStopActive(bool _state, int index = -1)
        {
            if (index == -1)
            {
                for (int i = 0; i < 3; i++)
                {
                    hand[i].SetActive(_state);
                    stopLine[i].isEnabled = _state;
                }
            }
            else
            {
                hand[index].SetActive(_state);
                stopLine[index].isEnabled = _state;
            }
        }

        /// <summary>
        /// Shows or hides only the hands; the buttons keep their enabled state.
        /// </summary>
        public void SetStopAni(bool _state)
        {
            for (int i = 0; i < 3; i++)
            {
                hand[i].SetActive(_state);
            }
        }

        void InitStopObj()
        {
            stopLine = new UIButton[3];
            stopLineState = new bool[3];
            hand = new GameObject[3];

            for (int i = 0; i < 3; i++)
            {
                // The names btnStopLine0 to btnStopLine2 match the cases in OnButtonClick, which
                // dispatches by object name.
                stopLine[i] = stop.Find(string.Format("btnStopLine{0}", i)).GetComponent<UIButton>();
                stopLine[i].isEnabled = false;

                hand[i] = stop.transform.Find(string.Format("hand{0}", i)).gameObject;
                hand[i].SetActive(false);
            }
        }

        /// <summary>
        /// 遊戲每局初始化
        /// </summary>
        public void Init()
        {
            // Prepares a fresh game. gameInitialData calls it before reading machine data, so the
            // values it reads are not wiped afterwards.
            ratePageIndex.Clear();

            cGameControlMgr.reset();
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            // Play stays disabled and bet enabled, so the player must choose a bet before the
            // first spin.
            cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = false;
            cGameControlMgr.setBtnBetEnabled(true);

            game24RollingMachine.SetBarState(BarState.Run);
            game24RollingMachine.OnReset();
            game24NumberMachine.Reset();
            goReplayMachine.Reset();
            lineMachine.Reset();
            frameMachine.Reset();
            ratePage.Reset();
            SmallLightRightT.Reset();
            SmallLightRightM.Reset();
            SmallLightRightB.Reset();
            SmallLightLeft.Reset();
            SmallLighTop.Reset();
            sideBarAnim.Reset();
            pointLight.SetNO_ACTIONShine();

            game24RollingMachine.lightOn = false;
            game24RollingMachine.powerSavingCounter = 0;

            autoPlatObj.panelAutoBet.SetActive(false);

            currentBet = 0;
            currentWin = 0;
            currentRun = "0";
            currentAwardTimes = string.Empty;
            awardTimes.SetAwardTimeNum(string.Empty);
            runNum.text = "0";

            oneRound = false;
            gotReplay = false;
            isUpdata31Data = false;
            isPlaying = false;
            game24RollingMachine.SetBarDarkInit();
            game24RollingMachine.allowAutoStop = false;
        }

        /// <summary>
        /// Ends a round after GameFinish. For no win (sceen 0) it waits 0.5 s and finishes.
        /// Otherwise the score lights play for 1.5 s; a win blinks the score and credits it; a
        /// replay finishes at once.
        /// </summary>
        IEnumerator MainManager()
        {
            if (sceen == 0)
            {
                yield return new WaitForSeconds(0.5f);
                endupFinish();
                yield break;
            }

            SmallLightRightT.ScoreStatePlay();
            SmallLightRightM.ScoreStatePlay();
            SmallLightRightB.ScoreStatePlay();
            SmallLightLeft.ScoreStatePlay();
            SmallLighTop.ScoreStatePlay();
            yield return new WaitForSeconds(1.5f);

            lineMachine.Reset();
            frameMachine.Reset();
            pointLight.SetNO_ACTIONShine();
            if (bountyTimes > 0)
                sideBarAnim.SetIntoGOGOShine();

            if (sceen == 2)
            {
                if (currentWin > 0)
                {
                    // 得分閃爍
                    for (int i = 0; i < 3; i++)
                    {
                        yield return new WaitForSeconds(0.08f);
                        cGameControlMgr.ShowScore(false);
                        yield return new WaitForSeconds(0.08f);
                        // The score value is set only in the first pass; the later passes only
                        // redraw it.
                        if (i == 0)
                            cGameControlMgr.scoreValue = currentWin;
                        cGameControlMgr.ShowScore(true);
                    }
                    yield return new WaitForSeconds(0.05f);
                }

                if (!OfflineMode)
                {
                    if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                        Lobby.BasicInfo.Money += cGameControlMgr.scoreValue * 400;
                }
                cGameControlMgr.scoreValue = 0;
                endupFinish();
            }
            else if (sceen == 1)
            {
                endupFinish();
            }
        }

        /// <summary>
        /// 遊戲運轉結束
        /// </summary>
        void endupFinish()
        {

            // Clears the score, then applies the per-scene money or bet changes, writes the server
            // balance and calls ButtonReset for the next spin.
            cGameControlMgr.scoreValue = 0;

            if (sceen == 1)
            {
                // For a replay the stake deducted at the start comes back: a bet of 2 returns 800.
                if (!OfflineMode)
                    Lobby.BasicInfo.Money += currentBet * 400;
            }
            else if (bountyRound > 0)
            {
                // In the bonus section the bet is forced the same way as in ButtonReset: 3 when
                // bountyTimes is above 8, otherwise 1, since the second test is always true when
                // the first fails.
                if (bountyTimes > 8)
                {
                    AutoBet(3);
                }
                else if (bountyTimes < 9)
                {
                    AutoBet(1);
                }
            }
            else
            {
                lineMachine.Reset();
                frameMachine.Reset();
                pointLight.SetNO_ACTIONShine();
            }

            if (!OfflineMode)
            {
                if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                    Lobby.BasicInfo.Money = finalMoney;
            }

            ButtonReset();
        }


        /// <summary>
        /// Every UI button routes here by GameObject name; unknown names are ignored.
        /// </summary>
        public void OnButtonClick(GameObject _buttonName)
        {
            string strName = _buttonName.name;
            switch (strName)
            {
                case "BtnStart":
                    // BtnStart doubles as the stop-all button while isOpenStopAll is set.
                    if (isOpenStopAll)
                        OnbtnAllStopClick();
                    else
                        OnbtnStartClick();
                    break;
                case "BtnHistory":
                    OnbtnDetailClick();
                    break;
                case "BtnClose":
                    {
                        SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                        OnbtnDetailCloseClick();
                    }
                    break;
                case "btnStopLine0":
                    // The button and its hand are disabled before stopping the reel, so a second
                    // click cannot reach stop0 while that reel is stopping.
                    SetStopActive(false, 0);
                    stop0();
                    break;
                case "btnStopLine1":
                    SetStopActive(false, 1);
                    stop1();
                    break;
                case "btnStopLine2":
                    SetStopActive(false, 2);
                    stop2();
                    break;
                case "btnLeft":
                    // The detail-page navigation buttons only play the button sound here.
                    DetailButtonClick();
                    break;
                case "btnRight":
                    DetailButtonClick();
                    break;
                case "btnClose":
                    DetailButtonClick();
                    break;
                default:
                    break;
            }
        }

        /*====  KeyBoard  ====*/
        void KeyBoardClick()
        {
            // Z, X and C stop reels 0, 1 and 2. Unlike the buttons, a key starts
            // StopLineChangeEnabled on the rolling machine for that reel instead of calling
            // SetStopActive. A reel that is already stopped ignores its key.
            if (!stopLineState[0])
            {
                // 點Z
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    CoroutineMgr.GetInstance.StartCoroutine(game24RollingMachine.StopLineChangeEnabled(0));
                    stop0();
                }
            }

            if (!stopLineState[1])
            {
                // 點X
                if (Input.GetKeyDown(KeyCode.X))
                {
                    CoroutineMgr.GetInstance.StartCoroutine(game24RollingMachine.StopLineChangeEnabled(1));
                    stop1();
                }
            }

            if (!stopLineState[2])
            {
                // 點C
                if (Input.GetKeyDown(KeyCode.C))
                {
                    CoroutineMgr.GetInstance.StartCoroutine(game24RollingMachine.StopLineChangeEnabled(2));
                    stop2();
                }
            }
        }

        /// <summary>
        /// 開始
        /// </summary>
        void OnbtnStartClick()
        {
            // Online, the stake must be covered first: a bet of 2 needs a balance of at least 800.
            // If not, the bet controls are restored, a message is shown, and the method returns
            // before anything is sent. Otherwise the stake is deducted before the packet is built.
            if (!OfflineMode)
            {
                if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                {
                    if ((Lobby.BasicInfo.Money - (currentBet * 400)) < 0)
                    {
                        cGameControlMgr.setBtnExitEnabled(true);
                        cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                        cGameControlMgr.setBtnPlayEnabled(true);
                        isOpenStopAll = false;
                        cGameControlMgr.setBtnBetEnabled(true);
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                        game24RollingMachine.SetBarDarkInit();
                        return;
                    }
                    else
                        Lobby.BasicInfo.Money -= (currentBet * 400);
                }
            }

            // With no bet, nothing starts; the deduction above was currentBet * 400, which is 0.
            if (currentBet == 0)
                return;

            //先關掉所有的得分燈泡
            if (ratePageIndex.Count > 0)
            {
                for (int i = 0; i < ratePageIndex.Count; i++)
                {
                    ratePage.CloseRatePic(ratePageIndex[i]);
                }
            }
            ratePageIndex.Clear();

            game24RollingMachine.SetBarState(BarState.Start);
            game24RollingMachine.lightOn = false;

            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = false;
            cGameControlMgr.setBtnBetEnabled(false);

            btnExitActive(false);

            if (!OfflineMode)
            {
                // A normal start needs a bet of 1 to 3 and no pending replay; a replay start takes
                // the next branch, and anything else shows the insufficient-balance message.
                if (currentBet > 0 && currentBet < 4 && !gotReplay)
                {
                    // A remaining automatic spin count above zero marks this spin as automatic.
                    autoPlayNum = autoPlatObj.GetBetValue();

                    if (autoPlayNum > 0)
                        isAutoGame = true;

                    game24RollingMachine.OnStart();
                    // Start packet: code 21 followed by the bet byte.
                    byte[] data = new byte[] { 21, (byte)currentBet };

                    // During the bonus section or while the GOGO chance light is on, a dock card
                    // is not applied: if one is pending, a message is shown and the pending use is
                    // reset. Otherwise the packet goes by ref to UseDockCard, which may change it
                    // before sending.
                    if (bountyRound > 0 || bountyTimes > 0 || goReplayMachine.isGoGOChanceLight)
                    {
                        int forceMarker = Lobby.ItemPanel.isUseDockCardValid();
                        if (forceMarker > 0)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12064), null, null, MsgBoxType.MsgBoxType_Ok);
                            Lobby.ItemPanel.ResetCurrentUsePostfix(-1);
                        }
                    }
                    else
                    {
                        Lobby.ItemPanel.UseDockCard(ref data);
                    }
                    isPlaying = true;
                    GameNetworkMgr.Current.Send(data);
                }
                else if (gotReplay)
                {
                    game24RollingMachine.OnStart();
                    // A replay start clears the flag and the replay light, and relights the bet
                    // numbers for the unchanged bet.
                    gotReplay = false;
                    goReplayMachine.ReplayLightActive(false);
                    game24NumberMachine.setLightByBet(currentBet);
                    byte[] data = new byte[2];
                    data[0] = 21;
                    data[1] = (byte)currentBet;

                    if (bountyRound > 0 || bountyTimes > 0 || goReplayMachine.isGoGOChanceLight)
                    {
                        int forceMarker = Lobby.ItemPanel.isUseDockCardValid();
                        if (forceMarker > 0)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12064), null, null, MsgBoxType.MsgBoxType_Ok);
                            bool result = Lobby.ItemPanel.ResetCurrentUsePostfix(-1);
                        }
                    }
                    else
                    {
                        Lobby.ItemPanel.UseDockCard(ref data);
                    }
                    isPlaying = true;
                    GameNetworkMgr.Current.Send(data);
                }
                else
                {
                    //餘額不足
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    // Offline, each reel gets a random result index from 0 to 20, because
                    // Random.Range with int arguments excludes the upper bound. The stop buttons
                    // are then enabled locally instead of by a server reply.
                    game24RollingMachine.mainResult[i] = UnityEngine.Random.Range(0, 21);
                }
                game24RollingMachine.OnStart();
                game24RollingMachine.Get22SetStopActive();
            }
        }

        /// <summary>
        /// 下注
        /// </summary>
        public void OnbtnBetClick()
        {
            // Derives the bet from the displayed total, for example 800 / 400 = 2. When the change
            // is not negative and the bet is already at least 3, the bet stays at 3 (1200), a
            // message is shown, and the method returns.
            currentBet = cGameControlMgr.totalBetValue / 400;
            game24NumberMachine.setLightByBet(currentBet);

            if (cGameControlMgr.m_iAddBet >= 0)
            {
                if (currentBet >= 3)
                {
                    currentBet = 3;
                    cGameControlMgr.totalBetValue = 1200;
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }
            }

            oneRound = false;

            int maxLoopCount = 3;
            // m_iAddBet adds a step to the bet, for example 1 + (-1) = 0; a step of 0 selects the
            // maximum bet of 3. A negative result is clamped to 0 below.
            if (cGameControlMgr.m_iAddBet != 0)
                currentBet += cGameControlMgr.m_iAddBet;
            else
                currentBet = maxLoopCount;

            if (currentBet < 0)
                currentBet = 0;

            if (!OfflineMode)
            {
                if (Lobby.BasicInfo.Money >= currentBet * 400)
                {
                    // In the bonus section with bountyTimes under 9, a nonzero bet change does not
                    // update rememberBet, the lights or the play button.
                    if(bountyRound > 0 && bountyTimes < 9 && currentBet > 0)
                    {
                        //中獎段不開放下注
                    }
                    else
                    {
                        rememberBet = currentBet;
                        game24NumberMachine.setLightByBet(currentBet);
                        // Play is enabled only for a nonzero bet.
                        if (currentBet > 0)
                        {
                            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                            cGameControlMgr.setBtnPlayEnabled(true);
                        }
                        else
                        {
                            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                            cGameControlMgr.setBtnPlayEnabled(false);
                        }
                        isOpenStopAll = false;

                    }
                    oneRound = false;
                }
                else
                {
                    if (oneRound)
                    {

                        cGameControlMgr.totalBetValue = 0;
                        currentBet = 0;
                        oneRound = false;
                    }
                    else if (cGameControlMgr.m_iAddBet >= 0)
                    {
                        // When raising the bet, it drops by one unit until affordable. A balance
                        // of 900 with a bet of 3 gives a bet of 2 (800). The loop ends at 0 at the
                        // latest, as long as the balance is not negative.
                        while (Lobby.BasicInfo.Money < currentBet * 400)
                        {
                            currentBet--;
                        }
                        cGameControlMgr.totalBetValue = currentBet * 400;
                    }
                    //餘額不足
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                    cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);

                    // Play is enabled only if the balance covers the new total and the total is
                    // nonzero.
                    if (Lobby.BasicInfo.Money < cGameControlMgr.totalBetValue || cGameControlMgr.totalBetValue == 0)
                        cGameControlMgr.setBtnPlayEnabled(false);
                    else
                    {
                        isOpenStopAll = false;
                        cGameControlMgr.setBtnPlayEnabled(true);
                    }
                    return;
                }
            }
            else
            {
                // Offline, a bet under 3 is raised by one more unit after the step above, then
                // written back with the lights and play button updated.
                if (currentBet < 3)
                {
                    if (bountyRound > 0 && bountyTimes < 9 && currentBet > 0)
                    {
                        //中獎段不開放下注
                    }
                    else
                    {
                        currentBet = currentBet + 1;
                        cGameControlMgr.totalBetValue = currentBet * 400;

                        rememberBet = currentBet;
                        game24NumberMachine.setLightByBet(currentBet);
                        cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                        cGameControlMgr.setBtnPlayEnabled(true);
                        isOpenStopAll = false;
                    }
                }
            }
            // Every path that does not return keeps the total equal to currentBet * 400.
            cGameControlMgr.totalBetValue = currentBet * 400;
            game24RollingMachine.SetBarState(BarState.Start);
            game24RollingMachine.SetBarDarkInit();
        }

        /// <summary>
        /// 詳細資料
        /// </summary>
        void OnbtnDetailClick()
        {
            history.alpha = 1;
        }

        /// <summary>
        /// 詳細資料
        /// </summary>
        void OnbtnDetailCloseClick()
        {
            history.alpha = 0;
        }

        public AudioClip m_soundBtnCloseInfo;
        /// <summary>
        /// Plays the shared button sound; the Close button plays m_soundBtnCloseInfo instead.
        /// </summary>
        private void DetailButtonClick()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SoundName.BtnSound));
        }

        /// <summary>
        /// 全停
        /// </summary>
        public void OnbtnAllStopClick()
        {
            // Stops the reels still running with StopAll, then marks all three as stopped and
            // hides their buttons, so later clicks and keys are ignored for this spin.
            if (!stopLineState[0] || !stopLineState[1] || !stopLineState[2])
            {
                cGameControlMgr.setBtnPlayEnabled(false);
                isOpenStopAll = true;
                game24RollingMachine.StopAll();
            }
            for (int i = 0; i < 3; i++)
            {
                stopLine[i].isEnabled = false;
                hand[i].SetActive(false);
                stopLineState[i] = true;
            }
        }

        public void stop0()
        {
            // The guard makes repeated clicks or key presses stop the reel only once; BarStopCount
            // counts stops and is reset to 0 in GameFinish.
            if (!stopLineState[0])
            {
                game24RollingMachine.StopBar0(true);
                stopLineState[0] = true;
                CheckStopLineState();
                BarStopCount++;
            }
        }

        public void stop1()
        {
            if (!stopLineState[1])
            {
                game24RollingMachine.StopBar1(true);
                stopLineState[1] = true;
                CheckStopLineState();
                BarStopCount++;
            }
        }

        public void stop2()
        {
            if (!stopLineState[2])
            {
                game24RollingMachine.StopBar2(true);
                stopLineState[2] = true;
                CheckStopLineState();
                BarStopCount++;
            }
        }

        /// <summary>
        /// 判斷當前停止線燈狀態
        /// </summary>
        void CheckStopLineState()
        {
            // Once all three reels are stopped, play is disabled and the start button is routed to
            // stop-all, which then has nothing left to stop.
            if (stopLineState[0] && stopLineState[1] && stopLineState[2])
            {
                cGameControlMgr.setBtnPlayEnabled(false);
                isOpenStopAll = true;
            }
        }

        /// <summary>
        /// Set StopLine Active
        /// </summary>
        public void SetStopLineActive(bool _show)
        {
            // Hands are hidden only when the buttons are disabled; enabling leaves the hands
            // unchanged.
            for (int i = 0; i < 3; i++)
            {
                stopLine[i].isEnabled = _show;
                if (!_show)
                    hand[i].SetActive(false);
            }
        }

        private int BarStopCount = 0;
        /// <summary>
        /// 檢查遊戲是否可以結束旋轉
        /// </summary>
        public void tryToEndGame()
        {
            // When game24CentralDogma reports a possible line, this plays the near-miss sound and
            // switches the border lights to their probable-line state; GameFinish resets them.
            if (game24CentralDogma.passibleLine())
            {
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SoundName.NearMiss));
                probableGogoChance = true;
                sideBarAnim.SetIntoGOGOShine();
                SmallLightRightT.ProbableLineStatePlay();
                SmallLightRightM.ProbableLineStatePlay();
                SmallLightRightB.ProbableLineStatePlay();
                SmallLightLeft.ProbableLineStatePlay();
                SmallLighTop.ProbableLineStatePlay();
            }
        }

        public void GetGameResult()
        {
            // The returned list needs at least four entries. Entry 3 goes first in the packet,
            // then entries 0 to 2, each cut to a byte, so values above 255 wrap.
            List<int> resultPoint = game24CentralDogma.getResult();

            byte[] data = new byte[5];
            data[0] = 22;
            data[1] = (byte)resultPoint[3];
            data[2] = (byte)resultPoint[0];
            data[3] = (byte)resultPoint[1];
            data[4] = (byte)resultPoint[2];

            GameNetworkMgr.Current.Send(data);
        }

        public void endupInitial(int ipoint, bool replay, bool[] iachLines, int ifinalMoney, int blevel, int btimes)
        {
            // Stores the result of a spin and picks the ending scene, then starts GameFinish.
            // iachLines needs five entries, one per line, which are copied into the line and frame
            // effects.
            bountyRound = blevel;
            bountyTimes = btimes;

            for (int i = 0; i < 5; i++)
            {
                lineMachine.effectState[i] = iachLines[i];
                frameMachine.effectState[i] = iachLines[i];
            }

            game24NumberMachine.setLine(iachLines[0], iachLines[1], iachLines[2], iachLines[3], iachLines[4]);

            finalMoney = ifinalMoney;
            finalPoint = ipoint;
            currentWin = ipoint;

            gotReplay = replay;
            if (replay)
            {
                sceen = 1;
                finalPoint = 0;
                cGameControlMgr.scoreValue = 0;
            }
            else if (ipoint == 0)
            {
                sceen = 0;
                game24NumberMachine.stopAllAnimate();
            }
            else if (ipoint > 0)
            {
                sceen = 2;
            }

            BarRunFinish();
        }

        //拉霸轉動結束
        public void BarRunFinish()
        {
            // Runs on CoroutineMgr rather than on this component, so backToSelector stopping that
            // manager's coroutines also stops the end-of-round sequence.
            CoroutineMgr.GetInstance.StartCoroutine(GameFinish());
        }

        IEnumerator GameFinish()
        {
            // Shows the score, labels and history, then the win, near-miss, GOGO and replay
            // lights. After 0.2 s the line and frame animations play; after 0.8 s more, the reels
            // and stop buttons reset, isPlaying clears and MainManager runs.
            cGameControlMgr.scoreValue = finalPoint;
            awardTimes.SetAwardTimeNum(currentAwardTimes);
            runNum.text = currentRun;

            // If a history packet arrived during the spin, the full history is reloaded; otherwise
            // only the text data is refreshed.
            if (!isUpdata31Data)
                historyMachine.GetTxtData();
            else
                historyMachine.GetAllHistoryData();

            if (ratePageIndex.Count > 0)
            {
                for (int i = 0; i < ratePageIndex.Count; i++)
                {
                    ratePage.SetLight(ratePageIndex[i]);
                }
            }

            if (finalPoint > 0)
            {
                pointLight.SetFourTimeShine();
                if (bountyTimes > 0 && !isStopGogoLight)
                {
                    sideBarAnim.SetProbaGOGOShine();
                }
            }

            if (probableGogoChance)
            {
                SmallLightRightT.Reset();
                SmallLightRightM.Reset();
                SmallLightRightB.Reset();
                SmallLightLeft.Reset();
                SmallLighTop.Reset();
                sideBarAnim.Reset();
                probableGogoChance = false;
            }

            BarStopCount = 0;
            if (isStopGogoLight)
            {
                goReplayMachine.GoGoIconEffectActive(true);
                goReplayMachine.SetIntoGOGOShine();
                sideBarAnim.SetIntoGOGOShine();
                isStopGogoLight = false;
            }

            // The replay state read here from game24CentralDogma replaces the value endupInitial
            // stored, and ButtonReset uses it to lock the bet.
            if (game24CentralDogma.replay)
            {
                goReplayMachine.ReplayLightActive(true);
                sideBarAnim.SetMomoLineShine();
                pointLight.SetFourTimeShine();
                gotReplay = true;
            }
            else
            {
                gotReplay = false;
            }

            // The circle shine appears only for a normal win that lit rate pictures: no bonus
            // count and no replay.
            if (ratePageIndex.Count > 0 && bountyTimes == 0 && !gotReplay)
            {
                sideBarAnim.SetCircleShine();
            }

            yield return new WaitForSeconds(0.2f);
            lineMachine.AniPlay();
            frameMachine.AniPlay();
            yield return new WaitForSeconds(0.8f);
            SetStopLineActive(false);
            game24RollingMachine.OnReset();
            cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = true;
            isPlaying = false;

            CoroutineMgr.GetInstance.StartCoroutine(MainManager());
        }

        /// <summary>
        /// 拉霸轉動結束，清除所有燈及轉動結果包含Score
        /// </summary>
        public void ButtonReset()
        {
            // Prepares the next spin. In the bonus section the bet is forced, the bonus sound and
            // lights play, and AutoPlay always runs. Otherwise the remembered bet is restored, the
            // lights reset, and AutoPlay runs only when rememberBet is nonzero.
            isUpdata31Data = false;
            game24RollingMachine.barStopStateInit(false);
            game24RollingMachine.SetBarDarkInit();
            game24RollingMachine.allowAutoStop = false;
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            cGameControlMgr.setBtnPlayEnabled(true);
            isOpenStopAll = false;

            if (bountyRound > 0)
            {
                //中獎段
                if (bountyTimes > 8)
                {
                    //進入大型GOGO
                    SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.bigChance, SoundManager.SoundName.BigBonusStage1);
                    SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.bonusChance);
                    AutoBet(3);
                    // System message 124002 is shown once, when bountyTimes reaches 30 on a manual
                    // spin; message 124001 is removed first so only one of the two is on screen.
                    if (!isAutoGame && autoPlatObj.GetBetValue() == 0 && bountyTimes == 30)
                    {
                        UIMsgBox.RemoveMessage(RentetiaUtility.GetSystemMsg(124001));
                        if (beforeBountyTimes != 30)
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(124002));
                    }
                }
                else if (bountyTimes < 9)
                {
                    //進入GOGO
                    SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.bonusChance, SoundManager.SoundName.BonusStage1);
                    SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.bigChance);
                    AutoBet(1);

                    if (!isAutoGame)
                    {
                        // Likewise, message 124001 is shown once when bountyTimes reaches 8 on a
                        // manual spin with no automatic spins left.
                        if (autoPlatObj.GetBetValue() == 0 && bountyTimes == 8)
                        {
                            UIMsgBox.RemoveMessage(RentetiaUtility.GetSystemMsg(124002));
                            if (beforeBountyTimes != 8)
                                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(124001));
                        }
                    }
                }
                beforeBountyTimes = bountyTimes;

                SmallLightRightT.Reset();
                SmallLightRightT.GoGoChanceStatePlay();
                SmallLightRightM.Reset();
                SmallLightRightM.GoGoChanceStatePlay();
                SmallLightRightB.Reset();
                SmallLightRightB.GoGoChanceStatePlay();
                SmallLightLeft.Reset();
                SmallLightLeft.GoGoChanceStatePlay();
                SmallLighTop.Reset();
                SmallLighTop.GoGoChanceStatePlay();

                for (int i = 0; i < 3; i++)
                {
                    // Resetting the stop flags lets the next spin accept stops again.
                    stopLineState[i] = false;
                }
                MissionAchieveNetwork.CheckEventStatus();

                AutoPlay();
            }
            else
            {
                AutoBet(rememberBet);
                SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.bonusChance);

                SmallLightRightT.Reset();
                SmallLightRightM.Reset();
                SmallLightRightB.Reset();
                SmallLightLeft.Reset();
                SmallLighTop.Reset();
                sideBarAnim.Reset();

                // After a replay, the bet stays locked and the exit button stays hidden; a plain
                // round unlocks both.
                if (gotReplay)
                {
                    cGameControlMgr.setBtnBetEnabled(false);
                }
                else
                {
                    cGameControlMgr.setBtnBetEnabled(true);
                    btnExitActive(true);
                }

                // When the previous bonus state had bountyTimes 1 and the bonus section is now
                // over, the GOGO lights are turned off.
                if (beforeBountyTimes == 1)
                {
                    goReplayMachine.stopGogoLight();
                    beforeBountyTimes = bountyTimes;

                    sideBarAnim.Reset();
                }
                cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                cGameControlMgr.setBtnPlayEnabled(true);
                isOpenStopAll = false;
                oneRound = true;

                for (int i = 0; i < 3; i++)
                {
                    stopLineState[i] = false;
                }
                MissionAchieveNetwork.CheckEventStatus();

                // With no remembered bet there is nothing to spin, so play is disabled.
                if (rememberBet > 0)
                    AutoPlay();
                else
                {
                    cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                    cGameControlMgr.setBtnPlayEnabled(false);
                    isOpenStopAll = false;
                }
            }
        }

        /// <summary>
        /// Uses the auto-bet value as a countdown. With 3 left, the value becomes 2 and a spin
        /// starts with isAutoGame true. With 1 left, it becomes 0 and a last spin starts with
        /// isAutoGame false. With 0, SetBetValue(0, true) is called and nothing starts.
        /// </summary>
        public void AutoPlay()
        {
            autoPlayNum = autoPlatObj.GetBetValue();
            if (autoPlatObj.GetBetValue() > 0)
            {
                autoPlatObj.SetBetValue(autoPlatObj.GetBetValue() - 1, false);
            }
            else
            {
                autoPlatObj.SetBetValue(0, true);
            }
            if (autoPlatObj.GetBetValue() >= 0)
            {
                if (autoPlayNum > 1)
                {
                    isAutoGame = true;
                    OnbtnStartClick();
                }
                else if (autoPlayNum == 1)
                {
                    isAutoGame = false;
                    OnbtnStartClick();
                }
                else
                {
                    isAutoGame = false;
                }
                autoPlayNum = autoPlatObj.GetBetValue();
            }
            else
            {
                isAutoGame = false;
            }
        }

        /// <summary>
        /// 在轉動中顯示全停圖示
        /// </summary>
        public void SetStopActive()
        {
            // Changes the play button to the stop-all picture and enables it, so the next BtnStart
            // click goes to OnbtnAllStopClick.
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_StopAll);
            cGameControlMgr.setBtnPlayEnabled(true);
            isOpenStopAll = true;
        }

        /// <summary>
        /// Forces the bet without starting a spin: the bet button locks, and a bet of 3 sets the
        /// total to 1200 and relights the numbers.
        /// </summary>
        public void AutoBet(long _betNum)
        {
            cGameControlMgr.setBtnBetEnabled(false);

            currentBet = _betNum;
            cGameControlMgr.totalBetValue = currentBet * 400;

            game24NumberMachine.Reset();
            game24NumberMachine.setLightByBet(_betNum);
        }

        /// <summary>
        /// 離開button是否呈現
        /// </summary>
        public void btnExitActive(bool _show)
        {
            // The exit button is enabled only between normal rounds, so the player cannot leave
            // mid-spin.
            cGameControlMgr.setBtnExitEnabled(_show);
        }

        public override void gameInitialData(byte[] data)
        {
            // Reads the initial machine state. After the opcode come the machine number, run
            // count, three reel start indexes, ten history entries and the bonus state. A final
            // replay byte turns on the GOGO light.
            MusicPlayer.Mute();

            ByteArray readDataByteArray = new ByteArray(data);
            readDataByteArray.position = 1;

            Init();

            machineNO = readDataByteArray.readInt(2);
            cGameControlMgr.machineNo = machineNO;
            // This run count is replaced by the second one read after the history.
            currentRun = readDataByteArray.readInt(2).ToString();

            game24RollingMachine.SetRoll0StartIndex(readDataByteArray.readInt(1));
            game24RollingMachine.SetRoll1StartIndex(readDataByteArray.readInt(1));
            game24RollingMachine.SetRoll2StartIndex(readDataByteArray.readInt(1));

            // History is stored as four blocks of ten: lights (1 byte each), scores (3), rounds
            // (3), then prides (2).
            for (int i = 0; i < 10; i++)
            {
                historyMachine.setLight(i, readDataByteArray.readInt(1));
            }
            for (int i = 0; i < 10; i++)
            {
                historyMachine.setScore(i, readDataByteArray.readInt(3));
            }
            for (int i = 0; i < 10; i++)
            {
                historyMachine.setRound(i, readDataByteArray.readInt(3));
            }
            for (int i = 0; i < 10; i++)
            {
                historyMachine.setPride(i, readDataByteArray.readInt(2));
            }

            currentRun = readDataByteArray.readInt(2).ToString();
            runNum.text = currentRun.ToString();
            bountyRound = readDataByteArray.readInt(1);
            bountyTimes = readDataByteArray.readInt(1);
            historyMachine.GetAllHistoryData();

            if (bountyRound > 0)
            {
                goReplayMachine.startGogoLight();
                cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                cGameControlMgr.setBtnPlayEnabled(true);

                // A bonus section restores the award label, for example "1-5", and forces the bet
                // the same way as ButtonReset.
                currentAwardTimes = bountyRound + "-" + bountyTimes.ToString();
                awardTimes.SetAwardTimeNum(currentAwardTimes);

                if (bountyTimes > 8)
                {
                    AutoBet(3);
                    SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.bigChance, SoundManager.SoundName.BigBonusStage1);
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(124002));
                }
                else if (bountyTimes < 9)
                {
                    AutoBet(1);
                    SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.bonusChance, SoundManager.SoundName.BonusStage1);
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(124001));
                }

                SmallLightRightT.GoGoChanceStatePlay();
                SmallLightRightM.GoGoChanceStatePlay();
                SmallLightRightB.GoGoChanceStatePlay();
                SmallLightLeft.GoGoChanceStatePlay();
                SmallLighTop.GoGoChanceStatePlay();
                sideBarAnim.SetIntoGOGOShine();
            }

            //一開始為回放局
            if (readDataByteArray.readInt(1) > 0)
            {
                goReplayMachine.startGogoLight();
            }
        }

        /// <summary>
        /// 離開遊戲時關閉詳細資料、停止所有協程並關閉音效。
        /// </summary>
        public override void backToSelector()
        {
            // Closes the detail panel first, so a later entry starts with the history panel
            // hidden.
            OnbtnDetailCloseClick();
            CoroutineMgr.GetInstance.StopAllCoroutines();
            SoundManager.GetInstance.CloseAllSound();
        }

        public override void NetworkHandle(ref byte[] Data)
        {
            // The first byte selects the handler: 21 start reply, 22 result, 31 history; other
            // codes are ignored.
            byte opCode = Data[0];
            switch (opCode)
            {
                case 21:
                    {
                        handleOnGameRun(ref Data);
                    }
                    break;
                case 22:
                    {
                        handleOnGameCheck(ref Data);
                    }
                    break;
                case 31:
                    {
                        handleOnGameHistory(ref Data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the bytes after the opcode into data starting at index 1, so each index matches
        /// the byte's position in the packet. Byte 1 is the status: 0 re-enables the exit button, 1
        /// starts the spin.
        /// </summary>
        private bool handleOnGameRun(ref byte[] Data)
        {
            ByteArray readDataByteArray;

            int[] data;

            readDataByteArray = new ByteArray(Data);
            readDataByteArray.position = 1;
            data = new int[readDataByteArray.Count + 1];

            for (int i = 1; i < readDataByteArray.Count + 1; i++)
            {
                data[i] = readDataByteArray.readUnsignedByte();
            }

            if (data[1] == 0)
            {
                btnExitActive(true);
                if (readDataByteArray.Count > 4)
                {
                    byte[] msg = new byte[4];
                    msg[0] = readDataByteArray.readUnsignedByte();
                    msg[1] = readDataByteArray.readUnsignedByte();
                    msg[2] = readDataByteArray.readUnsignedByte();
                    msg[3] = readDataByteArray.readUnsignedByte();
                    UIMsgBox.Show(Encoding.Unicode.GetString(msg));
                }
            }
            else if (data[1] == 1)
            {
                // The reply layout is: 2 bet, 3 bountyRound, 4 bountyTimes, 5 and 6 passed to
                // game24CentralDogma.initial, 6 also turns on the GOGO light, 7 to 10 the start
                // money.
                currentBet = data[2];
                bountyRound = data[3];
                bountyTimes = data[4];

                // A bonus label is only stored here and shown in GameFinish; without a bonus, the
                // label is cleared at once.
                if (data[3] > 0)
                    currentAwardTimes = data[3] + "-" + data[4];
                else
                {
                    currentAwardTimes = string.Empty;
                    awardTimes.SetAwardTimeNum(currentAwardTimes);
                    savedCurrentBet = currentBet;
                }

                if (data[6] > 0)
                {
                    goReplayMachine.startGogoLight();
                }

                game24CentralDogma.initial(data[2], data[3], data[4], data[5], data[6]);
                // Big-endian: bytes 0, 0, 1, 44 give 256 + 44 = 300.
                crutifyStartMoney = data[7] * 16777216 + data[8] * 65536 + data[9] * 256 + data[10];

                // Enables the stop controls once the server has accepted the start.
                game24RollingMachine.Get22SetStopActive();
            }
            return true;
        }

        /// <summary>
        /// The result layout, indexed like handleOnGameRun: 2 points, 3 to 5 reel start indexes, 6
        /// and 7 run count, 8 to 15 the newest history entry, 16 and 17 bonus state, 18 to 21 final
        /// money. Only history slot 0 is updated here.
        /// </summary>
        private bool handleOnGameCheck(ref byte[] data)
        {
            ByteArray readDataByteArray;
            int[] parsingData;

            readDataByteArray = new ByteArray(data);
            readDataByteArray.position = 1;
            parsingData = new int[readDataByteArray.Count + 1];

            for (int i = 1; i < readDataByteArray.Count + 1; i++)
            {
                parsingData[i] = readDataByteArray.readUnsignedByte();
            }

            if (parsingData[1] == 0)
            {
                btnExitActive(true);
                if (readDataByteArray.Count > 4)
                {
                    byte[] msg = new byte[4];
                    msg[0] = readDataByteArray.readUnsignedByte();
                    msg[1] = readDataByteArray.readUnsignedByte();
                    msg[2] = readDataByteArray.readUnsignedByte();
                    msg[3] = readDataByteArray.readUnsignedByte();
                    UIMsgBox.Show(Encoding.Unicode.GetString(msg));
                }
                return true;
            }
            else if (parsingData[1] == 1)
            {
                game24RollingMachine.SetRoll0StartIndex(parsingData[3]);
                game24RollingMachine.SetRoll1StartIndex(parsingData[4]);
                game24RollingMachine.SetRoll2StartIndex(parsingData[5]);

                currentRun = byteToInteger(2, parsingData[6], parsingData[7]) + "";
                historyMachine.setScore(0, byteToInteger(3, parsingData[8], parsingData[9], parsingData[10]));
                historyMachine.setRound(0, byteToInteger(3, parsingData[11], parsingData[12], parsingData[13]));
                historyMachine.setPride(0, byteToInteger(2, parsingData[14], parsingData[15]));

                bountyRound = parsingData[16];
                bountyTimes = parsingData[17];
            }

            // A failure packet returns above, so this runs only for a result packet, where indexes
            // 16 to 21 hold the bonus state and the final money.
            if (parsingData[16] == 0)
                currentAwardTimes = string.Empty;
            else
                currentAwardTimes = parsingData[16] + "-" + parsingData[17];

            // Replay and line status come from game24CentralDogma, which the start reply set up,
            // so this packet must follow a successful code 21 reply.
            endupInitial(parsingData[2], game24CentralDogma.replay,
                game24CentralDogma.getLineStatus(), byteToInteger(4, parsingData[18], parsingData[19], parsingData[20], parsingData[21]),
                    parsingData[16], parsingData[17]);

            return true;
        }

        /// <summary>
        /// Fills all ten history entries: lights from bytes 1 to 10, scores from 11 onward (3 bytes
        /// each, so entry 2 uses 17 to 19), rounds from 41 onward and prides from 71 onward.
        /// </summary>
        private bool handleOnGameHistory(ref byte[] data)
        {
            ByteArray readDataByteArray;
            int[] parsingData;

            readDataByteArray = new ByteArray(data);
            readDataByteArray.position = 1;
            parsingData = new int[readDataByteArray.Count + 1];

            for (int i = 1; i < readDataByteArray.Count + 1; i++)
            {
                parsingData[i] = readDataByteArray.readUnsignedByte();
            }
            isUpdata31Data = true;

            for (int i = 0; i < 10; i++)
            {
                historyMachine.setLight(i, parsingData[1 + i]);
                historyMachine.setScore(i, byteToInteger(3, parsingData[11 + i * 3], parsingData[12 + i * 3], parsingData[13 + i * 3]));
                historyMachine.setRound(i, byteToInteger(3, parsingData[41 + i * 3], parsingData[42 + i * 3], parsingData[43 + i * 3]));
                historyMachine.setPride(i, byteToInteger(2, parsingData[71 + i * 2], parsingData[72 + i * 2]));
            }

            // While a spin is running, the refresh is left to GameFinish, which sees
            // isUpdata31Data.
            if (!isPlaying)
            {
                isUpdata31Data = false;
                historyMachine.GetAllHistoryData();
            }
            return true;
        }

        /// <summary>
        /// Joins bytes big-endian into an int: unit 2 with 1, 44 gives 300, and unit 3 with 1, 0, 0
        /// gives 65536. For unit 4, a first byte of 128 or more gives a negative int. An unknown
        /// unit returns 0.
        /// </summary>
        private int byteToInteger(int unit, int byte0, int byte1, int byte2 = 0 , int byte3 = 0, int byte4 = 0)
        {
            int theNumber = 0;
            if (unit == 2)
            {
                theNumber = (byte0 << 8) | byte1;
            }
            else if (unit == 3)
            {
                theNumber = (byte0 << 16) | (byte1 << 8) | (byte2);
            }
            else if (unit == 4)
            {
                theNumber = (byte0 << 24) | (byte1 << 16) | (byte2 << 8) | (byte3);
            }
            else if (unit == 5)
            {
                theNumber = (byte0 << 0) | (byte1 << 24) | (byte2 << 16) | (byte3 << 8) | (byte4);
            }
            return theNumber;
        }

        #region OnDestroy
        void OnDestroy()
        {
            // Removes both bonus messages, so they do not stay on screen after this game is
            // destroyed.
            UIMsgBox.RemoveMessage(RentetiaUtility.GetSystemMsg(124001));
            UIMsgBox.RemoveMessage(RentetiaUtility.GetSystemMsg(124002));
            ratePageIndex.Clear();
        }
        #endregion

    }
}
