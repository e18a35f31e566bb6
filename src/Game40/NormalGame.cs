/*
 * Runs one spin of the five-reel game as a frame-driven state machine on m_NormalGameStatus, with
 * Timer counting frames inside each state. OnClickSpin enters START, which resets the LED strip,
 * waits for the pulse and the game data, and loads reel targets once the LED reaches FLUSH. The
 * reels then start one by one and stop. COUNTING walks 11 line results, handing each winning line
 * to WinDisplay and ScoreShow and resuming in ScoreShowFinish. The spin ends through the bonus
 * game or WASH_SCORE, and WashScoreFinish updates history, money and buttons and returns to
 * NO_ACTION.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game40
{
    public class NormalGame : MonoBehaviour
    {
        public delegate void Delegate();
        //---------------------------- Define ---------------------------
        #region Define

		private int m_iCountingIndex = -1;
		/// <summary>
		/// True when at least one reel is flagged for the wild light, set from InitGame or from the
		/// received game data. SET_DATA uses it to decide whether to show the wild light, and START
		/// and StopSlot use it to end that light.
		/// </summary>
		private bool m_bHasWildLight = false;

        /// <summary>
        /// For a normal spin, Update visits these states in this order. SCORE does nothing in
        /// Update and is left only through the ScoreShowFinish callback.
        /// </summary>
        public enum enuNormalGameStatus
        {
            NO_ACTION = 0,
            START,				//等待轉軸帶建立
            SET_DATA,			//設定轉軸目標及開始轉動
            ROLLING,			//等待輪灯輸出結果
            STOP,				//轉軸依順序停止
            COUNTING,			//開始結算
            CHANGE_WILD,		//變為Wild
            SCORE,				//分數累積
            WILD_BACK,			//Wild變回
            INTO_BONUS,			//Bonus Game
            WASH_SCORE,			//分數洗掉
        }
        #endregion
        //----------------------------Public ---------------------------
        #region Public

        [HideInInspector]
        public enuNormalGameStatus m_NormalGameStatus;

        public Delegate Finish;
        #endregion
        //-------------------------- Private ----------------------------
        #region Private
        private int Timer = 0;				//定時器
        private int m_RollingIndex;//正在轉的页輪　
        private static int m_iInterval;
        /// <summary>
        /// Set on the first WASH_SCORE frame so that RunScoreAfterFlash is called exactly once, on
        /// the second frame.
        /// </summary>
        private bool m_IsSetRunScore = false;
        #endregion
        //----------------------------Local ----------------------------
        #region Local
        private ByteArray bt;
        private int tempData;

        private int i;
        #endregion
        //--------------------------------------------------------------

        private void Start()
        {
            // In TestMode, a fixed byte array is fed to GameRoot.gameInitialData in place of data
            // from the server.
            if (GameRoot.TestMode)
            {
                byte[] fakeData = { 11, 0, 1, 0
                , 121, 0
                , 46, 0
                , 37, 0
                , 151, 0
                , 42, 0
                , 46, 0
                , 135, 0
                , 5, 0, 3, 33
                , 34,183,36,187
                , 185,147
                , 176, 0, 7
                , 210, 201
                };
                GameRoot.m_Instance.gameInitialData(fakeData);
            }
        }
        private void Update()
        {
            if (m_NormalGameStatus == enuNormalGameStatus.NO_ACTION)
                return;

            // Frame 1 ends any wild light and resets the LED strip. Later frames act only while
            // WinDisplay is idle: they step the LED from NO_ACTION to WAIT, then to START once
            // game data has arrived, and load the reels when the LED reaches FLUSH on its own.
            if (m_NormalGameStatus == enuNormalGameStatus.START)
            {
                Timer++;
                if (Timer == 1)
                {
                    if (m_bHasWildLight)
                    {
                        GameRoot.m_Instance.m_WinDisplay.EndWildLight();
                        m_bHasWildLight = false;
                    }

                    GameRoot.m_Instance.m_LED.Reset();
                }
                else if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                {
                    if (GameRoot.m_Instance.m_LED.m_LEDstatus == LED.enuLEDstatus.NO_ACTION)
                    {
                        GameRoot.m_Instance.m_LED.ShowWaitLED();
                    }
                    else if (GameRoot.m_Instance.m_LED.m_LEDstatus == LED.enuLEDstatus.WAIT)
                    {
                        if (GameRoot.m_Instance.m_bIsRcvGameData)
                        {
                            GameRoot.m_Instance.m_textJPScore.text = GameRoot.m_Instance.m_GameData.JP.ToString();

                            // ShowLightLED puts the LED in START, and the LED's Update moves it to
                            // FLUSH about 43 frames later, as runningIndex climbs from -10 to 32.
                            GameRoot.m_Instance.m_LED.ShowLightLED(GameRoot.m_Instance.m_GameData.isChangeAllWild);

                            for (i = 0; i < 5; ++i)
                            {
                                if (GameRoot.m_Instance.m_GameData.isChangeAllWild[i])
                                {
                                    m_bHasWildLight = true;
                                }
                            }


                            // Clearing the flag keeps this block from running twice for the same
                            // data.
                            GameRoot.m_Instance.m_bIsRcvGameData = false;
                        }
                    }//等待輪灯輸出結果
                    else if (GameRoot.m_Instance.m_LED.m_LEDstatus == LED.enuLEDstatus.FLUSH)
                    {
                        SetRollData();
                    }
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.SET_DATA)
            {
                // With a wild reel, frame 1 shows the wild light and the reels start once
                // WinDisplay returns to NO_ACTION; without one, they start on frame 1.
                Timer++;
                if (Timer == 1)
                {
                    if (m_bHasWildLight)
                        GameRoot.m_Instance.m_WinDisplay.ShowWildLight(true, GameRoot.m_Instance.m_GameData.isChangeAllWild);
                    else
                        SlotRolling();
                }
                else if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                {
                    SlotRolling();
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.ROLLING)
            {
                // A reel is handled each time Timer reaches 5. A normal reel is started and Timer
                // is reset to 0, so reels start five frames apart. A wild reel is not started and
                // Timer is set to 4, so the next reel is handled one frame later; with reel 1
                // wild, reels 0 and 2 start six frames apart.
                Timer++;

                //轉移到每支軸帶結束轉動
                if (m_RollingIndex < GameRoot.m_Instance.m_SlotBar.Length)
                {
                    if (Timer == 5)
                    {
                        if (m_RollingIndex == 0)
                        {
                            // The start music and the slower LED flush from startRoll happen when
                            // reel 0 is handled, whether or not that reel is wild.
                            SoundMgr.m_Instance.StopMusic(1);
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngStart, 1);
                            GameRoot.m_Instance.m_LED.startRoll();
                        }

                        if (GameRoot.m_Instance.m_GameData.isChangeAllWild[m_RollingIndex])
                        {
                            Timer = 4;
                        }
                        else//普通輪灯有動畫
                        {
                            //下一輪灯的，开始動態　並且重置
                            GameRoot.m_Instance.m_SlotBar[m_RollingIndex].SetRun();
                            Timer = 0;
                        }
                        m_RollingIndex++;
                    }
                }
                else if (Timer == 5)
                {
                    // After the last reel, Timer runs on from where the loop left it. The stop-all
                    // button is enabled at 5, and StopSlot is called by itself at 50 if no stop
                    // came earlier.
                    GameRoot.m_Instance.m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_StopAll);
                    GameRoot.m_Instance.m_GameControl.setBtnPlayEnabled(true);
                }
                else if (Timer == 50)
                {
                    StopSlot();
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.STOP)
            {
                // Timer only advances while WinDisplay is idle, so a wild loop ended by StopSlot
                // finishes first. Frame 1 stops every reel still in RUN. At 25 the stop sound
                // plays, and COUNTING starts from index -1, which its first frame raises to 0.
                if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                {
                    Timer++;
                    if (Timer == 1)
                    {
                        for (i = 0; i < GameRoot.m_Instance.m_SlotBar.Length; i++)
                        {
                            if (GameRoot.m_Instance.m_SlotBar[i].m_enuStatus == SlotBar.enuStatus.RUN)
                                GameRoot.m_Instance.m_SlotBar[i].setStop();//停止輪灯帶的跑動
                        }
                    }
                    else if (Timer == 25)
                    {
                        SoundMgr.m_Instance.StopMusic(1);
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStop);
                        m_NormalGameStatus = enuNormalGameStatus.COUNTING;
                        m_iCountingIndex = -1;
                        Timer = 0;
                    }
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.COUNTING)
            {
                // Moves one line index per frame, from 0 to 10, so lineScore, hasWild, winLine,
                // wildMark and targetItem need at least 11 entries. A line scoring 0 is passed
                // over in one frame, and index 11 ends counting.
                m_iCountingIndex++;
                //　所有圖樣都輪完一遍
                if (m_iCountingIndex >= 11)
                {
                    if (GameRoot.m_Instance.m_GameData.hasBonus)
                    {
                        IntoBonus();
                    }
                    else
                    {
                        SetWashScore();
                    }
                }
                else if (GameRoot.m_Instance.m_GameData.lineScore[m_iCountingIndex] > 0 && GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus != WinDisplay.enuWinDisplayStatus.NO_ACTION)
                {
                    // Undoing the increment makes the same winning line be tried again next frame
                    // while WinDisplay is still busy.
                    m_iCountingIndex--;
                }
                else if (GameRoot.m_Instance.m_GameData.lineScore[m_iCountingIndex] > 0)
                {
                    // A line with a wild must swap its symbols first, in CHANGE_WILD. If
                    // WinDisplay is busy the index is held, so the same line is tried again on
                    // the next frame.
                    if (GameRoot.m_Instance.m_GameData.hasWild[m_iCountingIndex])
                    {
                        if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                        {
                            m_NormalGameStatus = enuNormalGameStatus.CHANGE_WILD;
                            Timer = 0;
                        }
                    }
                    else if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                    {
                        // A plain winning line is drawn, and SetScore moves to SCORE, where
                        // counting pauses until ScoreShowFinish runs.
                        GameRoot.m_Instance.m_WinDisplay.OpenLine(GameRoot.m_Instance.m_GameData.winLine[m_iCountingIndex]);
                        SetScore();
                    }
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.CHANGE_WILD)
            {
                // Frame 1 asks WinDisplay to swap in the symbols for this line. Once WinDisplay is
                // idle again, the line is drawn and scored as a plain one.
                Timer++;
                if (Timer == 1)
                {
                    GameRoot.m_Instance.m_WinDisplay.ChangeWild(GameRoot.m_Instance.m_GameData.wildMark[m_iCountingIndex], GameRoot.m_Instance.m_GameData.targetItem[m_iCountingIndex]);
                }
                else if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                {
                    GameRoot.m_Instance.m_WinDisplay.OpenLine(GameRoot.m_Instance.m_GameData.winLine[m_iCountingIndex]);
                    SetScore();
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.SCORE)
            {
                // Nothing to do per frame; only ScoreShowFinish leaves this state.
                return;
            }//歸位後繼續下一個數值結算
            else if (m_NormalGameStatus == enuNormalGameStatus.WILD_BACK)
            {
                // Waits for WinDisplay to restore the swapped symbols. The index still points at
                // the finished line, so COUNTING's increment moves on to the next one.
                if (GameRoot.m_Instance.m_WinDisplay.m_enuWinDisplayStatus == WinDisplay.enuWinDisplayStatus.NO_ACTION)
                {
                    m_NormalGameStatus = enuNormalGameStatus.COUNTING;
                }
            }
            else if (m_NormalGameStatus == enuNormalGameStatus.INTO_BONUS)
            {
                // Waits for the bonus game to return to NO_ACTION, hides it, sends a one-byte
                // packet unless in TestMode, and then clears scores as a normal spin does.
                if (GameRoot.m_Instance.m_BonusGame.m_enuBonusState == BonusGame.enuBonusState.NO_ACTION)
                {
                    GameRoot.m_Instance.m_BonusGame.gameObject.SetActive(false);
					if ( !GameRoot.TestMode )
					{
                        byte[] sendData = { 44 };
						GameNetworkMgr.Current.sendPacket(sendData);
					}
					SetWashScore();
                }
            }
            //清零
            else if (m_NormalGameStatus == enuNormalGameStatus.WASH_SCORE)
            {
                // Frame 1 sets the flag and frame 2 calls RunScoreAfterFlash once. The state then
                // stays put until WashScoreFinish is called.
                Timer++;
                if (Timer == 1)
                {
                    m_IsSetRunScore = true;
                }
                else if (m_IsSetRunScore)
                {
                    GameRoot.m_Instance.m_GameControl.RunScoreAfterFlash(false);
                    m_IsSetRunScore = false;
                }
            }
        }
		
        /// <summary>
        /// Reads the initial packet from bt in order: the first byte is skipped, then come two
        /// bytes of machine number, two bytes per bonus-round label, seven and a half bytes of reel
        /// icons, and four bytes of jackpot.
        /// </summary>
        public void InitGame(byte[] data)
        {
            List<int> IconData = new List<int>();

            bt = new ByteArray(data);
            bt.position = 1;
            GameRoot.m_Instance.m_GameControl.machineNo = bt.readInt(2);
            for (i = 0; i < GameRoot.m_Instance.m_listBonusRounds.Length; i++)
            {
                GameRoot.m_Instance.m_listBonusRounds[i].text = bt.readInt(2) + string.Empty;
            }

            //轉軸數據支援--------------------------
            for (i = 0; i < 7; ++i)
            {
                // Each byte holds two icons, high nibble first: 58 gives 58 / 16 = 3 and 58 % 16 =
                // 10. Seven bytes give 14 icons, and the high nibble of the eighth gives the 15th,
                // filling 5 reels by 3 rows.
                tempData = bt.readInt(1);
                IconData.Add(tempData / 16);
                IconData.Add(tempData % 16);
            }
            tempData = bt.readInt(1);
            IconData.Add(tempData / 16);

            int[][] tstData = new int[][] { new int[3], new int[3], new int[3], new int[3], new int[3] };
            // Icon i goes to reel i % 5 and row i / 5, so icons run across the reels row by row;
            // icon 7 is reel 2, row 1. tstData keeps the same grid for the check below.
            for (i = 0; i < IconData.Count; i++)
            {
                //轉換輪灯帶對應陣列
                tstData[i % 5][i / 5] = IconData[i];
                GameRoot.m_Instance.m_SlotBar[i % 5].SetIcon((i - (i % 5)) / 5, IconData[i]);
            }
            m_bHasWildLight = false;
            bool[] wildLightList = new bool[5];
            for (i = 0; i < 5; i++)
            {
                // A reel whose three icons all equal 11 is flagged in wildLightList. The flags go
                // to InitLED, which turns that reel's LEDs blue, and to ShowWildLight.
                if (tstData[i][0] == 11 && tstData[i][1] == 11 && tstData[i][2] == 11)
                {
                    wildLightList[i] = true;
                    m_bHasWildLight = true;
                }
                else
                {
                    wildLightList[i] = false;
                }
            }

            GameRoot.m_Instance.m_LED.InitLED(wildLightList);

            if (m_bHasWildLight)
            {
                GameRoot.m_Instance.m_WinDisplay.ShowWildLight(false, wildLightList);
            }

            GameRoot.m_Instance.m_textJPScore.text = bt.readInt(4) + string.Empty;

            // MainBG and BonusBG need at least three entries; the main backgrounds are shown and
            // the bonus ones hidden.
            for (i=0;i<3;i++)
            {
                GameRoot.m_Instance.MainBG[i].alpha = 1;
                GameRoot.m_Instance.BonusBG[i].alpha = 0;
            }
            SoundMgr.m_Instance.StopMusic(0);
            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.background, 0);

        }
        /// <summary>
        /// Reached through the ROLLING timeout or through OnClickSpin while rolling. Timer is reset
        /// so that STOP counts its own frames. The play button stays disabled until WashScoreFinish
        /// enables it.
        /// </summary>
        public void StopSlot()
        {
            Timer = 0;
            m_RollingIndex = 0;

            m_NormalGameStatus = enuNormalGameStatus.STOP;
            GameRoot.m_Instance.m_GameControl.setBtnPlayEnabled(false);

            if (m_bHasWildLight)
            {
                GameRoot.m_Instance.m_WinDisplay.StopWildLoop();
            }
        }

        /// <summary>
        /// With Timer at 0, the next Update runs START's frame-1 reset.
        /// </summary>
        public void StartGame()
        {
            Timer = 0;
            m_NormalGameStatus = enuNormalGameStatus.START;
        }

        /// <summary>
        /// The callback is set and the state moved to SCORE before SetNumber starts, so the SCORE
        /// check in ScoreShowFinish passes whenever the count finishes.
        /// </summary>
        public void SetScore()
        {
            GameRoot.m_Instance.m_ScoreShow.Finish = ScoreShowFinish;

            m_NormalGameStatus = enuNormalGameStatus.SCORE;
            GameRoot.m_Instance.m_ScoreShow.SetNumber(GameRoot.m_Instance.m_GameData.lineScore[m_iCountingIndex]);
        }

        /// <summary>
        /// Uses the same layout as InitGame: icon i targets reel i % 5 and row i / 5, so icon 13
        /// goes to reel 3, row 2.
        /// </summary>
        private void SetRollData()
        {
            Timer = 0;
            for (i = 0; i < GameRoot.m_Instance.m_GameData.m_Icons.Count; i++)
            {
                //數值存入，輪灯掃瞄 i對5取餘數，然後將餘數與商計算，再除以5，這等於5的倍數相加是一樣的圖樣
                GameRoot.m_Instance.m_SlotBar[i % 5].SetTarget((i - (i % 5)) / 5, GameRoot.m_Instance.m_GameData.m_Icons[i]);
            }
            m_NormalGameStatus = enuNormalGameStatus.SET_DATA;
        }

        /// <summary>
        /// Timer restarts at 0, so reel 0 is handled on the fifth ROLLING frame.
        /// </summary>
        private void SlotRolling()//開始轉動
        {
            m_NormalGameStatus = enuNormalGameStatus.ROLLING;
            Timer = 0;
            m_RollingIndex = 0;
        }

        /// <summary>
        /// Ignored unless the state is SCORE. It closes the current line, then either has
        /// WinDisplay restore swapped symbols through WILD_BACK or returns straight to COUNTING,
        /// whose next frame moves to the following line.
        /// </summary>
        private void ScoreShowFinish()
        {
            if (m_NormalGameStatus == enuNormalGameStatus.SCORE)
            {						//使用傳遞連線數值來消除連線
                GameRoot.m_Instance.m_WinDisplay.CloseLine(GameRoot.m_Instance.m_GameData.winLine[m_iCountingIndex]);

                //如果有替代圖層
                if (GameRoot.m_Instance.m_GameData.hasWild[m_iCountingIndex])
                {
                    GameRoot.m_Instance.m_WinDisplay.CahngeWildBack();
                    m_NormalGameStatus = enuNormalGameStatus.WILD_BACK;
                }//替代圖層處理
                else
                {
                    m_NormalGameStatus = enuNormalGameStatus.COUNTING;
                }//如果沒有繼續計數
            }
        }

        private void SetWashScore()
        {
            m_NormalGameStatus = enuNormalGameStatus.WASH_SCORE;
            Timer = 0;
        }

        /// <summary>
        /// Ends the spin: the total win is cleared and the LED goes back to IDLE breathing before
        /// the displays are updated.
        /// </summary>
        public void WashScoreFinish()
        {
            Timer = 0;
            m_NormalGameStatus = enuNormalGameStatus.NO_ACTION;
            GameRoot.m_Instance.m_iTotalWin = 0;
            GameRoot.m_Instance.m_LED.EndLED();

            if (GameRoot.m_Instance.m_GameData.hasBonus)
            {
                // After a bonus, the labels shift one place toward the end and the first becomes
                // 0, dropping the last; 3, 7, 2 becomes 0, 3, 7. Without a bonus, only the first
                // count goes up, so 3, 7, 2 becomes 4, 7, 2, and its text must parse as an integer
                // or int.Parse throws.
                for (i = GameRoot.m_Instance.m_listBonusRounds.Length - 1; i > -1; i--)
                {
                    if (i > 0)
                    {
                        GameRoot.m_Instance.m_listBonusRounds[i].text = GameRoot.m_Instance.m_listBonusRounds[i - 1].text;
                    }
                    else
                    {
                        GameRoot.m_Instance.m_listBonusRounds[i].text = "0";
                    }
                }
            }
            else
            {
                GameRoot.m_Instance.m_listBonusRounds[0].text = (int.Parse(GameRoot.m_Instance.m_listBonusRounds[0].text) + 1).ToString();
            }
            GameRoot.m_Instance.m_GameControl.m_HistoricalInfo.updateHistoricalData(GameRoot.m_Instance.m_GameData.hasBonus, GameRoot.m_Instance.m_GameData.m_Bet, GameRoot.m_Instance.m_GameData.totalScore, 1);
            
            if (!GameRoot.TestMode)
            {
                // Outside TestMode, the local money is replaced by the server's figure,
                // overwriting the amount deducted in OnClickSpin.
                Lobby.BasicInfo.Money = GameRoot.m_Instance.m_GameData.PlayerMoney;
            }

            GameRoot.m_Instance.m_GameControl.setBtnPlayEnabled(true);
            GameRoot.m_Instance.m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            GameRoot.m_Instance.m_GameControl.setBtnBetEnabled(true);
            GameRoot.m_Instance.m_GameControl.setBtnExitEnabled(true);

            // With auto bet on, the next spin starts at once through OnClickSpin, which now sees
            // NO_ACTION.
            if ( GameRoot.m_Instance.m_GameControl.IsAutoBet(true) )
            {
                OnClickSpin ();
            }
        }

		/// <summary>
		/// One handler both starts and stops: in NO_ACTION it starts a spin, in ROLLING it forces
		/// the stop, and in any other state it does nothing.
		/// </summary>
		public void OnClickSpin()
        {
            if ( GameRoot.m_Instance.m_NormalGame.m_NormalGameStatus==enuNormalGameStatus.NO_ACTION )
            {
                //檢查資金夠不夠
				if( !GameRoot.TestMode )
				{
					// Outside TestMode, the spin is refused with a message box when the money is
					// below the total bet.
					if(Lobby.BasicInfo.Money<GameRoot.m_Instance.m_GameControl.totalBetValue)
					{
						UIMsgBox.Show( Utility.RentetiaUtility.GetSystemMsg( 32 ), null,null, MsgBoxType.MsgBoxType_Ok, 0 );
						return;
					}
				}
                //開始轉輪
                StartGame();
				//跟Server送封包
				if( !GameRoot.TestMode )
				{
                    // The packet carries the total bet divided by 100, so a bet of 500 sends 5.
                    // The byte cast keeps only the low eight bits, so the quotient must stay under
                    // 256. UseDockCard takes the array by ref, so the packet sent is whatever
                    // array it leaves there.
                    byte[] sendData = { 21, (byte)(GameRoot.m_Instance.m_GameControl.totalBetValue/ 100L) };
                    Lobby.ItemPanel.UseDockCard(ref sendData);
					GameNetworkMgr.Current.sendPacket ( sendData );
                    // The bet is deducted locally at once; WashScoreFinish later overwrites Money
                    // with the server's figure.
                    Lobby.BasicInfo.Money = Lobby.BasicInfo.Money - GameRoot.m_Instance.m_GameControl.totalBetValue;
                }
				else
				{
					// In TestMode no packet is sent; RcvTestData is set on GameRoot instead.
					GameRoot.m_Instance.RcvTestData = true;
				}
                //按鈕Disable
                GameRoot.m_Instance.m_GameControl.setBtnBetEnabled(false);
                GameRoot.m_Instance.m_GameControl.setBtnPlayEnabled(false);
                GameRoot.m_Instance.m_GameControl.setBtnExitEnabled(false);
				//歷史資訊局頻設置
				GameRoot.m_Instance.m_GameControl.m_HistoricalInfo._bPlaying = true;
            }
            //如果還在動態中就是停止
            else if ( GameRoot.m_Instance.m_NormalGame.m_NormalGameStatus==enuNormalGameStatus.ROLLING )
            {
                //強制停止
                GameRoot.m_Instance.m_NormalGame.StopSlot ();
                //禁用按鈕
                GameRoot.m_Instance.m_GameControl.setBtnPlayEnabled(false);
            }
        }

        /// <summary>
        /// Activates and starts the bonus game; INTO_BONUS then waits each frame for it to reach
        /// NO_ACTION.
        /// </summary>
        private void IntoBonus()
        {
            Timer = 0;
            m_NormalGameStatus = enuNormalGameStatus.INTO_BONUS;
            
            GameRoot.m_Instance.m_BonusGame.gameObject.SetActive(true);
            GameRoot.m_Instance.m_BonusGame.SetBonus();
        }
    }
}
