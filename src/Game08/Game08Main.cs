/*
 * Runs one slot game as a step machine that Update advances once per frame. A start press charges
 * the bet, sends the play message and spins the reels. The server result, message 20, carries the
 * jackpot values, the win, the final money and a result string. Its first character selects an
 * animation kind, and the rest is used up nine cells per spin. Play waits for the reels to stop,
 * Win scores the first matching line, and checkNext spins the next block, detours through the
 * WuKong fire sequence, or moves to Score. After scoring, onRunScoreEnd returns to NewGame, going
 * through BonusEnd when bonus mode is on.
 */
using Public;
using System;
using System.Globalization;
using UnityEngine;
using Utility;

namespace Game08
{
    /// <summary>
    /// ZXC消除
    /// </summary>
    public class Game08Main : GameInstance
    {
        /// <summary>
        /// 全部停止
        /// </summary>
        public UIButton m_btnAllStop;

        /// <summary>
        /// 歷史紀錄最高級
        /// </summary>
        public CTxtNumber m_txtHighestLevel;

        /// <summary>
        /// JP
        /// </summary>
        public CTxtNumber[] m_aryTxtJP;

        /// <summary>
        /// 除妖數
        /// </summary>
        public UILabel[] m_aryTxtRound;

        public UILabel m_txtBonusHightestLevel;
        public UILabel m_txtBonusStageNum;

        /// <summary>
        /// 分數 
        /// </summary>
        public CTextureNumber m_textNumberScore;

        /// <summary>
        /// JP and Round
        /// </summary>
        public GameObject m_jpFrame;

        public GameObject m_stageFrame;
        public CEffectTween m_tweenStage;
        public UISprite m_spDarkPass;
        private CDarkPass m_darkPass;

        /// <summary>
        ///  Bar
        /// </summary>
        public CBarManager m_barManagr;

        public CBgManager m_bgManage;

        /// <summary>
        /// 夥伴
        /// </summary>
        public CAniManager m_aniManager;

        public CBonusManager m_bonusManager;

        public GameHelp m_gamehelp;
        public CGameControlMgr m_gameControl;

        public Camera m_3Dcamera;
        public RenderTexture m_3DRednerTexture;

        public enum enuStep
        {
            Idle = 0,
            EnterRoom,
            NewGame,
            Play,
            Win,
            WuKong,
            Score,
            BonusEnd,
        }

        private enuStep m_eStep;
        /// <summary>
        /// Read-only view of the current step.
        /// </summary>
        public enuStep _eStep
        {
            get { return m_eStep; }
        }

        /// <summary>
        /// The jackpot label's value before checkWin overwrites it with the win. checkNext uses it
        /// to show the pot minus the win.
        /// </summary>
        private int m_iTempJPMoney;

        // 當局贏得金額
        private int m_iWinMoney;

        // 遊戲結算後剩餘金額
        private int m_iFinalMoney;

        // 歷史紀錄最高級
        private int m_iHighestLevel;

        // 動畫種類
        private int m_iAnimationKind;

        // 結果
        private string m_sResultData;

        //中獎種類
        private int m_iWinKind;

        //中獎線
        private int m_iWinLine;
        /// <summary>
        /// The jackpot label won on the current board, or null. While it counts, the Win step ticks
        /// it instead of moving on.
        /// </summary>
        private CTxtNumber p_txtWinJP;

        /// <summary>
        /// m_iTickTime counts frames inside the current step and is reset by setStep. m_iDelayTime
        /// holds the tick at which the Play step first saw the reels stopped.
        /// </summary>
        private int m_iTickTime;
        private int m_iDelayTime;

        /// <summary>
        /// Set on the first bonus spin and cleared in BonusEnd or EnterRoom. CBarManager reads it
        /// to choose the auto-stop delay.
        /// </summary>
        [HideInInspector]
        public bool m_bBonus;

        /// <summary>
        /// Used only by the test-mode result case 1.
        /// </summary>
        public int iTestAniKind = 53;

        private static int INT_BET_UNIT;

        public static bool m_bTestMode = false;

