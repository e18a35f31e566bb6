/*
 * Runs one round of the bar betting game as a per-frame state machine. A start click charges the
 * summed bets, shows a waiting animation and sends the bets to the server. The result packet fills
 * a string of position letters and a multiplier pair, and each letter is handed to the bar stage
 * in turn, first in SingleOpen and then in ShootLight. A train or jackpot branch is taken when the
 * packet asks for one. Once the stage animations finish, the Score step lets the game control run
 * the score, reconciles money with the server's final amount, records history and then returns to
 * NewGame. Update also ticks the bet bars and the bet-all button, and the static instance lets
 * CBtnBetAll reach the labels and flags kept here.
 */
using UnityEngine;
using System.Collections;
using Utility;

namespace Game04
{
    public class Game04Main : GameInstance
    {
        public enum enuStep
        {
            Idle,
            EnterRoom,
            NewGame,
            SingleOpen,
            StopLight,
            ShootLight,
            Score,
            Train,
            WinJP,
            BeforeResult,
        };

        public enum enuJPKind
        {
            Null = -1,
            DorleNex,
            AllLight,
            Bar200,
            Bar100,
        }

        public new static bool m_bTestMode = false;

        /// <summary>
        /// Jackpot labels in the same order as m_aryIJPMoney; resetJPMoney copies the stored
        /// amounts into them.
        /// </summary>
        public CTxtScore[] m_aryJPNum;
        /// <summary>
        /// One label per betting slot, holding bet units as text. getBetNum, txPlayGame and
        /// CBtnBetAll read and write these directly.
        /// </summary>
        public UILabel[] m_aryNumBet;
        public CBtnBetManage[] m_aryBtnBet;
        public CBtnBetAll m_BtnBetAll;
        public CGirlAniMgr m_GrilMgr;
        public CEffectMgr m_EffectMgr;
        public GameObject m_objBtnSwitchBG;
        public GameObject m_objBtnBetAll;

        public CBarBetManage m_barBetMg;
        public CBarStageManage m_barStageMg;

        public Public.CGameControlMgr m_GameControler;

        public AudioClip[] m_arySound;

        private static int BET_MONEY_UNIT;

        [SerializeField]
        private enuStep m_eStep = enuStep.Idle;
        [HideInInspector]
        public enuJPKind m_eJPKind = enuJPKind.Null;
        /// <summary>
        /// Jackpot amounts from the last enter-room or result packet. Index 0 is read as 4 bytes
        /// and the rest as 3.
        /// </summary>
        private int[] m_aryIJPMoney = new int[4];
        [HideInInspector]
        public int m_iWinJP = 0;
        private int m_iEndMoney = 0;
        private int m_iWinMoney = 0;
        private int m_iBigLightIndex;
        private int m_iSmallLightIndex;
        /// <summary>
        /// Pending result positions as letters, from 'a' for the first position through 'x' for the
        /// 24th. SingleOpen and ShootLight each remove the first letter, and an empty string ends
        /// the sequence.
        /// </summary>
        private string m_sResultData = null;
        [HideInInspector]
        public bool m_bShootStart = false;
        /// <summary>
        /// Kept from the previous result unless a type 91 packet sets or clears it.
        /// </summary>
        [HideInInspector]
        public bool m_bChance = false;
        private int m_iTickTimes = 0; //TICK計數器
        private int m_iBetSum;
        public bool m_isGetResultData = false;
        /// <summary>
        /// Set after each finished round so that the next bet-all add starts from zero; CBtnBetAll
        /// clears it.
        /// </summary>
        public bool m_bReBetAll = false;
        /// <summary>
        /// Set by the run-score-end callback registered in Awake; the Score step waits for it.
        /// </summary>
        private bool m_bRunScoreEnd = false;

        private static Game04Main _instance;

