/*
 * Runs one reel machine in Unity, tying network packets, the spin logic and the animation managers
 * together. A spin starts in onClickSpin, which takes the bet from the lobby balance, starts the
 * reels and sends CMD_START_PLAY. The result comes through NetworkHandle, or from DemoGameMain or
 * TestIndex when IsOffline is set, and passes through GameProcess, whose callback stores it in
 * AniFormat. After that, control moves through callbacks and timed Invoke calls: the reels stop,
 * the gold-seven animation may play, the line and score animations run, CMD_END_PLAY is sent, and
 * checkToRunNext either auto-spins or re-enables the buttons.
 */
using UnityEngine;
using System;
using A;
using Utility;

namespace Game72
{
    public class GameMain : GameInstance , DemoListener
    {
        /// <summary>
        /// Created once by initStart. It is null until then, and initStart uses that as its
        /// run-once flag.
        /// </summary>
        private GameProcess Process;

        [SerializeField]
        private BarMgr BarMgr;

        [SerializeField]
        private Public.CGameControlMgr GameControl;

        [SerializeField]
        private ScoreMgr ScoreMgr;

        [SerializeField]
        private LineMgr LineMgr;

        [SerializeField]
        private IndependenceAniMgr IndependenceAniMgr;

        /// <summary>
        /// When set, money checks, balance changes and the start packet are skipped, and each spin
        /// takes its result from TestIndex.
        /// </summary>
        [SerializeField]
        private bool IsOffline;

        /// <summary>
        /// With IsOffline, each spin also steps through DemoGameMain's scripted answers, and the
        /// demo buttons are hidden.
        /// </summary>
        [SerializeField]
        private bool IsOfflineAndComboSpin;

        [SerializeField]
        private DemoGameMain Demo;

        [SerializeField]
        private SoundMgr SoundMgr;

        /// <summary>
        /// Icon indexes used as the offline result of every spin.
        /// </summary>
        [SerializeField]
        private int[] TestIndex;

        /// <summary>
        /// Result of the current spin. showGameAniByAnswerBack sets it, and each later animation
        /// step reads it until the next answer replaces it.
        /// </summary>
        private GameAniFormat AniFormat;

        void Start()
        {
            initStart();
            GameControl.EnabledScreenshot = false;
        }

        /// <summary>
        /// Registers every finish callback the animation chain depends on, and runs only once,
        /// guarded by Process. initGame also calls it, so a NewGameInitialData that arrives before
        /// Start still finds everything wired. In offline mode it calls initGame itself, and the
        /// nested initStart returns at once because Process is already set.
        /// </summary>
        private void initStart()
        {
            if (Process == null)
            {
                Process = new GameProcess();
                this.BarMgr.Init(this.SoundMgr);
                Process.setAnswerCallBack(new GameProcess.GameAniAnswerCallBack(showGameAniByAnswerBack));
                this.BarMgr.setAniCallBack(new BarMgr.AniEndCallBack(barAniFinish));
                this.ScoreMgr.init(GameControl.transform, this.SoundMgr);
                this.ScoreMgr.setScoreAniFinishCallBack(new ScoreMgr.RunScoreAniFinish(runScoreAniFinish));
                this.LineMgr.setAniFinishCallback(new LineMgr.LineAniFinish(runLineAniFinish));
                GameControl.onAddScoreEnd.Add(new EventDelegate(runGameControlScoreAniFinish));
                GameControl.onRunScoreEnd.Add(new EventDelegate(checkToRunNext));
                GameControl.onFlashScoreEnd.Add(new EventDelegate(flashGameControlScoreAniFinish));
                this.IndependenceAniMgr.setAniFinishCallBack(new IndependenceAniMgr.AniFinish(runIndependenceIconAniFinish));
                this.LineMgr.init();
                this.SoundMgr.setLoopSoundCount(4);
                if (IsOffline)
                {
                    GameControl.offlineMode = IsOffline;
                    // Offline play starts with three zero icon indexes, the value of IconType.BAR.
                    initGame(new int[(int)GameProperty.BarPosition.BarPosition_Max]);
                    Demo.setDemoListener(this);
                    Demo.setAutoSpin(!IsOfflineAndComboSpin);
                    Demo.gameObject.SetActive(true);
                }
            }
        }

        public override void gameInitialData(Byte[] data)
        {
        }

        public override void backToSelector()
        {
            this.SoundMgr.StopAll();
            this.ScoreMgr.closeRightNow();
        }