        /// <summary>
        /// Enter room
        /// </summary>
        /// <param name="bt"></param>
        public void rxEnterRoom(ByteArray bt)
        {
            // Reads the machine number (2 bytes), jackpot 0 (4 bytes) and the highest level (1
            // byte), in that order.
            m_gameControl.machineNo = ByteArray.readInt(bt, 2);

            m_aryTxtJP[0]._text = ByteArray.readInt(bt, 4);
            m_iHighestLevel = bt.readUnsignedByte();
            m_txtHighestLevel._text = m_iHighestLevel;
            m_txtBonusHightestLevel.text = m_iHighestLevel.ToString();
            // The other two jackpots are not read here, so they show random values: 200000 to
            // 400000 and 100000 to 200000, since the int maximum of Range is excluded.
            m_aryTxtJP[1]._text = UnityEngine.Random.Range(0, 200001) + 200000;
            m_aryTxtJP[2]._text = UnityEngine.Random.Range(0, 100001) + 100000;

            setStep(enuStep.EnterRoom);
        }

        /// <summary>
        /// 歷史紀錄
        /// </summary>
        /// <param name="bt"></param>
        public void rxHistoricalInfo(ByteArray bt)
        {
            for (int i = 0; i < m_aryTxtRound.Length; i++)
            {
                // Reads one 2-byte count per round label before the remaining bytes go to the
                // history panel.
                m_aryTxtRound[i].text = ByteArray.readInt(bt, 2).ToString();
            }

            m_gameControl.m_HistoricalInfo.setHistoricalData(bt);
        }

        public void rxResult(ByteArray bt)
        {
            if (!m_bTestMode)
            {
                // Field order: three jackpots (4, 3 and 3 bytes), win money, final money, highest
                // level, then the result string.
                m_aryTxtJP[0]._text = ByteArray.readInt(bt, 4);
                m_aryTxtJP[1]._text = ByteArray.readInt(bt, 3);
                m_aryTxtJP[2]._text = ByteArray.readInt(bt, 3);

                m_iWinMoney = ByteArray.readInt(bt, 4);

                m_iFinalMoney = ByteArray.readInt(bt, 4);

                m_iHighestLevel = bt.readUnsignedByte();

                m_sResultData = ByteArray.readString(bt);

                // The kind is the character code, so '1' is 49; checkRun therefore compares
                // against character literals. The character is then removed so the string holds
                // only cells, which checkWin and checkNext slice nine at a time from the start.
                m_iAnimationKind = m_sResultData[0];

                // 避免 parse 錯誤，動畫種類要清空
                m_sResultData = m_sResultData.Substring(1);
            }
            else
            {
                // In test mode bt is null, since onBtnStartClick passes null, so built-in results
                // are used instead.
                int iTemp = NGUITools.RandomRange(2, 2);

                switch (iTemp)
                {
                    case 0:
                        m_iAnimationKind = 70;
                        m_sResultData = "46716A8B4";
                        break;

                    case 1:
                        m_iAnimationKind = iTestAniKind;
                        m_sResultData = "53A73A2BA";

                        m_iWinMoney = 1000;
                        break;

                    case 2:
                        m_iAnimationKind = 69;
                        m_sResultData = "B165B243B1A72A76A153A73A2BA46716A8B4";
                        break;
                }
            }

            setStep(enuStep.Play);
        }

        private void Awake()
        {
            UIEventListener.Get(m_btnAllStop.gameObject).onClick = onBtnAllStopClick;

            m_textNumberScore.init(0, 10);

            // Offline mode follows the test flag.
            m_gameControl.offlineMode = m_bTestMode;
            // Registers onRunScoreEnd on the game control's onRunScoreEnd list; the Score step
            // only starts RunScoreAfterFlash and has no tick logic of its own.
            m_gameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
        }

        private void Start()
        {
            if (m_bTestMode == true)
            {
                // With no server to send initial data in test mode, room entry starts here.
                setStep(enuStep.EnterRoom);
            }

            // Created in Start, after Awake, from the assigned sprite; Update ticks it every
            // frame.
            m_darkPass = new CDarkPass(m_spDarkPass);
        }

        private void Update()
        {
            // Step logic runs before the animation manager and the dark pass on each frame.
            tick();
            m_aniManager.tick();
            m_darkPass.tick();
        }

