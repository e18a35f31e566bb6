/*
 * Runs one machine of the game in Unity. It wires the bar, score, line, independence and sound
 * managers to callbacks, parses server packets and drives each spin as a chain of callbacks and
 * timed Invoke calls. A spin takes the bet from the local balance and sends opcode 0x14. The 0x78
 * reply goes through GameProcess, and the answer is stored in AniFormat, where every later step
 * reads it. The bars stop, a three-yellow win plays the independence animation and other wins the
 * line animation, the score is counted, a 0x17 packet is sent, and then either an auto spin or an
 * idle button state follows.
 */
using UnityEngine;
using Public;
using Utility;

namespace Game71
{
    public class GameMain : GameInstance, DemoListener
    {
        [SerializeField]
        BarMgr BarMgr;

        [SerializeField]
        Public.CGameControlMgr GameControl;

        [SerializeField]
        ScoreMgr ScoreMgr;

        [SerializeField]
        LineMgr LineMgr;

        [SerializeField]
        IndependenceAniMgr IndependenceAniMgr;

        GameProcess Process;

        /// <summary>
        /// Offline mode skips balance checks, bet deduction and network sends. The combo flag turns
        /// demo auto spin off and reports each spin start to the demo instead.
        /// </summary>
        [SerializeField]
        bool IsOffline;  // debug
        [SerializeField]
        bool IsOfflineAndComboSpin;  // debug

        [SerializeField]
        DemoGameMain Demo;

        [SerializeField]
        SoundMgr SoundMgr;

        /// <summary>
        /// Answer for the current spin, set by showGameAniByAnswerBack and read by each later
        /// animation step.
        /// </summary>
        GameAniFormat AniFormat;

        void Start()
        {
            initStart();

            GameControl.EnabledScreenshot = false;
        }

        void initStart()
        {
            // Process doubles as a done-once flag, so the wiring runs once whether Start or
            // initGame calls this first.
            if (Process == null)
            {
                Process = new GameProcess();

                BarMgr.Init(SoundMgr);
                Process.setAnswerCallBack(showGameAniByAnswerBack);

                BarMgr.setAniCallBack(barAniFinish);

                ScoreMgr.init(GameControl.transform, SoundMgr);
                ScoreMgr.setScoreAniFinishCallBack(runScoreAniFinish);

                LineMgr.setAniFinishCallback(runLineAniFinish);

                GameControl.onAddScoreEnd.Add(new EventDelegate(runGameControlScoreAniFinish));
                GameControl.onRunScoreEnd.Add(new EventDelegate(checkToRunNext));
                GameControl.onFlashScoreEnd.Add(new EventDelegate(flashGameControlScoreAniFinish));

                IndependenceAniMgr.init();
                // The independence animation reports to runLineAniFinish, so a three-yellow win
                // skips the line animation and goes straight to the score count.
                IndependenceAniMgr.setAniFinishCallBack(runLineAniFinish);

                LineMgr.init();

                SoundMgr.setLoopSoundCount(3);

                if (IsOffline)
                {
                    GameControl.offlineMode = IsOffline;
                    initGame(new int[3] { 0, 0, 0 });
                    Demo.setDemoListener(this);

                    if (IsOfflineAndComboSpin)
                    {
                        Demo.setAutoSpin(false);
                    }
                    else
                    {
                        Demo.setAutoSpin(true);
                    }

                    Demo.gameObject.SetActive(true);
                }
            }
        }

        #region -------------Network--------------
        public override void gameInitialData(byte[] data)
        {
        }

        public override void backToSelector()
        {
            SoundMgr.StopAll();
            ScoreMgr.closeRightNow();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            // The first byte is the opcode; unlisted opcodes are ignored.
            int nOpCode = data[0];

            switch (nOpCode)
            {
                case 0x78: receiveServerData(data); break;
                case 0x15: bool result = recvBetFail(ref data); break;
                case 0xB9: GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data); break;
            }
        }

        public override void NewGameInitialData(byte[] data)
        {
            // After the opcode byte come a one-byte serial, a four-byte machine number, a two-byte
            // icon count and one byte per icon. The reader is left after the icons for the history
            // data.
            ByteArray iba = new ByteArray(data);

            iba.position = 1;
            int serial = iba.readUnsignedByte();
            int mainMachNo = (int)ByteArray.readInt(iba, 4);
            GameControl.machineNo = mainMachNo;
            int board_icon_cnt = (int)ByteArray.readInt(iba, 2);

            int[] icons;
            if (board_icon_cnt > 0)
            {
                icons = new int[board_icon_cnt];
                for (int i = 0; i < board_icon_cnt; i++)
                {
                    icons[i] = iba.readUnsignedByte();
                }
            }
            else
            {
                // With an icon count of zero, the board starts as three icon-0 reels.
                icons = new int[3] { 0, 0, 0 };
            }

            initGame(icons);
            // Max bet is 50 in silver mode and 20 otherwise.
            GameControl.setMaxBet(MachineSelector.isSilverMode ? 50 : 20);

            GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(mainMachNo, serial, iba);
        }


