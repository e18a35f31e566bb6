/*
 * Runs one slot-style round on a 28-position LED ring, three reels and a rotating star menu, from
 * the start button through the server reply to the score payout. OnClickStart sends the bet and
 * starts the waiting animations. The reply is handled by GameData, which stores the round values
 * and a text script in m_sDataString. SetData reads the script's first character and starts one
 * timed ASActionModel; that model's End handler, or the reel Finish callback, calls SetData again,
 * so the round moves forward until a branch calls RunScore. Update ticks every model each frame
 * and scrolls the background, and RunScoreEnd resets the screen and may start the next round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game07
{
    /// <summary>
    /// Round state lives in fields shared by the action handlers. GameData and SetData write most
    /// of it and later handlers read it, so the handlers must run in the chain order that SetData
    /// sets up.
    /// </summary>
    public class Game07Center : GameInstance
    {
        #region Public 參數
        /// <summary>
        /// Sprite names for the LED colours. SetLED reads DSLight[color - 1], so colours 1 to 3
        /// need at least three entries.
        /// </summary>
        public string[] DSLight;                 // 燈的動畫

        /// <summary>
        /// Sprite names for the roll counter, indexed by m_iAthenaCount when the slot bar is shown,
        /// so it needs one entry per reel roll a round can contain.
        /// </summary>
        public string[] BarNumberName;

        /// <summary>
        /// Star menu. Its Finish event goes to RoundMenuFinish, and its m_iTempTarget holds the
        /// symbol set in SetData until LED1Action lands on the target.
        /// </summary>
        public Public.Z_ROUND_MENU ROUND_MENU_p;

        [HideInInspector]
        public ASActionModel StartAction;

        [HideInInspector]
        public ASActionModel LoginAction;
        
        [HideInInspector]
        public ASActionModel BaseAction;

        /// <summary>
        /// Scroll speeds in local units per second. The B sprite pair moves right at BSpeed and the
        /// F pair moves left at FSpeed (see Update).
        /// </summary>
        public int BSpeed = 50;

        public int FSpeed = 50;

        #region Public ActionModel參數

        /// <summary>
        /// Blinks the target LED, then its End handler starts LED3Action.
        /// </summary>
        private ASActionModel StartSlotBarAction;

        /// <summary>
        /// Jackpot show for three equal non-zero reels. It ends in RunScore.
        /// </summary>
        private ASActionModel ScoreAction;

        /// <summary>
        /// Blinks the reels that show "0" after a roll, then starts LED2Action.
        /// </summary>
        private ASActionModel AthenaEffectAction;

        /// <summary>
        /// Adds and flashes the line win for m_sResult, then returns to SetData.
        /// </summary>
        private ASActionModel LineJPAction;

        /// <summary>
        /// Jackpot show for the 七 step. It returns to SetData with an emptied script.
        /// </summary>
        private ASActionModel Athena7JPAction;

        /// <summary>
        /// Main ring chase for a plain symbol. Its m_lFalg holds the position of the lit head and
        /// always advances modulo 28.
        /// </summary>
        private ASActionModel LED1Action;

        /// <summary>
        /// Lights that converge on m_iTarget, used on the 多 path and the reel-zero path.
        /// </summary>
        private ASActionModel LED2Action;

        /// <summary>
        /// Sweep that spreads out from m_iTarget; its End handler sets and rolls the reels.
        /// </summary>
        private ASActionModel LED3Action;

        #endregion
        #endregion

        #region Private 參數
        #region ActionModel參數
        /// <summary>
        /// Models in Start registration order. Update calls Tick on each of them in this order
        /// every frame.
        /// </summary>
        private List<ASActionModel> ActionModelList = new List<ASActionModel>();

        /// <summary>
        /// Ring position the current animation aims at, from CaculateTarget: 0 to 27, or 100 for an
        /// unknown symbol, which SetLED wraps to 16.
        /// </summary>
        [HideInInspector]
        public int m_iTarget;

        /// <summary>
        /// Jackpot value parsed from the script text after the 七 marker, or after the reel symbols
        /// on the 完 path. It is 0 when parsing fails.
        /// </summary>
        [HideInInspector]
        private int m_iJPScore;

        /// <summary>
        /// Set by Athena7JPAction_Init and passed to the history update in RunScore, which then
        /// clears it.
        /// </summary>
        private bool m_bIsAthena7;

        [HideInInspector]
        public bool m_bGetResult;
        #endregion
        #region Private 內部參數
        /// <summary>
        /// Only slots 4 to 11 are used, matching the bingo labels that BaseAction fills. GameData
        /// copies them from the packet.
        /// </summary>
        private int[] m_Base = new int[12];

        /// <summary>
        /// Loop counter shared by many methods. A loop on ik must not call another method that also
        /// loops on ik.
        /// </summary>
        private int ik=0;

        /// <summary>
        /// Second shared loop counter, used by GameData and Update.
        /// </summary>
        private int i;

        /// <summary>
        /// Comma-separated decimal bytes that testData feeds to GameData in debug mode.
        /// </summary>
        public string testPacket;

        /// <summary>
        /// Ring position eight steps before m_iTarget, where LED1Action switches to its slow phase.
        /// </summary>
        private int m_iSlowDown;

        private static int m_iOffset;
        
        private ByteArray m_InitData;

        private int m_iResult;

        private int m_iRandom;

        private static float m_fSpeed;
        
        /// <summary>
        /// Maps a menu stop index from 0 to 12 to a star number: 0 gives 1, 1 gives 12, and so on
        /// down to 12, which gives 1.
        /// </summary>
        private int[] starIndexP = new int[] { 1, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };
        /// <summary>
        /// Sprite name picked by RoundMenuFinish and shown by theClose.
        /// </summary>
        private string m_sStarIndex = string.Empty;

        /// <summary>
        /// Current single-character hex symbol from the script. It is compared with the reel tags
        /// and parsed as hex, so symbols 1 to C index bingo labels and lights 0 to 11.
        /// </summary>
        private string m_sResult = string.Empty;

        private int frameIndex;

        /// <summary>
        /// Reel rolls done in this round. GameData resets it, AthenaAnimationFinish raises it, and
        /// it indexes BarNumberName.
        /// </summary>
        private int m_iAthenaCount;

        /// <summary>
        /// Line-win multiplier. It starts at 1 and doubles once for each reel whose tag equals
        /// m_sResult; GameData resets it to 1.
        /// </summary>
        private long m_iSlotBase;

        /// <summary>
        /// Line jackpot and Athena7 jackpot values from the packet, written to the labels when the
        /// round ends.
        /// </summary>
        private int m_iLineJPScore;

        private int m_iAthena7JPScore;

        /// <summary>
        /// Balance from the packet, written to the lobby in RunScoreEnd.
        /// </summary>
        private int m_iPlayerMoney;

        /// <summary>
        /// Candidate buffer for RndFrame.
        /// </summary>
        private List<int> list = new List<int>();

        /// <summary>
        /// Scroll bounds recorded in Start: the left bound from BGStarB1's starting x, the right
        /// bound from BGStarF1's starting x, and the wrap width from BGStarB1.
        /// </summary>
        private int m_iBGMinPosX;

        private int m_iBGMaxPosX;

        private int m_iBGWidth;

        /// <summary>
        /// Working positions of the four background sprites. Update advances them and writes them
        /// back every frame.
        /// </summary>
        private Vector3 m_BGStarB1Pos = default(Vector3);

        private Vector3 m_BGStarB2Pos = default(Vector3);

        private Vector3 m_BGStarF1Pos = default(Vector3);

        private Vector3 m_BGStarF2Pos = default(Vector3);

        /// <summary>
        /// Decimal dump of the last round packet, attached to error reports.
        /// </summary>
        private string m_sRcvData = string.Empty;
        #endregion
        #region Private 資料參數
        /// <summary>
        /// Rest of the round script: one-character markers and hex symbols that SetData consumes
        /// step by step.
        /// </summary>
        private string m_sDataString = string.Empty;
        #endregion
        #region Private delay send data 參數
        /// <summary>
        /// Frames counted since m_bTestSendData was set.
        /// </summary>
        private int TestDelayTimer;
        [HideInInspector]
        public bool m_bTestSendData;
        #endregion
        #endregion
        
        #region 開發測試
        /// <summary>
        /// Parses testPacket into bytes; an entry that fails to parse becomes 0. The list must
        /// follow the real reply layout, including the leading type byte, which GameData copies but
        /// never reads.
        /// </summary>
        public void testData()
        {
            string[] testSplit = testPacket.Split(',');
            byte[] testByte = new byte[testSplit.Length];
            for(ik=0; ik<testSplit.Length; ik++)
            {
                byte.TryParse(testSplit[ik], out testByte[ik]);
             }
            GameData(ref testByte);
        }
        #endregion
        #region Send
        public void Send(byte[] bt)
        {
            GameNetworkMgr.Current.Send(bt);
        }
        #endregion
        #region 初始化資料  遊戲中接收到其他訊息 LaunchGame()              (如 牌桌、SLOT)
        /// <summary>
        /// Position 1 skips the type byte. The three reads then move through the packet in order:
        /// machine number, line jackpot label, Athena7 jackpot label. InitGame follows to build the
        /// idle screen.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            m_InitData = new ByteArray(data);
            m_InitData.position = 1;
            ASRef.instance.m_GameControl.machineNo = m_InitData.readInt(2);
             ASRef.instance.LabelLineBingo.text = m_InitData.readInt(4).ToString();
             ASRef.instance.LabelYABingo.text = m_InitData.readInt(3).ToString();
             ASRef.instance.m_GameControl.m_HistoricalInfo.init();
             InitGame();
        }
        #endregion
        #region 網路封包接收處理
        /// <summary>
        /// 網路封包接收處理
        /// </summary>
        /// <param name="data">網路封包資料</param>
        public override void NetworkHandle(ref byte[] data)
        {
            // Dispatch on the packet type byte. Any other type is ignored.
            switch (data[0])
            {
                case 0x14:
                    GameData(ref data);
                    break;
                case 0xb7:
                    SetHistoricalData(ref data);
                    break;
                case 0xb8:
                    ASRef.instance.m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }
        #endregion
        #region 設定歷史資料 NetworkHandle()
        public void SetHistoricalData(ref byte[] data)
        {
            ASRef.instance.m_GameControl.m_HistoricalInfo.setNoBonusRounds(ref data, 2, 1);
            ASRef.instance.m_GameControl.m_HistoricalInfo.setHistoricalData(ref data, 15);
        }
        #endregion
        #region backToSelector()
        /// <summary>
        /// Stops sound channels 0 to 2 when leaving the game.
        /// </summary>
        public override void backToSelector()
        {
            SoundMgr._instance.Stop(0);
            SoundMgr._instance.Stop(1);
            SoundMgr._instance.Stop(2);
        }
        #endregion
        #region Awake()
        /// <summary>
        /// Resolves the ASRef and SoundMgr singletons before Start runs, because every handler
        /// reaches the scene through ASRef.instance. ASTheFrameMgr is initialised here so that
        /// Start can subscribe to its Finish event.
        /// </summary>
        private void Awake()
        {
            ASRef._instance = FindObjectOfType<ASRef>();
            SoundMgr.m_Instance = FindObjectOfType<SoundMgr>();
            ASRef.instance.m_GameControl.offlineMode = ASRef._DebugMod;
            ASRef.instance.ASTheFrameMgr.init();            
        }
        #endregion
        #region Start()
        /// <summary>
        /// Builds every action model and wires its Init, Play and End handlers. The End handlers
        /// link one animation to the next, so a missing subscription stops the round chain at that
        /// point.
        /// </summary>
        private void Start()
        {
            // Called when the reels stop; SlotFinish puts 完 in front of the script and continues
            // it.
            ASRef.instance.ASTheFrameMgr.Finish += SlotFinish;

            //底圖數字
            BaseAction = new ASActionModel();
            BaseAction.Play += BaseAction_Play;
            ActionModelList.Add(BaseAction);

            //開場動畫
            StartAction = new ASActionModel();
            StartAction.Play += StartAction_Play;
            ActionModelList.Add(StartAction);

            //啟動輪軸動畫
            StartSlotBarAction = new ASActionModel();
            StartSlotBarAction.Play += StartSlotBarAction_Play;
            StartSlotBarAction.End += StartSlotBarAction_End;
            ActionModelList.Add(StartSlotBarAction);

            //JP得分表演
            ScoreAction = new ASActionModel();
            ScoreAction.Init += ScoreAction_Init;
            ScoreAction.Play += ScoreAction_Play;
            ScoreAction.End += ScoreAction_End;
            ActionModelList.Add(ScoreAction);

            //表演帶燈
            LED1Action = new ASActionModel();
            LED1Action.Play += LED1Action_Play;
            ActionModelList.Add(LED1Action);

            //雅典娜特效
            AthenaEffectAction = new ASActionModel();
            AthenaEffectAction.Play += AthenaEffectAction_Play;
            AthenaEffectAction.End += AthenaEffectAction_End;
            ActionModelList.Add(AthenaEffectAction);

            //線JP表演
            LineJPAction = new ASActionModel();
            LineJPAction.Init += LineJPAction_Init;
            LineJPAction.Play += LineJPAction_Play;
            ActionModelList.Add(LineJPAction);

            //雅典娜7JP表演
            Athena7JPAction = new ASActionModel();
            Athena7JPAction.Init += Athena7JPAction_Init;
            Athena7JPAction.Play += Athena7JPAction_Play;
            Athena7JPAction.End += Athena7JPAction_End;
            ActionModelList.Add(Athena7JPAction);

            //本消息帶燈
            LED2Action = new ASActionModel();
            LED2Action.Init += LED2Action_Init;
            LED2Action.Play += LED2Action_Play;
            LED2Action.End += LED2Action_End;
            ActionModelList.Add(LED2Action);

            //啟動帶燈
            LED3Action = new ASActionModel();
            LED3Action.Play += LED3Action_Play;
            LED3Action.End += LED3Action_End;
            ActionModelList.Add(LED3Action);

            //輪軸LED圖
            for (ik = 0; ik < ASRef.instance.SpriteRunLight.Length; ik++)
            {
                // Every ring LED starts dark. SpriteRunFrame and SpriteRunLight are indexed
                // together, so they must have the same length.
                ASRef.instance.SpriteRunFrame[ik].alpha = 0;
                ASRef.instance.SpriteRunLight[ik].gameObject.SetActive(false);
            }

            ROUND_MENU_p.Finish += RoundMenuFinish;
            ASRef.instance.DX_ATHNumber.enabled = false;
            ASRef.instance.BarBack.gameObject.SetActive(false);
            ASRef.instance.BarPull.gameObject.SetActive(false);
            ASRef.instance.BarFront.SetActive(false);
            ASRef.instance.AthenaOver.Finish += AthenaAnimationFinish;

            StartRoundMenu();
            // The starting positions of the background sprites become the bounds and working
            // positions for the scroll in Update.
            m_iBGMinPosX = (int)ASRef.instance.BGStarB1.transform.localPosition.x;
            m_iBGMaxPosX = (int)ASRef.instance.BGStarF1.transform.localPosition.x;
            m_iBGWidth = ASRef.instance.BGStarB1.width;
            m_BGStarB1Pos = ASRef.instance.BGStarB1.transform.localPosition;
            m_BGStarB2Pos = ASRef.instance.BGStarB2.transform.localPosition;
            m_BGStarF1Pos = ASRef.instance.BGStarF1.transform.localPosition;
            m_BGStarF2Pos = ASRef.instance.BGStarF2.transform.localPosition;
            // Created only if still unset, then added to the tick list like the other models.
            if (LoginAction == null)
            {
                LoginAction = new ASActionModel();
                LoginAction.Play += LoginAction_Play;
                ActionModelList.Add(LoginAction);
            }

            LoginAction.IsPlay = true;

            // RunScoreEnd runs when the score run finishes and closes the round.
            ASRef.instance.m_GameControl.onRunScoreEnd.Add(
                new EventDelegate(RunScoreEnd)
                );
            // Debug mode gets no init packet, so InitGame is called here instead of from
            // gameInitialData.
            if (ASRef._DebugMod)
            {
                InitGame();
            }
        }
        #endregion
        #region SetConstellaton()
        private void SetConstellaton(string name)
        {
            ASRef.instance.constellaton.spriteName = name;
            ASRef.instance.constellaton.gameObject.SetActive(true);
        }
        #endregion
        #region RoundMenuFinish()
        /// <summary>
        /// An out-of-range index keeps the previous star name. The close is delayed 0.25 s through
        /// Invoke, which calls theClose by its name.
        /// </summary>
        private void RoundMenuFinish(int index)
        {
            if (index >= 0 && index < starIndexP.Length)
            {
                m_sStarIndex = "star" + starIndexP[index].ToString();
            }
            Invoke("theClose", 0.25f);
        }
        #endregion
        #region theClose()
        private void theClose()
        {
            // Cancels any second close still queued by another menu finish, then shows the chosen
            // star and hides the menu.
            CancelInvoke("theClose");
            SetConstellaton(m_sStarIndex);
            CloseRoundMenu();
        }
        #endregion
        #region SetRoundMenu() ...
        public void SetRoundMenu(int index)
        {
            // Index must be 1 to 12 and comes from the hex symbol. For example, "A" gives 10 and
            // Rank[9] is 2, so the menu turns to option 2. Any other index throws.
            int[] Rank = new int [12] { 0, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };
            ROUND_MENU_p.ROT_TO_OPTIONS(Rank[index - 1], 1.0f, 1);
        }
        public void StartRoundMenu()
        {
            // Hides the chosen star and shows the spinning menu at full alpha.
            ASRef.instance.constellaton.gameObject.SetActive(false);
            ROUND_MENU_p.gameObject.SetActive(true);
            ROUND_MENU_p.SET_ADD_RA(0.5f);
            ROUND_MENU_p.SetAlpha(1.0f);
        }

        public void CloseHoroscope()
        {
            ASRef.instance.constellaton.gameObject.SetActive(false);
            CloseRoundMenu();
        }

        public void CloseRoundMenu()
        {
            SoundMgr._instance.Stop(2);
            ROUND_MENU_p.gameObject.SetActive(false);
        }

        public void SendBonusStar(int index)
        {
            // Shows a star number directly without the menu. LED2Action_Play calls it with the hex
            // value of m_sResult on the 多 path.
            CloseHoroscope();
            SetConstellaton("star" + index.ToString());
        }
        #endregion
        #region RunScore()
        /// <summary>
        /// Last step of every round path. It records the round in history (online only) with the
        /// Athena7 flag, clears the flag for the next round, and starts the score run, whose end
        /// comes back through RunScoreEnd.
        /// </summary>
        private void RunScore()
        {
            if (!ASRef._DebugMod)
            {
                ASRef.instance.m_GameControl.m_HistoricalInfo.updateHistoricalData(m_bIsAthena7, ASRef.instance.m_GameControl.totalBetValue,
                    ASRef.instance.m_GameControl.scoreValue, 1);
            }
            m_bIsAthena7 = false;
            ASRef.instance.m_GameControl.RunScoreAfterFlash(false);
        }
        #endregion
        #region RunScoreEnd()
        public void RunScoreEnd()
        {
            if (ASRef.instance == null)
            {
                return;
            }

            // If a reel roll was shown this round, hides the Athena object and the slot bar.
            if (ASRef.instance.Athena != null)
            {
                if (ASRef.instance.Athena.activeSelf)
                {
                    ASRef.instance.Athena.SetActive(false);
                    SlotBarVisible(false);
                }
            }
            StartRoundMenu();
            if (ASRef.instance.LabelLineBingo!= null)
            {
                ASRef.instance.LabelLineBingo.enabled = true;
                // The labels get the jackpot values that GameData stored for this round.
                ASRef.instance.LabelLineBingo.text = m_iLineJPScore.ToString();
            }
            
            if (ASRef.instance.LabelYABingo != null)
            {
                ASRef.instance.LabelYABingo.enabled = true;
                ASRef.instance.LabelYABingo.text = m_iAthena7JPScore.ToString();
            }
            
            // Online only: applies the balance that came with the round and allows leaving the
            // game again.
            if (!ASRef._DebugMod)
            {
                MissionAchieveNetwork.CheckEventStatus();
                Lobby.BasicInfo.Money = m_iPlayerMoney;
                Lobby.BasicInfo.BackEnabled = true;
            }
            if (ASRef.instance.m_GameControl != null)
            {
                ASRef.instance.m_GameControl.setBtnBetEnabled( true );
                ASRef.instance.m_GameControl.setBtnPlayEnabled(true);
               
                // With auto-bet on, the next round starts right away from here.
                if ( ASRef.instance.m_GameControl.IsAutoBet( true ) )
                    OnClickStart();
            }
        }
        #endregion
        #region LED2Action
        private void LED2Action_Init(long timer)
        {
            // Plays the effect on channel 3 and clears all 28 ring LEDs before the converging run.
            SoundMgr._instance.PlayOnce(ASRef.instance.fgAni, 3);
            for (ik = 0; ik <= 27; ik++)
            {
                SetLED(ik, 0);
            }
        }
        private void LED2Action_Play(long timer)
        {
            // Steps 1 to 7 light two points that close in on the target: step 1 lights target-6
            // and target+6, and step 7 lights the target itself. SetLED wraps positions past
            // either end of the ring.
            if (timer >= 1 && timer <= 7)
            {
                SetLED(m_iTarget - 7 + (int)timer, 1);
                SetLED(m_iTarget + 7 - (int)timer, 1);
            }
            else if (timer >= 8 && timer <= 14)
            {
                // Steps 8 to 14 turn the same points off in the same order, ending with the target
                // at step 14.
                SetLED(m_iTarget - 14 + (int)timer, 0);
                SetLED(m_iTarget + 14 - (int)timer, 0);
            }
            else if (timer >= 15 && timer <= 50)
            {
                // On the 多 path only, step 17 shows the star for the current symbol.
                if (timer == 17)
                {
                    if (m_sDataString.Length > 0)
                    {
                        if (m_sDataString.Substring(0, 1) == "多")
                        {
                            SendBonusStar(int.Parse(m_sResult, System.Globalization.NumberStyles.HexNumber));
                        }
                    }
                }
                // Steps 15 to 50 cycle the target through colours 3, 2 and 1 every six steps. Odd
                // remainders leave it unchanged.
                switch (timer % 6)
                {
                    case 0:
                        SetLED(m_iTarget, 3);
                        break;
                    case 2:
                        SetLED(m_iTarget, 2);
                        break;
                    case 4:
                        SetLED(m_iTarget, 1);
                        break;
                }
            }
            else if (timer == 51)
            {
                LED2Action.Stop();
            }
        }
        private void LED2Action_End(long timer)
        {
            // Leaves the target in colour 2 and starts the line-win show, which returns to
            // SetData.
            SetLED(m_iTarget, 2);
            LineJPAction.IsPlay = true;
        }
        #endregion

        #region Athena7JPAction
        private void Athena7JPAction_Init(long timer)
        {
            // Replaces the background music with the win sound and shows the jackpot panel with
            // the parsed value. The flag set here goes into the history record in RunScore.
            SoundMgr._instance.Stop(1);
            SoundMgr._instance.PlayOnce(ASRef.instance.sgWin, 3);
            ASRef.instance.LabelYABingo.text = m_iJPScore.ToString();
            ASRef.instance.m_Athena7.SetActive(true);
            m_bIsAthena7 = true;
        }
        private void Athena7JPAction_Play(long timer)
        {
            // Blink pattern: on when timer mod 10 is 3, otherwise off when timer mod 8 is 3. So it
            // is on at 3, 13 and 23 and off at 11, 19 and 27; at 43 both match and the first rule
            // wins.
            if (timer % 10 == 3)
            {
                ASRef.instance.DX_ATHNumber.enabled = true;
                ASRef.instance.LabelYABingo.enabled = true;
            }
            else if (timer % 8 == 3)
            {
                ASRef.instance.DX_ATHNumber.enabled = false;
                ASRef.instance.LabelYABingo.enabled = false;
            }
            if (timer == 110)
            {
                // Step 110 adds the jackpot to the shown score and sends the same one-byte request
                // that ScoreAction sends.
                ASRef.instance.m_GameControl.scoreValue += m_iJPScore;
                Send(new byte[] { 0x2d });
            }
            if (timer == 413)
            {
                Athena7JPAction.Stop();
            }
        }
        private void Athena7JPAction_End(long timer)
        {
            // Restores the music and continues the script. The 七 branch emptied the script before
            // this action started, so SetData ends the round through RunScore.
            SoundMgr._instance.PlayLoop(ASRef.instance.ngBgm,1);
            ASRef.instance.m_Athena7.SetActive(false);
            SetData();
        }
        #endregion

        #region LineJPAction
        private void LineJPAction_Init(long timer)
        {
            // A "0" result has no line win; Play handles it on its first step.
            if (m_sResult == "0")
            {
                return;
            }
            SoundMgr._instance.PlayOnce(ASRef.instance.ngWin,3);
            // Win = (total bet / 120) × value on the bingo label for the symbol × m_iSlotBase ×
            // 10. For example, bet 1200, symbol "3" with label "5" and base 2 give 10 × 5 × 2 × 10
            // = 1000. Integer division drops any part of the bet below 120.
            ASRef.instance.m_GameControl.scoreValue +=
                (ASRef.instance.m_GameControl.totalBetValue / 120) *
                long.Parse(ASRef.instance.LabelBingo[int.Parse(m_sResult, System.Globalization.NumberStyles.HexNumber) - 1].text) 
                * m_iSlotBase * 10;
            // Only bases 2 and 4 have a word sprite, so base 1 shows none.
            if (m_iSlotBase == 2)
            {
                ASRef.instance.SlotBaseParticle.SetActive(true);
                ASRef.instance.SlotBaseWordx2.SetActive(true);
            }
            else if (m_iSlotBase == 4)
            {
                ASRef.instance.SlotBaseParticle.SetActive(true);
                ASRef.instance.SlotBaseWordx4.SetActive(true);
            }
        }
        private void LineJPAction_Play(long timer)
        {
            // No line win: continue the script at once, then restore the labels and the score.
            if (m_sResult == "0")
            {
                SetData();
                LineJPAction.Stop();
                for (ik = 0; ik < ASRef.instance.LabelBingo.Length; ik++)
                {
                    ASRef.instance.LabelBingo[ik].enabled = true;
                }
                ASRef.instance.m_GameControl.ShowScore(true);
                return;
            }
            // After step 78 the show ends. SetData runs first, then the labels, the score and the
            // multiplier sprites are restored.
            if (timer >= 78)
            {
                LineJPAction.Stop();
                SetData();
                for (ik = 0; ik < ASRef.instance.LabelBingo.Length; ik++)
                {
                    ASRef.instance.LabelBingo[ik].enabled = true;
                }
                ASRef.instance.m_GameControl.ShowScore(true);
                ASRef.instance.SlotBaseParticle.SetActive(false);
                ASRef.instance.SlotBaseWordx2.SetActive(false);
                ASRef.instance.SlotBaseWordx4.SetActive(false);
                return;
            }
            // With a multiplier, the reels that show the winning symbol blink on a four-step
            // cycle.
            if (m_iSlotBase > 1)
            {
                if (timer % 4 == 0)
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = false;
                    ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = false;
                    ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = false;
                }
                else if (timer % 4 == 2)
                {
                    if (ASRef.instance.ASTheFrameMgr.singleFields[0].Tag.ToString() == m_sResult)
                    {
                        ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = true;
                    }
                    if (ASRef.instance.ASTheFrameMgr.singleFields[1].Tag.ToString() == m_sResult)
                    {
                        ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = true;
                    }
                    if (ASRef.instance.ASTheFrameMgr.singleFields[2].Tag.ToString() == m_sResult)
                    {
                        ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = true;
                    }
                }
            }
            // The bingo light for the symbol and the score blink on a 12-step cycle: off at 3, on
            // at 7.
            if (timer % 12 == 3)
            {
                ASRef.instance.SpriteBingoLight[int.Parse(m_sResult, System.Globalization.NumberStyles.HexNumber) - 1].enabled = false;
                ASRef.instance.m_GameControl.ShowScore(false);
            }
            else if (timer % 12 == 7)
            {
                ASRef.instance.SpriteBingoLight[int.Parse(m_sResult, System.Globalization.NumberStyles.HexNumber) - 1].enabled = true;
                ASRef.instance.m_GameControl.ShowScore(true);
            }
        }
        #endregion

        #region LED1Action
        /// <summary>
        /// Chase for a plain symbol. It starts from m_lFalg, where LoginAction left it,
        /// accelerates, runs laps, slows eight positions before m_iTarget and stops on it, then
        /// starts LineJPAction.
        /// </summary>
        private void LED1Action_Play(long timer)
        {
            if (timer == 50)
            {
                SoundMgr._instance.PlayLoop(ASRef.instance.ngWinAniLoop,3);
            }
            // Steps 1, 10, 18 and 22 move a single light by one position and darken the one behind
            // it. Steps 23 and 24 add lights without clearing, which builds a head.
            if (timer == 1 || timer == 10 || timer == 18 || timer == 22)
            {
                SetLED((int)(LED1Action.m_lFalg - 1),0);
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
            }
            else if (timer == 23)
            {
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
            }
            else if (timer == 24)
            {
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
            }
            else if (timer >= 27 && timer <= 100)
            {
                // Steps 27 to 100 move a four-LED tail each step: the head in colour 1, then
                // colours 2 and 3, and the position three behind turned off.
                SetLED((int)LED1Action.m_lFalg - 3,0);
                SetLED((int)LED1Action.m_lFalg - 2, 3);
                SetLED((int)LED1Action.m_lFalg - 1, 2);
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
            }
            else if (timer >= 101 && timer <= 250)
            {
                SetLED((int)LED1Action.m_lFalg - 3, 0);
                SetLED((int)LED1Action.m_lFalg - 2, 3);
                SetLED((int)LED1Action.m_lFalg - 1, 2);
                SetLED((int)LED1Action.m_lFalg, 1);
                // The slow-down point is eight positions before the target, wrapped: target 3
                // gives 3 + 28 - 8 = 23, and target 12 gives 4.
                m_iSlowDown = m_iTarget >= 8 ? m_iTarget - 8 : m_iTarget+28-8;
                if (LED1Action.m_lFalg == m_iSlowDown)
                {
                    // Reaching it jumps the timer to 305 and skips the rest of the fast phase,
                    // without advancing the head.
                    LED1Action.Timer = 305;
                }
                else
                {
                    LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
                }
            }
            else if (timer == 305)
            {
                // Steps 305, 307 and 312 move the tail with dimmed trailing lights. Starting at
                // slow-down point s, the head is at s + 3 after step 312.
                SetLED((int)LED1Action.m_lFalg - 3, 0);
                SetLED((int)LED1Action.m_lFalg - 2, 3, 0.5f);
                SetLED((int)LED1Action.m_lFalg - 1, 2, 0.7f);
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
            }
            else if (timer == 307)
            {
                SetLED((int)LED1Action.m_lFalg - 3, 0);
                SetLED((int)LED1Action.m_lFalg - 2, 3, 0.5f);
                SetLED((int)LED1Action.m_lFalg - 1, 2, 0.7f);
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
            }
            else if (timer == 312)
            {
                SetLED((int)LED1Action.m_lFalg - 3, 0);
                SetLED((int)LED1Action.m_lFalg - 2, 3, 0.5f);
                SetLED((int)LED1Action.m_lFalg - 1, 2, 0.7f);
                SetLED((int)LED1Action.m_lFalg, 1);
                LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
                SoundMgr._instance.Stop(3);
                SoundMgr._instance.PlayOnce(ASRef.instance.ngWinAni,3);
            }
            else if (timer >= 320 && timer <= 900)
            {
                // From step 320 the head moves once every 8 steps with a tick sound. From s + 3 it
                // reaches s + 8, the target, at step 360.
                if (timer % 8 == 0)
                {
                    SetLED((int)LED1Action.m_lFalg - 3, 0);
                    SetLED((int)LED1Action.m_lFalg - 2, 3, 0.5f);
                    SetLED((int)LED1Action.m_lFalg - 1, 2, 0.7f);
                    SetLED((int)LED1Action.m_lFalg, 1);
                    SoundMgr._instance.PlayOnce(ASRef.instance.ngWinAni,3);
                    if (LED1Action.m_lFalg == m_iTarget)
                    {
                        // On the target the tail is cleared, the timer jumps to 980, and the star
                        // menu turns to the symbol held in m_iTempTarget. A value of 0 means no
                        // turn is pending.
                        SetLED((int)LED1Action.m_lFalg - 3,0);
                        SetLED((int)LED1Action.m_lFalg - 2,0);
                        SetLED((int)LED1Action.m_lFalg - 1,0);
                        LED1Action.Timer = 980;
                        SoundMgr._instance.PlayOnce(ASRef.instance.ngWinAniEnd,3);
                        if (ROUND_MENU_p.m_iTempTarget > 0)
                        {
                            SetRoundMenu(ROUND_MENU_p.m_iTempTarget);
                            ROUND_MENU_p.m_iTempTarget = 0;
                        }
                    }
                    else
                    {
                        LED1Action.m_lFalg = (LED1Action.m_lFalg + 1) % 28;
                    }
                }
            }
            else if (timer == 1000)
            {
                // Step 1000 ends the chase and starts the line-win show. Between 980 and 1000 the
                // landed light stays on.
                SoundMgr._instance.Stop(3);
                LED1Action.Stop();
                LineJPAction.Start();
            }
        }
        #endregion
        #region SetLED()
        /// <summary>
        /// Wraps any index onto the 28-LED ring, then lights it in colour 1 to 3 at the given
        /// alpha, or turns it off for colour 0.
        /// </summary>
        private void SetLED(int index, int color, float alpha = 1)
        {
            if (index < 0)
            {
                // A negative index gets enough multiples of 28 added to become non-negative: -1
                // gets 28 and becomes 27, and -30 gets 56 and becomes 26. -28 becomes 28, which
                // the next check wraps to 0.
                index += int.Parse(((Math.Abs(index) / 28) + 1).ToString()) * 28;
            }
            if (index > 27)
            {
                index = index % 28;
            }
            if (color == 0)
            {
                ASRef.instance.SpriteRunFrame[index].alpha = 0;
                ASRef.instance.SpriteRunLight[index].gameObject.SetActive(false);
            }
            else
            {
                ASRef.instance.SpriteRunFrame[index].alpha = alpha;
                ASRef.instance.SpriteRunLight[index].gameObject.SetActive(true);
                ASRef.instance.SpriteRunLight[index].spriteName = DSLight[color - 1];
            }
        }
        #endregion
        #region SetData()
        /// <summary>
        /// Runs the next round step, chosen by the script's first character. Each animation it
        /// starts ends by calling SetData or RunScore again, so the branches must remove what they
        /// used, or the same step comes back.
        /// </summary>
        private void SetData()
        {
            // An empty script ends the round.
            if (m_sDataString == string.Empty)
            {
                RunScore();
                return;
            }
            switch (m_sDataString.Substring(0, 1))
            {
                case "拉":
                    // 拉 is followed by three reel symbols. The target blinks and the sweep runs,
                    // then LED3Action_End sets the reels from those symbols and rolls them, and
                    // SlotFinish later adds 完 in front.
                    StartSlotBarAction.IsPlay = true;
                    if (!ASRef.instance.Athena.activeSelf)
                    {
                        SoundMgr._instance.PlayOnce(ASRef.instance.sgAni,3);
                    }
                    break;
                case "完":

                    // Drops 完, 拉 and the three reel symbols, so "完拉123X..." becomes "X...".
                    m_sDataString = m_sDataString.Substring(5);
                    if (ASRef.instance.ASTheFrameMgr.singleFields[0].Tag == ASRef.instance.ASTheFrameMgr.singleFields[1].Tag
                        && ASRef.instance.ASTheFrameMgr.singleFields[0].Tag == ASRef.instance.ASTheFrameMgr.singleFields[2].Tag
                        && ASRef.instance.ASTheFrameMgr.singleFields[0].Tag != "0")
                    {
                        // With three equal non-zero reels, everything after the next character is
                        // the jackpot value for ScoreAction. A value that fails to parse is
                        // reported with the raw packet dump.
                        if (!int.TryParse(m_sDataString.Substring(1), out m_iJPScore))
                        {
                            ErrorReport.SendDebugLog("Game07_MachineNO: " + ASRef.instance.m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime, //標題
                                                        "IconsData Length Error",
                                                        m_sRcvData, null);
                            XMain.instance.onErrorPacket();
                        }
                        m_sDataString = string.Empty;
                        ScoreAction.IsPlay = true;
                    }
                    else if (ASRef.instance.ASTheFrameMgr.singleFields[0].Tag == "0" ||
                        ASRef.instance.ASTheFrameMgr.singleFields[1].Tag == "0" ||
                        ASRef.instance.ASTheFrameMgr.singleFields[2].Tag == "0")
                    {
                        // At least one reel shows 0. The next character is the hit symbol, and the
                        // multiplier doubles for each reel showing it, so two matching reels give
                        // 4.
                        m_iSlotBase = 1;
                        m_sResult = m_sDataString.Substring(0, 1);
                        if (m_sResult == ASRef.instance.ASTheFrameMgr.singleFields[0].Tag.ToString())
                        {
                            m_iSlotBase *= 2;
                        }
                        if (m_sResult == ASRef.instance.ASTheFrameMgr.singleFields[1].Tag.ToString())
                        {
                            m_iSlotBase *= 2;
                        }
                        if (m_sResult == ASRef.instance.ASTheFrameMgr.singleFields[2].Tag.ToString())
                        {
                            m_iSlotBase *= 2;
                        }
                        m_iTarget = CaculateTarget(m_sDataString.Substring(0, 1));
                        m_sDataString = m_sDataString.Substring(1);
                        // Chain: reel-zero blink, converging lights, line win, then back here with
                        // the shortened script.
                        AthenaEffectAction.IsPlay = true;      
                    }
                    else
                    {
                        // No win pattern on the reels: drop the rest of the script and end the
                        // round.
                        m_sDataString = string.Empty;
                        RunScore();
                    }
                    break;
                case "七":
                    // Everything after 七 is the jackpot value; the script is then emptied.
                    if (!int.TryParse(m_sDataString.Substring(1), out m_iJPScore))
                    {
                        ErrorReport.SendDebugLog("Game07_MachineNO: " + ASRef.instance.m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime, //標題
                                                    "IconsData Length Error",
                                                    m_sRcvData, null);
                        XMain.instance.onErrorPacket();
                    }
                    m_sDataString = string.Empty;
                    Athena7JPAction.IsPlay = true;
                    break;
                case "多":
                    // A bare 多 means every queued symbol has been shown.
                    if (m_sDataString.Length == 1)
                    {
                        RunScore();
                        return;
                    }
                    // Takes the next symbol and keeps 多 in front, so "多35" becomes "多5". The LED2
                    // and line-win chain comes back here until only 多 is left.
                    m_sResult = m_sDataString.Substring(1, 1);
                    m_iTarget = CaculateTarget(m_sDataString.Substring(1, 1));
                    m_sDataString = "多" + m_sDataString.Substring(2);
                    LED2Action.IsPlay = true;
                    CloseHoroscope();
                    break;
                default:
                    // A plain symbol: the chase lands on its ring position, and the star menu
                    // turns to the same symbol when it lands.
                    m_sResult = m_sDataString.Substring(0, 1);
                    m_iTarget = CaculateTarget(m_sDataString.Substring(0, 1));
                    m_sDataString = m_sDataString.Substring(1);
                    LED1Action.IsPlay = true;
                    #region 請過來面
                    // Stores the hex value of the symbol in the menu; "0" gives 0, which
                    // LED1Action_Play treats as no turn. A non-hex symbol is reported with the raw
                    // packet dump.
                    if (int.TryParse(m_sResult, System.Globalization.NumberStyles.HexNumber, null, out ROUND_MENU_p.m_iTempTarget) == false)
                    {
                        ErrorReport.SendDebugLog("Game07_MachineNO: " + ASRef.instance.m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime, //標題
                                                    "IconsData Length Error",
                                                    m_sRcvData, null);
                        XMain.instance.onErrorPacket();
                    }
                    #endregion
                    break;
            }
        }
        /// <summary>
        /// Maps a hex symbol to a ring position. Symbols 1 to C each own two positions 14 apart,
        /// picked at random: "3" gives 8 or 22. "0" owns 0, 7, 14 and 21. Together they cover all
        /// 28 positions once. Only uppercase A to C match; any other string returns 100.
        /// </summary>
        private int CaculateTarget(string st)
        {
            m_iResult = 0;
            // Random.Range with int bounds excludes the upper bound, so this picks 0 or 1, and the
            // "0" case picks 0 to 3.
            m_iRandom = UnityEngine.Random.Range(0, 2);
            switch (st)
            {
                case "0":
                    m_iRandom = UnityEngine.Random.Range(0, 4);
                    m_iResult = m_iRandom * 7;
                    break;
                case "1":
                    m_iResult = 13 + m_iRandom * 14;
                    break;
                case "2":
                    m_iResult = 6 + m_iRandom * 14;
                    break;
                case "3":
                    m_iResult = 8 + m_iRandom * 14;
                    break;
                case "4":
                    m_iResult = 1 + m_iRandom * 14;
                    break;
                case "5":
                    m_iResult = 11 + m_iRandom * 14;
                    break;
                case "6":
                    m_iResult = 2 + m_iRandom * 14;
                    break;
                case "7":
                    m_iResult = 5 + m_iRandom * 14;
                    break;
                case "8":
                    m_iResult = 3 + m_iRandom * 14;
                    break;
                case "9":
                    m_iResult = 12 + m_iRandom * 14;
                    break;
                case "A":
                    m_iResult = 9 + m_iRandom * 14;
                    break;
                case "B":
                    m_iResult = 10 + m_iRandom * 14;
                    break;
                case "C":
                    m_iResult = 4 + m_iRandom * 14;
                    break;
                default:
                    m_iResult = 100;
                    break;
            }
            return m_iResult;
        }
        #endregion

        #region ScoreAction 
        private void ScoreAction_Init(long timer)
        {
            // Replaces the background music with the win sound and shows the jackpot panel with
            // the parsed value.
            SoundMgr._instance.Stop(1);
            ASRef.instance.LabelLineBingo.text = m_iJPScore.ToString();
            SoundMgr._instance.PlayOnce(ASRef.instance.sgWin,3);
            ASRef.instance.m_Jackpot.SetActive(true);
        }
        private void ScoreAction_Play(long timer)
        {
            // The reel lights blink every step. The jackpot label shows on remainder 1 and hides
            // on remainder 3, so it blinks at half that rate.
            if (timer % 4 == 0)
            {
                ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = true;
                ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = true;
                ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = true;
            }
            else if (timer % 4 == 1)
            {
                ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = false;
                ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = false;
                ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = false;
                ASRef.instance.LabelLineBingo.enabled = true;
            }
            else if (timer % 4 == 2)
            {
                ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = true;
                ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = true;
                ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = true;
            }
            else if (timer % 4 == 3)
            {
                ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = false;
                ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = false;
                ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = false;
                ASRef.instance.LabelLineBingo.enabled = false;
            }
            if (timer == 110)
            {
                ASRef.instance.m_GameControl.scoreValue += m_iJPScore;
                // 請求玩家基於現在 GS 的狀態要新分數進來
                // 再根據該數值進行結轉分數動畫時，
                // 會帶出正確的分數
                Send(new byte[] { 0x2d });
            }
            // Step 400 ends the show. The script was already emptied, and the End handler closes
            // the round through RunScore.
            if (timer == 400)
            {
                ScoreAction.Stop();
            }
        }
        private void ScoreAction_End(long timer)
        {
            SoundMgr._instance.PlayLoop(ASRef.instance.ngBgm,1);
            ASRef.instance.m_Jackpot.SetActive(false);
            RunScore();
        }
        #endregion
        #region AthenaEffectAction
        /// <summary>
        /// Blinks only the reels that show 0: off at multiples of 8 and on 5 steps later, until
        /// step 80.
        /// </summary>
        private void AthenaEffectAction_Play(long timer)
        {
            if (timer >= 80)
            {
                AthenaEffectAction.Stop();
            }
            else if (timer % 8 == 0)
            {
                if (ASRef.instance.ASTheFrameMgr.singleFields[0].Tag == "0")
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = false;
                }
                if (ASRef.instance.ASTheFrameMgr.singleFields[1].Tag == "0")
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = false;
                }
                if (ASRef.instance.ASTheFrameMgr.singleFields[2].Tag == "0")
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = false;
                }
            }
            else if (timer % 8 == 5)
            {
                if (ASRef.instance.ASTheFrameMgr.singleFields[0].Tag == "0")
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = true;
                }
                if (ASRef.instance.ASTheFrameMgr.singleFields[1].Tag == "0")
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = true;
                }
                if (ASRef.instance.ASTheFrameMgr.singleFields[2].Tag == "0")
                {
                    ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = true;
                }
            }
        }
        private void AthenaEffectAction_End(long timer)
        {
            // Turns all reel lights off before the converging LED run.
            ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = false;
            ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = false;
            ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = false;
            LED2Action.IsPlay = true;
        }
        #endregion
        #region StartSlotBarAction
        private void StartSlotBarAction_Play(long timer)
        {
            // Steps 1 to 50 switch the target LED between colours 1 and 2 every two steps. Any
            // other step ends the action.
            if (timer >= 1 && timer <= 50)
            {
                if (timer % 4 == 0)
                {
                    SetLED(m_iTarget, 1);
                }
                else if (timer % 4 == 2)
                {
                    SetLED(m_iTarget, 2);
                }
            }
            else
            {
                StartSlotBarAction.Stop();
            }
        }
        private void StartSlotBarAction_End(long timer)
        {
            LED3Action.IsPlay = true;
        }
        #endregion
        #region LED3Action
        private void LED3Action_Play(long timer)
        {
            // The sweep sound plays here only for a repeat roll; SetData plays the sound for the
            // first roll.
            if (ASRef.instance.Athena.activeSelf)
            {
                if (timer == 1)
                {
                    SoundMgr._instance.PlayOnce(ASRef.instance.fgAni,3);
                }
            }
            // Two lights spread from the target in opposite directions up to step 14. From step 15
            // the same walk turns lights off, and on a 28-ring target + 15 equals target - 13, so
            // the dark part moves back toward the target and ends on it at step 28.
            if (timer <= 14)
            {
                SetLED((int)timer + m_iTarget, 1);
                SetLED(m_iTarget - (int)timer, 1);
            }
            else
            {
                SetLED((int)timer + m_iTarget, 0);
                SetLED(m_iTarget - (int)timer, 0);
            }
            if (timer == 28)
            {
                LED3Action.Stop();
            }
        }
        private void LED3Action_End(long timer)
        {
            // Reads the three reel symbols that follow 拉 and stores each one as uppercase hex in
            // its reel tag, so "a" becomes "A".
            string symbols = m_sDataString.Substring(1, 3);
            for (ik = 0; ik < 3; ik++)
            {
                int symbol = int.Parse(symbols.Substring(ik, 1), System.Globalization.NumberStyles.HexNumber);
                ASRef.instance.ASTheFrameMgr.singleFields[ik].Tag = symbol.ToString("X");
                ASRef.instance.ASTheFrameMgr.SetFinalFrame(ik, symbol);
            }
            // The first roll of a round shows the Athena object, whose finish event calls
            // AthenaAnimationFinish. Later rolls call it directly.
            if (!ASRef.instance.Athena.activeSelf)
            {
                CloseHoroscope();
                ASRef.instance.Athena.SetActive(true);
            }
            else
            {
                AthenaAnimationFinish("OK");
            }
        }
        /// <summary>
        /// Shows the slot bar, starts the reels rolling and blocks the pull control for 1.5 s. The
        /// reels' Finish event (SlotFinish) continues the script. The count rises after
        /// SlotBarVisible has read it, so the first roll shows BarNumberName[0].
        /// </summary>
        private void AthenaAnimationFinish(string str)
        {
            SlotBarVisible(true);
            ASRef.instance.ASTheFrameMgr.StartRoll(1, true);
            ASRef.instance.BarPull.isEnabled = false;
            m_iAthenaCount++;
            Invoke("BarPullEnable", 1.5f);
        }
        private void SlotBarVisible(bool value)
        {
            // BarNumberName is read only when showing the bar.
            if (value)
            {
                ASRef.instance.DX_ATHNumber.spriteName = BarNumberName[m_iAthenaCount];
            }
            ASRef.instance.DX_ATHNumber.enabled = value;
            ASRef.instance.BarPull.gameObject.SetActive(value);
            ASRef.instance.BarBack.gameObject.SetActive(value);
            ASRef.instance.BarFront.SetActive(value);
            for (ik = 0; ik < 3; ik++)
            {
                ASRef.instance.ASTheFrameMgr.singleFields[ik].gameObject.SetActive(value);
            }
        }
        private void BarPullEnable()
        {
            // Cancels any queued duplicate before enabling the pull control again.
            CancelInvoke("BarPullEnable");
            ASRef.instance.BarPull.isEnabled = true;
        }
        #endregion
        #region StartAction
        /// <summary>
        /// Flashes the whole ring on a 13-step cycle while waiting: colour 1 at 5 and 9, and
        /// colours 2, 3 and off in turn at 2-4, 6-8 and 10-12. At each multiple of 13 it checks
        /// m_bGetResult; once the flag is set it stops and runs the script, so the wait always ends
        /// on a 13-step boundary.
        /// </summary>
        private void StartAction_Play(long timer)
        {
            if (timer == 5)
            {
                SoundMgr._instance.PlayOnce(ASRef.instance.ngWinAniStart,3);
            }
            if (timer % 13 == 5 || timer % 13 == 9)
            {
                for (ik = 0; ik <= 27; ik++)
                {
                    SetLED(ik, 1);
                }
            }
            else if (timer % 13 == 2 || timer % 13 == 6 || timer % 13 == 10)
            {
                for (ik = 0; ik <= 27; ik++)
                {
                    SetLED(ik, 2);
                }
            }
            else if (timer % 13 == 3 || timer % 13 == 7 || timer % 13 == 11)
            {
                for (ik = 0; ik <= 27; ik++)
                {
                    SetLED(ik, 3);
                }
            }
            else if (timer % 13 == 4 || timer % 13 == 8 || timer % 13 == 12)
            {
                for (ik = 0; ik <= 27; ik++)
                {
                    SetLED(ik, 0);
                }
            }
            else if (timer % 13 == 0 && m_bGetResult)
            {
                StartAction.Stop();
                SetData();
            }
        }
        #endregion
        #region BaseAction
        /// <summary>
        /// Every even step writes random values from 2 to 40 into labels 4 to 11. From step 25 on,
        /// once the reply is in, the real values from m_Base replace them and the action stops.
        /// </summary>
        private void BaseAction_Play(long timer)
        {
            if (timer % 2 == 0)
            {
                for (ik = 4; ik <= 11; ik++)
                {
                    ASRef.instance.LabelBingo[ik].text = (UnityEngine.Random.Range(0, 39) + 2).ToString();
                }
            }
            if (timer >= 25 && m_bGetResult)
            {
                for (ik = 4; ik <= 11; ik++)
                {
                    ASRef.instance.LabelBingo[ik].text = m_Base[ik].ToString();
                }
                BaseAction.Stop();
            }
        }
        #endregion

        #region LoginAction
        /// <summary>
        /// Two four-light chasers move in opposite directions at half the timer rate. At timer 10
        /// the first head is at 8 and the second at 20 (-8 wrapped). LED1Action.m_lFalg follows
        /// timer mod 28, so the round chase starts from a current position.
        /// </summary>
        private void LoginAction_Play(long timer)
        {
            SetLED((int)(timer * 0.5f), 0);
            SetLED((int)(timer * 0.5f) + 3, 1);
            SetLED((int)(timer * 0.5f) + 2, 2);
            SetLED((int)(timer * 0.5f) + 1, 3);
            SetLED((int)(-timer * 0.5f), 0);
            SetLED((int)(-3 - timer * 0.5f), 1);
            SetLED((int)(-2 - timer * 0.5f), 2);
            SetLED((int)(-1 - timer * 0.5f), 3);
            LED1Action.m_lFalg = timer % 28;
        }
        #endregion
        #region SlotFinish()
        private void SlotFinish(bool timer)
        {
            // The script still begins with 拉 and its three symbols. The 完 in front sends SetData
            // to its reel-result branch, and any sweep still running is stopped first.
            m_sDataString = "完" + m_sDataString;
            if (LED3Action.IsPlay)
            {
                LED3Action.Stop();
            }
            SetData();
        }
        #endregion
        #region RndFrame()
        /// <summary>
        /// Draws random texture indexes until one differs from every excluded value, then sets it
        /// on the upper frame (UpDown 1) or lower frame (UpDown 2) of reel theFrameIndex. The
        /// default -1 excludes nothing, because indexes start at 0.
        /// </summary>
        private void RndFrame(int UpDown, int theFrameIndex, int NoRepeat1 = -1, int NoRepeat2 = -1, int NoRepeat3 = -1)
        {
            list.Clear();
            do
            {
                frameIndex = UnityEngine.Random.Range(0, ASRef.instance.ASTheFrameMgr.textureNames.Length);
                if (frameIndex != NoRepeat1)
                {
                    if (frameIndex != NoRepeat2
                        && frameIndex != NoRepeat3)
                    {
                        if (!list.Contains(frameIndex))
                        {
                            list.Add(frameIndex);
                        }
                    }
                }
            } while (list.Count < 1);
            if (UpDown == 1)
            {
                ASRef.instance.ASTheFrameMgr.SetUpFrameTexture(theFrameIndex, list[0]);
            }
            if (UpDown == 2)
            {
                ASRef.instance.ASTheFrameMgr.SetDownFrameTexture(theFrameIndex, list[0]);
            }
        }
        #endregion
        #region InitGame()
        /// <summary>
        /// Resets the idle screen: question marks on labels 4 to 11, random upper and lower reel
        /// frames, the slot bar hidden, the flags cleared, and the idle chase and star menu
        /// restarted.
        /// </summary>
        public void InitGame()
        {
            SoundMgr._instance.PlayLoop(ASRef.instance.ngBgm,1);
            for (ik = 4; ik <= 11; ik++)
            {
                if (ASRef.instance.LabelBingo[ik] == null)
                {
                    continue;
                }
                ASRef.instance.LabelBingo[ik].text = "?";
            }
            var asTheFrameMgr = ASRef.instance.ASTheFrameMgr;
            RndFrame(1, 0);
            RndFrame(1, 1);
            RndFrame(1, 2);
            int NoRepeat;
            bool isDigit;
            NoRepeat = 0;
            // Each lower frame avoids the texture number held in its reel's tag. A non-decimal tag
            // such as "A" fails to parse and leaves 0, so texture 0 is avoided instead.
            isDigit = int.TryParse(asTheFrameMgr.singleFields[0].Tag, out NoRepeat);
            RndFrame(2, 0, NoRepeat);
            NoRepeat = 0;
            isDigit = int.TryParse(asTheFrameMgr.singleFields[1].Tag, out NoRepeat);
            RndFrame(2, 1, NoRepeat);
            NoRepeat = 0;
            isDigit = int.TryParse(asTheFrameMgr.singleFields[2].Tag, out NoRepeat);
            RndFrame(2, 2, NoRepeat);

            ASRef.instance.Athena.SetActive(false);
            SlotBarVisible(false);
            m_bIsAthena7 = false;
            m_bGetResult = false;
            LoginAction.IsPlay = true;
            StartRoundMenu();
            if(!ASRef._DebugMod)
                Lobby.BasicInfo.BackEnabled = true;
            ASRef.instance.m_GameControl.reset();
            ASRef.instance.m_GameControl.setTxtWays("Syms.", "12");
            ASRef.instance.m_GameControl.setBtnPlayPic( Public.BtnPlayType.BtnPlayType_Play );
        }
        #endregion
        #region GameData()
        /// <summary>
        /// 收遊戲內的封包
        /// </summary>
        /// <param name="data"></param>
        public void GameData(ref byte[] data)
        {
            // Keeps a decimal dump for error reports: bytes 20 and 1 give "20,1,".
            m_sRcvData = string.Empty;
            for (i = 0; i < data.Length; i++)
            {
                m_sRcvData += data[i] + ",";
            }
            byte[] recv = data;
            // Prepends one zero byte, so recv[k] is data[k - 1]. The base values at recv 2 to 9
            // come from data 1 to 8, the jackpots from recv 10 to 16, the balance from recv 17 to
            // 20, and the text from recv 21, which is data 20.
            recv = ByteUtility.Combine(new byte[][]
                    {
                    new byte[1],
                    recv
                    });
            // The rest of the packet is decoded as UTF-16 text and becomes the round script.
            string dataText = Public.TextTool.safeGetUTF16String(recv, 21, recv.Length - 21);
            for (ik = 4; ik <= 11; ik++)
            {
                m_Base[ik] = recv[ik - 2];
            }
            // Resets the per-round roll count and multiplier before the script runs.
            m_iAthenaCount = 0;
            m_iSlotBase = 1;
            m_sDataString = dataText;
            m_iLineJPScore = ByteUtility.ToInt32(recv[10], recv[11], recv[12], recv[13]);
            m_iAthena7JPScore = ByteUtility.ToInt24(recv[14], recv[15], recv[16]);
            m_iPlayerMoney = ByteUtility.ToInt32(recv[17], recv[18], recv[19], recv[20]);
            ASRef.instance.ASTheFrameMgr.singleFields[0].theLight.enabled = false;
            ASRef.instance.ASTheFrameMgr.singleFields[1].theLight.enabled = false;
            ASRef.instance.ASTheFrameMgr.singleFields[2].theLight.enabled = false;
            for (ik = 0; ik < ASRef.instance.SpriteBingoLight.Length; ik++)
            {
                ASRef.instance.SpriteBingoLight[ik].enabled = false;
            }
            ASRef.instance.m_GameControl.ShowScore(true);
            // Releases the waiting loops in StartAction and BaseAction.
            m_bGetResult = true;
        }
        #endregion
        #region Release()
        /// <summary>
        /// Detaches the action handlers wired in Start and the Athena finish callback.
        /// </summary>
        public void Release()
        {
            LoginAction.Play -= LoginAction_Play;
            LineJPAction.Play -= LineJPAction_Play;
            LineJPAction.Init -= LineJPAction_Init;
            BaseAction.Play -= BaseAction_Play;
            StartAction.Play -= StartAction_Play;
            StartSlotBarAction.Play -= StartSlotBarAction_Play;
            StartSlotBarAction.End -= StartSlotBarAction_End;
            ScoreAction.Play -= ScoreAction_Play;
            ScoreAction.Init -= ScoreAction_Init;
            ScoreAction.End -= ScoreAction_End;
            Athena7JPAction.Play -= Athena7JPAction_Play;
            Athena7JPAction.Init -= Athena7JPAction_Init;
            Athena7JPAction.End -= Athena7JPAction_End;
            LED1Action.Play -= LED1Action_Play;
            LED2Action.Play -= LED2Action_Play;
            LED2Action.Init -= LED2Action_Init;
            LED2Action.End -= LED2Action_End;
            LED3Action.Play -= LED3Action_Play;
            LED3Action.End -= LED3Action_End;
            AthenaEffectAction.Play -= AthenaEffectAction_Play;
            AthenaEffectAction.End -= AthenaEffectAction_End;
            ASRef.instance.AthenaOver.Finish -= AthenaAnimationFinish;
        }
        #endregion
        #region OnDestroy()
        private void OnDestroy()
        {
            Release();
            ASRef.instance.Release();
        }
        #endregion
        #region Update()
        void Update()
        {
            // Debug only: testPacket is processed on the second frame after m_bTestSendData is
            // set.
            if (ASRef._DebugMod && m_bTestSendData)
            {
                TestDelayTimer++;
                if (TestDelayTimer > 1)
                {
                    testData();
                    m_bTestSendData = false;
                    TestDelayTimer = 0;
                }
            }
            // Ends the idle chase once a bet value is set.
            if (ASRef.instance.m_GameCenter.LoginAction.IsPlay)
            {
                if (ASRef.instance.m_GameControl.totalBetValue > 0)
                {
                    ASRef.instance.m_GameCenter.LoginAction.Stop();
                }
            }
            // Advances every action model once per frame, in list order.
            for (i = 0; i < ActionModelList.Count; i++)
            {
                ActionModelList[i].Tick();
            }

            //向左流動動畫
            if (m_BGStarB1Pos.x > m_iBGMaxPosX)
            {
                // A B sprite past the right bound is moved one width to the left of its partner,
                // which keeps the pair seamless while both move right at BSpeed per second.
                m_BGStarB1Pos.x = m_BGStarB2Pos.x - m_iBGWidth;
            }
            if (m_BGStarB2Pos.x > m_iBGMaxPosX)
            {
                m_BGStarB2Pos.x = m_BGStarB1Pos.x - m_iBGWidth;
            }
            m_BGStarB1Pos.x = m_BGStarB1Pos.x + Time.deltaTime * BSpeed;
            m_BGStarB2Pos.x = m_BGStarB2Pos.x + Time.deltaTime * BSpeed;
            ASRef.instance.BGStarB1.transform.localPosition = m_BGStarB1Pos;
            ASRef.instance.BGStarB2.transform.localPosition = m_BGStarB2Pos;
            //向右流動動畫
            if (m_BGStarF1Pos.x < m_iBGMinPosX)
            {
                // Mirror case: the F sprites move left at FSpeed, and one that passes the left
                // bound is placed one width to the right of its partner.
                m_BGStarF1Pos.x = m_BGStarF2Pos.x + m_iBGWidth;
            }
            if (m_BGStarF2Pos.x < m_iBGMinPosX)
            {
                m_BGStarF2Pos.x = m_BGStarF1Pos.x + m_iBGWidth;
            }
            m_BGStarF1Pos.x = m_BGStarF1Pos.x - Time.deltaTime * FSpeed;
            m_BGStarF2Pos.x = m_BGStarF2Pos.x - Time.deltaTime * FSpeed;
            ASRef.instance.BGStarF1.transform.localPosition = m_BGStarF1Pos;
            ASRef.instance.BGStarF2.transform.localPosition = m_BGStarF2Pos;
        }
        #endregion
        #region 遊戲按鈕事件
        /// <summary>
        /// Starts a round. Online, it checks the balance, sends the bet and deducts it locally;
        /// then it starts the waiting animations. The reply reaches GameData through NetworkHandle.
        /// </summary>
        public void OnClickStart()
        {
            if (!ASRef._DebugMod)
            {
                if (Lobby.BasicInfo.Money < ASRef.instance.m_GameControl.totalBetValue)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg( 32 ), null, null, MsgBoxType.MsgBoxType_Ok, 0f );
                    return;
                }
            }
            ASRef.instance.m_GameCenter.m_bGetResult = false;
            // The bet is sent in units of 120 as a single byte. A total bet of 1200 sends 10 and
            // deducts 10 × 120 = 1200; any part below 120 is neither sent nor deducted.
            long bt = ASRef.instance.m_GameControl.totalBetValue / 120;
            if (!ASRef._DebugMod)
            {        
                byte[] sendData = new byte[] { 0x14, (byte)bt };
                // UseDockCard receives the packet by reference before it is sent.
                Lobby.ItemPanel.UseDockCard(ref sendData);
                ASRef.instance.m_GameCenter.Send(sendData);
                Lobby.BasicInfo.Money -= bt * 120;
            }
            else
            {
                // Debug: Update feeds testPacket in place of a server reply.
                ASRef.instance.m_GameCenter.m_bTestSendData = true;
            }
            ASRef.instance.m_GameCenter.BaseAction.IsPlay = true;
            ASRef.instance.m_GameCenter.StartAction.IsPlay = true;
            ASRef.instance.m_GameControl.m_HistoricalInfo._bPlaying = true;
            ASRef.instance.m_GameControl.setBtnPlayEnabled( false );
            ASRef.instance.m_GameControl.setBtnBetEnabled( false );
            if (!ASRef._DebugMod)
            {
                Lobby.BasicInfo.BackEnabled = false;
            }
        }

        public void OnClickAllStop()
        {
            // Stops all reels at once and blocks the pull control.
            ASRef.instance.ASTheFrameMgr.StopAll();
            ASRef.instance.BarPull.isEnabled = false;
        }
        #endregion
    }
}