        private void setStep(enuStep eStep)
        {
            m_eStep = eStep;
            // Each step change restarts the frame counter, so every timing in tick counts from
            // entry into that step.
            m_iTickTime = 0;

            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;

                case enuStep.EnterRoom:
                    // 1.清除金額
                    m_gameControl.reset();
                    m_textNumberScore._text = 0;
                    m_textNumberScore.isEnabled = false;

                    m_barManagr.init();
                    m_btnAllStop.gameObject.SetActive(false);
                    // Cleared so the Win step does not tick a jackpot label from an earlier game.
                    p_txtWinJP = null;

                    init3DCamera();

                    m_bBonus = false;

                    initRound();

                    CSoundPlayer._instance.PlayLoop(0, 0);

                    break;

                case enuStep.NewGame:
                    m_textNumberScore.isEnabled = false;
                    m_gameControl.setBtnBetEnabled(true);
                    m_gameControl.setBtnPlayEnabled(true);
                    m_btnAllStop.gameObject.SetActive(false);
                    p_txtWinJP = null;
                    if (!m_bTestMode)
                    {
                        Lobby.BasicInfo.BackEnabled = true;
                    }
                    m_txtHighestLevel.setVisible(true);
                    m_bgManage.setIdle();
                    m_aniManager.setIdle();
                    m_barManagr.closeFire();
                    // With auto bet on, the next spin may start immediately from here.
                    checkAutoBet();
                    break;

                case enuStep.Play:
                    // Zero marks that the reels have not yet been seen stopped in this Play step.
                    m_iDelayTime = 0;
                    checkRun();
                    break;

                case enuStep.Win:
                    // checkWin must run first because it sets m_iWinLine and m_iWinKind.
                    checkWin();
                    m_barManagr.playWinLine(m_iWinLine);
                    // During a bonus, a winning board calls counter and a losing board calls end.
                    if (m_bBonus)
                    {
                        if (m_iWinKind != 0)
                        {
                            m_bonusManager.counter();
                        }
                        else
                        {
                            m_bonusManager.end();
                        }
                    }
                    break;

                case enuStep.Score:
                    m_gameControl.RunScoreAfterFlash(false);
                    break;

                case enuStep.WuKong:
                    // Arms the fire effects so the closeFire call in NewGame hides them later.
                    m_barManagr.setFire();
                    break;
            }
        }