        public void receiveServerData(byte[] bytes)
        {
            // Reads from past the opcode: three 8-byte longs, then two skipped bytes, then the
            // reel icons as 4-bit values. For example, bytes 0x35, 0x02 give reels 5, 3, 2 (low
            // nibble first).
            int indexOfByte = 1;

            long lMoney_Server = A.NetUtil.ReadLong(bytes, indexOfByte); indexOfByte += 8;

            long lSilver_Server = A.NetUtil.ReadLong(bytes, indexOfByte); indexOfByte += 8;

            long GameScore_Server = A.NetUtil.ReadLong(bytes, indexOfByte); indexOfByte += 8;
            indexOfByte += 2;

            int[] m_turnresult = new int[3];
            m_turnresult[0] = bytes[indexOfByte] & 0x0F;
            m_turnresult[1] = (bytes[indexOfByte] & 0xF0) >> 4;
            indexOfByte++;

            m_turnresult[2] = bytes[indexOfByte] & 0x0F;
            indexOfByte++;

            // Only the balance for the current mode is passed on as the server score.
            long ServerScore = MachineSelector.isSilverMode ? lSilver_Server : lMoney_Server;

            Process.runGamePlayProcess((int)GameControl.totalBetValue, m_turnresult, ServerScore, GameScore_Server);
        }

        bool recvBetFail(ref byte[] data)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(390), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            // The bet taken from the local balance by onClickSpin is given back.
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
            // After a failed bet, only the exit button stays usable.
            GameControl.setBtnPlayEnabled(false);
            GameControl.setBtnBetEnabled(false);
            GameControl.setBtnExitEnabled(true);

