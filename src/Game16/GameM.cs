/*
 * Runs one round of a ball-launching slot game on a Unity client, from buying balls through the
 * server's result back to the next round. Awake swaps in low-gravity, high-iteration 2D physics,
 * and OnDestroy puts the defaults back. Bet presses reserve balls and either charge at once or
 * hold the cost until startOrPause sends the bet. Server packets enter NetworkHandle by their
 * first byte, and Update watches the balls until they all rest, then asks for the game result.
 * After the score display ends, RunScoreEnd settles the money and processAutoNext either starts
 * another auto round or returns the UI to idle.
 */
namespace Game16
{
    using Public;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Utility;
    using QueueData = A.Link.HeldPacket;
    using CheckQueueData = A.Link.HeldPacketFilter;

    public class GameM : GameInstance
    {
        public AudioSource bgMusic;
        public GameSamurai samurai;
        public CGameControlMgr controlPanel;
        /// <summary>
        /// Counted up by SetTotalBonusTimes and cleared by SetGameEnd, processAutoNext and a
        /// history update; it is passed into each history entry.
        /// </summary>
        private int totalBonusTimes;
        /// <summary>
        /// Money bet in the current round, added by buyBall and startOrPause; it is written to
        /// history in processAutoNext and then zeroed.
        /// </summary>
        private int totalBet;
        /// <summary>
        /// True from SendHundleData20 until a successful bet reply, so a history update arriving in
        /// between can keep the amount still in flight.
        /// </summary>
        private bool isWaitSendBet;
        /// <summary>
        /// Sum of bets sent but not yet confirmed; the success branch of packet 20 clears it.
        /// </summary>
        private int setTotalBet;
        /// <summary>
        /// Sum of payoffs from every slot result this round, used only for the history entry.
        /// </summary>
        private int totalWin;
        public bool gameActivated;
        public int currentWin;
        /// <summary>
        /// When true, a confirmed bet or a play press calls forceStart on the balls instead of
        /// toggling pause.
        /// </summary>
        private bool autoForceStart;
        /// <summary>
        /// True once a bet has been sent for this round. While false, bought balls only pile up in
        /// saveBuyBallAmount and no money is taken.
        /// </summary>
        private bool isGamePlay;
        private int firstBallNum;
        /// <summary>
        /// Exposed through CheckBetFinish; set on a confirmed bet, on resuming a game, and by
        /// offline play, and cleared when a round ends or a bet fails.
        /// </summary>
        private bool isBetFinish;
        private int currentBallAmount;
        /// <summary>
        /// Price per ball, read from the bet ratio; it multiplies every ball count to give a money
        /// amount.
        /// </summary>
        private int currentRentetiaMoney;
        /// <summary>
        /// Balls bought before play started; their cost is checked in buyBall but only deducted in
        /// startOrPause.
        /// </summary>
        private int saveBuyBallAmount;
        public UILabel txtRatio;
        public UILabel txtBalls;
        private UIButton btnBet;
        public BetType currentBetType = BetType.NotBet;
        public GameBetControl betControl;
        public ScoreManager scoreManager;
        /// <summary>
        /// CheckAchievementID yields indices 0 to 12, each within this array, and GetAchievement
        /// picks its text by that index.
        /// </summary>
        private string[] achievementTxt = new string[] { 
            "刀光血影", "烽火連天", "萬箭齊發", "火繩槍術", "武士精神", "旗滿天下", "藍旗天下", "紅旗天下", "青旗天下", "鬼火燎原", 
            "紅焰鬼魂", "藍焰鬼魂", "彈無虛發"
         };
        /// <summary>
        /// True while a slot result is being shown. processLockAllAndCheck and Update do not start
        /// the end-of-round wait while it is set.
        /// </summary>
        public bool isRunSlot;
        /// <summary>
        /// Asks Update to poll samurai.IsAllBallSleeped each frame until it returns true.
        /// </summary>
        private bool isCheckAllBallSleeped;
        public CWinShowMgr winShow;
        /// <summary>
        /// Money total from the last game-result packet; WaitTimeRunScoreEnd writes it to the lobby
        /// balance.
        /// </summary>
        private int finalRentetiaMoney;
        public SamuriaEffect samuriaEffect;
        /// <summary>
        /// Set by a history-update packet (0xb8) and cleared in processAutoNext.
        /// </summary>
        public bool isUpdate184;
        public bool isBetFail;
        /// <summary>
        /// Frame counter for the periodic ball-count report in Update; it fires at 150.
        /// </summary>
        private int checkTime;
        private bool isCheckBallAmountTime;
        /// <summary>
        /// Last ball total sent to the server; CheckBallAmount reports only when the total differs
        /// from it.
        /// </summary>
        private int beforeBallAmount;
        /// <summary>
        /// Frame counter for the lockAll wait; Update tests it every 30 frames.
        /// </summary>
        private int dc;
        /// <summary>
        /// Set when all balls rest and no slot is running; while set, Update checks every 30 frames
        /// whether any balls are left to run.
        /// </summary>
        private bool lockAll;
        /// <summary>
        /// Comma-joined bytes of the last slot-result packet, passed on to the samurai with the
        /// result.
        /// </summary>
        public string serverData = string.Empty;
        /// <summary>
        /// Achievement packets claimed by SetQueueDataInfo, oldest first; GetAchievement consumes
        /// them.
        /// </summary>
        private List<QueueData> queueDataInfo = new List<QueueData>();

