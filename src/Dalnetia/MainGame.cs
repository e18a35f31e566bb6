/*
 * Runs one spin from bet to payout as a step machine over the rounds in
 * GameRoot.m_MainGameDataList. StartGame enters SETDATA, and the reel machine's finish event then
 * moves WILDOVER to SCROLL to LINE. After that, LINE, BONUSGAME, FREEGAME and GAMEOVER chain
 * through SwitchGameStep and per-frame Update checks. GAMEOVER advances GameDataIndex and either
 * loops back for the next round or finishes and triggers the score flash. The spin ends in
 * onScoreEnd, which the game control fires after the score run; it clears state and re-enables
 * play or auto-starts.
 */
using Dalnetia;
using UnityEngine;

namespace Dalnetia
{
    public class MainGame : MonoBehaviour
    {
        //connect to Root Script
        public GameRoot m_GameRoot;
        //Main Bar
        public CSlotBarMachine m_slotBarMachine;
        //Main Line Show Device
        public Line m_Line;
        //score show
        public CScoreNumber m_scoreNumber;
        //freegametimes
        public FreeGameTimes m_FreeGameTimes;
        //freegame bg
        public UIWidget m_texFreeGameBg;
        public UISprite m_spriteFreeGameFrame;
        //bonus logo
        public UISprite m_spriteBonusLogo;
        //bigFont save resource
        public UISprite m_spriteBigWin;

        /// <summary>
        /// Changed only through SwitchGameStep, whose entry actions run immediately and may chain
        /// into another step.
        /// </summary>
        private enuGameStep m_eGameStep;
        private int GameDataIndex;//index currently use

        /// <summary>
        /// Gates Update: StartGame sets it and onScoreEnd clears it.
        /// </summary>
        private bool IsMainGamePlay;

        // free game info
        private int m_FreeGameNum;

        private enum enuGameStep
        {
            SETDATA, WILDOVER, SCROLL, LINE, BONUSGAME, FREEGAME, GAMEOVER, FREE_DELAY,
        }

        // check in bonus game flag
        [HideInInspector]
        public bool m_bInit;

        void Awake()
        {
            m_texFreeGameBg.gameObject.SetActive(false);
            m_spriteFreeGameFrame.alpha = 0f;
            m_FreeGameTimes.gameObject.SetActive(false);
            // The reel machine's finish event is what advances WILDOVER to SCROLL and SCROLL to
            // LINE.
            m_slotBarMachine.m_funFinish += onSlotBarFinish;
            m_scoreNumber.init(new Vector2(-200, 50), new Vector2(0, -288));
            // Main-game widget whose alpha is cross-faded against the bonus game.
            this.m_mainGameWidget = base.GetComponent<UIWidget>();
            this.m_bInit = true;
        }

        // Use this for initialization
        void Start()
        {
            setBtnEnable(true);
            // onScoreEnd runs when the game control finishes running the score, which closes the
            // whole spin.
            m_GameRoot.m_GameControl.onRunScoreEnd.Add(new EventDelegate(onScoreEnd));
        }

        #region local var for bonus game step
        /// <summary>
        /// Set when a bonus game starts during this spin; GAMEOVER passes it to
        /// updateHistoricalData and then clears it.
        /// </summary>
        private bool m_bInBonusFlag = false;
        private int m_iBonusStep = 0;
        #endregion