            return true;
        }
        #endregion----------Network-------------

        void initGame(int[] icons)
        {
            // Makes sure the managers are wired even when this runs before Start.
            initStart();

            GameControl.reset();
            GameControl.m_HistoricalInfo.init();

            GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);

            Process.InitGame(icons);
            BarMgr.setInitIconIndex(icons);

            BarMgr.closeIconAni();

            SoundMgr.PlayMusic(SoundMgr.SoundType.BGM, 0, true);
        }

        /// <summary>
        /// Runs 1.5 s after the answer arrives: the play button becomes a stop button and the bars
        /// get their target icons. One second later, turbo stops the bars through onClickStop;
        /// otherwise delayToCloseBarAni stops them unless they have already finished.
        /// </summary>
        void delayToOpenStopBtn()
        {
            GameControl.setBtnPlayEnabled(true);
            GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);

            BarMgr.setBarAnswer(AniFormat.getBarFormat());

            if (GameControl.IsTurbo())
            {
                Invoke(nameof(onClickStop), 1.0f);
            }
            else
            {
                Invoke(nameof(delayToCloseBarAni), 1.0f);
            }
        }

        void delayToCloseBarAni()
        {
            if (!BarMgr.checkIsAllAniFinish())
            {
                GameControl.setBtnPlayEnabled(false);
                BarMgr.stopAllBar(false);
            }
        }

        void checkToRunScore()
        {
            if (AniFormat.IsWinning)
            {
                // Status 8 plays the high link sound, status 7 the low one, and every other win
                // the plain one.
                SoundMgr.PlaySound(AniFormat.WinningStatus == GameProperty.ANY_ANIMAL_STATUS_2 ? SoundMgr.SoundType.LINK_HIGH : ((AniFormat.WinningStatus == GameProperty.ANY_ANIMAL_STATUS_1) ? SoundMgr.SoundType.LINK_LOW : SoundMgr.SoundType.LINK));
                LineMgr.runLineAni();
            }
            else
            {
                // A loss skips the line and score animations and goes straight to the end-of-round
                // step.
                flashGameControlScoreAniFinish();
            }
        }

        /// <summary>
        /// Ends a round: with auto bet on, it spins again after one second; otherwise it re-enables
        /// the buttons.
        /// </summary>
        void checkToRunNext()
        {
            GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            if (GameControl.IsAutoBet(true))
            {
                Invoke(nameof(onClickSpin), 1.0f);
            }
            else
            {
                resetAllBtn();
            }
        }

        void delayToRunScoreAfterFlash()
        {
            GameControl.RunScoreAfterFlash(false);
        }

        void resetAllBtn()
        {
            // Spin is only enabled again with a non-zero bet.
            GameControl.setBtnPlayEnabled(GameControl.totalBetValue != 0);
            GameControl.setBtnExitEnabled(true);
            GameControl.setBtnBetEnabled(true);
        }

        #region -------------onClick-------------
        public void onClickSpin()
        {
            // Cancels a pending auto spin so a manual press does not start a second one.
            CancelInvoke(nameof(onClickSpin));
            GameControl.setBtnPlayEnabled(false);

            // While all bars spin, the same button acts as stop; any other not-idle state ignores
            // the press.
            if (BarMgr.checkIsAllBarRunning())
            {
                onClickStop();
                return;
            }
            if (!BarMgr.checkIsAllBarIdle()) return;

            if (!IsOffline)
            {
                if (GameControl.totalBetValue == 0 || !checkMoneyToPlayGame())
                {
                    resetAllBtn();
                    return;
                }
            }

            // The bet leaves the local balance before the server answers.
            if (!IsOffline)
            {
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

            ScoreMgr.closeWinScore();

            BarMgr.run();

            if(!IsOffline) sendStart(GameControl.totalBetValue);
            if (IsOfflineAndComboSpin) Demo.onSpinStart();
        }

        bool checkMoneyToPlayGame()
        {
            // Compares the balance of the current mode; the message id also depends on the mode.
            long money = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

            if (money < GameControl.totalBetValue)
            {
                string msg = RentetiaUtility.GetSystemMsg(32);
                if (MachineSelector.isSilverMode) msg = RentetiaUtility.GetSystemMsg(102178);
                UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return false;
            }
            return true;
        }

        void onClickStop()
        {
            // Both pending stop paths are cancelled, so the bars are stopped once whether the
            // press, the turbo timer or the delay comes first.
            CancelInvoke(nameof(delayToCloseBarAni));
            CancelInvoke(nameof(onClickStop));

            GameControl.setBtnPlayEnabled(false);

            BarMgr.stopAllBar(GameControl.IsTurbo());
        }

        void sendStart(long money)
        {
            // The packet is opcode 0x14 followed by the bet as a four-byte int. UseDockCard gets
            // it by ref, so whatever array it leaves is what gets sent.
            byte[] bytesFromServer = A.NetUtil.Concat(new byte[][] {
                new byte[] { 0x14 },
                A.NetUtil.ToBytes((int)money)
            });

            Lobby.ItemPanel.UseDockCard(ref bytesFromServer);

            bool result = GameNetworkMgr.Current.Transmit(bytesFromServer); // 送 Play

            GameControl.m_HistoricalInfo._bPlaying = true;
        }
        #endregion

        #region -------------RunAni-------------- 

        void showGameAniByAnswerBack(GameAniFormat format)
        {
            // An answer carrying an error message is only logged; AniFormat keeps the previous
            // answer and no stop step is scheduled.
            if(!string.IsNullOrEmpty(format.ErrorMsg))
            {
                UnityEngine.Debug.Log(format.ErrorMsg);

                return;
            }

            AniFormat = format;
            Invoke(nameof(delayToOpenStopBtn), 1.5f);
        }

        void barAniFinish()
        {
            GameControl.setBtnPlayEnabled(false);
            // Status 4 (three yellow warriors) lowers the music to 0.1 and plays the independence
            // animation; runLineAniFinish restores the volume afterwards.
            if(AniFormat.WinningStatus == GameProperty.INDEPENDENCE_ANIMAL_STATUS)
            {
                SoundMgr.PlaySound(SoundMgr.SoundType.PERFORM);
                SoundMgr.SetMusicVol(0, 0.1f);
                IndependenceAniMgr.runIndependenceAni();
                return;
            }

            runIndependenceIconAniFinish();
        }

        void runIndependenceIconAniFinish()
        {
            checkToRunScore();
        }

        void runLineAniFinish()
        {
            // Restores the music volume that the independence animation lowered.
            SoundMgr.SetMusicVol(0, 1.0f);
            ScoreMgr.runLineScore(AniFormat.lScore);
        }

        void runScoreAniFinish()
        {
            GameControl.AddScore(AniFormat.lScore);
        }

        void runGameControlScoreAniFinish()
        {
            // Waits one second after the add-score animation before running GameControl's
            // post-flash score step.
            Invoke(nameof(delayToRunScoreAfterFlash), 1.0f);
        }

        void flashGameControlScoreAniFinish()
        {
            // Sends the one-byte 0x17 packet at the end of every round, win or loss.
            GameNetworkMgr.Current.Transmit(A.NetUtil.Concat(new byte[][] {
                new byte[] { 0x17 },
            }));

            // Only a loss calls checkToRunNext here; a win shows the win score with the current
            // big-win type.
            if (AniFormat.IsWinning)
            {
                ScoreMgr.showWinScore(AniFormat.lScore, GameControl.m_eBigWinType);
            }
            else
            {
                checkToRunNext();
            }

            // History records the total bet and the payout, which is 0 on a loss.
            GameControl.m_HistoricalInfo.updateHistoricalData(false, GameControl.totalBetValue, AniFormat.lScore, 1);            
        }
        #endregion
    }
}
