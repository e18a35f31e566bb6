/*
 * Runs one round of a slot-style game in a Unity scene. A bet from the game control sets a
 * per-grid stake, and StartTurn sends a play request or, in test mode, feeds the built-in byte
 * array straight in. processResult parses the reply into bonus counters, the win, the new balance
 * and a string of reel icons and grid numbers. runResultAction turns those into point components
 * and hands them to gridAction and iconScroll. Then tick, called every frame, steps through the
 * FLAG states as each gridAction animation finishes. The car, send and bar collections are filled
 * during parsing and read later by tick, so they must stay unchanged until tick passes them on.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Public;
using Lobby;

namespace Game09
{
    public class Game09Main : GameInstance
    {
        /// <summary>
        /// Round state read by tick: INTO until the first bet, BET while idle and ready to play,
        /// GOING while the reels and the first grid animation run, GOING2 after a car or send
        /// animation is queued, GOING3 after the bonus animation is queued, and GET_POINT while the
        /// payout animation plays.
        /// </summary>
        public enum FLAG
        {
            INTO,
            BET,
            GOING,
            GOING2,
            GOING3,

            GET_POINT,

            BET_WAIT
        }

        public CGameControlMgr m_GameControl;

        /// <summary>
        /// Looks the scene object up on first use and caches it; if none is found the field stays
        /// null and the search repeats on the next access.
        /// </summary>
        public Lobby.BasicInfo basicInfo
        {
            get
            {
                if (_basicInfo == null)
                {
                    _basicInfo = GameObject.FindObjectOfType<Lobby.BasicInfo>();
                }
                return this._basicInfo;
            }
        }

        /// <summary>
        /// Set by showBouns and cleared by ResetGame after it has been written into the history
        /// record for the finished round.
        /// </summary>
        private bool IsBonus = false;

        private BasicInfo _basicInfo;

        private static Game09Main _instance;
        /// <summary>
        /// Lazily found in the scene; OnDestroy clears the static field so a later scene finds its
        /// own instance instead of a destroyed one.
        /// </summary>
        public static Game09Main m_instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<Game09Main>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// When true, nothing is sent over the network, money is neither checked nor changed,
        /// StartTurn parses testData at once, and the stop buttons are enabled right after the
        /// start.
        /// </summary>
        public static bool m_bTestMod = false;

        public GridAction gridAction;
        public IconScroll iconScroll;

        public UILabel textBonusPoint;
        public UILabel textBonusPoint2;
        public UILabel textBonusPoint3;
        public UILabel textBonusSum2;
        public UILabel textBonusSum3;
        public UILabel textGridBet;
        public UILabel textGridBet2;
        public UILabel textGridBet3;
        public UILabel textLineBet;

        [SerializeField]
        private GameObject bounsPanel;

        [SerializeField]
        private UIButton buStop1;
        [SerializeField]
        private UIButton buStop2;
        [SerializeField]
        private UIButton buStop3;

        public Finger m_Finger1;
        public Finger m_Finger2;
        public Finger m_Finger3;

        /// <summary>
        /// Balance taken from the reply; it is written to BasicInfo.Money only in the GET_POINT
        /// state, after the animations have finished.
        /// </summary>
        int iFinalPlayerPoint;

        /// <summary>
        /// Bonus counters and pools from the reply, held here and copied to their labels only when
        /// the round reaches GET_POINT.
        /// </summary>
        int iFinalBonusSum2;
        int iFinalBonusSum3;
        int iFinalBonusPoint;
        int iFinalBonusPoint2;
        int iFinalBonusPoint3;

        /// <summary>
        /// iBetPoint is the stake per grid (total bet divided by four); iWinPoint is the total win
        /// in the reply, used to derive the bonus share and for the history record.
        /// </summary>
        long iBetPoint;
        long iWinPoint;

        FLAG iGameFlag;

        /// <summary>
        /// Built in processResult only for SEND_GRID results, with one entry per extra grid
        /// character, and handed to SetSendAction by tick.
        /// </summary>
        List<int> sendGrid;
        List<bool> sendWin;
        List<long> sendPoint;
        List<bool>[] sendBar;

        /// <summary>
        /// Goes false when a play request is sent and true as soon as processResult starts on the
        /// reply.
        /// </summary>
        [HideInInspector]
        public bool m_isGetResult = false;

        /// <summary>
        /// Six car steps for a BONUS_GRID result; carBar[step, reel] marks which of the three reel
        /// icons matched that step's grid.
        /// </summary>
        int[] carGrid = new int[6];
        bool[] carWin = new bool[6];
        long[] carPoint = new long[6];
        bool[,] carBar = new bool[6, 3];
        /// <summary>
        /// Point components of the current round, zeroed at the start of every runResultAction.
        /// </summary>
        long icon_point = 0;
        long line_point = 0;
        long car_point = 0;
        long send_point = 0;
        long bonus_point = 0;

        /// <summary>
        /// Canned reply for test mode, laid out the way RcvGameStart expects: one leading byte it
        /// skips, then the fields processResult reads.
        /// </summary>
        byte[] testData = {20, 0, 1, 0, 7, 165, 109, 0, 195,
                80, 0, 41, 134, 0, 1, 13, 56, 1, 192, 36, 206,
                52, 0, 52, 0, 52, 0, 84, 0};

        /// <summary>
        /// Wraps the room-entry payload for rxEnterRoom, which skips its first byte.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            rxEnterRoom(bt);
        }

        public override void backToSelector()
        {
            SoundMgr.instance.stop(0);
        }

        /// <summary>
        /// Dispatches on the command byte in data[0]; commands not listed are ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case (int)CMD.SC_RMCID_SYMBOL01:
                    RcvGameStart(ref data);
                    break;
                case (int)CMD.SC_RMCID_SYMBOL01_HISTORY:
                    m_GameControl.m_HistoricalInfo.setHistoricalData(ref data, 1);
                    break;
                case (int)CMD.SC_RMCID_SYMBOL01_HISTORY_DATA:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        /// <summary>
        /// Opens the stream at offset 1 so the command byte is skipped; a 29-byte array gives a
        /// stream over bytes 1 to 28.
        /// </summary>
        private void RcvGameStart(ref byte[] data)
        {
            int dataLen = data.Length - 1;
            MemoryStream ms = new MemoryStream(data, 1, dataLen);

            processResult(ms);
        }

        /// <summary>
        /// Reads big-endian fields in this order: bonus sum 2 (1 byte), bonus sum 3 (1), bonus pool
        /// (4), pool 2 (3), pool 3 (3), win (4), balance (4), which is 20 bytes; the rest is the
        /// grid string.
        /// </summary>
        private void processResult(MemoryStream bt)
        {
            m_isGetResult = true;
            //get player data point
            string s = "";
            //-------		
            s = readInt(bt, 1) + "";
            iFinalBonusSum2 = int.Parse(s);

            s = readInt(bt, 1) + "";
            iFinalBonusSum3 = int.Parse(s);

            s = readInt(bt, 4) + "";
            iFinalBonusPoint = int.Parse(s);

            s = readInt(bt, 3) + "";
            iFinalBonusPoint2 = int.Parse(s);

            s = readInt(bt, 3) + "";
            iFinalBonusPoint3 = int.Parse(s);

            iWinPoint = readInt(bt, 4);
            iFinalPlayerPoint = int.Parse(readInt(bt, 4) + "");

            //*****************//
            for (int j = 0; j < 6; j++)
            {
                carGrid[j] = 0;
                carWin[j] = false;
                carPoint[j] = 0;
                for (int k = 0; k < 3; k++)
                {
                    carBar[j, k] = false;
                }
            }
            // Lists from the previous round are emptied here; new lists are created only when the
            // result is SEND_GRID.
            if (sendGrid != null)
            {
                sendGrid.Clear();
            }
            if (sendWin != null)
            {
                sendWin.Clear();
            }
            if (sendPoint != null)
            {
                sendPoint.Clear();
            }
            if (sendBar != null)
            {
                for (int count = 0; count < sendBar.Length; count++)
                {
                    sendBar[count].Clear();
                }
            }
            // The remaining bytes are decoded as UTF-16 little-endian, two bytes per character, so
            // 8 leftover bytes give 4 characters; at least 4 are needed or the indexing below
            // throws.
            byte[] dataTemp = new byte[bt.Length - bt.Position];
            bt.Read(dataTemp, 0, (int)bt.Length - (int)bt.Position);
            string gridData = Encoding.Unicode.GetString(dataTemp);

            int index = 0;
            int iDatagrid = 0;
            int icon1, icon2, icon3, finalGrid;
            long iPointt = 0;
            bool bSend = false;

            // The first three characters are single digits for the three reel icons; a non-digit
            // makes int.Parse throw.
            icon1 = int.Parse(gridData[0].ToString());
            icon2 = int.Parse(gridData[1].ToString());
            icon3 = int.Parse(gridData[2].ToString());
            // Subtracting 64 from the character code gives the grid number, so 'A' (65) becomes 1;
            // grid numbers are 1-based and are used as iGridWin[n - 1].
            finalGrid = int.Parse((gridData[3] - 64).ToString());
            // For BONUS_GRID the fifth character is the grid where the six car steps begin.
            if (finalGrid == (int)FINAL_ID.BONUS_GRID)
            {
                iDatagrid = int.Parse((gridData[4] - 64).ToString());
            }
            // For SEND_GRID every character from index 4 on is an extra grid, so a 7-character
            // string yields three send entries.
            if (finalGrid == (int)FINAL_ID.SEND_GRID)
            {
                if (gridData.Length >= 5)
                {
                    // Tells tick to queue the send animation once the first grid animation has
                    // finished.
                    gridAction.bAddSend = true;
                    sendBar = new List<bool>[gridData.Length - 4];
                    for (index = 4; index < gridData.Length; index++)
                    {
                        sendBar[index - 4] = new List<bool>();
                    }
                    sendGrid = new List<int>();
                    sendWin = new List<bool>();
                    sendPoint = new List<long>();
                    for (index = 4; index < gridData.Length; index++)
                    {
                        bSend = false;
                        iDatagrid = int.Parse((gridData[index] - 64).ToString());
                        sendGrid.Add(iDatagrid);
                        iPointt = 0;

                        // Only the first three entries are compared; finalGrid is held here but never
                        // tested.
                        int[] rArray = new int[] { icon1, icon2, icon3, finalGrid };

                        // Each reel icon that matches the send grid's icon adds iIconWin[icon - 1]
                        // * iBetPoint; with icons 3, 5, 3, grid icon 3, iIconWin[2] = 10 and a
                        // stake of 50, the bars are true, false, true and the points 1000.
                        for (int k = 0; k < 3; k++)
                        {
                            if (gridAction.iGridWin[iDatagrid - 1] == rArray[k])
                            {
                                bSend = true;
                                sendBar[index - 4].Add(true);
                                iPointt = iPointt + gridAction.iIconWin[rArray[k] - 1] * iBetPoint;
                            }
                            else
                            {
                                sendBar[index - 4].Add(false);
                            }
                        }

                        // sendWin and sendPoint are kept index-aligned with sendGrid and sendBar,
                        // one entry per send grid.
                        if (bSend)
                        {
                            sendWin.Add(true);
                            sendPoint.Add(iPointt);
                        }
                        else
                        {
                            sendWin.Add(false);
                            sendPoint.Add(0);
                        }
                    }
                }
            }
            // iDatagrid is passed as the car start grid; sendPoint is null before the first
            // SEND_GRID round and empty after a round without one.
            runResultAction(iDatagrid, icon1, icon2, icon3, finalGrid, sendPoint);
        }
        /// <summary>
        /// Assembles count bytes big-endian by shifting the total left 8 bits before each new byte;
        /// bytes 0x01, 0x2C with count 2 give 0x012C = 300.
        /// </summary>
        private int readInt(MemoryStream ms, int count)
        {
            int ret = 0;

            while (count > 0)
            {
                ret <<= 8;
                ret += ms.ReadByte();
                count--;
            }
            return ret;
        }

        /// <summary>
        /// Wires collaborators before Start runs: gridAction calls ResetGame when a game ends, and
        /// iconScroll calls SetStopButton as reels stop. The bet event finds DownBet by its name
        /// string, so renaming that method breaks the bet button.
        /// </summary>
        void Awake()
        {
            SoundMgr._instance = this.GetComponent<SoundMgr>();
            gridAction = GridAction.getGridAction(textBonusPoint, textBonusPoint2, textBonusPoint3,
                textBonusSum2, textBonusSum3, buStop1, buStop2, buStop3, m_Finger1, m_Finger2, m_Finger3);
            gridAction.NewGame = ResetGame;
            gridAction.Reset();
            gridAction.SetIntoAction();
            iconScroll.StopButton = SetStopButton;

            m_GameControl.offlineMode = m_bTestMod;
            m_GameControl.onBtnBetEvent.Add(new EventDelegate(this, "DownBet"));
        }

        /// <summary>
        /// Runs after Awake, so gridAction and the callbacks already exist when reset uses them.
        /// </summary>
        void Start()
        {
            reset();
        }

        void Update()
        {
            tick();
        }

        /// <summary>
        /// Returns to the INTO state with zero stakes and bonus values, disabled stop buttons and
        /// the play button showing Play; rxEnterRoom calls it before reading room data.
        /// </summary>
        public void reset()
        {
            iBetPoint = 0;
            iWinPoint = 0;

            iFinalBonusSum2 = 0;
            iFinalBonusSum3 = 0;
            iFinalBonusPoint = 0;
            iFinalBonusPoint2 = 0;
            iFinalBonusPoint3 = 0;

            textGridBet.text = "0";
            textGridBet2.text = "0";
            textGridBet3.text = "0";
            textLineBet.text = "0";

            gridAction.Reset();
            iGameFlag = FLAG.INTO;
            gridAction.SetIntoAction();

            if (!m_bTestMod)
            {
                BasicInfo.BackEnabled = true;
            }

            buStop1.isEnabled = false;
            buStop2.isEnabled = false;
            buStop3.isEnabled = false;

            iconScroll.Reset();

            m_GameControl.m_HistoricalInfo._bShow = false;
            m_GameControl.reset();
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
        }

        /// <summary>
        /// Called through gridAction.NewGame; logs the total stake as iBetPoint * 4 (four grids, so
        /// a stake of 50 logs 200) and the win, then clears the bonus mark and re-shows the bonus
        /// labels.
        /// </summary>
        public void ResetGame()
        {
            m_GameControl.m_HistoricalInfo.updateHistoricalData(IsBonus, iBetPoint * 4, iWinPoint, 1);
            IsBonus = false;
            gridAction.bmpGame1.alpha = 0;
            textBonusPoint.enabled = true;
            textBonusPoint2.enabled = true;
            textBonusPoint3.enabled = true;
            textBonusSum2.enabled = true;
            textBonusSum3.enabled = true;
        }

        /// <summary>
        /// Called by iconScroll as each reel stops; it disables that reel's stop button and finger,
        /// and STOPALL disables the play button.
        /// </summary>
        public void SetStopButton(int index)
        {
            if (index == (int)GridAction.STBUTTON.STOP0)
            {
                buStop1.isEnabled = false;
                m_Finger1.stop();
            }
            else if (index == (int)GridAction.STBUTTON.STOP1)
            {
                buStop2.isEnabled = false;
                m_Finger2.stop();
            }
            else if (index == (int)GridAction.STBUTTON.STOP2)
            {
                buStop3.isEnabled = false;
                m_Finger3.stop();
            }
            else if (index == (int)GridAction.STBUTTON.STOPALL)
            {
                m_GameControl.setBtnPlayEnabled(false);
                m_Finger1.stop();
                m_Finger2.stop();
                m_Finger3.stop();
            }
        }

        /// <summary>
        /// Each animated state moves on only when gridAction.bActionRun is false. This gives the
        /// order car or send, then bonus, then payout, with any step skipped when its flag is not
        /// set. The two animators tick every frame in every state.
        /// </summary>
        public void tick()
        {
            switch (iGameFlag)
            {
                case FLAG.INTO:
                    {
                        break;
                    }
                case FLAG.BET:
                    {
                        break;
                    }
                case FLAG.BET_WAIT:
                    {
                        break;
                    }
                // The first grid animation has finished, so the car step is queued if flagged,
                // otherwise the send step, otherwise the bonus, and otherwise the payout.
                case FLAG.GOING:
                    {
                        if (gridAction.bActionRun == false)
                        {
                            if (gridAction.bAddCar)
                            {
                                gridAction.bAddCar = false;
                                gridAction.SetCarAction(carGrid, carWin, carPoint, carBar);
                                iGameFlag = FLAG.GOING2;
                            }
                            else if (gridAction.bAddSend)
                            {
                                SoundMgr.instance.play(SoundMgr.instance.soundStarBns);
                                gridAction.bAddSend = false;
                                gridAction.SetSendAction(sendGrid, sendWin, sendPoint, sendBar);
                                iGameFlag = FLAG.GOING2;
                            }
                            else if (gridAction.bAddBonus)
                            {
                                gridAction.bAddBonus = false;
                                gridAction.SetBonusAction();
                                iGameFlag = FLAG.GOING3;
                            }
                            else
                            {
                                gridAction.SetGetPointAction();
                                iGameFlag = FLAG.GET_POINT;
                            }
                        }
                        break;
                    }
                case FLAG.GOING2:
                    {
                        if (gridAction.bActionRun == false)
                        {
                            if (gridAction.bAddBonus)
                            {
                                gridAction.bAddBonus = false;
                                gridAction.SetBonusAction();
                                iGameFlag = FLAG.GOING3;
                            }
                            else
                            {
                                gridAction.SetGetPointAction();
                                iGameFlag = FLAG.GET_POINT;
                            }
                        }
                        break;
                    }
                case FLAG.GOING3:
                    {
                        if (gridAction.bActionRun == false)
                        {
                            gridAction.SetGetPointAction();
                            iGameFlag = FLAG.GET_POINT;
                        }
                        break;
                    }
                // The payout animation has ended: the round closes as BET, the held balance and
                // bonus values are applied, the buttons come back on, and auto-bet may start the
                // next turn straight away.
                case FLAG.GET_POINT:
                    {
                        if (gridAction.bActionRun == false)
                        {
                            iGameFlag = FLAG.BET;
                            if (!m_bTestMod)
                            {
                                MissionAchieveNetwork.CheckEventStatus();
                                BasicInfo.Money = iFinalPlayerPoint;
                                BasicInfo.BackEnabled = true;
                            }
                            textBonusSum3.text = iFinalBonusSum3.ToString();
                            textBonusSum2.text = iFinalBonusSum2.ToString();
                            textBonusPoint.text = iFinalBonusPoint.ToString();
                            textBonusPoint2.text = iFinalBonusPoint2.ToString();
                            textBonusPoint3.text = iFinalBonusPoint3.ToString();
                            m_GameControl.setBtnPlayEnabled(true);
                            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
                            m_GameControl.setBtnBetEnabled(true);
                            if (m_GameControl.IsAutoBet(true))
                            {
                                StartTurn();
                            }
                        }
                        break;
                    }
            }

            gridAction.tick();
            iconScroll.tick();
        }

        /// <summary>
        /// The first bet moves INTO to BET. The per-grid stake uses integer division, so a total of
        /// 210 gives 52 on each label and drops the remainder. A total of zero or less disables
        /// play.
        /// </summary>
        public void DownBet()
        {
            m_GameControl.SetBetNumber();
            if (iGameFlag == FLAG.INTO)
            {
                iGameFlag = FLAG.BET;
                gridAction.Reset();
            }

            iBetPoint = m_GameControl.totalBetValue / 4;
            textGridBet.text = iBetPoint + "";
            textGridBet2.text = iBetPoint + "";
            textGridBet3.text = iBetPoint + "";
            textLineBet.text = iBetPoint + "";

            if (m_GameControl.totalBetValue <= 0)
            {
                m_GameControl.setBtnPlayEnabled(false);
            }
        }

        /// <summary>
        /// Taps on a disabled button are ignored, so each reel can be stopped only once per spin.
        /// </summary>
        public void ButtonStop1()
        {
            if (buStop1.state == UIButtonColor.State.Disabled)
                return;
            buStop1.isEnabled = false;
            iconScroll.StopScroll1();
            m_Finger1.stop();
        }

        public void ButtonStop2()
        {
            if (buStop2.state == UIButtonColor.State.Disabled)
                return;
            buStop2.isEnabled = false;
            iconScroll.StopScroll2();
            m_Finger2.stop();
        }

        public void ButtonStop3()
        {
            if (buStop3.state == UIButtonColor.State.Disabled)
                return;
            buStop3.isEnabled = false;
            iconScroll.StopScroll3();
            m_Finger3.stop();
        }

        /// <summary>
        /// Stops all three reels, then calls StopAll, disables every stop button and tells
        /// gridAction to end its turn animation.
        /// </summary>
        public void AllStop()
        {
            iconScroll.StopScroll1();
            iconScroll.StopScroll2();
            iconScroll.StopScroll3();
            iconScroll.StopAll();

            buStop1.isEnabled = false;
            buStop2.isEnabled = false;
            buStop3.isEnabled = false;

            gridAction.StopTurn();

            m_GameControl.setBtnPlayEnabled(false);
        }

        /// <summary>
        /// The same play button starts a turn in the BET state and acts as stop-all in any other
        /// state.
        /// </summary>
        public void ButtonStart()
        {
            if (iGameFlag == FLAG.BET)
            {
                StartTurn();
            }
            else
            {
                AllStop();
            }
        }

        /// <summary>
        /// The balance check uses the full total bet, not the per-grid stake. The request carries
        /// iBetPoint in two bytes, high byte first, so 300 is sent as 1, 44 and only 0 to 65535
        /// fit. The local balance is lowered before the reply arrives, and the reply's balance
        /// replaces it at GET_POINT.
        /// </summary>
        public void StartTurn()
        {
            if (!m_bTestMod)
            {
                if (BasicInfo.Money < m_GameControl.totalBetValue)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                    return;
                }
            }
            m_GameControl.m_HistoricalInfo._bPlaying = true;

            if (!m_bTestMod)
            {
                byte[] playData = { (int)CMD.CS_RMCID_SYMBOL01, (byte)(iBetPoint / 256), (byte)(iBetPoint % 256) };
                ItemPanel.UseDockCard(ref playData);

                BasicInfo.Money -= m_GameControl.totalBetValue;
                runBeforeResultAction();
                BasicInfo.BackEnabled = false;

                m_isGetResult = false;
                GameNetworkMgr.Current.send(playData);
            }
            else
            {
                runBeforeResultAction();
                m_isGetResult = false;
                RcvGameStart(ref testData);
            }

            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);

            iconScroll.Initial();

            // Only in test mode are the stop buttons enabled and the play button switched to
            // stop-all here.
            if (m_bTestMod)
            {
                buStop1.isEnabled = true;
                buStop2.isEnabled = true;
                buStop3.isEnabled = true;
                m_GameControl.setBtnPlayEnabled(true);
                m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_StopAll);
            }
        }

        /// <summary>
        /// Skips the first byte, then reads the machine number (2 bytes), bonus pool (4), sums 2
        /// and 3 (1 each) and pools 2 and 3 (3 each). The pool comes before the sums here, which is
        /// not the order processResult uses.
        /// </summary>
        public void rxEnterRoom(ByteArray bt)
        {
            //滾輪歸零
            reset();
            bt.position = 1;
            m_GameControl.machineNo = ByteArray.readInt(bt, 2);
            textBonusPoint.text = ByteArray.readInt(bt, 4) + "";
            textBonusSum2.text = ByteArray.readInt(bt, 1) + "";
            textBonusSum3.text = ByteArray.readInt(bt, 1) + "";
            textBonusPoint2.text = ByteArray.readInt(bt, 3) + "";
            textBonusPoint3.text = ByteArray.readInt(bt, 3) + "";

            gridAction.Init();
            m_GameControl.m_HistoricalInfo.init();
            m_Finger1.hide();
            m_Finger2.hide();
            m_Finger3.hide();

            SoundMgr.instance.music(SoundMgr.instance.soundBgm, 0);
            m_GameControl.setTxtWays("Syms.", "7");
        }

        /// <summary>
        /// Works out the payout parts from the parsed result, queues the turn animation and the
        /// reel stops, and sets GOING so tick takes over.
        /// </summary>
        public void runResultAction(int j, int icon1, int icon2, int icon3, int finalGrid, List<long> sendPointList)
        {
            int index = 0;
            bool bHit = false;
            bool bBonus = false;
            bool bSend = false;
            bool[] bIcon = new bool[3];
            bool bReal = false;
            bool bLine = false;
            bool bJack = false;

            icon_point = 0;
            line_point = 0;
            car_point = 0;
            send_point = 0;
            bonus_point = 0;


            // The six car steps walk down from grid j and wrap from 0 to 29, so j = 2 gives grids
            // 2, 1, 29, 28, 27, 26; each step is scored like a send grid.
            if (finalGrid == (int)FINAL_ID.BONUS_GRID)
            {
                bJack = true;
                bHit = true;
                for (index = 0; index < 6; index++)
                {
                    carGrid[index] = j;
                    j--;
                    if (j <= 0)
                    {
                        j = 29;
                    }
                    bReal = false;
                    carPoint[index] = 0;
                    if (gridAction.iGridWin[carGrid[index] - 1] == icon1)
                    {
                        bReal = true;
                        carPoint[index] = carPoint[index] + (gridAction.iIconWin[icon1 - 1] * iBetPoint);
                        carBar[index, 0] = true;
                    }
                    else
                    {
                        carBar[index, 0] = false;
                    }
                    if (gridAction.iGridWin[carGrid[index] - 1] == icon2)
                    {
                        bReal = true;
                        carPoint[index] = carPoint[index] + (gridAction.iIconWin[icon2 - 1] * iBetPoint);
                        carBar[index, 1] = true;
                    }
                    else
                    {
                        carBar[index, 1] = false;
                    }
                    if (gridAction.iGridWin[carGrid[index] - 1] == icon3)
                    {
                        bReal = true;
                        carPoint[index] = carPoint[index] + (gridAction.iIconWin[icon3 - 1] * iBetPoint);
                        carBar[index, 2] = true;
                    }
                    else
                    {
                        carBar[index, 2] = false;
                    }
                    if (bReal)
                    {
                        carWin[index] = true;
                    }
                    else
                    {
                        carWin[index] = false;
                    }
                }
            }
            if (finalGrid == (int)FINAL_ID.SEND_GRID)
            {
                bBonus = true;
            }
            // car_point is zero unless this round was BONUS_GRID, because processResult cleared
            // the car arrays.
            for (index = 0; index < carPoint.Length; index++)
            {
                car_point += carPoint[index];
            }
            if (sendPointList != null)
            {
                for (index = 0; index < sendPointList.Count; index++)
                {
                    send_point += sendPointList[index];
                }
            }

            // The main grid is checked against each reel icon, and each match adds that icon's
            // iIconWin times the stake.
            if (gridAction.iGridWin[finalGrid - 1] == icon1)
            {
                bIcon[0] = true;
                bReal = true;
                icon_point = icon_point + (gridAction.iIconWin[icon1 - 1] * iBetPoint);
            }
            if (gridAction.iGridWin[finalGrid - 1] == icon2)
            {
                bIcon[1] = true;
                bReal = true;
                icon_point = icon_point + (gridAction.iIconWin[icon2 - 1] * iBetPoint);
            }
            if (gridAction.iGridWin[finalGrid - 1] == icon3)
            {
                bIcon[2] = true;
                bReal = true;
                icon_point = icon_point + (gridAction.iIconWin[icon3 - 1] * iBetPoint);
            }
            // Three equal icons earn iLineWin[icon - 1] * iBetPoint. A bonus is possible for NAL
            // always, and for ERU or LAS when its sum label already shows 2 or more. These labels
            // still hold the earlier counters, since the new ones are applied only at GET_POINT.
            if (icon1 == icon2 && icon2 == icon3)
            {
                bLine = true;
                line_point = gridAction.iLineWin[icon1 - 1];
                line_point = gridAction.iLineWin[icon1 - 1] * iBetPoint;
                if (icon1 == (int)FINAL_ID.NAL_GRID || (icon1 == (int)FINAL_ID.ERU_GRID && int.Parse(textBonusSum2.text) >= 2
                    || (icon1 == (int)FINAL_ID.LAS_GRID && int.Parse(textBonusSum3.text) >= 2)))
                {
                    // A NAL triple pays no bonus unless the main grid is NAL too.
                    if (icon1 == (int)FINAL_ID.NAL_GRID && finalGrid != (int)FINAL_ID.NAL_GRID)
                    {
                        bBonus = false;
                        bonus_point = 0;
                    }
                    else
                    {
                        bBonus = true;
                        bHit = true;
                        bonus_point = iWinPoint - icon_point - line_point - send_point - car_point;
                        if (icon1 == (int)FINAL_ID.NAL_GRID)
                        {
                            if (bonus_point <= 0 || bonus_point > int.Parse(textBonusPoint.text))
                            {
                                bonus_point = int.Parse(textBonusPoint.text);
                            }
                        }
                        else if (icon1 == (int)FINAL_ID.ERU_GRID)
                        {
                            if (bonus_point <= 0 || bonus_point > int.Parse(textBonusPoint2.text))
                            {
                                bonus_point = int.Parse(textBonusPoint2.text);
                            }
                        }
                        else if (icon1 == (int)FINAL_ID.LAS_GRID)
                        {
                            if (bonus_point <= 0 || bonus_point > int.Parse(textBonusPoint3.text))
                            {
                                bonus_point = int.Parse(textBonusPoint3.text);
                            }
                        }
                    }
                }
                else
                {
                    bBonus = false;
                    bonus_point = 0;
                }
            }
            else
            {
                bLine = false;
                bBonus = false;
                line_point = 0;
                bonus_point = 0;
            }
            // All parts are handed over in one call; the reels get their final icons and tick
            // starts in GOING.
            gridAction.SetTurnAction(finalGrid, bReal, icon_point, bIcon, bLine, line_point, bBonus, icon1, bonus_point, bHit, bSend, bJack);
            iconScroll.StartGame(icon1, icon2, icon3);
            iGameFlag = FLAG.GOING;
        }

        /// <summary>
        /// Starts the waiting animation and the reel spin before any result exists, and sets GOING.
        /// </summary>
        public void runBeforeResultAction()
        {
            gridAction.SetBeforResultAction();
            iconScroll.RunBeforeResult();
            iGameFlag = FLAG.GOING;
        }

        /// <summary>
        /// Sends a one-byte command with no payload.
        /// </summary>
        public void txJPEnd()
        {
            byte[] playData = { (int)CMD.CS_RMCID_SYMBOL01_JACKPOT_END };
            GameNetworkMgr.Current.send(playData);
        }

        /// <summary>
        /// Marks the round as a bonus round for ResetGame's history record, switches the music and
        /// shows the panel in the given style.
        /// </summary>
        public void showBouns(int style)
        {
            IsBonus = true;
            SoundMgr.instance.stop(0);
            SoundMgr.instance.music(SoundMgr.instance.soundCoinFall, 0);
            bounsPanel.GetComponent<BounsLayer>().setStyle(style);
            bounsPanel.SetActive(true);
        }

        /// <summary>
        /// Restores the background music that showBouns replaced.
        /// </summary>
        public void hideBouns()
        {
            SoundMgr.instance.stop(0);
            SoundMgr.instance.music(SoundMgr.instance.soundBgm, 0);
            bounsPanel.SetActive(false);
        }

        /// <summary>
        /// Clears the static cache so m_instance does not return a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            _instance = null;
        }
    }
}