        private UIWidget m_mainGameWidget;
        /// <summary>
        /// Frame counter shared by SCROLL, LINE, the bonus steps, the free-game intro, GAMEOVER and
        /// FREE_DELAY; each of them resets it on entry.
        /// </summary>
        private int m_iTickTime = 0;
        private static int INT_RUN_TIME;
        private static int INT_FREE_DELAY;
        // Update is called once per frame
        void Update()
        {
            if (!IsMainGamePlay)
                return;
            switch (m_eGameStep)
            {
                case enuGameStep.SETDATA:
                    break;
                case enuGameStep.SCROLL:
                    if (!m_GameRoot.m_bServerResult)
                    {
                        // While the server result is pending, counts up to 45 frames of spinning;
                        // setSlotAutoStop subtracts this count from 45.
                        if (m_iTickTime < 45)
                            m_iTickTime++;
                    }
                    break;
                case enuGameStep.LINE:
                    // If the index has run past the round list, the step is abandoned for
                    // GAMEOVER.
                    if (GameDataIndex >= m_GameRoot.m_MainGameDataList.Count)
                    {
                        Debug.Log("[Dalnetia.MainGame] GameDataIndex異常");
                        SwitchGameStep(enuGameStep.GAMEOVER);
                        return;
                    }
                    if (m_GameRoot.m_MainGameDataList[GameDataIndex].m_iFullType != 0)
                    {
                        // Full-type round timeline: ticks 0-15 fade the big-win sprite in (tick 9
                        // gives 0.6), and ticks 16-30 keep the computed alpha at or above 1. Tick
                        // 40 hides the sprite and starts the score. After that, the step waits for
                        // the score count to finish.
                        if (m_iTickTime <= 15 * 2 + 10)
                        {
                            if (m_iTickTime <= 15)
                            {
                                m_spriteBigWin.alpha = m_iTickTime / 15f;
                            }
                            else if (m_iTickTime <= 15 * 2)
                            {
                                m_spriteBigWin.alpha = 1 - ((m_iTickTime - 15 * 2) / 10f);
                            }
                            else if (m_iTickTime == 15 * 2 + 10)
                            {
                                m_spriteBigWin.gameObject.SetActive(false);
                                SetScore();
                            }
                            m_iTickTime++;
                        }
                        else if (!m_scoreNumber.isRun())
                        {
                            // Free rounds pay double: a GameMoney of 500 adds 1000 to the total.
                            if (m_GameRoot.m_MainGameDataList[GameDataIndex].IsFreeGame)
                            {
                                AddTotalGameMoney(m_GameRoot.m_MainGameDataList[GameDataIndex].GameMoney * 2);
                            }
                            else
                            {
                                AddTotalGameMoney(m_GameRoot.m_MainGameDataList[GameDataIndex].GameMoney);
                            }
                            SwitchGameStep(enuGameStep.BONUSGAME);
                        }
                    }
                    else if (m_Line.isLineLoop())
                    {
                        // For line wins, Line calls SetScore on entering its loop stage, so this
                        // waits for that stage and for the score count to end before paying out.
                        if (!m_scoreNumber.isRun())
                        {
                            if (m_GameRoot.m_MainGameDataList[GameDataIndex].IsFreeGame)
                            {
                                AddTotalGameMoney(m_GameRoot.m_MainGameDataList[GameDataIndex].GameMoney * 2);
                            }
                            else
                            {
                                AddTotalGameMoney(m_GameRoot.m_MainGameDataList[GameDataIndex].GameMoney);
                            }
                            SwitchGameStep(enuGameStep.BONUSGAME);
                        }
                    }
                    break;
                case enuGameStep.BONUSGAME:
                    updateBonusStep();
                    break;
                case enuGameStep.FREEGAME:
                    if (GameDataIndex >= m_GameRoot.m_MainGameDataList.Count)
                    {
                        Debug.Log("[Dalnetia.MainGame] GameDataIndex異常");
                        SwitchGameStep(enuGameStep.GAMEOVER);
                        return;
                    }
                    // SetFreeGame runs each frame until its 60-frame intro completes; then the
                    // round ends.
                    if (m_GameRoot.m_MainGameDataList[GameDataIndex].FreeGameNum > 0)
                    {
                        //loop here
                        if (SetFreeGame(m_GameRoot.m_MainGameDataList[GameDataIndex].FreeGameNum))
                        {
                            SwitchGameStep(enuGameStep.GAMEOVER);
                            if (m_GameRoot.m_MainGameDataList[GameDataIndex].IsFreeGame)
                            {
                                m_FreeGameTimes.SetFreeGameTimes(m_FreeGameNum);
                                if (m_FreeGameNum > 0)
                                    m_FreeGameNum--;
                            }
                        }
                    }
                    break;
                case enuGameStep.GAMEOVER:
                    // Runs once after the last round. The free-game background must first fade out
                    // (isFreeGameOver lowers it each frame), and incrementing m_iTickTime prevents
                    // a repeat.
                    if (GameDataIndex >= m_GameRoot.m_MainGameDataList.Count
                        && isFreeGameOver() && m_iTickTime == 0)
                    {
                        m_GameRoot.m_GameControl.RunScoreAfterFlash();
                        if (m_GameRoot.m_GameControl.scoreValue > 0)
                            m_GameRoot.m_WinShow.FadeIn(5, m_GameRoot.m_GameControl.scoreValue, m_GameRoot.m_GameControl.m_eBigWinType);
                        m_iTickTime++;
                    }
                    break;
                case enuGameStep.FREE_DELAY:
                    // Holds for 15 frames between consecutive free rounds before the next reel
                    // reset.
                    if (m_iTickTime >= 15)
                    {
                        SwitchGameStep(enuGameStep.WILDOVER);
                    }
                    else
                    {
                        m_iTickTime++;
                    }
                    break;
            }
        }