        private void Awake()
        {
            this.controlPanel.offlineMode = false;
            // Physics2D and Time settings are global, so these values affect every scene until
            // SetDefaultPhysics2DSettings runs in OnDestroy.
            Physics2D.gravity = new Vector2(0f, -3f);
            Physics2D.velocityIterations = 0x100;
            Physics2D.positionIterations = 0x100;
            Physics2D.velocityThreshold = 0.0001f;
            Physics2D.maxLinearCorrection = 100f;
            Physics2D.maxAngularCorrection = 100f;
            Physics2D.maxRotationSpeed = 100f;
            // A fixed step of 15 ms, together with 256 solver iterations, runs the ball simulation
            // finer than the default step restored later.
            Time.fixedDeltaTime = 0.015f;
            Time.maximumDeltaTime = 1f;
            this.controlPanel.m_AutoBet.btnAutoBet.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onBtnAutoBetClick)));
            this.controlPanel.onRunScoreEnd.Add(new EventDelegate(new EventDelegate.Callback(this.RunScoreEnd)));
            // Registers SetQueueDataInfo with XMain, so held packets that match its header test
            // land in queueDataInfo.
            XMain.instance.CheckQueueDataCallback(new CheckQueueData(this.SetQueueDataInfo));
            if (this.controlPanel.offlineMode)
            {
                MusicPlayer.Mute();
                this.isRunSlot = false;
            }
        }

        /// <summary>
        /// Tears down the round when leaving the game: it clears the bet, resets the shown balls to
        /// ratio 10 and count 0, ends the game, and stops music. StopAllCoroutines also cancels any
        /// pending WaitTimeRunScoreEnd.
        /// </summary>
        public override void backToSelector()
        {
            this.betControl.BetClearClick();
            if (this.betControl.GetBetControlActive())
            {
                // This call runs only while the bet panel reports itself active.
                this.BtnBetControlActive();
            }
            this.SetBallState(10, 0);
            this.SetGameEnd();
            this.samurai.forceMachina.Reset();
            this.bgMusicPlay(false);
            this.samurai.barMachina.bonusMachina.PinBallSoundStop();
            CoroutineMgr.GetInstance.StopAllCoroutines();
        }

        /// <summary>
        /// Drops balls bought but not yet sent. No refund is made because money for saved balls is
        /// only taken in startOrPause.
        /// </summary>
        public void BetClearSetReset()
        {
            SoundPlayer.PlaySound(this.controlPanel.m_soundBtnCloseInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
            this.currentRentetiaMoney = 0;
            this.currentBallAmount = 0;
            this.saveBuyBallAmount = 0;
            this.SetBallRatio(10);
            this.txtBalls.text = "0";
            this.samurai.ballControlCenter.currentReservedBalls = 0;
            this.currentBetType = BetType.NotBet;
            this.samurai.lightScenario.ResetFirstBet();
            this.samuriaEffect.SamuriaAnimatorIsActive(false);
        }

        /// <summary>
        /// True fades the music out, but only online. False starts sound 12 again with a fade-in
        /// and keeps the new source so it can be stopped later.
        /// </summary>
        public void bgMusicFadeOut(bool isFadeOut)
        {
            if (isFadeOut)
            {
                if (!this.controlPanel.offlineMode)
                {
                    SoundPlayer.PlaySoundFadeOut(this.bgMusic, 1f);
                }
            }
            else
            {
                this.bgMusic = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(12), true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0f, 1f, false);
            }
        }

        /// <summary>
        /// Stopping also nulls the reference, so a second stop call does nothing.
        /// </summary>
        public void bgMusicPlay(bool isPlay)
        {
            if (isPlay)
            {
                this.bgMusic = SoundManager.GetInstance.PlayLoop(12);
            }
            else
            {
                if (this.bgMusic != null)
                {
                    this.bgMusic.Stop();
                }
                this.bgMusic = null;
            }
        }

        public void BtnBetControlActive()
        {
            SoundPlayer.PlaySound(this.controlPanel.m_soundBtnOpenInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
            this.betControl.SetBetControlActive();
            if (this.controlPanel.m_AutoBet.panelAutoBet.activeSelf)
            {
                this.controlPanel.m_AutoBet.onClickAutoBet();
            }
        }

        /// <summary>
        /// Expects a button name of the form prefix_count, with the part after '_' parsed as the
        /// ball count. For example, "Bet_50" buys 50 balls and sets GeneralBet50; a count other
        /// than 10, 50 or 100 leaves the previous bet type unchanged.
        /// </summary>
        public void buyBall(string btnBetName)
        {
            // If btnBetName is null, nameParts[1] stays null, none of the bet types match, and
            // currentBallAmount keeps its old value.
            string[] nameParts = new string[2];
            if (btnBetName != null)
            {
                nameParts = btnBetName.Split(new char[] { '_' });
                // The price per ball is taken fresh from the bet control on every purchase, not
                // from the ratio of earlier purchases.
                this.currentRentetiaMoney = this.betControl.GetBetRatioValue();
                this.currentBallAmount = int.Parse(nameParts[1]);
            }
            string amountText = nameParts[1];
            if (amountText == "10")
            {
                this.currentBetType = BetType.GeneralBet10;
            }
            else if (amountText == "50")
            {
                this.currentBetType = BetType.GeneralBet50;
            }
            else if (amountText == "100")
            {
                this.currentBetType = BetType.GeneralBet100;
            }
            if (!this.controlPanel.offlineMode)
            {
                // During play, balls are charged and sent at once. With ratio 10 and 50 balls, the
                // balance must be at least 500, then 500 is deducted, added to totalBet and sent.
                if (this.isGamePlay)
                {
                    if (Lobby.BasicInfo.Money < (this.currentRentetiaMoney * this.currentBallAmount))
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x20), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        this.betControl.SetIsBtnBetPress(false);
                        return;
                    }
                    // Caps the reserved balls at 1000. With 980 reserved, buying 50 is refused and
                    // the press state is cleared.
                    if ((this.samurai.ballControlCenter.currentReservedBalls + this.currentBallAmount) > 0x3e8)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(116001), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        this.betControl.SetIsBtnBetPress(false);
                        return;
                    }
                    this.samurai.ballControlCenter.continueStart(this.currentBallAmount);
                    Lobby.BasicInfo.Money -= this.currentRentetiaMoney * this.currentBallAmount;
                    this.totalBet += this.currentRentetiaMoney * this.currentBallAmount;
                    this.SendHundleData20(this.currentRentetiaMoney, this.currentBallAmount);
                }
                else
                {
                    // Before play, the check covers all saved balls plus the new ones: with ratio
                    // 10, 30 saved and 50 new, at least 800 is needed, yet nothing is deducted
                    // here.
                    if ((Lobby.BasicInfo.Money - (this.currentRentetiaMoney * (this.saveBuyBallAmount + this.currentBallAmount))) < 0L)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x20), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        this.betControl.SetIsBtnBetPress(false);
                        return;
                    }
                    if ((this.samurai.ballControlCenter.currentReservedBalls + this.currentBallAmount) > 0x3e8)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(116001), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        this.betControl.SetIsBtnBetPress(false);
                        return;
                    }
                    this.saveBuyBallAmount += this.currentBallAmount;
                    this.samurai.ballControlCenter.continueStart(this.currentBallAmount);
                }
            }
            else
            {
                // Offline, only the 1000-ball cap applies and no money is involved.
                if ((this.samurai.ballControlCenter.currentReservedBalls + this.currentBallAmount) > 0x3e8)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(116001), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    this.betControl.SetIsBtnBetPress(false);
                    return;
                }
                this.samurai.ballControlCenter.continueStart(this.currentBallAmount);
            }
            // Cleared after a successful purchase so a later call with a null name adds no balls.
            this.currentBallAmount = 0;
            this.controlPanel.setBtnPlayEnabled(true);
            this.samurai.lightScenario.BetState(this.currentBetType, true);
        }

        /// <summary>
        /// Maps a server icon index to an achievementTxt index. Icons 1 to 5 give 0 to 4, 6 to 8
        /// keep their value, 9 and 10 give 10 and 11, and 100 gives 12. Icon 111 (0x6f) gives 5,
        /// icon 112 (0x70) gives 9, and any other value gives 0.
        /// </summary>
        public int CheckAchievementID(int iconIndex)
        {
            switch (iconIndex)
            {
                case 1:
                    return 0;

                case 2:
                    return 1;

                case 3:
                    return 2;

                case 4:
                    return 3;

                case 5:
                    return 4;

                case 6:
                    return 6;

                case 7:
                    return 7;

                case 8:
                    return 8;

                case 9:
                    return 10;

                case 10:
                    return 11;

                case 100:
                    return 12;

                case 0x6f:
                    return 5;

                case 0x70:
                    return 9;
            }
            return 0;
        }

        /// <summary>
        /// Looks only at the oldest queued packet and removes it only when its fifth byte equals
        /// index, so a non-matching call leaves the queue unchanged.
        /// </summary>
        public void GetAchievement(int index)
        {
            if (this.queueDataInfo.Count > 0)
            {
                QueueData info = this.queueDataInfo[0];
                byte[] buffer = info.data.ToArray();
                int achievementIndex = buffer[4];
                // Uses the same header test as SetQueueDataInfo.
                if (((buffer.Length >= 5) && (buffer[0] == 0)) && (((buffer[1] == 11) && (buffer[2] == 12)) && ((buffer[3] == 0x10) && (index == achievementIndex))))
                {
                    // The message fills the server's format text with the game name and the
                    // achievement text, then goes both to the lobby message list and to a dialog.
                    string message = string.Format(RentetiaUtility.GetSystemMsg(0x52cd), RentetiaUtility.GetGameName(0x10), this.achievementTxt[index]);
                    XMain.instance.lobby.AddSystemMessage(message);
                    UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    this.queueDataInfo.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Reports reserved plus active balls to the server as three bytes: 0x18, then the total
        /// split into high and low bytes. For example, 300 balls are sent as 0x18, 1, 44. An
        /// unchanged total sends nothing and leaves checkTime as it is, so Update calls this again
        /// each frame until the total changes.
        /// </summary>
        public void CheckBallAmount()
        {
            int currentReservedBalls = this.samurai.ballControlCenter.currentReservedBalls;
            int totalBalls = currentReservedBalls + this.samurai.ballControlCenter.GetActiveBalls();
            if ((this.beforeBallAmount != totalBalls) && (totalBalls >= 0))
            {
                if (!this.controlPanel.offlineMode)
                {
                    byte[] data = new byte[] { 0x18, (byte) (totalBalls / 0x100), (byte) (totalBalls % 0x100) };
                    GameNetworkMgr.Current.SendData(data);
                }
                this.beforeBallAmount = totalBalls;
                // Restarts the 150-frame wait after each report.
                this.CheckTimeReset();
            }
        }

        public void CheckTimeReset()
        {
            this.checkTime = 0;
        }

        /// <summary>
        /// True only online and only when the lobby balance already equals the game-result total;
        /// WaitTimeRunScoreEnd uses it to skip an unneeded overwrite.
        /// </summary>
        private bool checkWinScore()
        {
            if (!this.controlPanel.offlineMode)
            {
                if (Lobby.BasicInfo.Money == this.finalRentetiaMoney)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads the initial machine state after the opcode byte. The layout is a 2-byte machine
        /// number, nine 1-byte bar frames, a 2-byte ratio and a 2-byte ball count. A ball count
        /// above zero resumes a round already in progress.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            this.firstBallNum = 0;
            this.isGamePlay = false;
            this.controlPanel.reset();
            ByteArray reader = new ByteArray(data);
            reader.position = 1;
            this.controlPanel.machineNo = ByteArray.readInt(reader, 2);
            this.controlPanel.setBtnExitEnabled(true);
            this.SetbtnBetEnabled(true);
            this.controlPanel.setBtnPlayEnabled(false);
            this.controlPanel.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
            this.currentWin = 0;
            this.gameActivated = false;
            this.samurai.lightScenario.IsFirstQuietStateReset();
            this.samurai.lightScenario.QuietState();
            this.isRunSlot = false;
            this.samurai.Init();
            // Exactly nine bar frames are read, one byte each, so the ratio always starts at
            // reader offset 12.
            for (int i = 0; i < 9; i++)
            {
                this.samurai.barMachina.bars[i].directSetFrame(ByteArray.readInt(reader, 1));
            }
            int ratio = ByteArray.readInt(reader, 2);
            int ballAmount = ByteArray.readInt(reader, 2);
            this.samurai.ballControlCenter.setupCurrentFromServer(ballAmount);
            // When resuming, the round is marked bet, confirmed and active, ball-count reporting
            // starts, and exit and bet editing stay locked until the round ends.
            if (ballAmount > 0)
            {
                this.SetBallState(ratio, ballAmount);
                this.firstBallNum = ballAmount;
                if (this.firstBallNum > 0)
                {
                    this.isGamePlay = true;
                }
                this.currentRentetiaMoney = ratio;
                this.isBetFinish = true;
                this.gameActivated = true;
                this.SetIsCheckBallAmountTime(true);
                this.controlPanel.setBtnExitEnabled(false);
                this.controlPanel.setBtnPlayEnabled(true);
                this.samurai.lightScenario.BetState(this.currentBetType, false);
                this.betControl.SetAddAndMinusEnabled(false);
                this.betControl.SetBetClearEnabled(false);
            }
        }

        public int GetCurrentRentetiaMoney()
        {
            return this.currentRentetiaMoney;
        }

        /// <summary>
        /// Parses the ball label, which SetBallAmount and BetClearSetReset fill with an integer.
        /// </summary>
        public int GetTxtBall()
        {
            return int.Parse(this.txtBalls.text);
        }

        /// <summary>
        /// Handles the game-result packet. The reply sent first has the same three-byte layout as a
        /// ball-count report with a count of zero. The 4-byte field after the opcode becomes the
        /// money total applied later in WaitTimeRunScoreEnd.
        /// </summary>
        private void Rcv23GameResult(ref byte[] data)
        {
            ByteArray reader = new ByteArray(data);
            reader.position = 1;
            byte[] ack = new byte[3];
            ack[0] = 0x18;
            GameNetworkMgr.Current.SendData(ack);
            this.samurai.barMachina.bonusMachina.washBonus();
            this.finalRentetiaMoney = ByteArray.readInt(reader, 4);
            if (this.controlPanel.scoreValue > 0L)
            {
                SoundManager.GetInstance.PlayOnce(15);
                this.winShow.FadeIn(5, this.controlPanel.scoreValue, BigWinType.None, null);
            }
            // Runs score display whether or not anything was won; it leads to RunScoreEnd and the
            // next round.
            this.controlPanel.RunScoreAfterFlash(false);
        }

        /// <summary>
        /// History rows start after the opcode byte, hence offset 1.
        /// </summary>
        private void handleOnInitHistoryData(ref byte[] data)
        {
            this.controlPanel.m_HistoricalInfo.setHistoricalData(ref data, 1);
        }

        /// <summary>
        /// Starts new history tallies. A bet still awaiting its reply is carried into totalBet so
        /// it is not lost from the next entry.
        /// </summary>
        private void handleOnUpdateHistoryData(ref byte[] data)
        {
            this.totalBonusTimes = 0;
            this.totalBet = 0;
            if (this.isWaitSendBet)
            {
                this.totalBet += this.setTotalBet;
            }
            this.totalWin = 0;
            this.isUpdate184 = true;
            this.controlPanel.m_HistoricalInfo.recvHistoricalData(ref data);
        }

        /// <summary>
        /// Turns a symbol value into text: 10 becomes "A", 11 becomes "B", and any other value
        /// becomes its decimal digits, so 3 gives "3" and 12 gives "12".
        /// </summary>
        private string GetTranslate(int symbol)
        {
            if (symbol == 10)
            {
                return "A";
            }
            if (symbol == 11)
            {
                return "B";
            }
            return symbol.ToString();
        }

        public void lastBallHit()
        {
            this.processLockAllAndCheck();
        }

        /// <summary>
        /// Dispatches a server packet on its first byte. Byte 20 is the bet reply, 0x15 the slot
        /// result, 0x17 the game result, and 0xb7 and 0xb8 the history data. Any other first byte
        /// is ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] Data)
        {
            switch (Data[0])
            {
                case 20:
                {
                    ByteArray reader = new ByteArray(Data);
                    reader.position = 1;
                    int result = ByteArray.readInt(reader, 1);
                    // The second byte of a bet reply is the result: 1 means accepted, 0 means
                    // refused with a message string, and any other value is ignored.
                    if (result != 1)
                    {
                        if (result == 0)
                        {
                            string message = ByteArray.readString(reader);
                            UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                            // On refusal, the balls are cleared and the round is marked failed;
                            // isBetFail then keeps processAutoNext from starting another auto
                            // round.
                            this.samurai.ballControlCenter.resetAllBall();
                            this.isGamePlay = false;
                            this.autoForceStart = false;
                            this.controlPanel.setBtnPlayEnabled(false);
                            this.SetbtnBetEnabled(false);
                            this.SetBallState(10, 0);
                            this.isBetFinish = false;
                            this.isBetFail = true;
                            // Exit is re-enabled only when the bar machine reports a count of
                            // zero.
                            if (this.samurai.barMachina.GetTimes() == 0)
                            {
                                this.controlPanel.setBtnExitEnabled(true);
                            }
                        }
                        break;
                    }
                    this.autoForceStart = true;
                    // RcvBetSuccess runs before isBetFinish is set, and it reads the
                    // autoForceStart value set just above.
                    this.RcvBetSuccess();
                    this.isBetFinish = true;
                    this.isWaitSendBet = false;
                    this.setTotalBet = 0;
                    this.isBetFail = false;
                    break;
                }
                case 0x15:
                    this.RcvSlotResult(ref Data);
                    break;

                case 0x17:
                    this.Rcv23GameResult(ref Data);
                    break;

                case 0xb7:
                    this.handleOnInitHistoryData(ref Data);
                    break;

                case 0xb8:
                    this.handleOnUpdateHistoryData(ref Data);
                    break;
            }
        }

        /// <summary>
        /// Puts the global physics and time settings back, because Awake changed them for every
        /// scene.
        /// </summary>
        private void OnDestroy()
        {
            this.isGamePlay = false;
            this.bgMusicPlay(false);
            this.samurai.barMachina.bonusMachina.PinBallSoundStop();
            this.SetDefaultPhysics2DSettings();
        }

        public void onBtnAutoBetClick()
        {
            if (this.betControl.GetBetControlActive())
            {
                this.betControl.SetBetControlActive();
            }
        }

        public void SetTotalBonusTimes()
        {
            this.totalBonusTimes++;
        }

        /// <summary>
        /// Closes a round: it writes the history entry, resets round state and balls, then either
        /// starts the next auto round or ends the game. Auto play needs at least 50 balls' worth of
        /// money, so ratio 10 requires a balance of 500.
        /// </summary>
        public void processAutoNext()
        {
            this.controlPanel.m_HistoricalInfo.updateHistoricalData(true, this.totalBet, this.totalWin, this.totalBonusTimes);
            if (this.isUpdate184)
            {
                this.controlPanel.m_HistoricalInfo.updateHistoricalData(true, this.totalBet, this.totalWin, this.totalBonusTimes);
            }
            this.totalBet = 0;
            this.totalWin = 0;
            this.samurai.Reset();
            this.isCheckAllBallSleeped = false;
            this.isRunSlot = false;
            this.currentWin = 0;
            this.isUpdate184 = false;
            this.isBetFinish = false;
            int requiredMoney = 0;
            requiredMoney = this.currentRentetiaMoney * 50;
            this.totalBonusTimes = 0;
            this.samurai.ballControlCenter.resetAllBall();
            if (!this.controlPanel.offlineMode)
            {
                // Online, auto play continues only if the last bet did not fail, the balance
                // covers 50 balls and IsAutoBet is true.
                if (!this.isBetFail && (Lobby.BasicInfo.Money >= requiredMoney))
                {
                    if (this.controlPanel.IsAutoBet(true))
                    {
                        this.winShow.FadeOut(5, null);
                        this.isGamePlay = true;
                        this.betControl.AutoPlaySetBet();
                        this.autoForceStart = true;
                        this.controlPanel.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
                        this.controlPanel.setBtnExitEnabled(false);
                    }
                    else
                    {
                        this.SetGameEnd();
                    }
                }
                else
                {
                    // The not-enough-money dialog appears only when an auto-bet value is set and
                    // the bet did not fail; every path through this branch ends the game.
                    if ((this.controlPanel.m_AutoBet.GetBetValue() > 0) && !this.isBetFail)
                    {
                        if (Lobby.BasicInfo.Money < requiredMoney)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x20), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        }
                    }
                    this.SetGameEnd();
                }
            }
            else if (this.controlPanel.IsAutoBet(true))
            {
                this.betControl.AutoPlaySetBet();
                this.autoForceStart = true;
                this.isGamePlay = true;
                this.startOrPause();
                this.controlPanel.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
            }
            else
            {
                this.SetGameEnd();
            }
            // After a refused bet, the bet button stays disabled, as set in the failure branch of
            // packet 20.
            if (!this.isBetFail)
            {
                this.SetbtnBetEnabled(true);
            }
        }

        /// <summary>
        /// Called when the last ball hits. It locks betting and play and clears gameActivated, so
        /// the next confirmed bet activates a new round. If no slot is running, Update begins
        /// waiting for all balls to rest.
        /// </summary>
        public void processLockAllAndCheck()
        {
            this.SetbtnBetEnabled(false);
            this.controlPanel.setBtnPlayEnabled(false);
            this.gameActivated = false;
            this.dc = 0;
            if (!this.isRunSlot)
            {
                this.isCheckAllBallSleeped = true;
            }
        }

        /// <summary>
        /// Acts only on the first confirmation of a round; later confirmations of balls bought
        /// mid-round skip this because gameActivated is already true.
        /// </summary>
        private void RcvBetSuccess()
        {
            if (!this.gameActivated)
            {
                this.controlPanel.setBtnPlayEnabled(true);
                this.gameActivated = true;
                this.SetIsCheckBallAmountTime(true);
                if (this.autoForceStart)
                {
                    this.samurai.ballControlCenter.forceStart();
                }
            }
        }

        /// <summary>
        /// Wired to onRunScoreEnd in Awake. The coroutine runs on CoroutineMgr, so backToSelector's
        /// StopAllCoroutines can cancel it.
        /// </summary>
        public void RunScoreEnd()
        {
            CoroutineMgr.GetInstance.StartCoroutine(this.WaitTimeRunScoreEnd());
        }

        private IEnumerator WaitTimeRunScoreEnd()
        {
            // Holds a win on screen for one second before settling.
            if (this.currentWin > 0)
            {
                yield return new WaitForSeconds(1f);
            }
            if (!this.controlPanel.offlineMode)
            {
                if (!this.checkWinScore())
                {
                    // Sets the lobby balance to the server's total from the last game-result
                    // packet.
                    Lobby.BasicInfo.Money = this.finalRentetiaMoney;
                }
            }
            this.processAutoNext();
        }

        /// <summary>
        /// Number of achievement packets still queued.
        /// </summary>
        public int GueueDataInfoCound()
        {
            return this.queueDataInfo.Count;
        }

        /// <summary>
        /// Disabling the bet button also calls BtnBetControlActive when the bet panel is active.
        /// </summary>
        public void SetbtnBetEnabled(bool isEnabled)
        {
            this.btnBet.isEnabled = isEnabled;
            if (!isEnabled && this.betControl.GetBetControlActive())
            {
                this.BtnBetControlActive();
            }
        }

        public void SetBallAmount(int ballAmount)
        {
            this.txtBalls.text = ballAmount.ToString();
        }

        public void SetBallRatio(int ballRatio)
        {
            this.txtRatio.text = ballRatio.ToString();
        }

        /// <summary>
        /// Adds one ball's price to the shown score for each call.
        /// </summary>
        public void SetBallsChangeMoney()
        {
            this.controlPanel.scoreValue += this.currentRentetiaMoney;
        }

        /// <summary>
        /// The ratio goes to the bet control, which owns the ratio value that buyBall and
        /// startOrPause read back.
        /// </summary>
        public void SetBallState(int ballRatio, int ballAmount)
        {
            this.SetBallAmount(ballAmount);
            this.betControl.SetBetRatioValue(ballRatio);
        }

        public bool CheckAutoForceStart()
        {
            return this.autoForceStart;
        }

        public bool CheckBetFinish()
        {
            return this.isBetFinish;
        }

        /// <summary>
        /// Restores the Physics2D and Time values that Awake overrode.
        /// </summary>
        public void SetDefaultPhysics2DSettings()
        {
            Physics2D.gravity = new Vector2(0f, -9.81f);
            Physics2D.velocityIterations = 8;
            Physics2D.positionIterations = 3;
            Physics2D.velocityThreshold = 1f;
            Physics2D.maxLinearCorrection = 0.2f;
            Physics2D.maxAngularCorrection = 8f;
            Physics2D.maxRotationSpeed = 360f;
            Time.fixedDeltaTime = 0.02f;
            Time.maximumDeltaTime = 0.33333334f;
        }

        /// <summary>
        /// Returns to idle: it clears balls, bet type and auto start, then enables exit, bet
        /// editing and clear, and disables play.
        /// </summary>
        private void SetGameEnd()
        {
            this.totalBonusTimes = 0;
            this.betControl.SetAddAndMinusEnabled(true);
            this.samurai.ballControlCenter.resetAllBall();
            this.currentBetType = BetType.NotBet;
            this.isGamePlay = false;
            this.samurai.lightScenario.IsFirstQuietStateReset();
            this.samurai.lightScenario.QuietState();
            this.samuriaEffect.SamuriaAnimatorIsActive(false);
            this.autoForceStart = false;
            this.controlPanel.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
            this.controlPanel.setBtnPlayEnabled(false);
            this.controlPanel.setBtnExitEnabled(true);
            this.betControl.SetBetClearEnabled(true);
        }

        /// <summary>
        /// Zeroing beforeBallAmount makes the first check after this call report any total that is
        /// not zero. Turning checks off also restarts the frame counter; turning them on keeps the
        /// count.
        /// </summary>
        public void SetIsCheckBallAmountTime(bool isOpen)
        {
            this.beforeBallAmount = 0;
            this.isCheckBallAmountTime = isOpen;
            if (!this.isCheckBallAmountTime)
            {
                this.checkTime = 0;
            }
        }

        public void SetLockAll(bool islock)
        {
            this.lockAll = islock;
        }

        /// <summary>
        /// Filter passed to XMain in Awake. A packet is kept and true returned only when it has at
        /// least five bytes and its first four bytes are 0, 11, 12, 0x10; any other packet returns
        /// false.
        /// </summary>
        private bool SetQueueDataInfo(QueueData info)
        {
            byte[] buffer = info.data.ToArray();
            if (((buffer.Length >= 5) && (buffer[0] == 0)) && (((buffer[1] == 11) && (buffer[2] == 12)) && (buffer[3] == 0x10)))
            {
                this.queueDataInfo.Add(info);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles the play button. Online during play, the first press forces the balls to start
        /// and later presses call ballControlCenter.startOrPause. Online before play, it charges
        /// and sends the saved balls. Offline, it acts as if the bet had been confirmed.
        /// </summary>
        public void startOrPause()
        {
            this.winShow.FadeOut(5, null);
            // The ratio is read again here, so a ratio changed after buying applies to all saved
            // balls.
            this.currentRentetiaMoney = this.betControl.GetBetRatioValue();
            if (!this.controlPanel.offlineMode)
            {
                if (this.isGamePlay)
                {
                    if (!this.autoForceStart)
                    {
                        this.autoForceStart = true;
                        if (this.autoForceStart)
                        {
                            this.samurai.ballControlCenter.forceStart();
                        }
                        this.betControl.SetAddAndMinusEnabled(false);
                    }
                    else
                    {
                        this.samurai.ballControlCenter.startOrPause();
                    }
                    this.samurai.lightScenario.Playing();
                    this.controlPanel.setBtnExitEnabled(false);
                    this.betControl.SetBetClearEnabled(false);
                }
                else
                {
                    // With ratio 10 and 30 saved balls, a balance of at least 300 is needed; it is
                    // deducted, sent as one bet, and the saved count is cleared.
                    if ((Lobby.BasicInfo.Money - (this.currentRentetiaMoney * this.saveBuyBallAmount)) >= 0L)
                    {
                        Lobby.BasicInfo.Money -= this.saveBuyBallAmount * this.currentRentetiaMoney;
                        this.totalBet += this.saveBuyBallAmount * this.currentRentetiaMoney;
                        this.SendHundleData20(this.currentRentetiaMoney, this.saveBuyBallAmount);
                        this.isGamePlay = true;
                        this.saveBuyBallAmount = 0;
                        this.samurai.ballControlCenter.startOrPause();
                        this.betControl.SetAddAndMinusEnabled(false);
                        this.samurai.lightScenario.Playing();
                        this.controlPanel.setBtnExitEnabled(false);
                        this.betControl.SetBetClearEnabled(false);
                    }
                    else
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x20), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        this.betControl.SetIsBtnBetPress(false);
                    }
                }
            }
            else
            {
                this.samurai.lightScenario.Playing();
                this.controlPanel.setBtnExitEnabled(false);
                this.samurai.ballControlCenter.startOrPause();
                // Offline play sets the same flags a server confirmation would and calls
                // RcvBetSuccess directly.
                this.autoForceStart = true;
                this.isBetFinish = true;
                this.RcvBetSuccess();
                this.betControl.SetAddAndMinusEnabled(false);
            }
        }

        /// <summary>
        /// Sends a bet as five bytes: 20, the price per ball as 2 bytes high first, then the ball
        /// count as 2 bytes. Ratio 10 with 50 balls sends 20, 0, 10, 0, 50. The amount is added to
        /// setTotalBet until the reply confirms it.
        /// </summary>
        private void SendHundleData20(int ballType, int currentBallAmount)
        {
            this.isWaitSendBet = true;
            this.setTotalBet += currentBallAmount * ballType;
            byte[] data = new byte[] { 20, (byte) (ballType / 0x100), (byte) (ballType % 0x100), (byte) (currentBallAmount / 0x100), (byte) (currentBallAmount % 0x100) };
            GameNetworkMgr.Current.SendData(data);
            this.controlPanel.m_HistoricalInfo._bPlaying = true;
        }

        /// <summary>
        /// Parses a slot result: a 4-byte payoff, a 1-byte row count, then nine symbols per row
        /// packed two per byte. The symbols become a text of rows joined by "-", with marker
        /// letters for some row counts. The payoff is added to totalWin, and the result is handed
        /// to the samurai.
        /// </summary>
        private void RcvSlotResult(ref byte[] data)
        {
            int symbolCount;
            string[] symbolTexts;
            int[] symbols;
            ByteArray reader = new ByteArray(data);
            reader.position = 1;
            this.serverData = string.Empty;
            // Joins every byte the reader holds with commas, before any fields are read.
            for (int i = 0; i < reader.Count; i++)
            {
                this.serverData = this.serverData + reader[i] + ",";
            }
            int payoff = ByteArray.readInt(reader, 4);
            this.totalWin += payoff;
            int rowCount = ByteArray.readInt(reader, 1);
            int packedCount = 0;
            string resultTranslate = string.Empty;
            if ((rowCount % 2) == 0)
            {
                // Example: rowCount = 4 gives packedCount = 18 bytes unpacked into symbolCount = 36
                // symbols.
                packedCount = (rowCount * 9) / 2;
                symbolCount = rowCount * 9;
                symbols = new int[symbolCount];
                int[] packed = new int[packedCount];
                symbolTexts = new string[symbolCount];
                for (int j = 0; j < packedCount; j++)
                {
                    packed[j] = reader.readUnsignedByte();
                }
                for (int k = 0; k < packedCount; k++)
                {
                    // The high nibble comes first, so a byte 0xAB yields symbols 10 and 11, shown
                    // as "A" then "B".
                    symbols[2 * k] = packed[k] >> 4;
                    symbols[(2 * k) + 1] = packed[k] & 15;
                    symbolTexts[2 * k] = this.GetTranslate(symbols[2 * k]);
                    symbolTexts[(2 * k) + 1] = this.GetTranslate(symbols[(2 * k) + 1]);
                }
                for (int m = 0; m < symbolTexts.Length; m++)
                {
                    resultTranslate = resultTranslate + symbolTexts[m];
                    // A "-" follows each complete row of nine except the last. After the first
                    // row, "X-" is added for two rows and "W-" for eight.
                    if (((m + 1) % 9) == 0)
                    {
                        if (m != (symbolTexts.Length - 1))
                        {
                            resultTranslate = resultTranslate + "-";
                        }
                        if (m == 8)
                        {
                            if (rowCount == 2)
                            {
                                resultTranslate = resultTranslate + "X-";
                            }
                            else if (rowCount == 8)
                            {
                                resultTranslate = resultTranslate + "W-";
                            }
                        }
                    }
                }
            }
            else
            {
                // An odd row count leaves one symbol over: rowCount = 3 gives 13 packed bytes (26
                // symbols) plus one final symbol read as a whole byte.
                packedCount = (rowCount * 9) / 2;
                symbolCount = rowCount * 9;
                symbols = new int[symbolCount];
                symbolTexts = new string[symbolCount];
                int[] packed = new int[packedCount];
                for (int n = 0; n < packedCount; n++)
                {
                    packed[n] = reader.readUnsignedByte();
                }
                for (int k = 0; k < packedCount; k++)
                {
                    symbols[2 * k] = packed[k] >> 4;
                    symbols[(2 * k) + 1] = packed[k] & 15;
                    symbolTexts[2 * k] = this.GetTranslate(symbols[2 * k]);
                    symbolTexts[(2 * k) + 1] = this.GetTranslate(symbols[(2 * k) + 1]);
                }
                // The odd symbol left over is read as a whole byte. With rowCount 1, four packed
                // bytes give eight symbols and the ninth comes from this byte.
                symbols[symbols.Length - 1] = ByteArray.readInt(reader, 1);
                symbolTexts[symbols.Length - 1] = this.GetTranslate(symbols[symbols.Length - 1]);
                for (int m = 0; m < symbols.Length; m++)
                {
                    resultTranslate = resultTranslate + symbolTexts[m];
                    if (((m + 1) % 9) == 0)
                    {
                        if (m != (symbols.Length - 1))
                        {
                            resultTranslate = resultTranslate + "-";
                        }
                        // For nine rows, "W-" follows the first row and "X-" follows the eighth,
                        // where m is 71 (0x47).
                        if (rowCount == 9)
                        {
                            if (m == 8)
                            {
                                resultTranslate = resultTranslate + "W-";
                            }
                            else if (m == 0x47)
                            {
                                resultTranslate = resultTranslate + "X-";
                            }
                        }
                    }
                }
                // Appends "-L" when symbols 0, 2, 4, 6 and 8 of the first row are all 11 ("B").
                if ((((symbolTexts[0] == "B") && (symbolTexts[2] == "B")) && (symbolTexts[4] == "B")) && ((symbolTexts[6] == "B") && (symbolTexts[8] == "B")))
                {
                    resultTranslate = resultTranslate + "-L";
                }
            }
            // finalRentetiaMoney comes from the last game-result packet (0x17), so it may be from
            // an earlier round here.
            this.samurai.ReceiveFromServerBet(this.finalRentetiaMoney, payoff, rowCount, resultTranslate, this.serverData);
            if (!this.isRunSlot)
            {
                this.isRunSlot = true;
            }
        }

        /// <summary>
        /// Sets the samurai's back reference and finds the bet button under the control panel by
        /// its child name "BtnBet". SetbtnBetEnabled dereferences btnBet, so it fails if called
        /// before this runs.
        /// </summary>
        private void Start()
        {
            this.samurai.mother = this;
            this.btnBet = this.controlPanel.transform.Find("BtnBet").GetComponent<UIButton>();
            this.controlPanel.m_HistoricalInfo.init();
            this.betControl.Init();
            this.controlPanel.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
            if (this.controlPanel.offlineMode)
            {
                this.controlPanel.setBtnPlayEnabled(false);
                this.SetbtnBetEnabled(true);
                this.samurai.lightScenario.QuietState();
                this.samurai.lightScenario.IsFirstQuietStateReset();
            }
        }

        /// <summary>
        /// Only disables the bet button; nothing in this class re-enables it except
        /// processAutoNext, Start and gameInitialData.
        /// </summary>
        public void winOver50000()
        {
            this.SetbtnBetEnabled(false);
        }

        /// <summary>
        /// Three per-frame checks run here. First, it waits for every ball to rest. Next, it tests
        /// every 30 frames whether any balls are left to run and, when none are, asks for the
        /// result. Finally, it sends the ball-count report once 150 frames have passed.
        /// </summary>
        private void Update()
        {
            if (this.isCheckAllBallSleeped && this.samurai.IsAllBallSleeped())
            {
                // If a slot result arrived while waiting, lockAll stays false and the wait is not
                // started.
                if (!this.isRunSlot)
                {
                    this.lockAll = true;
                }
                this.isCheckAllBallSleeped = false;
            }
            if (this.lockAll)
            {
                this.dc++;
                if (this.dc == 30)
                {
                    this.dc = 0;
                    // When balls are still running, dc is already back at 0, so the test repeats
                    // 30 frames later.
                    if (this.samurai.detactNoBallsToRun())
                    {
                        if (!this.controlPanel.offlineMode)
                        {
                            // Ball-count reporting stops before the result request, whose
                            // single-byte 0x17 reply reaches Rcv23GameResult.
                            this.SetIsCheckBallAmountTime(false);
                            byte[] data = ByteUtility.Concat(new byte[][] { new byte[] { 0x17 } });
                            GameNetworkMgr.Current.SendData(data);
                            this.lockAll = false;
                        }
                        else
                        {
                            // Offline, the steps of Rcv23GameResult run locally, with no money
                            // total.
                            this.samurai.barMachina.bonusMachina.washBonus();
                            if (this.controlPanel.scoreValue > 0L)
                            {
                                SoundManager.GetInstance.PlayOnce(15);
                                this.winShow.FadeIn(5, this.controlPanel.scoreValue, BigWinType.None, null);
                            }
                            this.controlPanel.RunScoreAfterFlash(false);
                            this.lockAll = false;
                        }
                    }
                }
            }
            if (this.isCheckBallAmountTime)
            {
                this.checkTime++;
                // The counter is not reset here, so CheckBallAmount runs every frame once it
                // reaches 150, until a changed total resets it.
                if (this.checkTime >= 150)
                {
                    this.CheckBallAmount();
                }
            }
        }

        /// <summary>
        /// Values 1 to 3 match the buy counts of 10, 50 and 100 balls chosen in buyBall, and 0
        /// marks that no bet has been made.
        /// </summary>
        public enum BetType
        {
            GeneralBet10 = 1,
            GeneralBet100 = 3,
            GeneralBet50 = 2,
            NotBet = 0
        }
    }
}
