/*
 * Runs rounds of the game against the server. It takes the bet and button presses, sends the start
 * message and routes server replies by their first byte, passing shot targets and hole results to
 * MainMachine. currentGameStatus gates the button: 0 starts a round, 2 or 3 pull the launcher, and
 * only 3 lets a released force reach MainMachine.hitForce. After the last ball MainMachine calls
 * gameEnd, which records history and starts the score animation in Update. When the controller
 * finishes running the score, onRundScoreEnd checks money and score against the server's values,
 * resets, and may start the next round automatically.
 */
using System.Collections.Generic;
using Lobby;
using Public;
using UnityEngine;

namespace Game15 {
    public class NormalGameMgr : GameInstance {
        public Hitler hitler;
        public CGameControlMgr controler;
        public AudioClip[] sounds;
        public CHistoricalInfo history;
        public MainMachine mainMachine;
        public int currentGameStatus;
        /*
		 * currentGameStatus = 0  wait stating
		 * currentGameStatus = 1  fire
		 * currentGameStatus = 2  ball reponse
		 * currentGameStatus = 3  server response
		 * currentGameStatus = 4  dealing
		 * currentGameStatus = 5  clear
		 */

        private int animateType;
        /// <summary>
        /// animateType 0 is idle, 1 is the score animation after gameEnd and 2 is an automatic pull
        /// and release; animateCount counts frames in the current one.
        /// </summary>
        private int animateCount;

        AudioSource bgMusic;

        /// <summary>
        /// Score added up on the client by MainMachine's payout step, compared with m_iServerScore
        /// when the score run ends.
        /// </summary>
        public long m_iFinalScore = 0;
        /// <summary>
        /// Score and money from the last full hole reply; on a mismatch the client's money is
        /// overwritten with m_iServerMoney.
        /// </summary>
        public int m_iServerScore = 0;
        private int m_iServerMoney = 0;

        public void buttonAct() {
            /*
			 * currentGameStatus = 0  wait stating
			 * currentGameStatus = 1  fire
			 * currentGameStatus = 2  ball reponse
			 * currentGameStatus = 3  server response
			 * currentGameStatus = 4  dealing
			 * currentGameStatus = 5  clear
			 */
            if (currentGameStatus == 0) {
                buttonStart();
            } else { //cGameP5_Start
                buttonHit();
            } //if
        } //buttonAct()

        /// <summary>
        /// Returns without action unless idle, a bet is set and the player can cover it; only lack
        /// of money shows a message.
        /// </summary>
        private void buttonStart() {
            if (currentGameStatus != 0) {
                return;
            } //if
            
            if (this.controler.totalBetValue == 0) {
                return;
            } //if

            if (Lobby.BasicInfo.Money < this.controler.totalBetValue) {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                return;
            }

            // Status 2 allows pulling but not firing until RcvGameStart sets status 3; the bet is
            // taken from local money before the start message is sent.
            currentGameStatus = 2;
            this.controler.setBtnExitEnabled(false);
            this.controler.setBtnBetEnabled(false);
            this.controler.setBtnPlayPic(BtnPlayType.BtnPlayType_Power);
            this.controler.setBtnPlayEnabled(false);
            Lobby.BasicInfo.Money -= this.controler.totalBetValue;
            this.controler.setReBet();
            //ready to go
            byte[] byteArray = A.NetUtil.ToShortBytes((int)this.controler.totalBetValue);

            // The start message is byte 0x14 followed by the bet bytes; the reply with the same
            // first byte goes to RcvGameStart.
            bool a = GameNetworkMgr.Current.Transmit(A.NetUtil.Concat(new byte[][] { new byte[] { 0x14 }, byteArray }));
            this.mainMachine.resetToInitial();
            this.mainMachine.lightMachina.startRandom();
            playSound(14, false);
        } // buttonStart()

        private void buttonHit() {
            // Pulling is allowed in status 2 or 3, but hitlerCurrentForce fires only in status 3,
            // so a pull in status 2 shoots nothing.
            if ((currentGameStatus != 2) && (currentGameStatus != 3)) {
                return;
            } // if
            hitler.pull();
        } // buttonHit()

        public void hitlerCurrentForce(float force) {
            if (currentGameStatus != 3) {
                return;
            } // if
            this.mainMachine.hitForce(force);
        } // hitlerCurrentForce()