        /// <summary>
        /// Falls back to a scene search when Awake has not yet run or OnDestroy has cleared the
        /// reference.
        /// </summary>
        public static Game04Main instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Game04Main>();
                }
                return _instance;
            }
        }

        public void Awake()
        {
            _instance = this;
            m_BtnBetAll = new CBtnBetAll(m_objBtnBetAll);
            m_GameControler.offlineMode = m_bTestMode;
            // Because of this registration, the Score step only continues after the control
            // reports that the score run has ended.
            m_GameControler.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
            m_GameControler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
        }

        void Update()
        {
            // The bars and the stage update before tick reads isRun from them in the same frame.
            m_barBetMg.tick();
            m_barStageMg.tick();

            m_BtnBetAll.tick();
            tick();
        }

        /// <summary>
        /// Enters a step and runs its one-time setup. Per-frame progress lives in tick, and steps
        /// without a tick case (EnterRoom, NewGame, BeforeResult) wait for a button or a packet to
        /// move on.
        /// </summary>
        void setStep(enuStep eStep)
        {
            m_eStep = eStep;

            switch (m_eStep)
            {
                case enuStep.Idle: break;
                case enuStep.EnterRoom:
                    m_bRunScoreEnd = false;
                    resetBetAll();
                    m_barStageMg.enterRoom();
                    m_GameControler.setBtnPlayEnabled(false);
                    resetJPMoney();
                    setBtnBetEnable(true);
                    m_GameControler.m_AutoBet.SetBetValue(0, true);
                    m_objBtnSwitchBG.SetActive(false);
                    m_GameControler.setInfoBg(false);
                    m_GameControler.m_HistoricalInfo.init();
                    m_GameControler.m_HistoricalInfo.gameObject.SetActive(false);
                    m_barBetMg.reset();
                    break;
                case enuStep.NewGame:
                    m_bRunScoreEnd = false;
                    m_GameControler.setBtnPlayEnabled(true);
                    setBtnBetEnable(true);
                    // Without a lobby, the back button and the auto-bet restart are skipped.
                    if (XMain.instance.lobby == null)
                    {
                        return;
                    }
                    Lobby.BasicInfo.BackEnabled = true;
                    resetJPMoney();
                    checkAutoBet();
                    break;
                case enuStep.BeforeResult:
                    m_barStageMg.setBeforeResult();
                    // Holds one letter ('a', the first position) until rxResult overwrites the
                    // string with the received sequence.
                    m_sResultData = "a";
                    break;
                case enuStep.SingleOpen:
                    // Letters map back to 0-based positions; for example, 'c' - 'a' gives 2.
                    m_barStageMg.setSingleOpen(m_sResultData[0] - 'a');
                    m_sResultData = m_sResultData.Substring(1);
                    break;
                case enuStep.ShootLight:
                    m_barStageMg.setShootLight(m_sResultData[0] - 'a');
                    m_sResultData = m_sResultData.Substring(1);
                    break;
                case enuStep.Score:
                    CSoundPlayer.instance.stop();
                    // A non-zero score end value plays the win reaction. The win sound is skipped
                    // when a jackpot was also won.
                    if (m_GameControler.scoreEndValue != 0)
                    {
                        m_GrilMgr.PlayKiss();
                        if (m_iWinJP == 0) CSoundPlayer.instance.play(9, true);
                    }
                    else CSoundPlayer.instance.play(8, true);
                    m_iTickTimes = 0;
                    // A mismatch between the packet's win plus jackpot and the control's score is
                    // only logged; the round still continues.
                    if (m_iWinMoney + m_iWinJP != m_GameControler.scoreValue) Debug.Log("Game04Main Error " + (m_iWinMoney + m_iWinJP) + "!=" + m_GameControler.scoreValue);
                    m_GameControler.RunScore(true);
                    break;
                case enuStep.Train:
                    // The train branch does not consume the letter and goes straight to Score once
                    // the stage stops.
                    m_barStageMg.setTrain(m_sResultData[0] - 'a');
                    m_GrilMgr.PlayFanIn();
                    break;
                case enuStep.WinJP:
                    m_barStageMg.setWinJP();
                    break;
            }
        }

        void tick()
        {
            switch (m_eStep)
            {
                case enuStep.Idle: break;
                case enuStep.SingleOpen:
                case enuStep.ShootLight:
                    // Waits for the bar stage animation before opening the next letter.
                    if (m_barStageMg.isRun()) return;
                    if (m_sResultData == string.Empty)
                    {
                        // An empty sequence ends the round. If the packet named a jackpot kind
                        // with a positive jackpot win, the jackpot animation plays first;
                        // otherwise it goes straight to scoring.
                        if (m_eJPKind != enuJPKind.Null && m_iWinJP > 0) setStep(enuStep.WinJP);
                        else setStep(enuStep.Score);
                    }
                    else
                    {
                        CSoundPlayer.instance.music(11);

                        if (m_bChance) playChance();
                        else playFate();
                        setStep(enuStep.ShootLight);
                    }
                    break;
                case enuStep.Score:
                    // Runs the end-of-round work once at tick 0, then waits until tick 10, so
                    // NewGame starts on the eleventh frame after the score run ends.
                    if (!m_bRunScoreEnd) return;
                    if (m_iTickTimes == 0)
                    {
                        // When they differ, the server's final amount overrides the local money.
                        if (Lobby.BasicInfo.Money != m_iEndMoney)
                        {
                            string error = "[Game04Main] 最終金額不一致!!:" + Lobby.BasicInfo.Money + "!=" + m_iEndMoney + " bt:";
                            Debug.LogWarning(error);

                            Lobby.BasicInfo.Money = m_iEndMoney;
                        }
                        m_GameControler.m_HistoricalInfo.updateHistoricalData(m_eJPKind != enuJPKind.Null, m_iBetSum, m_iWinMoney + m_iWinJP);
                        // Sets the rebet flags; CBtnBetAll reads m_bReBetAll to start its next add
                        // from zero.
                        for (int i = 0; i < m_aryBtnBet.Length; i++)
                        {
                            m_aryBtnBet[i].m_bReBet = true;
                        }
                        m_bReBetAll = true;

                        MissionAchieveNetwork.CheckEventStatus();
                    }
                    if (m_iTickTimes >= 10)
                    {
                        setStep(enuStep.NewGame);
                        return;
                    }
                    m_iTickTimes++;
                    break;
                case enuStep.Train:
                    if (m_barStageMg.isRun()) return;
                    m_GrilMgr.PlayFanOut();
                    setStep(enuStep.Score);
                    break;
                case enuStep.WinJP:
                    if (m_barStageMg.isRun()) return;
                    txWinJPEnd();
                    setStep(enuStep.Score);
                    break;
            }
        }

        void resetJPMoney()
        {
            // m_aryJPNum must not be longer than the four stored amounts.
            for (int i = 0; i < m_aryJPNum.Length; i++)
            {
                m_aryJPNum[i]._text = m_aryIJPMoney[i];
            }
        }

        void checkAutoBet()
        {
            // Auto-bet restarts the round by reusing the start-click path, including its money
            // check.
            if (m_GameControler.IsAutoBet(true))
            {
                onBtnStartClick();
            }
        }

        /// <summary>
        /// Same fan animation as playFate; tick chooses between them by m_bChance.
        /// </summary>
        public void playChance()
        {
            m_GrilMgr.PlayFan();
        }

        public void playFate()
        {
            m_GrilMgr.PlayFan();
        }

        void runBeforeResult()
        {
            setStep(enuStep.BeforeResult);
            // The bet bars run with 20, 20 while waiting; rxResult later calls playBetLight with
            // the packet's multipliers.
            m_barBetMg.playBetLight(20, 20);
        }

        void onRunScoreEnd()
        {
            m_bRunScoreEnd = true;
        }

        public void resetBetAll()
        {
            for (int i = 0; i < m_aryNumBet.Length; i++)
            {
                m_aryNumBet[i].text = "0";
            }

            m_GameControler.totalBetValue = 0;
        }

        public void setBtnBetEnable(bool b)
        {
            m_GameControler.setBtnBetEnabled(b);

            // Disabling also clears the hold flags, so a button held when betting locks stops
            // adding.
            if (b == false)
            {
                m_BtnBetAll.m_bPress = false;
                for (int i = 0; i < m_aryBtnBet.Length; i++)
                {
                    m_aryBtnBet[i].m_btnBet.isEnabled = b;
                    m_aryBtnBet[i].m_bPress = false;
                }
            }
            else
            {
                for (int i = 0; i < m_aryBtnBet.Length; i++)
                {
                    m_aryBtnBet[i].m_btnBet.isEnabled = b;
                }
            }
        }

        /// <summary>
        /// Payout for a 0-based position: 10 money per unit, times the bet on the slot tied to that
        /// position, times its multiplier. Positions 3, 4, 9, 10, 13, 15, 16, 21 and 22 use the
        /// packet's small or big light multiplier, and 6, 12 and 18 pay nothing. Example: position
        /// 0 with 2 units on slot 0 gives 10*2*200 = 4000.
        /// </summary>
        public int getSingleScore(int index)
        {
            switch (index)
            {
                case 0: return 10 * getBetNum(0) * 200;
                case 1: return 10 * getBetNum(0) * 100;
                case 23: return 10 * getBetNum(0) * 50;
                case 2: return 10 * getBetNum(7) * 5;
                case 3: return 10 * getBetNum(4) * m_iSmallLightIndex;
                case 4: return 10 * getBetNum(1) * m_iBigLightIndex;
                case 5: return 10 * getBetNum(1) * 2;
                case 6: return 0;
                case 7: return 10 * getBetNum(7) * 5;
                case 8: return 10 * getBetNum(6) * 2;
                case 9: return 10 * getBetNum(6) * m_iSmallLightIndex;
                case 10: return 10 * getBetNum(5) * m_iSmallLightIndex;
                case 11: return 10 * getBetNum(3) * 2;
                case 12: return 0;
                case 13: return 10 * getBetNum(3) * m_iBigLightIndex;
                case 14: return 10 * getBetNum(4) * 2;
                case 15: return 10 * getBetNum(4) * m_iSmallLightIndex;
                case 16: return 10 * getBetNum(2) * m_iBigLightIndex;
                case 17: return 10 * getBetNum(2) * 2;
                case 18: return 0;
                case 19: return 10 * getBetNum(7) * 5;
                case 20: return 10 * getBetNum(5) * 2;
                case 21: return 10 * getBetNum(6) * m_iSmallLightIndex;
                case 22: return 10 * getBetNum(5) * m_iSmallLightIndex;
            }

            return 0;
        }

        /// <summary>
        /// An empty label counts as 0; any other non-numeric text throws.
        /// </summary>
        public int getBetNum(int index)
        {
            if (m_aryNumBet[index].text != string.Empty)
            {
                return int.Parse(m_aryNumBet[index].text);
            }
            return 0;
        }

        public void onBtnStartClick()
        {
            // Total in money at 10 per unit. Nothing happens when no slot has a bet.
            m_iBetSum = 0;
            for (int i = 0; i < m_aryNumBet.Length; i++)
            {
                m_iBetSum += getBetNum(i) * 10;
            }
            if (m_iBetSum <= 0) return;

            if (Lobby.BasicInfo.Money < m_iBetSum)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            m_GameControler.setBtnPlayEnabled(false);
            setBtnBetEnable(false);
            Lobby.BasicInfo.BackEnabled = false;

            // Money is deducted locally before the server answers; the Score step later replaces
            // it with the server's end amount if they differ.
            Lobby.BasicInfo.Money -= m_iBetSum;
            // The waiting step is set before the packet is sent; rxResult then moves on to
            // SingleOpen or Train.
            runBeforeResult();
            txPlayGame();
        }

        public void onBtnBetClearClick()
        {
            CSoundPlayer.instance.play(12);
            for (int i = 0; i < m_aryNumBet.Length; i++)
            {
                m_aryNumBet[i].text = "0";
            }
            setTotalBet(0);
        }

        public void onBtnBetSwitchClick()
        {
            m_objBtnSwitchBG.SetActive(!m_objBtnSwitchBG.activeSelf);

            if (m_GameControler.m_AutoBet.panelAutoBet.activeSelf)
            {
                m_GameControler.m_AutoBet.onClickAutoBet();
            }
        }

        public void setTotalBet(long iSum)
        {
            m_GameControler.totalBetValue = iSum;

            // Play stays enabled only while some bet is placed.
            m_GameControler.setBtnPlayEnabled(iSum != 0);
        }

        public override void gameInitialData(byte[] data)
        {
            ByteArray btData = new ByteArray(data);
            rxEnterRoom(btData);
            CSoundPlayer.instance.music(10);
            CSoundPlayer.instance.m_bInGame = true;
        }

        public override void backToSelector()
        {
            CSoundPlayer.instance.stop();
            CSoundPlayer.instance.m_bInGame = false;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            ByteArray btData = new ByteArray(data);
            int iMGCode = btData.readUnsignedByte();
            // The first byte selects the message: 20 is the round result, 183 and 184 go to the
            // history panel, and anything else is ignored.
            switch (iMGCode)
            {
                case 20:
                    rxResult(btData);
                    break;
                case 183:
                    m_GameControler.m_HistoricalInfo.setHistoricalData(btData);
                    break;
                case 184:
                    m_GameControler.m_HistoricalInfo.recvHistoricalData(btData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 進入房間
        /// [2位元]機檯號
        /// [4位元]XIN星JP金額
        /// [3位元]緋色JP金額
        /// [3位元]綠色JP金額
        /// [3位元]藍色JP金額
        /// </summary>
        /// <param name="bt"></param>
        public void rxEnterRoom(ByteArray bt)
        {
            bt.position = 1;//忽略第一個byte
            m_GameControler.machineNo = ByteArray.readInt(bt, 2);
            m_aryIJPMoney[0] = ByteArray.readInt(bt, 4);
            m_aryIJPMoney[1] = ByteArray.readInt(bt, 3);
            m_aryIJPMoney[2] = ByteArray.readInt(bt, 3);
            m_aryIJPMoney[3] = ByteArray.readInt(bt, 3);

            // EnterRoom resets the bets, bars and history, and shows the jackpot amounts just
            // read.
            setStep(enuStep.EnterRoom);
        }

        /// <summary>
        /// 轉
        /// 收結果 
        /// [4位元]贏JP金額
        /// [4位元]轉後金額
        /// [4位元]XIN星JP金額
        /// [3位元]緋色JP金額
        /// [3位元]綠色JP金額
        /// [3位元]藍色JP金額
        /// [3位元]得分
        /// [1位元]BigLighr的倍率
        /// [1位元]SmallLight的倍率
        /// [1位元]類型
        /// 其餘為號碼開順序
        /// 96=>列車模式,99=>全亮
        /// </summary>
        /// <param name="bt"></param>
        public void rxResult(ByteArray bt)
        {
            // Lets other code see that the result for the last txPlayGame has arrived; txPlayGame
            // clears it.
            m_isGetResultData = true;
            bt.position = 1;//忽略第一個byte
            m_iWinJP = ByteArray.readInt(bt, 4);
            m_iEndMoney = ByteArray.readInt(bt, 4);
            m_aryIJPMoney[0] = ByteArray.readInt(bt, 4);
            m_aryIJPMoney[1] = ByteArray.readInt(bt, 3);
            m_aryIJPMoney[2] = ByteArray.readInt(bt, 3);
            m_aryIJPMoney[3] = ByteArray.readInt(bt, 3);
            m_iWinMoney = ByteArray.readInt(bt, 3);
            m_iBigLightIndex = bt.readUnsignedByte();
            m_iSmallLightIndex = bt.readUnsignedByte();
            m_barBetMg.playBetLight(m_iBigLightIndex, m_iSmallLightIndex);

            // Type 96 takes the train branch, 99 replaces the sequence with all 24 positions, and
            // 91 reads an extra marker. Other types play the sequence as sent.
            int iType = bt.readUnsignedByte();
            m_eJPKind = enuJPKind.Null;
            m_sResultData = string.Empty;
            int iAvailable = bt.available;
            int iIndex;
            bool Error = false;
            // Every remaining byte is one position from 1 to 24, stored as 'a' to 'x'; for
            // example, bytes 3 and 24 give "cx".
            for (int i = 0; i < iAvailable; i++)
            {
                iIndex = bt.readUnsignedByte();
                if (iIndex < 1 || iIndex > 24)
                {
                    Error = true;
                }
                m_sResultData += ((char)('a' + iIndex - 1)).ToString();
            }
            // Any out-of-range position reports the whole sequence and hands the packet to the
            // error path, leaving the step unchanged.
            if (Error)
            {
                ErrorReport.SendDebugLog(
                    System.Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime,
                    "ResultData Error",
                    m_sResultData);
                XMain.instance.onErrorPacket();
                return;
            }
            // Two openings, both at position 13 ('m'), mark the DorleNex jackpot.
            if (m_sResultData == "mm")
            {
                m_eJPKind = enuJPKind.DorleNex;
            }
            // Draws positions 1 to 24 in random order and removes each pick, so every position
            // appears exactly once.
            if (iType == 99)
            {
                m_eJPKind = enuJPKind.AllLight;
                m_sResultData = string.Empty;
                System.Collections.ArrayList aryTemp = new System.Collections.ArrayList();
                for (int i = 1; i < 25; i++)
                {
                    aryTemp.Add(i);
                }
                while (aryTemp.Count > 0)
                {
                    iIndex = UnityEngine.Random.Range(0, aryTemp.Count);
                    m_sResultData += ((char)('a' + (int)aryTemp[iIndex] - 1)).ToString();
                    aryTemp.RemoveAt(iIndex);
                }
            }
            m_bShootStart = false;
            if (iType == 91)
            {
                // Index 28 equals the number of header bytes read above (1 + 4+4+4 + 3+3+3+3 +
                // 1+1+1).
                if (bt[28] == 1)
                    m_eJPKind = enuJPKind.Bar200;
                else if (bt[28] == 2)
                    m_eJPKind = enuJPKind.Bar100;
                else if (bt[28] == 7 || bt[28] == 19)
                    m_bShootStart = true;

                if (bt[28] == 7)
                    m_bChance = true;
                else if (bt[28] == 19)
                    m_bChance = false;
            }
            if (iType == 96)
            {
                setStep(enuStep.Train);
            }
            else
            {
                setStep(enuStep.SingleOpen);
            }
        }

        void txPlayGame()
        {
            m_isGetResultData = false;
            ByteArray btData = new ByteArray();
            // The packet is code 20 followed by one byte per slot with its bet units, or 0 for an
            // empty label.
            btData.writeByte(20);
            for (int i = 0; i < m_aryNumBet.Length; i++)
            {
                string sBet = m_aryNumBet[i].text;
                if (sBet == string.Empty)
                {
                    btData.writeByte(0);
                    continue;
                }
                btData.writeByte(int.Parse(sBet));
            }

            byte[] data = btData.ToArray();
            // Passed by ref, so UseDockCard can replace the array that is then transmitted.
            Lobby.ItemPanel.UseDockCard(ref data);
            GameNetworkMgr.Current.Transmit(data);
            m_GameControler.m_HistoricalInfo._bPlaying = true;
        }

        void txWinJPEnd()
        {
            ByteArray btData = new ByteArray();
            btData.writeByte(45);
            GameNetworkMgr.Current.Transmit(btData.ToArray());
        }

        void OnDestroy()
        {
            CSoundPlayer.instance.stop();
            // Clearing the static reference makes instance search the scene again.
            _instance = null;
        }
    }
}