        private void tick()
        {
            switch (m_eStep)
            {
                case enuStep.EnterRoom:
                    break;

                case enuStep.NewGame:
                    break;

                case enuStep.Play:
                    {
                        // After 45 frames the stop buttons appear in a normal game; during a bonus
                        // the attack starts instead.
                        if (m_iTickTime == 45)
                        {
                            if (!m_bBonus)
                            {
                                m_btnAllStop.isEnabled = true;
                                m_btnAllStop.gameObject.SetActive(true);
                                m_barManagr.openBtnStop();
                            }
                            else
                            {
                                m_bonusManager.attack();
                            }
                        }
                        else if (m_iTickTime == 210 && m_gameControl.IsAutoBet(false))
                        {
                            // With auto bet on, at frame 210 all columns are stopped as if the
                            // button were pressed. Passing null skips the click sound.
                            onBtnAllStopClick(null);
                        }

                        if (!m_barManagr.isRun())
                        {
                            // On the first frame the reels are idle, the spin loop sound stops,
                            // the tick is recorded and the all-stop button is disabled. Win
                            // follows 20 frames later, so reels stopped at frame 150 give Win at
                            // 170.
                            if (m_iDelayTime == 0)
                            {
                                CSoundPlayer._instance.StopLoop(1);
                                m_iDelayTime = m_iTickTime;
                                m_btnAllStop.isEnabled = false;
                            }

                            if (m_iTickTime >= m_iDelayTime + 20)
                            {
                                setStep(enuStep.Win);
                            }
                        }
                        m_iTickTime++;
                    }
                    break;

                case enuStep.Win:
                    {
                        // The score display is ticked on every Win frame.
                        m_textNumberScore.tick();
                        if (p_txtWinJP != null)
                        {
                            // While the jackpot label is still counting, break ends this frame's
                            // Win handling.
                            if (p_txtWinJP._bRun)
                            {
                                p_txtWinJP.tick();
                                break;
                            }
                        }

                        // Waits for the win line animation to report its three end callbacks.
                        if (!m_barManagr.isRun())
                        {
                            // m_iTickTime is only reset to 0 or incremented in this file, so
                            // checkNext runs on the first frame the bars are idle.
                            if (m_iTickTime >= 0)
                            {
                                checkNext();
                            }
                            else
                            {
                                m_iTickTime++;
                            }
                        }
                    }
                    break;

                case enuStep.Score:
                    break;

                case enuStep.WuKong:
                    {
                        switch (m_iTickTime)
                        {
                            case 0:
                                {
                                    // Timeline: at tick 0 all fire effects play once with random
                                    // delays, at tick 70 one effect loops, and at tick 256 the
                                    // step is left.
                                    m_barManagr.playAllFire();
                                }
                                break;

                            case 70:
                                {
                                    // The second character of the remaining result, read as a
                                    // decimal digit minus one, picks the effect: '3' selects
                                    // effect 2.
                                    int iTemp = int.Parse(m_sResultData.Substring(1, 1)) - 1;
                                    m_barManagr.PlayFire(iTemp);
                                }
                                break;

                            // The kind becomes 'F', which checkRun treats as a no-op and which
                            // stops checkNext from entering WuKong again.
                            case 256:
                                {
                                    // 將動畫改為一般狀態步驟1下次
                                    m_iAnimationKind = 'F';

                                    // If enough data remains, the first three characters are
                                    // dropped and another spin starts. Otherwise the string is
                                    // cleared and checkNext pays the pending score and moves to
                                    // Score.
                                    if (m_sResultData.Length >= 9)
                                    {
                                        // 清除不中獎
                                        m_barManagr.closeFire();
                                        // 將zxc清除
                                        m_sResultData = m_sResultData.Substring(3);

                                        setStep(enuStep.Play);
                                    }
                                    else
                                    {
                                        m_sResultData = string.Empty;
                                        checkNext();
                                    }
                                }
                                // Returns so the counter does not advance after the step has been
                                // left.
                                return;
                        }

                        m_iTickTime++;
                    }
                    break;

                case enuStep.BonusEnd:

                    // At tick 9 the bonus view is swapped back while the dark pass started
                    // alongside covers the screen. At tick 20 the music and the highest level
                    // labels from the last result are restored before NewGame.
                    if (m_iTickTime == 9)
                    {
                        m_bBonus = false;
                        m_aniManager.setCameraOrthographic(false);
                        m_bonusManager.close();
                        m_bgManage.setActive(true);
                        m_jpFrame.SetActive(true);
                    }
                    else if (m_iTickTime >= 20)
                    {
                        CSoundPlayer._instance.PlayLoop(0, 0);

                        m_txtHighestLevel._text = m_iHighestLevel;
                        m_txtBonusHightestLevel.text = m_iHighestLevel.ToString();

                        setStep(enuStep.NewGame);
                        return;
                    }

                    ++m_iTickTime;
                    break;
            }
        }

        /// <summary>
        /// 檢查轉動的動畫
        /// </summary>
        private void checkRun()
        {
            // Digit kinds 1 to 9 map to fights 1 to 9 (code minus 48), and A to D map to 10 to 13
            // (code minus 55, so 'A', code 65, gives 10).
            switch (m_iAnimationKind)
            {
                // 1
                case '1':
                // 2
                case '2':
                // 3
                case '3':
                // 4
                case '4':
                // 5
                case '5':
                // 6
                case '6':
                // 7
                case '7':
                // 8
                case '8':
                // 9
                case '9':
                    {
                        m_txtHighestLevel.setVisible(false);
                        m_bgManage.setFight();
                        m_aniManager.setFight(m_iAnimationKind - 48);
                        break;
                    }

                // A
                case 'A':
                // B
                case 'B':
                // C
                case 'C':
                // D
                case 'D':
                    {
                        m_txtHighestLevel.setVisible(false);
                        m_bgManage.setFight();
                        m_aniManager.setFight(m_iAnimationKind - 55);
                        break;
                    }

                // E
                case 'E':
                    // 'E' does not enter the bonus on this spin. It turns the kind into 90 and
                    // resets the stage counter, so each following spin from the same result goes
                    // through case 90.
                    m_iAnimationKind = 90;
                    m_txtBonusStageNum.text = "0";
                    break;

                // F
                case 'F':
                    break;

                // bonus
                case 90:
                    m_jpFrame.SetActive(false);
                    // The stage counter rises on every bonus spin, but setup runs only on the
                    // first one, while m_bBonus is still false.
                    m_txtBonusStageNum.text = (int.Parse(m_txtBonusStageNum.text) + 1).ToString();

                    if (!m_bBonus)
                    {
                        m_tweenStage.move(10);
                        m_bBonus = true;
                        m_aniManager.setCameraOrthographic(true);
                        m_bonusManager.init();
                        m_bgManage.setActive(false);
                        CSoundPlayer._instance.PlayLoop(4, 0);
                    }
                    break;
            }

            // Always called last with the remaining result; the bar manager reads its first nine
            // characters as targets.
            m_barManagr.playRun(m_sResultData);
        }