        public override void NetworkHandle(ref Byte[] data)
        {
            // Dispatches on the first byte of the packet; commands other than these three are
            // ignored.
            byte cmd = data[GameProperty.PAKCAGE_CMD_POSITION];
            switch (cmd)
            {
                case (byte)GameProperty.HeadCmd.CMD_PLAY_RESULT:
                    receiveServerData(data);
                    break;
                case (byte)GameProperty.HeadCmd.CMD_BET_FAIL:
                    recvBetFail(ref data);
                    break;
                case (byte)GameProperty.HeadCmd.CMD_HISTORICAL_INFO:
                    GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data);
                    break;
            }
        }

        public override void NewGameInitialData(Byte[] data)
        {
            //將byte資料轉換成ByteArray格式並初始化
            ByteArray ba = new ByteArray(data);
            // Position 1 skips the command byte.
            ba.position = GameProperty.GAME_INIT_DATA_POSITION;

            //前面訊息數
            int previousMessageCount = ba.readUnsignedByte();

            int machineNo = ByteArray.readInt(ba, 4);

            GameControl.machineNo = machineNo;

            // A length of zero means no icons were sent, and the reels then start on three zeros.
            int iconsLength = ByteArray.readInt(ba, 2);

            int[] icons;
            if (iconsLength > 0)
            {
                icons = new int[iconsLength];
                for (int n = 0; n < iconsLength; n++)
                {
                    icons[n] = ba.readUnsignedByte();
                }
            }
            else
            {
                icons = new int[(int)GameProperty.BarPosition.BarPosition_Max];
            }

            initGame(icons);

            GameControl.setMaxBet((MachineSelector.isSilverMode) ? 50 : 20);
            // ba is handed over at the position just past the icons, so the fields above must be
            // read in this order.
            GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(machineNo, previousMessageCount, ba);
        }

        /// <summary>
        /// Reads three 8-byte scores starting at position 1, skips 2 bytes, then reads two bytes
        /// that hold the three icons as 4-bit values. For example, a first byte of 0x21 gives icon
        /// 1 at position 0 and icon 2 at position 1. The high half of the second byte is ignored.
        /// </summary>
        public void receiveServerData(byte[] bytes)
        {
            int Position = GameProperty.LOG_SERVER_SCORE_POSITION;

            int[] icons;

            long ServerScore = NetUtil.ReadLong(bytes, Position);
            Position += sizeof(long);

            long CsScore = NetUtil.ReadLong(bytes, Position);
            Position += sizeof(long);

            long GameScore_Server = NetUtil.ReadLong(bytes, Position);
            Position += sizeof(long);

            Position += 2;

            icons = new int[(int)GameProperty.BarPosition.BarPosition_Max];
            icons[(int)GameProperty.BarPosition.BarPosition_0] = bytes[Position] & 0x0f;

            icons[(int)GameProperty.BarPosition.BarPosition_1] = (bytes[Position] & 0xf0) >> 4;
            Position++;

            icons[(int)GameProperty.BarPosition.BarPosition_2] = bytes[Position] & 0x0f;
            Position++;

            // In silver mode the score comes from the second long, otherwise from the first.
            Process.runGamePlayProcess(
                (int)GameControl.totalBetValue,
                icons,
                (MachineSelector.isSilverMode) ? CsScore : ServerScore,
                GameScore_Server
            );
        }