        #region event

        void onScoreEnd()
        {
            // Outside test mode, the lobby's money is overwritten with the server's figure when
            // the two differ.
            if (!GameRoot.TestMode)
            {
                if (XMain.instance.lobby != null)
                {
                    if (Lobby.BasicInfo.Money != m_GameRoot.m_iServerPlayerMoney)
                        Lobby.BasicInfo.Money = m_GameRoot.m_iServerPlayerMoney;
                }
            }
            // Resets the spin so that the next StartGame begins at round 0 and Update stays idle.
            m_GameRoot.TotalGameMoney = 0;
            GameDataIndex = 0;
            IsMainGamePlay = false;
            m_GameRoot.m_bDone = true;

            // After the mission check, buttons are re-enabled only if AutoStartGame does not start
            // another spin.
            MissionAchieveNetwork.CheckEventStatus();
            //auto play
            if (!m_GameRoot.AutoStartGame())
                setBtnEnable(true);
        }

        #endregion

        void SwitchGameStep(enuGameStep e_eGameStep)
        {
            m_eGameStep = e_eGameStep;
            switch (e_eGameStep)
            {
                case enuGameStep.SETDATA:
                    GameDataIndex = 0;
                    // SETDATA is transient: it resets the round index and immediately enters
                    // WILDOVER, and the finish of that reel reset leads to SCROLL.
                    SwitchGameStep(enuGameStep.WILDOVER);//clone SetData step-->change to wild due to effect
                    break;
                case enuGameStep.WILDOVER:
                    m_slotBarMachine.resetWildOver();
                    break;
                case enuGameStep.SCROLL:
                    m_iTickTime = 0;

                    // Without a server result the reels spin freely. With one, the round's icons
                    // are set, auto-stop is set to 45 ticks, and the free-game counter flashes if
                    // the free background is showing.
                    if (m_GameRoot.m_bServerResult == false)
                    {
                        m_slotBarMachine.play();
                    }
                    else if (GameDataIndex >= 0 && GameDataIndex < m_GameRoot.m_MainGameDataList.Count)
                    {
                        m_slotBarMachine.play(m_GameRoot.m_MainGameDataList[GameDataIndex].IconsData);
                        m_slotBarMachine.setAutoStopTick(45, m_GameRoot.m_GameControl.IsTurbo());
                        
                        if (m_texFreeGameBg.gameObject.activeSelf)
                            m_FreeGameTimes.playFlash(m_GameRoot.m_GameControl.IsTurbo());
                    }
                    break;
                case enuGameStep.LINE:
                    if (m_FreeGameTimes.gameObject.activeSelf)
                        m_FreeGameTimes.gameObject.SetActive(false);
                    // Three outcomes: a full-type win runs the big-win timeline in Update, line
                    // wins are handed to Line one by one, and a round with neither goes straight
                    // to BONUSGAME.
                    if (m_GameRoot.m_MainGameDataList[GameDataIndex].m_iFullType != 0)
                    {
                        m_spriteBigWin.gameObject.SetActive(true);
                        m_spriteBigWin.alpha = 0;
                        m_iTickTime = 0;
                    }
                    else if (m_GameRoot.m_MainGameDataList[GameDataIndex].m_LineData.Count > 0)
                    {
                        for (int a = 0; a < m_GameRoot.m_MainGameDataList[GameDataIndex].m_LineData.Count; a++)
                        {
                            // Only the last line passes true, which starts Line's animation and
                            // its wild-icon marking after all lines are recorded.
                            if (a == m_GameRoot.m_MainGameDataList[GameDataIndex].m_LineData.Count - 1)
                            {
                                m_Line.SetShowLine(m_GameRoot.m_MainGameDataList[GameDataIndex].m_LineData[a], true);
                            }
                            else
                            {
                                m_Line.SetShowLine(m_GameRoot.m_MainGameDataList[GameDataIndex].m_LineData[a], false);
                            }
                        }
                    }
                    else
                    {
                        SwitchGameStep(enuGameStep.BONUSGAME);
                    }
                    break;
                case enuGameStep.BONUSGAME:
                    if (m_GameRoot.m_MainGameDataList[GameDataIndex].m_BonusGameList.Count > 0)
                    {
                        // Lines and reel icons are cleared before the bonus intro starts.
                        m_Line.ForceCloseLine();
                        m_slotBarMachine.resetSlot();

                        m_bInBonusFlag = true;
                        setBonusStep(1);
                    }
                    else
                        SwitchGameStep(enuGameStep.FREEGAME);
                    break;
                case enuGameStep.FREEGAME:
                    // On a free-spin award, the background is set up at alpha 0 for SetFreeGame to
                    // fade in, and the reels are put into free mode.
                    if (m_GameRoot.m_MainGameDataList[GameDataIndex].FreeGameNum > 0)
                    {
                        m_Line.ForceCloseLine();
                        m_slotBarMachine.resetSlot();
                        m_texFreeGameBg.gameObject.SetActive(true);
                        m_texFreeGameBg.alpha = 0;
                        m_iTickTime = 0;
                        m_FreeGameTimes.gameObject.SetActive(true);
                        m_slotBarMachine.m_bFreeMode = true;
                    }
                    else
                    {
                        // In a free round with no new award, one remaining free spin is used up
                        // and the new count is shown.
                        if (m_GameRoot.m_MainGameDataList[GameDataIndex].IsFreeGame)
                        {
                            m_Line.ForceCloseLine();
                            //Free Game 尚未結束不能顯示其他次數
                            m_FreeGameTimes.SetFreeGameTimes(m_FreeGameNum);
                            if (m_FreeGameNum > 0)
                                m_FreeGameNum--;
                        }
                        SwitchGameStep(enuGameStep.GAMEOVER);
                    }
                    break;
                case enuGameStep.GAMEOVER:
                    // Advances to the next round. The entry at index 1 resets the reels at once,
                    // while later entries first pause in FREE_DELAY.
                    GameDataIndex++;
                    if (GameDataIndex < m_GameRoot.m_MainGameDataList.Count)
                    {
                        if (GameDataIndex == 1)
                        {
                            SwitchGameStep(enuGameStep.WILDOVER);
                        }
                        else
                        {
                            SwitchGameStep(enuGameStep.FREE_DELAY);
                        }
                    }
                    else
                    {
                        // When the last round is done, tick 0 lets Update's GAMEOVER branch run
                        // the score flash once. Music and free mode are restored if free or bonus
                        // play took place.
                        m_iTickTime = 0;

                        #region main free game flow
                        //if in free or in bonus
                        if (m_texFreeGameBg.gameObject.activeSelf)
                        {
                            CSoundPlayer._instance.PlayLoop(0, 0);
                            m_slotBarMachine.m_bFreeMode = false;
                        }
                        else if (m_bInBonusFlag)
                            CSoundPlayer._instance.PlayLoop(0, 0);
                        #endregion

                        m_GameRoot.updateHistoricalData(m_bInBonusFlag);
                        m_bInBonusFlag = false;

                        //Debug log
                        if (!GameRoot.TestMode)
                        {
                            // Outside test mode, the client total is checked against the server's
                            // win; on a mismatch it is logged and the server's value is used.
                            if (m_GameRoot.TotalGameMoney != m_GameRoot.m_iServerReturnGetMoney)
                            {
                                m_GameRoot.PostCloudLog("<MainGame> Error Score", "Bet = " + m_GameRoot.m_GameControl.totalBetValue + ", SM = " + m_GameRoot.m_iServerReturnGetMoney + " , CM = " + m_GameRoot.TotalGameMoney);
                                m_GameRoot.TotalGameMoney = m_GameRoot.m_iServerReturnGetMoney;
                            }
                        }
                    }
                    break;
                case enuGameStep.FREE_DELAY:
                    this.m_iTickTime = 0;
                    break;
            }
        }

