/*
 * Runs one slot-machine game screen. It reads the server's starting board and per-spin result
 * packets, then steps a frame-counted state machine in Update through the spin, the stop, win
 * lines, cascade refills, free games and the bonus game, and finally settles the round with the
 * server. The slot, transition, score and control managers report back through callbacks wired in
 * Awake. Each callback either sets m_eGameStep so Update acts after a delay, or calls the next
 * phase directly. The counters m_SlotRound, m_SlotCombo, m_SlotFireDataNum and
 * m_SlotFreeWildDataNum index into the results held by m_GameData and advance as each phase uses
 * an entry. In offline mode the same flow is fed by built-in packets or m_DataCreate instead of
 * the network.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using Public;
using Utility;
using Lobby;

namespace Peldetix
{
    public class GameMain : GameInstance
    {
        /// <summary>
        /// Steps of the per-frame state machine in Update. In STANDBY, Update does nothing and the
        /// next move comes from a callback or the play button. Each *_DELAY step counts frames in
        /// m_iTimer, acts once the count is reached and falls back to STANDBY.
        /// </summary>
        public enum enumGameStep
        {
            STANDBY = 0,
            PLAYROLL,
            WAITROLLING,
            WAITSCOREEND_DELAY,
            CHECKAWARD_DELAY,
            CHECKAWARD_DELAY_FG,
            CHECKAWARD_DELAY_AddFG,
            CHECKAWARD_DELAY_NGFill,
            CHECKAWARD_DELAY_FGFill,
            GAMEOVER_DELAY,
            TESTDELAY,
        }

        /// <summary>
        /// Current step. Callbacks and onClickPlayGame write it, and Update reads it every frame.
        /// </summary>
        public enumGameStep m_eGameStep;        
        public bool m_IsOfflineMode;
        public CWinShowMgr m_WinShow;
        public CGameControlMgr m_GameControl;

        string DebugStr = string.Empty;

        /// <summary>
        /// Selects where offline results come from. The OnGUI buttons set 1 to 6; in NorGame, 7 to
        /// 10 replay fixed packets and any other value is passed to m_DataCreate.Create.
        /// </summary>
        public int TestMode = 1;

        /// <summary>
        /// Taken from the control manager at each PlayRoll and passed to both play and Stop, so the
        /// reels stop at the speed they were spun with.
        /// </summary>
        bool m_IsTurbo;
        /// <summary>
        /// True from PlayRoll until onRunScoreEnd; while set, onClickPlayGame refuses to start
        /// another spin.
        /// </summary>
        bool m_bIsPlaying;

        /// <summary>
        /// Offline frame-pacing timestamps, in DateTime ticks of 100 ns.
        /// </summary>
        long m_CurUpdateTm;
        long m_LastUpdateTm;
        long m_UpdateDeltaTm;

        /// <summary>
        /// Total bet captured at the click. It feeds the play command, the local balance deduction,
        /// the win-sound thresholds in ShowScore, history and the mismatch report.
        /// </summary>
        long m_betMoney;
        /// <summary>
        /// Win for the current spin, summed from each finished score animation in onScoreAnimEnd
        /// and checked against the server's score in onRunScoreEnd.
        /// </summary>
        int m_ClientTotalMoney;

        /// <summary>
        /// ResetValue sets this to 0 and PlayRoll increments it before spinning, so the first spin
        /// reads round 1 from m_GameData.
        /// </summary>
        int m_SlotRound;
        /// <summary>
        /// Cascade step within the current round. StartSlotWin increments it after each winning
        /// board, and a new free-game round resets it to 0.
        /// </summary>
        int m_SlotCombo;
        /// <summary>
        /// Index of the next fire data entry; advanced after each SetData and after each cascade
        /// refill in WAITSCOREEND_DELAY.
        /// </summary>
        int m_SlotFireDataNum;
        /// <summary>
        /// Index of the next free-wild entry; advanced only in CheckMagicGame.
        /// </summary>
        int m_SlotFreeWildDataNum;
        /// <summary>
        /// Free-game rounds left. MagicWheelStartIntoBGFG sets it to 5 for wheel type 1, and the
        /// "ShowFGRound_Decrease" animation event decrements it.
        /// </summary>
        int m_FGRound;

        bool m_isPlayedBonus;

        /// <summary>
        /// Wheel outcome, -1 until SetData reads element 2 of the wheel data in a normal game. Type
        /// 0 leads to the bonus game, 1 to free games, and 2 and 3 to free wilds using icon 9 or 8.
        /// </summary>
        int m_MagicWheelType = -1;

        public CreateDATA m_DataCreate;
        public GameData m_GameData;

        public SlotMgr m_SlotMgr;
        public BonusMgr m_BonusMgr;

        public TransSceneAnimMgr m_TransSceneAnimMgr;


        public SoundMgr m_SoundMgr;

       
        private static GameMain m_Instance = null;

        /// <summary>
        /// Finds the GameMain in the scene on first access and caches it; OnDestroy clears the
        /// cache, so a later access searches again. It returns null while no instance exists.
        /// </summary>
        public static GameMain GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    //如果没有，则从游戏中查找已创建了的脚本对象
                    GameMain found = GameObject.FindObjectOfType(typeof(GameMain)) as GameMain;
                    if (found != null)
                    {
                        //如果存在，设置主游戏控制脚本对象
                        m_Instance = found;
                    }

                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Set by ReceiveAnalyzeData, which Awake installs as m_GameData's callback; PLAYROLL waits
        /// on it, and ResetValue clears it before each spin.
        /// </summary>
        bool m_bReceiveData = false;
        /// <summary>
        /// Cleared by ShowScore and set by onScoreAnimEnd; WAITSCOREEND_DELAY polls it before
        /// refilling the board.
        /// </summary>
        bool m_IsRunScoreEnd;

        /// <summary>
        /// While true, no fire data is shown on the reels, and the refilled-board branch of
        /// StartSlotWin follows m_MagicWheelType.
        /// </summary>
        bool m_isReadyMagicGame = false;

        bool m_isFreeGame = false;
        bool m_bBonus = false;
        /// <summary>
        /// Single frame counter shared by every delay step in Update. The WAITROLLING stop path and
        /// the transitions into the timed steps set it back to 0.
        /// </summary>
        int m_iTimer = 0;
        int index_i;
        /// <summary>
        /// Wires every manager callback to this class before any manager can raise it; the order
        /// among these assignments does not matter, but all must precede the first spin.
        /// </summary>
        void Awake()
        {
            m_GameControl.offlineMode = m_IsOfflineMode;
            m_GameData.m_CallBack = ReceiveAnalyzeData;
            m_SlotMgr.m_SlotEnd = onSlotActionOver;

            m_TransSceneAnimMgr.m_TransAnimEnd = onTransAnimEnd;
            m_TransSceneAnimMgr.m_ScoreMgr.m_ScoreAnimEnd = onScoreAnimEnd;
            m_TransSceneAnimMgr.m_ScoreMgr.m_ComboAnimEnd = onComboAnimEnd;
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));

            m_WinShow.Init(m_WinShow.transform);
        }

        void Start()
        {
            // Only offline mode sets up here; online play waits for the server's packet in
            // NewGameInitialData.
            if (m_IsOfflineMode)
            {
                XMain.instance.keepOneCamera();
                m_GameControl.reset();
                m_GameControl.machineNo = 9527;
                m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                m_GameControl.m_HistoricalInfo.init();
                m_WinShow.SetVisible(false);

                ResetValue(true);

                // An empty buffer is enough because the offline branch of InitMainGame reads
                // nothing from it.
                ByteArray data = new ByteArray();

                InitMainGame(data);
            }
        }

        //原版，沒用到
        public override void gameInitialData(byte[] data)
        {
        }

        /// <summary>
        /// Parses the server's opening packet as one stream: the play count at position 1, the
        /// machine number, then the board data read by InitMainGame, then history. The history call
        /// must come last because it reads from the same stream position InitMainGame leaves
        /// behind.
        /// </summary>
        public override void NewGameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            m_WinShow.SetVisible(false);

            ResetValue(true);
           
            ByteArray oData = new ByteArray(data);
            oData.position = 1;

            int playTimes = oData.readUnsignedByte();

            m_GameControl.machineNo = ByteArray.readInt(oData, 3);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);

			// The top bet setting depends on the currency: 50 in silver mode and 20 otherwise.
			if (MachineSelector.isSilverMode) {
				m_GameControl.setMaxBet (50);
			} else {
				m_GameControl.setMaxBet (20);
			}

            InitMainGame(oData);

            m_GameControl.m_HistoricalInfo.setNewHistoricalData(m_GameControl.machineNo, playTimes, oData);
        }

        /// <summary>
        /// Leaving the machine hides any win display, silences sound and sets the fade count to 60.
        /// </summary>
        public override void backToSelector()
        {
            m_WinShow.SetVisible(false);

            m_SoundMgr.StopAll();
            m_SoundMgr.SetFadeCount(60);
        }

        public override void NetworkHandle(ref byte[] data)
        {
            // Dispatches on the packet's first byte: 0x14 is a spin result (the offline test
            // packets start with the same value, 20) and 0xB8 is history; anything else is
            // ignored.
            switch (data[0])
            {
                case 0x14:
                    {
                        RcvGameDataStart(data);
                        break;
                    }
                case 0xB8:
                    {
                        recvHistoricalData(ref data);
                        break;
                    }
                default:
                    break;

            }
        }

        /// <summary>
        /// Sets the starting board. Online, it logs the raw bytes, then reads 5 bytes of wheel
        /// icons followed by 20 bytes of board cells, in that order. Offline, it uses 5 zeros and
        /// 20 ones. The board goes through TransInitSlotData before SetSlotIcon.
        /// </summary>
        public void InitMainGame(ByteArray data)
        {             
            List<int> ShowSlotData = new List<int>();

            List<int> useless = new List<int>();

            if (!m_IsOfflineMode)
            {
                string bytesText = string.Empty;


                // Builds a comma-separated dump of every byte for the log.
                for (int i = 0; i < data.Count; i++)
                {
                    bytesText = bytesText + data[i] + ", ";
                }

                Debug.Log(bytesText);

                int GameInitStatus = ByteArray.readInt(data, 2);

                for (index_i = 0; index_i < 5; index_i++)
                {
                    useless.Add(data.readUnsignedByte());
                }

                for (index_i = 0; index_i < 20; ++index_i)
                {
                    ShowSlotData.Add(data.readUnsignedByte());
                }                

            }
            else
            {
                for (index_i = 0; index_i < 5; index_i++)
                {
                    useless.Add(0);
                }

                for (index_i = 0; index_i < 20; ++index_i)
                {
                    ShowSlotData.Add(1);
                }
            }

            m_SlotMgr.SetSlotIcon(m_GameData.TransInitSlotData(ShowSlotData, true));
            m_SlotMgr.SetMagicWheelIcon(useless);

            // Sets a fade count of 10, then starts the background music looping.
            m_SoundMgr.SetFadeCount(10);
            m_SoundMgr.PlayMusic((int)SoundType.BGM, (int)SoundID.BGM, true);
        }

        /// <summary>
        /// Logs the whole result packet with a " &gt; " marker after the byte at index 8, so a
        /// packet starting 20,0,0,120,120,0,0,120,120 shows those nine bytes before the marker.
        /// DebugStr is kept for the mismatch report in onRunScoreEnd, and the packet is then parsed
        /// against the current total bet.
        /// </summary>
        public void RcvGameDataStart(byte[] _data)
        {
            DebugStr = string.Empty;

            for (index_i = 0; index_i < _data.Length; index_i++)
            {
                DebugStr = DebugStr + _data[index_i] + ",";
                if (index_i == 8)
                {
                    DebugStr += " > ";
                }
            }

            Debug.LogWarning(DebugStr);

            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);
        }

        /// <summary>
        /// Forwards the history packet to the history manager; callers get true in every case.
        /// </summary>
        public bool recvHistoricalData(ref byte[] data)
        {
            bool isOk = m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
            return true; 
        }

       
        void Update()
        {
            // Offline pacing keeps frames at least 300000 ticks (30 ms) apart. For example, a
            // delta of 100000 ticks sleeps (300000 - 100000) / 10000 = 20 ms.
            if (m_IsOfflineMode)
            {
                m_CurUpdateTm = DateTime.UtcNow.Ticks;
                m_UpdateDeltaTm = m_CurUpdateTm - m_LastUpdateTm;
                if (m_UpdateDeltaTm < 300000)
                {
                    Thread.Sleep((int)((300000 - m_UpdateDeltaTm) / 10000));
                }

                m_LastUpdateTm = DateTime.UtcNow.Ticks;
            }

            switch (m_eGameStep)
            {
                case enumGameStep.STANDBY:                    
                    break;
                    case enumGameStep.PLAYROLL:
                    // The reels are already spinning; this step only waits for the parsed result
                    // before moving on to WAITROLLING with the timer at 0.
                    if(m_bReceiveData)
                    {
                        m_iTimer++;
                        if (m_iTimer >= 0)
                        {
                            m_iTimer = 0;
                            m_eGameStep = enumGameStep.WAITROLLING;
                        }
                    }
                    break;
                case enumGameStep.WAITROLLING:

                    // At frame 15 the results are loaded into the reels and the stop button is
                    // enabled. At frame 30 the reels stop on their own, unless the player already
                    // stopped them through onClickPlayGame.
                    m_iTimer++;
                   
                    if (m_iTimer == 15)
                    {
                        SetData();
                    }
                    else if (m_iTimer>=30)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
						m_GameControl.setBtnPlayEnabled(false);
                        m_SlotMgr.Stop(m_IsTurbo);
                    }
                    break;

                case enumGameStep.WAITSCOREEND_DELAY:
                    // Reached after a win-line effect ends. Once the score animation has finished,
                    // it hands over the next fire data (none during a magic game) and starts
                    // refilling with the board for the already-incremented combo step.
                    if (m_IsRunScoreEnd)
                    {
                        m_eGameStep = enumGameStep.STANDBY;

                        if (!m_isReadyMagicGame)
                        {
                            m_SlotMgr.SetFireDataToShow(m_GameData.GetFireData(m_SlotFireDataNum));
                        }
                        else
                        {
                            m_SlotMgr.SetFireDataToShow(null);
                        }

                        m_SlotFireDataNum++;
                        m_SlotMgr.StartFillGrids(m_GameData.GetSlotGameData(m_SlotRound, m_SlotCombo));
                    }
                    break;
                // Entered from CheckSlotWin when the stopped board wins; after 15 frames the first
                // win lines run.
                case enumGameStep.CHECKAWARD_DELAY:
                    m_iTimer++;
                    if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        StartSlotWin(false);
                    }
                    break;

                // After 30 frames a new free-game round starts from cascade step 0, and the round
                // animation shows the rounds left.
                case enumGameStep.CHECKAWARD_DELAY_FG:
                    m_iTimer++;
                    if (m_iTimer == 30)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        m_SlotCombo = 0;
                        m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound", m_FGRound);
                    }
                    break;
                // After 30 frames the animation that prepares extra free-game rounds plays.
                case enumGameStep.CHECKAWARD_DELAY_AddFG:
                    m_iTimer++;
                    if (m_iTimer == 30)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        m_TransSceneAnimMgr.SetFreeGameRoundAnim("ReadyAddFreeGameRound", m_FGRound);
                    }
                    break;
                // A refill with no win waits 15 frames in a normal game; the free-game variant
                // below waits 30. Both re-enter StartSlotWin on the refilled branch.
                case enumGameStep.CHECKAWARD_DELAY_NGFill:
                    m_iTimer++;
                    if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        StartSlotWin(true);
                    }
                    break;
                case enumGameStep.CHECKAWARD_DELAY_FGFill:
                    m_iTimer++;
                    if (m_iTimer == 30)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        StartSlotWin(true);
                    }
                    break;
                case enumGameStep.GAMEOVER_DELAY:
                    // At frame 5 a spin that won anything lowers the music to 0.3 under the win
                    // sound; at frame 15 the game-over handling runs. onRunScoreEnd restores the
                    // volume to 1.
                    m_iTimer++;
                    if (m_iTimer==5)
                    {
                        if (m_ClientTotalMoney > 0) 
                        {
                            m_SoundMgr.SetMusicVol((int)SoundType.BGM, 0.3f);
                            m_SoundMgr.PlaySound((int)SoundID.WIN_SFX);
                        }
                    }
                    else if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        CheckGameOver();
                    }
                    break;
                // Waits a single frame, then settles the round directly.
                case enumGameStep.TESTDELAY:
                    m_iTimer++;
                    if (m_iTimer == 1)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        onRunScoreEnd();
                    }
                    break;                    
            }
        }

        void ReceiveAnalyzeData()
        {
            m_bReceiveData = true;
        }

        /// <summary>
        /// One button both starts a spin (in STANDBY) and stops the reels early (in WAITROLLING).
        /// </summary>
        public void onClickPlayGame()
        {
            if (m_eGameStep == enumGameStep.STANDBY)
            {
                if (m_bIsPlaying)
                    return;

                if (!m_IsOfflineMode)
                {
                    long m_balance;

                    if (MachineSelector.isSilverMode)
                    {
                        m_balance = BasicInfo.Silver;
                    }
                    else 
                    {
                        m_balance = BasicInfo.Money;
                    }

                    // Online, a spin needs the balance of the current currency to cover the total
                    // bet; otherwise a currency-specific message is shown and nothing changes.
                    if (m_balance < m_GameControl.totalBetValue)
                    {
                        if (MachineSelector.isSilverMode)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(520019), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        }
                        else
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        }

                        return;
                    }
                }


                // Clears the previous spin's state and locks the bet, exit and play buttons until
                // onRunScoreEnd unlocks them.
                ResetValue(false);
                m_WinShow.FadeOut((int)SoundID.WIN_LOOP_SFX, null);

                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);

                m_GameControl.setBtnPlayEnabled(false);

                m_betMoney = m_GameControl.totalBetValue;


                m_GameControl.m_HistoricalInfo._bPlaying = true;
                if (!m_IsOfflineMode)
                {
                    // The bet goes out in hundreds as one byte: a bet of 500 sends 5. The byte
                    // cast keeps only the low eight bits, so the quotient has to stay below 256.
                    // UseDockCard receives the command by reference before it is sent.
                    byte[] cmd = { (byte)CMD.CMD_GAME_PLAY, (byte)(m_betMoney/100) };
                    ItemPanel.UseDockCard(ref cmd);

                    var result = GameNetworkMgr.Current.send(cmd);

                    // The bet is taken from the local balance at once; onRunScoreEnd later
                    // overwrites the balance with the server's figure.
                    if (MachineSelector.isSilverMode)
                    {
                        BasicInfo.Silver -= m_betMoney;
                    }
                    else 
                    {
                        BasicInfo.Money -= m_betMoney;
                    }

                    // The reels start spinning before the result arrives; Update stays in STANDBY
                    // until StartSetData moves it to PLAYROLL.
                    PlayRoll();
                }
                else
                {
                    NorGame();
                }
            }
            else if (m_eGameStep == enumGameStep.WAITROLLING)
            {                
                // An early stop goes straight to STANDBY, so WAITROLLING's own frame-30 stop
                // cannot fire a second time.
                m_eGameStep = enumGameStep.STANDBY;
                m_SlotMgr.Stop(m_IsTurbo);
                m_iTimer = 0;
                m_GameControl.setBtnPlayEnabled(false);
            }            
        }

        public void StartSetData()
        {
            m_eGameStep = enumGameStep.PLAYROLL;
        }

        /// <summary>
        /// Clears m_IsRunScoreEnd, then picks a stop-win sound tier. Cascade scores use the combo
        /// count: under 4 is fireworks, 4 to 5 is diamond, 6 or more is mega. Other scores are
        /// compared with the bet: with a bet of 500, a score of 900 is fireworks, 1000 to 4999 is
        /// diamond, and 5000 or more is mega.
        /// </summary>
        public void ShowScore(int _ScoreNum, bool _isSlotGame,int _X2X4Type=0)
        {
            m_IsRunScoreEnd = false;

            if (_isSlotGame)
            {
                if (m_SlotCombo < 4)
                {
                    m_SoundMgr.PlaySound((int)SoundID.STOP_WIN_FIREWORK_SFX);
                }
                else if (m_SlotCombo >=4 && m_SlotCombo<6)
                {
                    m_SoundMgr.PlaySound((int)SoundID.STOP_WIN_DIAMOND_SFX);
                }
                else if (m_SlotCombo >= 6)
                {
                    m_SoundMgr.PlaySound((int)SoundID.STOP_WIN_MEGA_SFX);
                }
            }
            else 
            {
                if (_ScoreNum < m_betMoney * 2)
                {
                    m_SoundMgr.PlaySound((int)SoundID.STOP_WIN_FIREWORK_SFX);
                }
                else if (_ScoreNum >= m_betMoney * 2 && _ScoreNum < m_betMoney * 10)
                {
                    m_SoundMgr.PlaySound((int)SoundID.STOP_WIN_DIAMOND_SFX);
                }
                else if (_ScoreNum >= m_betMoney * 10)
                {
                    m_SoundMgr.PlaySound((int)SoundID.STOP_WIN_MEGA_SFX);
                }
            }

            m_TransSceneAnimMgr.SetRunScore(_ScoreNum, _isSlotGame, m_SlotCombo, _X2X4Type);
        }

        /// <summary>
        /// Marks the magic game as armed; arming also lights the lamp posts and starts the wheel
        /// effect for the current wheel type.
        /// </summary>
        public void SetReadyMagicGame(bool _isReadyMagicGame)
        {
            m_isReadyMagicGame = _isReadyMagicGame;

            if (_isReadyMagicGame)
            {
                m_SlotMgr.m_SlotEffectMgr.m_LampPostMgr.WhenMagicWheelFullFire();                
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.StartMagicGame(m_MagicWheelType);
            }
        }

        /// <summary>
        /// Used for both paid spins and free-game rounds, so the round counter advances in either
        /// case and the turbo setting is read again each time.
        /// </summary>
        private void PlayRoll()
        {
            //切成播放狀態
            m_bIsPlaying = true;

            m_IsTurbo = m_GameControl.IsTurbo();            

            m_SlotRound++;

            m_SlotMgr.play(m_isFreeGame,m_IsTurbo);
        }

        /// <summary>
        /// Runs at frame 15 of WAITROLLING. It enables the stop button, loads the result board for
        /// the current round and step, and hands over the next fire data entry.
        /// </summary>
        void SetData()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);

            m_SlotMgr.SetSlotData(m_GameData.GetSlotGameData(m_SlotRound, m_SlotCombo));

            if (!m_isReadyMagicGame) 
            {
                m_SlotMgr.SetFireDataToShow(m_GameData.GetFireData(m_SlotFireDataNum));
            }
            else 
            {
                m_SlotMgr.SetFireDataToShow(null);
            }

            m_SlotFireDataNum++;

           

            // The wheel result and its type are read only in a normal game, so during free games
            // m_MagicWheelType keeps the value from the spin that started them.
            if (!m_isFreeGame) 
            {
                m_SlotMgr.SetMagicWheelData(m_GameData.GetMagicWheelData());
                m_MagicWheelType = m_GameData.GetMagicWheelData()[2];
            }
        }

        /// <summary>
        /// Handles "RollEnd". A winning board goes on to the win lines. Without a win, a free game
        /// with rounds left starts the next round; with no rounds left, an armed magic game adds
        /// rounds. Otherwise free-game mode ends, the background music returns and the game-over
        /// delay starts.
        /// </summary>
        void CheckSlotWin()
        {
            Debug.Log("一開始的盤面有沒有爆牌: "+m_GameData.GetIsSlotWin(m_SlotRound, m_SlotCombo));
            if (m_GameData.GetIsSlotWin(m_SlotRound, m_SlotCombo))
            {
                m_eGameStep = enumGameStep.CHECKAWARD_DELAY;
            }
            else 
            {
                if (m_isFreeGame)
                {
                    if (m_FGRound > 0)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.CHECKAWARD_DELAY_FG;
                    }
                    else
                    {
                        if (m_isReadyMagicGame)
                        {
                            m_iTimer = 0;
                            m_eGameStep = enumGameStep.CHECKAWARD_DELAY_AddFG;
                        }
                        else 
                        {
                            m_isFreeGame = false;
                            m_TransSceneAnimMgr.m_FreeGameEffectMgr.CloseFG_Effect(true);
                            m_SoundMgr.SetFadeCount(10);
                            m_SoundMgr.StopMusic((int)SoundType.FREE, false);
                            m_SoundMgr.StopMusic((int)SoundType.FREE_ALT, false);
                            m_SoundMgr.PlayMusic((int)SoundType.BGM,(int)SoundID.BGM, false);
                            m_iTimer = 0;
                            m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                        }
                    }
                }
                else 
                {
                    m_iTimer = 0;
                    m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                }
            }
        }

        /// <summary>
        /// _isFiiled is false for the board as stopped or after free wilds, and true after a
        /// cascade refill. A win runs its lines and advances m_SlotCombo, which starts the loop:
        /// "RunLineEnd", WAITSCOREEND_DELAY, refill, "FillGridEnd", then back here until a board
        /// does not win.
        /// </summary>
        void StartSlotWin(bool _isFiiled)
        {
            if (_isFiiled)
            {
                if (m_isReadyMagicGame) 
                {
                    // Wheel types 2 and 3 first run the free-wild sequence, whose "GetFreeWildEnd"
                    // event returns here with _isFiiled false.
                    if (m_MagicWheelType == 2 || m_MagicWheelType == 3)
                    {
                        m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.StartMagicGame_GetFreeWild();
                    }
                    else if (m_MagicWheelType == 0 || m_MagicWheelType == 1)
                    {
                        if (m_GameData.GetIsSlotWin(m_SlotRound, m_SlotCombo))
                        {
                            m_SlotMgr.StartRunLineEffect(m_GameData.GetSlotWinData(m_SlotRound, m_SlotCombo)
                                                    , m_GameData.GetSlotBoomMapData(m_SlotRound, m_SlotCombo));

                            m_SlotCombo++;
                        }
                        else
                        {
                            // A finished cascade with no further win starts another free-game
                            // round if any are left. Otherwise a normal game lights the wheel
                            // toward the bonus or free game, and a free game plays the animation
                            // that prepares extra rounds.
                            if (m_FGRound > 0)
                            {
                                m_SlotCombo = 0;
                                m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound", m_FGRound);
                            }
                            else
                            {
                                if (!m_isFreeGame)
                                {
                                    m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.MagicLightReadyToBGFG(true);
                                }
                                else
                                {
                                    m_TransSceneAnimMgr.SetFreeGameRoundAnim("ReadyAddFreeGameRound", m_FGRound);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (m_GameData.GetIsSlotWin(m_SlotRound, m_SlotCombo))
                    {
                        m_SlotMgr.StartRunLineEffect(m_GameData.GetSlotWinData(m_SlotRound, m_SlotCombo)
                                                    , m_GameData.GetSlotBoomMapData(m_SlotRound, m_SlotCombo));

                        m_SlotCombo++;

                    }
                    else
                    {
                        if (m_isFreeGame)
                        {
                            if (m_FGRound > 0)
                            {
                                m_SlotCombo = 0;
                                m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound", m_FGRound);
                            }
                            else
                            {                               
                                m_isFreeGame = false;
                                m_TransSceneAnimMgr.m_FreeGameEffectMgr.CloseFG_Effect(true);
                                m_SoundMgr.SetFadeCount(10);
                                m_SoundMgr.StopMusic((int)SoundType.FREE, false);
                                m_SoundMgr.StopMusic((int)SoundType.FREE_ALT, false);
                                m_SoundMgr.PlayMusic((int)SoundType.BGM, (int)SoundID.BGM, false);
                                m_iTimer = 0;
                                m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                            }
                        }
                        else 
                        {
                            m_iTimer = 0;
                            m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                        }                        
                    }
                }
            }
            else
            {
                // Without a refill, a board with no win goes straight to game over; CheckSlotWin
                // has already dealt with the free-game cases for the stopped board.
                if (m_GameData.GetIsSlotWin(m_SlotRound, m_SlotCombo))
                {
                    m_SlotMgr.StartRunLineEffect(m_GameData.GetSlotWinData(m_SlotRound, m_SlotCombo)
                                                , m_GameData.GetSlotBoomMapData(m_SlotRound, m_SlotCombo));

                    m_SlotCombo++;

                }
                else
                {                    
                    m_iTimer = 0;
                    m_eGameStep = enumGameStep.GAMEOVER_DELAY;                    
                }
            }
        }

        /// <summary>
        /// Types 0 and 1 clear the wheel's fire and light the bonus or free-game path. Types 2 and
        /// 3 pass the current free-wild entry to both the slot manager and the wheel effect,
        /// reading the same index twice before advancing it.
        /// </summary>
        public void CheckMagicGame() 
        {
            if (m_MagicWheelType == 0)
            {
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.ClearMagicFire_StartLightFGBG();
            }
            else if (m_MagicWheelType == 1)
            {
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.ClearMagicFire_StartLightFGBG();
            }
            else if (m_MagicWheelType == 2)
            {
                m_SlotMgr.SetGetFreeWildData(m_GameData.GetFreeWildData(m_SlotFreeWildDataNum));
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.StartGetFreeWild(m_GameData.GetFreeWildData(m_SlotFreeWildDataNum));
                m_SlotFreeWildDataNum++;                
            }
            else if (m_MagicWheelType == 3)
            {
                m_SlotMgr.SetGetFreeWildData(m_GameData.GetFreeWildData(m_SlotFreeWildDataNum));
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.StartGetFreeWild(m_GameData.GetFreeWildData(m_SlotFreeWildDataNum));
                m_SlotFreeWildDataNum++;
            }
        }

        /// <summary>
        /// Disarms the magic game first. Type 0 enters the bonus game. Type 1 either enters free
        /// games with 5 rounds or, already inside free games, sets the count to 5 rather than
        /// adding to it, so 2 rounds left become 5. Types 2 and 3 do nothing here.
        /// </summary>
        public void MagicWheelStartIntoBGFG()
        {
            SetReadyMagicGame(false);

            if (m_MagicWheelType == 0)
            {
                m_TransSceneAnimMgr.SetTransAnim("NG_Into_BG");
            }
            else if (m_MagicWheelType == 1)
            {
                if (!m_isFreeGame)
                {
                    
                    m_FGRound = 5;
                    m_TransSceneAnimMgr.SetTransAnim("NG_Into_FG");
                }
                else 
                {
                    m_FGRound = 5;                    
                    m_SlotCombo = 0;
                    m_TransSceneAnimMgr.SetFreeGameRoundAnim("ReadyAddFreeGameRound_AddRound", m_FGRound);
                }
            }
        }

        public void MagicWheelEffectEnd_ChangeIcon(int IconIndex)
        {
            // Type 2 turns the chosen cell into icon 9 and type 3 into icon 8.
            if (m_MagicWheelType == 2)
            {
                m_SlotMgr.StartGetFreeWild(9, IconIndex);
            }
            else if (m_MagicWheelType == 3)
            {
                m_SlotMgr.StartGetFreeWild(8, IconIndex);
            }
        }

        public void BonusGameOver()
        {
            // The end of this animation raises "BGGameOverEnd", which returns the flow to
            // GAMEOVER_DELAY.
            m_TransSceneAnimMgr.SetTransAnim("BG_GameOver");
        }

        /// <summary>
        /// History is written before the score flash. Settlement then continues in onRunScoreEnd,
        /// which Awake registers on the control manager's onRunScoreEnd event.
        /// </summary>
        void CheckGameOver()
        {
            updateHistoricalData();

            m_GameControl.RunScoreAfterFlash(false);

            // An armed magic game that reached game over has its wild sound stopped and its wheel
            // effect reset.
            if (m_isReadyMagicGame) 
            {
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.StopNgWildSound();
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.ResetMagicWheelEffect();
            }

            if (m_ClientTotalMoney > 0)
            {
               
                m_WinShow.FadeIn((int)SoundID.WIN_LOOP_SFX, m_ClientTotalMoney, m_GameControl.m_eBigWinType, null);
            }
        }

        private void updateHistoricalData()
        {
            // Records whether a bonus was played, the bet and the spin's win, with a constant 1
            // for the last argument.
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_isPlayedBonus, m_betMoney, m_ClientTotalMoney, 1);
        }

        /// <summary>
        /// Routes slot-manager events by name: roll finished, win lines finished, refill finished,
        /// and free wilds finished.
        /// </summary>
        void onSlotActionOver(string _state)
        {
            if (_state == "RollEnd") 
            {
				Debug.Log ("SlotOver");
                CheckSlotWin();
            }
            else if (_state == "RunLineEnd")
            {
                m_eGameStep = enumGameStep.WAITSCOREEND_DELAY;
            }
            else if (_state == "FillGridEnd")
            {
                // A refilled board that wins goes straight to its win lines; one that does not win
                // waits 15 frames in a normal game or 30 in a free game first.
                if (m_GameData.GetIsSlotWin(m_SlotRound, m_SlotCombo))
                {
                    StartSlotWin(true);
                }
                else 
                {
                    if (!m_isFreeGame)
                    {
                        m_eGameStep = enumGameStep.CHECKAWARD_DELAY_NGFill;
                    }
                    else 
                    {
                        m_eGameStep = enumGameStep.CHECKAWARD_DELAY_FGFill;
                    }
                }                
            }
            else if (_state == "GetFreeWildEnd")
            {
                StartSlotWin(false);
            }           
        }

        /// <summary>
        /// Routes transition-animation events by name; each one either advances free-game
        /// bookkeeping, spins the next round or moves the bonus game along.
        /// </summary>
        void onTransAnimEnd(string _state)
        {
            if (_state == "IntoFGEnd") 
            {
                m_isFreeGame = true;
                m_SlotCombo = 0;
                m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound", m_FGRound);
            }
            else if (_state == "ShowFGRound_Decrease")
            {
                // The round counter drops before the round is shown, so the first of 5 free rounds
                // displays 4 left.
                m_FGRound--;
                m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound_Playing", m_FGRound);
            }
            else if (_state == "ShowFGRound_ReadyAdd")
            {
                m_SlotMgr.m_SlotEffectMgr.m_MagicWheelEffectMgr.MagicLightReadyToBGFG(false);
            }
            else if (_state == "ShowFGRound_StartRoll")
            {
                m_SlotMgr.m_SlotEffectMgr.m_LampPostMgr.ResetLampPostMgr();
                PlayRoll();
            }
            else if (_state == "IntoBG_Init")
            {
                m_bBonus = true;
                m_isPlayedBonus = true;
                m_BonusMgr.BonusInit();
            }
            else if (_state == "IntoBGEnd") 
            {
                m_BonusMgr.StartBonusGame();
            }
            else if (_state == "BGGameOverEnd") 
            {
                m_bBonus = false;
                m_eGameStep = enumGameStep.GAMEOVER_DELAY;
            }
        }

        /// <summary>
        /// Each finished score animation adds its amount to the spin's win and shows the new total;
        /// the bonus manager is told when the score ran during a bonus game.
        /// </summary>
        void onScoreAnimEnd(int _ScoreNum)
        {
            m_ClientTotalMoney += _ScoreNum;
            m_GameControl.scoreValue = m_ClientTotalMoney;
            m_IsRunScoreEnd = true;

            if (m_bBonus)
            {
                m_BonusMgr.RunScoreEnd();
            }
        }

        void onComboAnimEnd()
        {
            m_SlotMgr.ResetSlotEffect(false);
        }

        
        /// <summary>
        /// Closes a spin. Online, it sends the settle command and replaces the local balance with
        /// the server's figure, which replaces the deduction made in onClickPlayGame. Any
        /// difference between the client's summed win and the server's score is reported together
        /// with the last packet dump.
        /// </summary>
        void onRunScoreEnd()
        {
            if (!m_IsOfflineMode)
            {
                ByteArray data1 = new ByteArray();
                data1.writeByte((byte)CMD.CMD_GAME_SETTLE);
                bool isOk = GameNetworkMgr.Current.send(data1.ToArray());               

                if (MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver = m_GameData.GetPlayerMoney_Server();
                }
                else
                {
                    Lobby.BasicInfo.Money = m_GameData.GetPlayerMoney_Server();
                }
            }

            if (m_ClientTotalMoney != m_GameData.GetGameScore_Server())
            {
                ErrorReport.SendDebugLog("Peldetix WrongScore ,PlayName:" + System.Uri.EscapeDataString(BasicInfo.playerName), "MachineNumber: " + m_GameControl.machineNo,
                                            "Player Total Money Server: "+ m_GameData.GetPlayerMoney_Server()+", Server Win: " + m_GameData.GetGameScore_Server() + ", Client Win: " + (m_ClientTotalMoney).ToString() + ", Bet: " + m_betMoney.ToString() + ", IsUnlimitBet: " + GameFramework.isUnlimitBet.ToString() + ", isSilverMode: " + MachineSelector.isSilverMode.ToString()
                                            + ",Data: " + DebugStr, null);
            }


            m_SoundMgr.SetMusicVol((int)SoundType.BGM, 1f);

            // Clearing m_bIsPlaying and returning to STANDBY are both needed before
            // onClickPlayGame will accept the next spin.
            m_bIsPlaying = false;

            m_eGameStep = enumGameStep.STANDBY;

            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);

            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);

            

            m_GameControl.scoreValue = 0;

            // With auto-bet on, the next spin starts at once, and the same balance check as a
            // manual click applies.
            if (m_GameControl.IsAutoBet(true))
            {
                onClickPlayGame();
            }
        }

        /// <summary>
        /// Per-spin reset of counters and flags; m_FGRound, m_betMoney and m_iTimer are not touched
        /// here. _isInitAll also resets the transition and bonus managers and is passed by Start
        /// and NewGameInitialData.
        /// </summary>
        void ResetValue(bool _isInitAll = false)
        {
            m_SlotRound = 0;
            m_SlotCombo = 0;
            m_MagicWheelType = -1;

            m_SlotFireDataNum = 0;
            m_SlotFreeWildDataNum = 0;

            m_ClientTotalMoney = 0;
            m_bBonus = false;

            m_isReadyMagicGame = false;

            m_isFreeGame = false;
            m_isPlayedBonus = false;
            m_bReceiveData = false;

            m_TransSceneAnimMgr.CloseScore();
            m_SlotMgr.ResetSlotEffect(true);

            if (_isInitAll)
            {
                m_TransSceneAnimMgr.ResetTransSceneMgr();
                m_BonusMgr.ResetBonusMgr();
            }                
        }

        void OnDestroy()
        {
            m_Instance = null;
        }

        /// <summary>
        /// Offline spin. A bet under 100 returns without spinning. Otherwise the result comes from
        /// a fixed packet for test modes 7 to 10 or from m_DataCreate, and is parsed through the
        /// same RcvGameDataStart path as online packets before the reels start.
        /// </summary>
        private void NorGame()
        {
            if (m_betMoney < 100)
            {
                return;
            }


            if (TestMode == 7)
            {
                byte[] data = { 20, 57, 71, 134, 118, 0, 1, 66, 168, 17, 35, 3, 80, 32, 33, 85, 80, 117, 84, 40, 82, 0, 255, 1, 6, 1, 17, 1, 6, 0, 0, 1, 13, 1, 3, 1, 15, 0, 0, 0, 255, 119, 1, 116, 70, 38, 18, 38, 82, 83, 19, 33, 17, 81, 132, 53, 128, 66, 54, 3, 102, 7, 70, 2, 20, 68, 67, 82, 20, 2, 5, 112, 7, 68, 65, 71, 5, 54, 32, 101, 4, 255, 3, 11, 5, 4, 2, 6, 13 };

                RcvGameDataStart(data);
            }
            else if (TestMode == 8)
            {
                byte[] data = {
                20
                ,0, 0, 120, 120, 0, 0, 120, 120
                , 19, 119, 83, 147, 2, 20, 82, 113, 71, 36, 0, 16, 63, 97, 83, 5, 39, 82, 65, 1, 57, 39, 117, 37, 23, 6, 99, 148, 23, 130, 146, 65, 5, 87, 52
                , 150, 87, 25, 50, 37, 88, 33, 32, 51, 64, 4, 55, 81, 115, 56, 38, 117, 54, 86, 113, 73, 100, 121, 37, 48, 22, 112, 33, 255, 86, 88, 54, 128, 4, 100, 64, 52, 136, 84, 70, 96, 96, 134, 115, 34, 119, 48, 103, 22, 134, 37, 98, 64, 89, 71, 49, 64, 85, 50, 69, 51, 81, 119, 98, 69, 89, 22, 97, 23, 68, 57, 150, 4, 101, 25, 144, 66, 67, 67, 51, 129, 101, 86, 80, 149, 18, 39, 85, 37, 36, 96, 146, 71, 102, 119, 113, 100, 37, 32, 98, 95, 255
                , 6, 0, 13, 16, 6, 2, 1, 2, 11, 8, 0, 0, 1, 6, 1, 4, 3, 2, 3, 12, 1, 5, 1, 14, 0, 1, 19, 0, 0, 1, 15, 1, 6, 0, 0, 0, 0, 0, 0, 0, 0, 1, 9, 1, 8
                };

                RcvGameDataStart(data);                
            }
            else if (TestMode == 9)
            {
                byte[] data = { 
                                20,
                                0, 0, 14, 116, 0, 0, 14, 116,
                                1, 
                                33, 
                                3, 
                                0, 18, 
                                17, 32, 128, 
                                34, 
                                102, 
                                86, 
                                4, 
                                21, 255, 
                                7, 
                                0, 1, 2, 3, 
                                4, 5, 19, 0, 
                                254, 
                                18, 50, 114, 98, 101, 103, 255, 
                                1, 
                                4
                              };

                RcvGameDataStart(data);                
            }
            else if (TestMode == 10)
            {
                byte[] data = {
                                20, 
                                0, 0, 57, 8, 0, 0, 57, 8, 
                                33, 
                                16, 3, 0, 
                                18, 17, 32, 128, 
                                34, 
                                102, 
                                86, 
                                4, 
                                21, 
                                114, 36, 68, 64, 55, 134, 101, 38, 35, 119, 3, 5, 50, 117, 88, 80, 50, 24, 49, 20, 6, 99, 17, 102, 54, 67, 135, 98, 66, 2, 49, 51, 132, 117, 81, 88, 134, 64, 68, 112, 117, 83, 70, 2, 131, 81, 64, 70, 38, 37, 114, 65, 2, 37, 117, 65, 66, 130, 99, 103, 96, 67, 22, 4, 135, 51, 83, 98, 70, 119, 70, 48, 114, 21, 128, 3, 37, 132, 1, 68, 80, 119, 69, 136, 1, 16, 69, 118, 82, 37, 80, 33, 55, 16, 118, 85, 100, 2, 53, 82, 
                                255, 
                                7, 
                                0, 1, 2, 3, 4, 5, 19, 2, 1, 7, 0, 2, 16, 1, 1, 2, 1, 18, 2, 8, 9, 1, 19, 2, 8, 13, 0, 1, 4, 2, 6, 7, 2, 17, 14, 0, 0, 0, 2, 12, 9, 2, 7, 17, 1, 0, 1, 9, 2, 13, 
                                4, 
                                255, 
                                55, 34, 115, 70, 87, 66, 16, 20, 98, 0, 48, 120, 69, 99, 35, 100, 81, 102, 48, 66, 85, 82, 67, 68, 114, 1, 48, 35, 1, 98, 103, 71, 52, 135, 35, 0, 50, 115, 1, 83, 54, 16, 36, 33, 87, 69, 36, 129, 16, 98, 113, 114, 116, 101, 67, 117, 86, 83, 38, 38, 
                                4, 
                                255
                              };

                RcvGameDataStart(data);
            }
            else
            {
                m_DataCreate.Create(TestMode, m_GameControl.totalBetValue);
            }
            PlayRoll();
        }       

        void OnGUI()
        {
            // Offline only: six buttons stacked at x 1045, 50 pixels apart from y 220, set
            // TestMode 1 to 6, which NorGame reads on the next spin.
            if (m_IsOfflineMode)
            {
                if (GUI.Button(new Rect(1100 - 55, 220, 200, 40), "隨機盤面"))
                {
                    TestMode = 1;
                }

                if (GUI.Button(new Rect(1100 - 55, 270, 200, 40), "第一盤面固定，進BG隨機"))
                {
                    TestMode = 2;
                }

                if (GUI.Button(new Rect(1100 - 55, 320, 200, 40), "第一盤盤面固定，進FG隨機"))
                {
                    TestMode = 3;
                }

                if (GUI.Button(new Rect(1100 - 55, 370, 200, 40), "第一盤盤面固定，WILDX2隨機"))
                {
                    TestMode = 4;
                }
                if (GUI.Button(new Rect(1100 - 55, 420, 200, 40), "第一盤盤面固定，WILD隨機"))
                {
                    TestMode = 5;
                }
                if (GUI.Button(new Rect(1100 - 55, 470, 200, 40), "第一盤盤面固定，沒中獎"))
                {
                    TestMode = 6;
                }
            }            
        }
    }
}