        /// <summary>
        /// Returns the bet deducted in onClickSpin and leaves only the exit button enabled, so no
        /// new spin can start.
        /// </summary>
        private bool recvBetFail(ref Byte[] data)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(390), null, null, MsgBoxType.MsgBoxType_Ok);

            if (!IsOffline)
            {
                if (MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver += GameControl.totalBetValue;
                }
                else
                {
                    Lobby.BasicInfo.Money += GameControl.totalBetValue;
                }
            }
			
            this.GameControl.setBtnPlayEnabled(false);
            this.GameControl.setBtnBetEnabled(false);
            this.GameControl.setBtnExitEnabled(true);

            return true;
        }

        /// <summary>
        /// Process.InitGame replaces its DataMgr and GameLogic, so earlier reel state is discarded
        /// before the bars are set.
        /// </summary>
        private void initGame(int[] icons)
        {
            initStart();
            GameControl.reset();
            GameControl.m_HistoricalInfo.init();
            GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            Process.InitGame(icons);
            this.BarMgr.setInitIconIndex(icons);
            this.BarMgr.closeIconAni();
            this.BarMgr.closeElectricity7();
            this.SoundMgr.PlayMusic(SoundMgr.SoundType.BGM, 0, true);
        }


        /// <summary>
        /// Runs 0.8 s after the answer arrives, and only now does BarMgr get the result to stop on.
        /// Turbo mode stops the reels after 0.5 s. Otherwise delayToCloseBarAni runs 0.8 s later
        /// unless the player presses Stop first.
        /// </summary>
        private void delayToOpenStopBtn()
        {
            GameControl.setBtnPlayEnabled(true);
            GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
            this.BarMgr.setBarAnswer(AniFormat.getBarFormat());
            if (GameControl.IsTurbo())
            {
                // Invoke and CancelInvoke name their target by string, so renaming any of these
                // methods means updating the strings as well.
                Invoke("onClickStop", 0.5f);
            }
            else
            {
                Invoke("delayToCloseBarAni", 0.8f);
            }
        }

        private void delayToCloseBarAni()
        {
            // Reels that have not all finished by now are stopped and the button is disabled.
            // onClickStop cancels this step when the player stops first.
            if (!this.BarMgr.checkIsAllAniFinish())
            {
                GameControl.setBtnPlayEnabled(false);
                this.BarMgr.stopAllBar(false);
            }
        }

        /// <summary>
        /// A loss skips the line and score animations and goes straight to the end-of-play step.
        /// For a win, the sound is high for any-seven, low for any-bar and plain for a straight
        /// win.
        /// </summary>
        private void checkToRunScore()
        {
            if (AniFormat.IsWinning)
            {
                this.SoundMgr.PlaySound(
                    AniFormat.WinningStatus == GameProperty.ANY_ANIMAL_STATUS_2_NUMBER ? SoundMgr.SoundType.LINK_HIGH :
                        AniFormat.WinningStatus == GameProperty.ANY_ANIMAL_STATUS_1_NUMBER ? SoundMgr.SoundType.LINK_LOW : SoundMgr.SoundType.LINK);

                this.LineMgr.runLineAni();
                if (AniFormat.WinningStatus == GameProperty.IndependenceAnimalStatusNumber)
                {
                    Invoke("delayToShowElectricity", 0.25f);
                }
            }
            else
            {
                flashGameControlScoreAniFinish();
            }
        }

        private void delayToShowElectricity()
        {
            this.SoundMgr.PlaySound(SoundMgr.SoundType.GOLD_7_WIN);
            this.BarMgr.openElectricity7();
        }

        /// <summary>
        /// Reached through GameControl.onRunScoreEnd, or directly after a loss. With auto bet the
        /// next spin is scheduled rather than called, and onClickSpin cancels that schedule if the
        /// player spins first.
        /// </summary>
        private void checkToRunNext()
        {
            GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            if (GameControl.IsAutoBet(true))
            {
                Invoke("onClickSpin", 0.5f);
            }
            else
            {
                resetAllBtn();
            }
        }

        private void delayToRunScoreAfterFlash()
        {
            GameControl.RunScoreAfterFlash(false);
        }

        private void resetAllBtn()
        {
            // The play button stays disabled while the bet is 0.
            GameControl.setBtnPlayEnabled(GameControl.totalBetValue != 0);
            GameControl.setBtnExitEnabled(true);
            GameControl.setBtnBetEnabled(true);
        }

        /// <summary>
        /// Also acts as the Stop button while all reels are running. If the reels are neither all
        /// running nor all idle, the call only disables the play button.
        /// </summary>
        public void onClickSpin()
        {
            CancelInvoke("onClickSpin");

            GameControl.setBtnPlayEnabled(false);
            if (this.BarMgr.checkIsAllBarRunning())
            {
                onClickStop();
            }
            else if (this.BarMgr.checkIsAllBarIdle())
            {
                if (!IsOffline)
                {
                    if (GameControl.totalBetValue == 0 || !checkMoneyToPlayGame())
                    {
                        resetAllBtn();
                        return;
                    }
                }

                if (!IsOffline)
                {
                    // The bet leaves the balance here, before any result is known; recvBetFail
                    // puts it back.
                    if (MachineSelector.isSilverMode)
                    {
                        Lobby.BasicInfo.Silver -= GameControl.totalBetValue;
                    }
                    else
                    {
                        Lobby.BasicInfo.Money -= GameControl.totalBetValue;
                    }
                }

                GameControl.setBtnExitEnabled(false);
                GameControl.setBtnBetEnabled(false);

                this.BarMgr.closeIconAni();
                this.BarMgr.closeElectricity7();
                this.ScoreMgr.closeWinScore();

                this.BarMgr.run();
                if (!IsOffline)
                {
                    sendStart(GameControl.totalBetValue);
                }
                // Offline, TestIndex supplies a result at once. With combo spin, DemoGameMain also
                // queues its next scripted answer for half a second later.
                if (IsOfflineAndComboSpin)
                {
                    Demo.onSpinStart();
                }

                if (IsOffline)
                {
                    testDemo(TestIndex);
                }
            }
        }

        private void testDemo(int[] indexs)
        {
            Process.runGamePlayProcess(
                (int)GameControl.totalBetValue,
                indexs,
                0,
                0
            );
        }

        /// <summary>
        /// Shows a mode-specific message and refuses the spin when the balance is below the bet.
        /// </summary>
        private bool checkMoneyToPlayGame()
        {
            long currentMoney = (MachineSelector.isSilverMode) ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
            if (currentMoney < GameControl.totalBetValue)
            {
                string value = RentetiaUtility.GetSystemMsg(32);
                if (MachineSelector.isSilverMode)
                {
                    value = RentetiaUtility.GetSystemMsg(102178);
                }

                UIMsgBox.Show(value, null, null, MsgBoxType.MsgBoxType_Ok);
                return false;
            }
            return true;
        }

        private void onClickStop()
        {
            // Cancelling both timed stops keeps the reels from being stopped twice. The turbo flag
            // is passed through to BarMgr.
            CancelInvoke("delayToCloseBarAni");
            CancelInvoke("onClickStop");

            GameControl.setBtnPlayEnabled(false);
            this.BarMgr.stopAllBar(GameControl.IsTurbo());

        }

        /// <summary>
        /// The packet is the command byte followed by the bet as an int from NetUtil.ToBytes, so
        /// the long bet is truncated. moneyBytes is passed by ref, so the array sent is whatever
        /// UseDockCard leaves there.
        /// </summary>
        void sendStart(long money)
        {
            //把錢丟回去server	
            Byte[] moneyBytes = NetUtil.Concat(
                new byte[][]{
                    new byte[] { (byte)GameProperty.HeadCmd.CMD_START_PLAY },
                    NetUtil.ToBytes((int)money)
                }
            );

            Lobby.ItemPanel.UseDockCard(ref moneyBytes);

            GameNetworkMgr.Current.Transmit(moneyBytes);

            GameControl.m_HistoricalInfo._bPlaying = true;
        }

        private void showGameAniByAnswerBack(GameAniFormat format)
        {
            // Only in offline mode does a non-empty ErrorMsg make ServerScore follow lScore.
            if (IsOffline)
            {
                if (!string.IsNullOrEmpty(format.ErrorMsg))
                {
                    Debug.Log(format.ErrorMsg);
                    format.ServerScore = format.lScore;
                }
            }

            AniFormat = format;

            // The 0.8 s delay keeps the reels spinning before the Stop button appears.
            Invoke("delayToOpenStopBtn", 0.8f);
        }


        /// <summary>
        /// BarMgr callback. A gold-seven win plays the independence animation first, and that
        /// animation's finish callback rejoins the chain at runIndependenceIconAniFinish.
        /// </summary>
        private void barAniFinish()
        {
            GameControl.setBtnPlayEnabled(false);
            if (AniFormat.WinningStatus == GameProperty.IndependenceAnimalStatusNumber)
            {
                this.IndependenceAniMgr.runIndependenceAni();
            }
            else
            {
                runIndependenceIconAniFinish();
            }
        }

        private void runIndependenceIconAniFinish()
        {
            checkToRunScore();
        }

        private void runLineAniFinish()
        {
            // Gold-seven wins get the electricity effect instead of the icon animation.
            if (AniFormat.WinningStatus != GameProperty.IndependenceAnimalStatusNumber)
            {
                this.BarMgr.showIconAni();
            }
            this.ScoreMgr.runLineScore(AniFormat.lScore);
        }

        private void runScoreAniFinish()
        {
            // lScore is cast to int for the displayed value.
            GameControl.scoreValue = (int)AniFormat.lScore;
            runGameControlScoreAniFinish();
        }

        /// <summary>
        /// Shared by the ScoreMgr path and GameControl.onAddScoreEnd; both flash the score 0.2 s
        /// later.
        /// </summary>
        private void runGameControlScoreAniFinish()
        {
            Invoke("delayToRunScoreAfterFlash", 0.2f);
        }

        /// <summary>
        /// Reached through GameControl.onFlashScoreEnd or after a loss. It sends CMD_END_PLAY, then
        /// a win shows its score panel while a loss moves on to checkToRunNext. History records one
        /// play with the bet and lScore, which is 0 for a loss.
        /// </summary>
        private void flashGameControlScoreAniFinish()
        {
            GameNetworkMgr.Current.Transmit(NetUtil.Concat(
                new byte[][]{
                    new byte[] { (byte)GameProperty.HeadCmd.CMD_END_PLAY }
                }
                ));
            if (AniFormat.IsWinning)
            {
                this.ScoreMgr.showWinScore(AniFormat.lScore, GameControl.m_eBigWinType);
            }
            else
            {
                checkToRunNext();
            }
            GameControl.m_HistoricalInfo.updateHistoricalData(
                false,
                GameControl.totalBetValue,
                AniFormat.lScore,
                1
            );
        }
    }
}