        void AddTotalGameMoney(long Money)
        {
            m_GameRoot.TotalGameMoney += Money;
            // Keeps the game control's score in step with the running total.
            m_GameRoot.m_GameControl.scoreValue = m_GameRoot.TotalGameMoney;
        }

        #region bonus game step control

        void setBonusStep(int iBonusStep)
        {
            // Every bonus step resets the shared tick counter. Step 1 plays the intro, builds the
            // bonus game for this round and subscribes BonusCallBack to its end event. Step 3
            // starts the return with the main widget at alpha 0. Steps 0 and 2 need no setup.
            this.m_iBonusStep = iBonusStep;
            m_iTickTime = 0;
            switch (this.m_iBonusStep)
            {
                case 0:
                    break;
                case 1:
                    CSoundPlayer._instance.PlayOnce(11);
                    CSoundPlayer._instance.PlayLoop(10, 0);
                    m_slotBarMachine.setBonusIcon();
                    m_GameRoot.CreateBonusGame(this.GameDataIndex);
                    m_GameRoot.m_BonusGame.m_funEndEvent += BonusCallBack;
                    m_spriteBonusLogo.gameObject.SetActive(true);
                    m_spriteBonusLogo.alpha = 0;
                    break;
                case 2:
                    break;
                case 3:
                    this.m_mainGameWidget.alpha = 0;
                    break;
            }
        }