        void Awake() {
            // Links the launcher back here and registers onRundScoreEnd to run when the
            // controller's score run ends.
            this.controler.offlineMode = false;
            hitler.mother = this;
            this.controler.onRunScoreEnd.Add(new EventDelegate(onRundScoreEnd));
        } // Awake()

        // Update is called once per frame
        void Update() {
            if (animateType == 0) {
                return;
            } else if (animateType == 1) {//吃球後將彩金加上去給玩家
                animateCount += 1;

                // With a win, a sound plays at frame 5 and the score runs at frame 60; without
                // one, the score runs at frame 1 with another sound.
                if (m_iServerScore > 0) {
                    if (animateCount == 5) {
                        AudioSource a = playSound(10, false);
                    } else if (animateCount == 60) {
                        controler.RunScoreAfterFlash(false);
                    } // if
                } else {
                    if (animateCount == 1) {
                        controler.RunScoreAfterFlash(false);
                        AudioSource a = playSound(7, false);
                    } // if
                } // if
            } else if (animateType == 2) { //自動發射
                // Automatic shot: pull at frame 5, release once animateCount reaches pullMax from
                // readyToHit.
                animateCount += 1;
                if (animateCount == 5) {
                    hitler.pull();
                } else if (animateCount >= pullMax) {
                    hitler.release();
                    animateType = 0;
                } // if
            } // if
        } // Update()

        void nextStatus() {
            // Called after each round's score run; with auto bet on, the next round starts at
            // once.
            resetGame();
            if (this.controler.IsAutoBet(true)) //自動下注
            {
                buttonAct();//開始遊戲
            } // if
        } // nextStatus()

        public void resetGame() {
            mainMachine.resetToInitial();
            currentGameStatus = 0;
            this.controler.setBtnExitEnabled(true);
            this.controler.setBtnBetEnabled(true);
            this.controler.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
            this.controler.setBtnPlayEnabled(true);
            m_iFinalScore = 0;
        } // resetGame()

        public void gameEnd() {
            // The win is flagged as big when lightMachina.type is 3 or more; a round with no
            // server score is recorded with 0.
            if (m_iServerScore > 0) {
                if (mainMachine.lightMachina.type >= 3) {
                    //big win
                    history.updateHistoricalData(true, this.controler.totalBetValue, (int)m_iServerScore, 1);
                } else {
                    history.updateHistoricalData(false, this.controler.totalBetValue, (int)m_iServerScore, 1);
                } // if
            } else {
                history.updateHistoricalData(false, this.controler.totalBetValue, 0, 1);
            } // if
            animateCount = 0;
            animateType = 1;
        } // gameEnd()

        int pullMax = 0;
        public void readyToHit() {
            // Only in auto mode; the release frame is 21 plus path.random.Next(30).
            if (this.controler.IsAutoBet(false)) {
                animateCount = 0;
                pullMax = 21 + mainMachine.path.random.Next(30);
                animateType = 2;
            } // if
        } // readyToHit()

        private void onRundScoreEnd() {
            // On any mismatch the details and game log are reported, and client money is set to
            // the server's. The CM figure is Money - m_iServerMoney + m_iServerScore, e.g. 1000 -
            // 990 + 50 = 60.
            if (Lobby.BasicInfo.Money != m_iServerMoney || m_iServerScore != m_iFinalScore) {
                string temp = string.Format("m_iServerScore:{0} m_iFinalScore:{1} Money:{2} m_iServerMoney:{3}",
                    m_iServerScore, m_iFinalScore, Lobby.BasicInfo.Money, m_iServerMoney);
                temp +=
                    "Error Money  SM = " + m_iServerScore + " , CM = " +
                    (Lobby.BasicInfo.Money - m_iServerMoney + m_iServerScore) +
                           ", Bet:" +
                           this.controler.totalBetValue;
                temp += ": " + m_sGameLog;
                ErrorReport.SendDebugLog("Game15 ", "分數異常", temp, null);
                Lobby.BasicInfo.Money = m_iServerMoney;
            } // if
            if (m_iServerScore > 0) {
                // A single-byte 0x2D message is sent only after a win.
                bool a = GameNetworkMgr.Current.Transmit(A.NetUtil.Concat(new byte[][] { new byte[] { 0x2D } }));
            } // if
            nextStatus();
            // The logs are cleared after nextStatus, which may already have sent the next start
            // message.
            m_sGameLog = string.Empty;
            m_listBallLog.Clear();
        } // onRundScoreEnd()