        /// <summary>
        /// 檢查中獎
        /// </summary>
        private void checkWin()
        {
            string sWinCheckData = string.Empty;

            //初始化中獎種類
            m_iWinKind = 0;

            //初始化中獎直線
            m_iWinLine = 0;

            // Cells are column-major: characters 0 to 2 are column 0 from top to bottom, 3 to 5
            // column 1, and 6 to 8 column 2. Row 1 therefore compares 0, 3 and 6, and the
            // diagonals are 0, 4, 8 and 2, 4, 6. Only the first matching line in this order
            // counts.
            if (m_sResultData.Length >= 9)
            {
                sWinCheckData = m_sResultData.Substring(0, 9);

                //判斷中獎線
                //1橫線
                if (sWinCheckData[0] == sWinCheckData[3] && sWinCheckData[0] == sWinCheckData[6])
                {
                    // The symbol's hex digit is the win kind, so 'A' is 10 and 'B' is 11.
                    m_iWinKind = int.Parse(sWinCheckData[0].ToString(), NumberStyles.HexNumber);

                    m_iWinLine = 1;
                }
                //2橫線
                else if (sWinCheckData[1] == sWinCheckData[4] && sWinCheckData[1] == sWinCheckData[7])
                {
                    m_iWinKind = int.Parse(sWinCheckData[1].ToString(), NumberStyles.HexNumber);

                    m_iWinLine = 2;
                }
                //3橫線
                else if (sWinCheckData[2] == sWinCheckData[5] && sWinCheckData[2] == sWinCheckData[8])
                {
                    m_iWinKind = int.Parse(sWinCheckData[2].ToString(), NumberStyles.HexNumber);

                    m_iWinLine = 3;
                }
                //4斜線
                else if (sWinCheckData[0] == sWinCheckData[4] && sWinCheckData[0] == sWinCheckData[8])
                {
                    m_iWinKind = int.Parse(sWinCheckData[0].ToString(), NumberStyles.HexNumber);

                    m_iWinLine = 4;
                }
                //5斜線
                else if (sWinCheckData[2] == sWinCheckData[4] && sWinCheckData[2] == sWinCheckData[6])
                {
                    m_iWinKind = int.Parse(sWinCheckData[2].ToString(), NumberStyles.HexNumber);

                    m_iWinLine = 5;
                }
            }

            //發現中獎種類
            switch (m_iWinKind)
            {
                case 1:
                    // Jackpot kinds 1 to 3 show the win on the matching label and add it to the
                    // score. The label then flashes for 120 and message 45 is sent.
                    p_txtWinJP = m_aryTxtJP[0];
                    m_iTempJPMoney = p_txtWinJP._text;
                    p_txtWinJP._text = m_iWinMoney;
                    m_textNumberScore._text += p_txtWinJP._text;
                    p_txtWinJP.playFlash(120);
                    txWinJPEnd();
                    break;

                case 2:
                    p_txtWinJP = m_aryTxtJP[1];
                    m_iTempJPMoney = p_txtWinJP._text;
                    p_txtWinJP._text = m_iWinMoney;
                    m_textNumberScore._text += p_txtWinJP._text;
                    p_txtWinJP.playFlash(120);
                    txWinJPEnd();
                    break;

                case 3:
                    p_txtWinJP = m_aryTxtJP[2];
                    m_iTempJPMoney = p_txtWinJP._text;
                    p_txtWinJP._text = m_iWinMoney;
                    m_textNumberScore._text += p_txtWinJP._text;
                    p_txtWinJP.playFlash(120);
                    txWinJPEnd();
                    break;

                case 4:
                    // Kinds 4 to 10 pay a multiple of the total bet: a bet of 50 with kind 7 adds
                    // 750.
                    m_textNumberScore._text += m_gameControl.totalBetValue * 40;
                    break;

                case 5:
                    m_textNumberScore._text += m_gameControl.totalBetValue * 30;
                    break;

                case 6:
                    m_textNumberScore._text += m_gameControl.totalBetValue * 20;
                    break;

                case 7:
                    m_textNumberScore._text += m_gameControl.totalBetValue * 15;
                    break;

                case 8:
                    m_textNumberScore._text += m_gameControl.totalBetValue * 10;
                    break;

                case 9:
                    m_textNumberScore._text += m_gameControl.totalBetValue * 5;
                    break;

                case 10:
                    m_textNumberScore._text += m_gameControl.totalBetValue * 3;
                    break;

                case 11:
                    break;
            }

            // Kind 11 and boards with no line add nothing, so the score does not fade in.
            if (m_iWinKind != 11 && m_iWinKind != 0)
            {
                m_textNumberScore.setFadeIn();
            }
        }