        void updateBonusStep()
        {
            switch (m_iBonusStep)
            {
                case 0:
                    break;
                case 1:
                    // Step 1 lasts 50 frames, and the logo fades in over ticks 16-30 (tick 21
                    // gives 0.4).
                    if (m_iTickTime < 50)
                    {
                        if (m_iTickTime > 15)
                        {
                            if (m_spriteBonusLogo.alpha < 1f)
                                m_spriteBonusLogo.alpha = (m_iTickTime - 15) / 15f;
                        }
                        m_iTickTime++;
                    }
                    else
                        setBonusStep(2);
                    break;
                case 2:
                    // Step 2 cross-fades over 30 frames. At tick 30 the bonus is fully visible,
                    // the main object is deactivated (which halts this Update) and the bonus game
                    // starts. Step 0 then idles until BonusCallBack.
                    m_GameRoot.m_BonusGame._alpha = m_iTickTime / 30f;
                    m_mainGameWidget.alpha = 1 - m_iTickTime / 30f;
                    if (m_GameRoot.m_BonusGame._alpha == 1)
                    {
                        m_slotBarMachine.resetSlot();
                        this.gameObject.SetActive(false);
                        m_GameRoot.m_BonusGame.start();
                        setBonusStep(0);
                    }
                    else
                    {
                        m_iTickTime++;
                    }
                    break;
                case 3:
                    // Step 3 fades the main game back in over 30 frames; then the bonus game is
                    // destroyed and the free-game check follows.
                    m_mainGameWidget.alpha = m_iTickTime / 30f;
                    m_GameRoot.m_BonusGame._alpha = 1 - m_iTickTime / 30f;
                    if (m_mainGameWidget.alpha >= 1)
                    {
                        m_GameRoot.DestroyBonusGame();
                        SwitchGameStep(enuGameStep.FREEGAME);
                    }
                    else
                    {
                        m_iTickTime++;
                    }
                    break;
            }
        }

        void BonusCallBack(int iMoney)
        {
            // Adds the bonus win and reactivates the main object so Update resumes; then the
            // return fade begins.
            AddTotalGameMoney(iMoney);
            this.gameObject.SetActive(true);
            m_spriteBonusLogo.gameObject.SetActive(false);

            setBonusStep(3);
        }