        public AudioSource playSound(int index, bool loop) {
            return SoundPlayer.PlaySound(sounds[index], loop);
        }

        #region Game_Layer
        /// <summary>
        /// Static so MainMachine can add to them without a reference; onRundScoreEnd and
        /// gameInitialData clear them.
        /// </summary>
        public static string m_sGameLog = string.Empty;
        public static List<CBallShootInfo> m_listBallLog = new List<CBallShootInfo>();

        /// <summary>
        /// Bytes 1-2 give the machine number and 3-4 the current bet; a nonzero bet means a round
        /// was in progress and is restored.
        /// </summary>
        public override void gameInitialData(byte[] data) {
            m_sGameLog = "gameInitData:" + getBytesToString(ref data) + ";";
            m_listBallLog.Clear();
            bgMusic = playSound(13, true);
            this.resetGame();
            this.controler.reset();
            this.controler.setTxtWays("Prizes", "9");//暫時秀出9種可能
            int temp = A.NetUtil.ToInt(data[1], data[2]);
            this.controler.machineNo = temp;
            int tempMoney = A.NetUtil.ToInt(data[3], data[4]);
            if (tempMoney > 0) {
                this.controler.totalBetValue = tempMoney;
                List<int> boleList = new List<int>();

                int reservedAward = 999;

                // Bytes 5..20 hold one entry per hole: the value modulo 100 is its ball count, and
                // a value above 99 marks the reserved award (the last such hole wins). For
                // example, 102 at byte 7 makes hole 2 the award and adds 2 twice to the list.
                for (int i = 0; i < 16; ++i) {
                    if (data[5 + i] > 99) {
                        reservedAward = i;
                    } // if

                    int count = data[5 + i] % 100;
                    if (count > 0) {
                        for (int j = 0; j < count; ++j) {
                            boleList.Add(i);
                        } // for
                    } // if
                } // if

                if (reservedAward < 16) {
                    mainMachine.lightMachina.gameInitialReserved(
                        new int[] { reservedAward },
                        data[22] - 1,
                        data[21] - 1
                    );
                } else {
                    mainMachine.lightMachina.gameInitialReserved(
                        null,
                        data[22] - 1,
                        data[21] - 1
                    );
                } // if

                // Ball i is lit into hole boleList[i] and the next ball loaded, so after k balls
                // ball k is ready; the k balls are then drawn in their holes.
                mainMachine.resetToHitAt(0);
                for (int i = 0; i < boleList.Count; ++i) {
                    mainMachine.lightMachina.ballInHole(i, boleList[i]);
                    mainMachine.resetToHitAt(i + 1);
                } // for
                if (boleList.Count > 0) {
                    mainMachine.resetToBallInHole(boleList.ToArray());
                } // if

                // The shot counter resumes at the number of pocketed balls, so the request sent
                // next carries that count plus one.
                mainMachine.fireSequenceToServer = boleList.Count;
                //篩選球洞位置
                bool a = GameNetworkMgr.Current.Transmit(new byte[] { 0x15, (byte)(mainMachine.fireSequenceToServer + 1), mainMachine.selectArea() });
                mainMachine.fireSequenceToServer += 1;
                this.controler.setBtnExitEnabled(false);
                this.controler.setBtnBetEnabled(false);
                this.controler.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
                this.controler.setBtnPlayEnabled(true);
                // Status 3 lets the restored ball be shot straight away.
                currentGameStatus = 3;
                readyToHit();
            } else {
                this.controler.setBtnExitEnabled(true);
                this.controler.setBtnBetEnabled(true);
                this.controler.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
                this.controler.setBtnPlayEnabled(false);
                // With no bet the machine stays idle, with play disabled.
                this.currentGameStatus = 0;
            } // if
        } // gameInitialData()

        public override void backToSelector() {
            if (bgMusic != null) {
                bgMusic.Stop();
            } // if
            bgMusic = null;
        } // backToSelector()


        public override void NetworkHandle(ref byte[] Data) {
            // Only these four first bytes are handled; other messages are ignored.
            switch (Data[0]) {
                case 0x14: //ResSet20
                    RcvGameStart(ref Data);
                    break;
                case 0x15: //ResSet21
                    RcvBallInHole(ref Data);
                    break;
                case 0xB7: // 183.
                    handleOnInitHistoryData(ref Data);
                    break;
                case 0xB8: // 184.
                    handleOnUpdateHistoryData(ref Data);
                    break;
            } // switch
        } // NetworkHandle()