        private void checkNext()
        {
            // Drops the board just scored.
            if (m_sResultData.Length >= 9)
            {
                m_sResultData = m_sResultData.Substring(9);
            }

            // Kind '1' defers payout: WuKong returns to Play itself or ends through a later
            // checkNext, which adds the pending score to scoreValue.
            if (m_iAnimationKind == '1')
            {
                setStep(enuStep.WuKong);
                return;
            }

            if (p_txtWinJP != null)
            {
                // Shows the pot after payout: a label that showed 500000 with a win of 120000
                // becomes 380000.
                p_txtWinJP._text = m_iTempJPMoney - m_iWinMoney;
            }

            // Moves the spin's accumulated score into the game control's score and clears the
            // display.
            m_gameControl.scoreValue += m_textNumberScore._text;
            m_textNumberScore._text = 0;
            m_textNumberScore.isEnabled = false;

            // Further boards in the same result spin again without a new bet; otherwise the game
            // moves to Score.
            if (m_sResultData.Length >= 9)
            {
                setStep(enuStep.Play);
            }
            else
            {
                setStep(enuStep.Score);
            }
        }

        /// <summary>
        /// 檢查自動轉動
        /// </summary>
        private void checkAutoBet()
        {
            // Called on entry to NewGame; it reuses the normal start path, including the bet and
            // money checks.
            if (m_gameControl.IsAutoBet(true))
            {
                onBtnStartClick();
            }
        }

        public void onBtnStartClick()
        {
            if (!m_bTestMode)
            {
                // Without a bet nothing happens and the buttons stay enabled.
                if (m_gameControl.totalBetValue <= 0)
                {
                    return;
                }

                if (!m_bTestMode)
                {
                    if (Lobby.BasicInfo.Money < m_gameControl.totalBetValue)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                        return;
                    }

                    // The bet is deducted locally before the server replies; onRunScoreEnd later
                    // replaces the balance with the final money from the result.
                    Lobby.BasicInfo.Money -= m_gameControl.totalBetValue;
                    Lobby.BasicInfo.BackEnabled = false;
                }

                // tx
                txPlaygame();

                // The reels start without targets. The result then supplies them through checkRun
                // and playRun(string).
                m_barManagr.playRun();
            }
            else
            {
                // Test mode skips charging and the network and takes a built-in result at once.
                rxResult(null);
            }

            m_gameControl.setBtnBetEnabled(false);
            m_gameControl.setBtnPlayEnabled(false);