        #endregion

        bool SetFreeGame(int FreeGameNum)
        {
            // Called each frame while in FREEGAME. Tick 0 plays the sounds, sets free icons and
            // shows the count. The background gains 0.04 per frame until it reaches 1, about 25
            // frames. At tick 60 the award is added to m_FreeGameNum, and returning true ends the
            // step.
            if (m_iTickTime == 0)
            {
                CSoundPlayer._instance.PlayOnce(9);
                CSoundPlayer._instance.PlayLoop(8, 0);
                m_slotBarMachine.setFreeIcon();
                m_FreeGameTimes.SetFreeGameTimes(FreeGameNum);
                m_FreeGameTimes.playFlash(m_GameRoot.m_GameControl.IsTurbo());
            }
            else if (m_iTickTime >= 60)
            {
                m_FreeGameNum += FreeGameNum;
                return true;
            }
            if (m_texFreeGameBg.alpha < 1)
            {
                m_texFreeGameBg.alpha += 0.04f;
                m_spriteFreeGameFrame.alpha = m_texFreeGameBg.alpha;
            }
            m_iTickTime++;
            return false;
        }

        bool isFreeGameOver()
        {
            //start
            if (m_texFreeGameBg.alpha > 0f)
            {
                m_texFreeGameBg.alpha -= 0.05f;
                m_spriteFreeGameFrame.alpha = m_texFreeGameBg.alpha;
                if (m_texFreeGameBg.alpha <= 0)
                    m_texFreeGameBg.gameObject.SetActive(false);
                return false;
            }
            return true;
        }

        public void SetScore()
        {
            // Called by Line when it enters its loop stage and by the big-win timeline at tick 40;
            // the current round's free flag goes along with its win.
            m_scoreNumber.setNumber(m_GameRoot.m_MainGameDataList[GameDataIndex].GameMoney,
                m_GameRoot.m_MainGameDataList[GameDataIndex].IsFreeGame);
            m_scoreNumber.setStep(CScoreNumber.enuStep.FadeIn);
        }

        public void StartGame()
        {
            // Closes any lines left from the last spin before resetting to SETDATA. Outside test
            // mode, the lobby balance is reduced by BaseBet times 100; for example, BaseBet 2
            // takes 200.
            m_Line.ForceCloseLine();
            SwitchGameStep(enuGameStep.SETDATA);
            IsMainGamePlay = true;
            if (!GameRoot.TestMode)
            {
                Lobby.BasicInfo.Money -= m_GameRoot.BaseBet * 100;
            }
        }

        private void onSlotBarFinish()
        {
            // Reel-finish events matter only in these two steps and are ignored otherwise.
            if (m_eGameStep == enuGameStep.SCROLL)
            {
                SwitchGameStep(enuGameStep.LINE);
            }
            else if (m_eGameStep == enuGameStep.WILDOVER)
            {
                SwitchGameStep(enuGameStep.SCROLL);
            }
        }

        public void setBtnEnable(bool enable)
        {
            // Play stays disabled while BaseBet is 0, whatever enable is.
            if (m_GameRoot.BaseBet == 0)
            {
                m_GameRoot.m_GameControl.setBtnPlayEnabled(false);
            }
            else
            {
                m_GameRoot.m_GameControl.setBtnPlayEnabled(enable);
            }
            // The bet button and the lobby back control follow enable directly.
            m_GameRoot.m_GameControl.setBtnBetEnabled(enable);
            if (!GameRoot.TestMode)
            {
                Lobby.BasicInfo.BackEnabled = enable;
            }
        }

        public void setSlotAutoStop()
        {
            // Acts only during SCROLL: sets the round's icons as targets and passes the ticks left
            // out of 45 to auto-stop. For example, 20 frames already spun leaves 25.
            if (m_eGameStep == enuGameStep.SCROLL)
            {
                //all need setting again
                m_slotBarMachine.setTarget(m_GameRoot.m_MainGameDataList[GameDataIndex].IconsData);
                m_slotBarMachine.setAutoStopTick(45 - m_iTickTime, m_GameRoot.m_GameControl.IsTurbo());
            }
        }

    }
}