        private void RcvGameStart(ref byte[] Data) {
            m_sGameLog += "gameStart:" + getBytesToString(ref Data) + ";";
            // The first shot request uses area 6 instead of selectArea; byte 3 of 0 means no
            // reserved hole, otherwise the hole is Data[3]-1.
            bool a = GameNetworkMgr.Current.Transmit(new byte[] { 0x15, (byte)(mainMachine.fireSequenceToServer + 1), 6 });
            mainMachine.fireSequenceToServer += 1;
            if (Data[3] == 0) {
                mainMachine.lightMachina.gameInitial(null, Data[9] - 1, Data[8] - 1);
            } else {
                mainMachine.lightMachina.gameInitial(new int[1] { Data[3] - 1 }, Data[9] - 1, Data[8] - 1);
            } // if

            currentGameStatus = 3;
            controler.setBtnPlayEnabled(true);
        } // RcvGameStart()

        private string getBytesToString(ref byte[] Data) {
            // Each byte becomes its decimal value plus a comma, e.g. {21, 3} gives "21,3,".
            string temp = string.Empty;
            for (int i = 0; i < Data.Length; ++i) {
                temp += Data[i] + ",";
            }//for
            return temp;
        }

        private void RcvBallInHole(ref byte[] Data) {
            m_sGameLog += getBytesToString(ref Data) + ";";
            if (Data.Length == 7) {
                // Every reply sets the target of ball Data[1]-1 to hole Data[6]-1; a 7-byte reply
                // carries nothing else.
                mainMachine.setupBallDesitination(Data[1] - 1, Data[6] - 1);//36怪球
            } else {
                mainMachine.setupBallDesitination(Data[1] - 1, Data[6] - 1);
                // Longer replies add score (bytes 23-25), money (26-29), per-hole counts in bytes
                // 7..22 in the same format as gameInitialData, and bar results in bytes 30-32 when
                // present.
                m_iServerScore = A.NetUtil.ToInt(Data[23], Data[24], Data[25]);
                m_iServerMoney = A.NetUtil.ToInt(Data[26], Data[27], Data[28], Data[29]);
                List<int> boleList = new List<int>();
                int reservedAward = 999;

                for (int i = 0; i < 16; ++i) {
                    if (Data[7 + i] > 99) {
                        reservedAward = i;
                    } // if
                    int count = Data[7 + i] % 100;
                    if (count > 0) {
                        for (int j = 0; j < count; ++j) {
                            boleList.Add(i);
                        } // for
                    } // if
                } // for

                // The server's hole set for processEnd: the reserved hole plus every hole with at
                // least one ball.
                bool[] tempServerHitHole = new bool[16];
                if (reservedAward < 16) {
                    tempServerHitHole[reservedAward] = true;
                }//if

                for (int ii = 0; ii < boleList.Count; ++ii) {
                    tempServerHitHole[boleList[ii]] = true;
                }

                mainMachine.serverHitHole = tempServerHitHole;
                if (mainMachine.lightMachina.barAt == (Data[6] - 1)) {
                    // A ball sent to the bar hole in a reply without bar bytes is reported, and
                    // play goes on with no bar result.
                    if (Data.Length <= 30) {
                        string temp = "進拉霸洞卻沒拉霸獎:" + getBytesToString(ref Data) + " barAt:" + mainMachine.lightMachina.barAt;
                        temp += "; " + NormalGameMgr.m_sGameLog;
                        ErrorReport.SendDebugLog("Game15 ", "進拉霸洞卻沒拉霸獎", temp, null);
                    }
                }
                if (Data.Length > 30) {
                    mainMachine.barMachina.preSetupResult(Data[30], Data[31], Data[32]);
                } else {
                    mainMachine.barMachina.preSetupNoBingo();
                }
            }
        } // RcvBallInHole()

        private void handleOnInitHistoryData(ref byte[] Data) {
            history.setHistoricalData(ref Data, 1);
        } // handleOnInitHistoryData()
        private void handleOnUpdateHistoryData(ref byte[] Data) {
            history.recvHistoricalData(ref Data);
        } // handleOnUpdateHistoryData()

        #endregion

        void OnDestroy() {
            // Stops background music the same way backToSelector does.
            if (bgMusic != null) {
                bgMusic.Stop();
            } // if
            bgMusic = null;
        } // OnDestroy()
    } // NormalGameMgr
} // namespace Game15