            m_gameControl.m_HistoricalInfo._bPlaying = true;
        }

        private void onBtnAllStopClick(GameObject go)
        {
            // A null sender comes from the auto-bet stop in tick, so the click sound plays only on
            // a real press.
            if (go != null)
            {
                if (!m_bTestMode)
                {
                    SoundPlayer.PlaySound(m_gameControl.m_soundStop, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
                }
            }

            // Stops the three columns only during Play; in any other step the call has no effect.
            if (m_eStep == enuStep.Play)
            {
                m_barManagr.stop(0);
                m_barManagr.stop(1);
                m_barManagr.stop(2);
                m_btnAllStop.isEnabled = false;
            }
        }

        // 計費後
        private void onRunScoreEnd()
        {
            if (!m_bTestMode)
            {
                // The final balance reported with the result replaces the locally deducted one.
                if (Lobby.BasicInfo.Money != m_iFinalMoney)
                {
                    Lobby.BasicInfo.Money = m_iFinalMoney;
                }
            }

            // 歷史紀錄
            m_gameControl.m_HistoricalInfo.updateHistoricalData(m_bBonus, m_gameControl.totalBetValue, m_iWinMoney, 1);

            if (!m_bTestMode)
            {
                MissionAchieveNetwork.CheckEventStatus();
            }

            // Runs before BonusEnd clears m_bBonus, so a bonus game shifts the round labels and a
            // normal game increments the first one.
            updateRound(m_bBonus);

            if (m_bBonus)
            {
                // The dark pass fades up and down over 10 ticks each way, around the view swap at
                // BonusEnd tick 9.
                m_darkPass.play(10);
                setStep(enuStep.BonusEnd);

                m_tweenStage.move(5);
            }
            else
            {
                setStep(enuStep.NewGame);
            }
        }

        /// <summary>
        /// 初始除妖數
        /// </summary>
        private void initRound()
        {
            for (int i = 0; i < m_aryTxtRound.Length; i++)
            {
                m_aryTxtRound[i].text = "0";
            }
        }

        private void updateRound(bool bBonus)
        {
            if (bBonus)
            {
                // Walks backwards so each label copies its neighbour's old value before that value
                // is overwritten: "3","5","2" becomes "0","3","5" and the last value is dropped.
                for (int i = m_aryTxtRound.Length - 1; i >= 0; i--)
                {
                    if (i > 0)
                    {
                        m_aryTxtRound[i].text = m_aryTxtRound[i - 1].text;
                    }
                    else
                    {
                        m_aryTxtRound[i].text = "0";
                    }
                }
            }
            else
            {
                // Parses the first label's text as an integer, which initRound and
                // rxHistoricalInfo both keep numeric.
                m_aryTxtRound[0].text = (int.Parse(m_aryTxtRound[0].text) + 1).ToString();
            }
        }

        private void init3DCamera()
        {
            m_3Dcamera.enabled = true;
            // A render texture is assigned only when the camera has none, leaving any existing
            // target in place.
            if (m_3Dcamera.targetTexture == null)
            {
                m_3Dcamera.targetTexture = m_3DRednerTexture;
                RenderTexture.active = m_3DRednerTexture;
            }
        }

        #region 接Server

        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            // Skips the leading byte before the room fields.
            bt.position = 1;

            rxEnterRoom(bt);
        }

        public override void backToSelector()
        {
            CSoundPlayer._instance.StopLoop(0);
        }

        public override void NetworkHandle(ref byte[] data)
        {
            ByteArray bt = new ByteArray(data);

            // The first byte is the message type: 183 is round counts plus history, 184 is more
            // history, and 20 is a spin result. Other types are ignored.
            byte bType = bt.readUnsignedByte();

            switch (bType)
            {
                case 183:
                    rxHistoricalInfo(bt);
                    break;

                case 184:
                    m_gameControl.m_HistoricalInfo.recvHistoricalData(bt);
                    break;

                case 20:
                    rxResult(bt);
                    break;
            }
        }

        private void txPlaygame()
        {
            ByteArray bt = new ByteArray();

            // 03.MSG20_PLAY_GAME
            bt.writeByte(20);

            // The total bet follows type 20 as a 2-byte value.
            bt.writeI((int)m_gameControl.totalBetValue, 2);

            byte[] btArray = bt.ToArray();
            //直接在押注協議里，使用卡片
            Lobby.ItemPanel.UseDockCard(ref btArray);

            // The buffer is passed by ref to UseDockCard just before, so what is transmitted is
            // the array left after that call.
            GameNetworkMgr.Current.Transmit(btArray);
        }

        /// <summary>
        /// txWinJPEnd
        /// </summary>
        private void txWinJPEnd()
        {
            ByteArray bt = new ByteArray();

            // Message 45 has no payload; checkWin sends it for each jackpot win.
            bt.writeByte(45);

            GameNetworkMgr.Current.Transmit(bt.ToArray());
        }

        #endregion 接Server
    }
}
