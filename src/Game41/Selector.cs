/*
 * Runs the selection part of one bonus round as a frame-driven state machine over SelectRow
 * objects created from a prefab, one per entry in SelectRowPosY. SetSelectorInit builds and opens
 * the rows, and the caller then starts each round with SetSelectStart. Update polls the current
 * state every frame, while SwitchStatus runs the one-time setup for the state it enters. Rows
 * report back only through three callbacks that raise shared counters for checked rows, selectable
 * rows and finished selections, and most states wait for one of those counters to reach a target.
 * After the selection the results are revealed, then the score, game over, level up, unlock and
 * max level messages are shown in that fixed order through ShowScoreMgr, and finally
 * m_bIsRoundOver is raised for the caller to poll.
 */
using UnityEngine;
namespace Game41
{
    public class Selector : MonoBehaviour
    {
        /// <summary>
        /// Supplies the per-round data: each m_RoundList entry carries the score, game over, level
        /// up, unlock and max level flags, the round money, and per-row TargetNumber and BallResult
        /// arrays; m_bIsAutoPlay sets the selection time budget.
        /// </summary>
        public BonusGame m_BonusGame;
        public BonusRoundMgr m_BonusRoundMgr;
        /// <summary>
        /// Shows the score or message banner for each check state; ShowScoreOver is polled to learn
        /// when a banner has finished.
        /// </summary>
        public ShowScoreMgr m_ShowScoreMgr;
        /// <summary>
        /// Countdown for the selection phase; once IsStop reports true, rows still selecting are
        /// moved automatically.
        /// </summary>
        public AutoTimer m_BonusAutoTimer;
        /// <summary>
        /// Time budget handed to the auto timer, computed when entering START: a base of 5 in auto
        /// play or 6 otherwise, plus 1 or 2 for each playing row.
        /// </summary>
        private int m_iMaxAutoTime;
        /// <summary>
        /// Turns the clamped viewport mouse position into a world point for the rows to follow.
        /// </summary>
        public Camera m_Camera;
        /// <summary>
        /// One-shot flag set on entering START, so the timer and the round banner are set up only
        /// on the first Update of that state.
        /// </summary>
        private bool m_bIsSetBonusRoundShow;

        //選擇欄
        public GameObject m_SelectRowPrefab;
        /// <summary>
        /// Filled in SetSelectorInit; index i here lines up with index i of SelectRowPosY,
        /// m_NewBonusBallRow and the per-row arrays of the round data (_Level, _Result,
        /// TargetNumber, BallResult).
        /// </summary>
        private SelectRow[] m_SelectRow;
        /// <summary>
        /// Parallel to m_SelectRow and must be at least as long as SelectRowPosY, because OPEN and
        /// DesstorySelectRow index it by row index.
        /// </summary>
        public NewBonusBall[] m_NewBonusBallRow;

        /// <summary>
        /// States in the order a round moves through them. SETDATA has no setup and no Update case,
        /// so the selector waits there until SetSelectStart moves it to START.
        /// </summary>
        public enum enuStatus
        {
            INIT,     //初始化
            OPEN,     //開啟
            SETDATA,  //設定資料
            START, //開始
            SELECT,//選擇
            SETRESULT, //計算結果
            CHECKSCORE, //檢查是否派彩
            CHECKGAMEOVER,
            CHECKUNLOCK,
            CHECKLEVELUP,
            CHECKMAXLEVEL,
            RESULT, //結果
            OVER //完成
        }

        /// <summary>
        /// Update has no INIT case, so nothing runs before SetSelectorInit.
        /// </summary>
        public enuStatus m_enuStatus = enuStatus.INIT;

        Vector3 MousePos = new Vector3();
        /// <summary>
        /// Its length sets how many rows are created.
        /// </summary>
        public float[] SelectRowPosY;    //三欄Y軸起始位置
        /// <summary>
        /// Number of rows whose round data has both _Result and _Level above zero; recounted on
        /// each START.
        /// </summary>
        private int PlayRowCount;//遊戲欄位總數
        /// <summary>
        /// Raised by the rows' m_CanSelect callback, and also in START for rows that are already in
        /// SELECT status.
        /// </summary>
        private int RowCanSlectCount;//可選欄位數
        private int LevelUpRowCount;//升級欄位數
        private int UnLockRowCount;//解鎖欄位數
        /// <summary>
        /// Reset to -1 on entering CHECKUNLOCK, so the first unlocked row lands right after the
        /// playing rows.
        /// </summary>
        private int UnLockRowIndex = -1;  //解鎖欄位索引
        /// <summary>
        /// While true, SELECT feeds the mouse position to the rows; it is cleared once the timer
        /// forces auto moves or all selections are done.
        /// </summary>
        private bool m_bIsSelectMove; //判斷選擇欄是否可動
        /// <summary>
        /// Raised by each row's m_SelectDone callback; SELECT ends when it equals PlayRowCount.
        /// </summary>
        private int m_iSelectDoneCount; //已選擇欄位數
        /// <summary>
        /// Frame counter shared by every state and reset on each state entry. In the check states
        /// it counts to 31 before the banner appears, and a later reset to 0 marks that the awarded
        /// rows were handled.
        /// </summary>
        private int Timer;//計數用

        //獎勵處理
        private bool m_bIsSetShowScoreMgr; //是否設置顯示派彩
        /// <summary>
        /// Reset to 0 on entering CHECKSCORE, so the value shown is this round's money only.
        /// </summary>
        private long m_iRoundScore; //該回合分數
        /// <summary>
        /// Counted in Update calls of the OVER state: 2 when any award was shown this round, 4
        /// otherwise.
        /// </summary>
        private int m_fAwardDelayMaxTime = 2;   //獎勵延遲秒數
        /// <summary>
        /// Cleared on entering RESULT and set by any check state that marks a row, so it covers
        /// every award of the round.
        /// </summary>
        private bool IsGetAward;      //是否派彩
        /// <summary>
        /// Zero-based. Round 0 starts every row fresh, and the banner shows m_RoundIndex + 1.
        /// </summary>
        private int m_RoundIndex = -1; //回合編號
        /// <summary>
        /// Polled by the caller; set only after OVER's delay has passed, and cleared by
        /// SetSelectStart.
        /// </summary>
        public bool m_bIsRoundOver = false;
        private MainGameData.BonusGameRoundData m_BonusGameRoundData;
        int i, j;
        /// <summary>
        /// Raised by each row's m_CheckRow callback. Each state that waits on it resets it on entry
        /// and compares it with its own target.
        /// </summary>
        int CheckRowCount; //需檢查欄位數
        private static int MessageDelayTime;//訊息顯示延遲時間

        void Update()
        {
            // Each case only waits and picks the next state, while entry work lives in
            // SwitchStatus, so a case starts running on the frame after its SwitchStatus call.
            switch (m_enuStatus)
            {
                case enuStatus.OPEN:
                    // Each opened row reports once through m_CheckRow; using >= also lets the
                    // state pass if extra reports arrive.
                    if (CheckRowCount >= SelectRowPosY.Length)
                    {
                        SwitchStatus(enuStatus.SETDATA);
                    }
                    break;
                case enuStatus.START:
                    // Waits until every playing row has reported that it can be selected.
                    if ((RowCanSlectCount == PlayRowCount))
                    {
                        if (m_bIsSetBonusRoundShow)
                        {
                            m_BonusAutoTimer.SetMaxTime(m_iMaxAutoTime);
                            // The banner shows the round number counting from 1.
                            m_BonusRoundMgr.SetBonusRound(m_RoundIndex + 1);
                            m_bIsSetBonusRoundShow = false;
                        }
                        else
                        {
                            if(m_BonusRoundMgr.IsBonusRoundOver())
                            {
                                Timer++;
                                // The equality test means exactly three frames after the banner
                                // ends, since Timer was reset to 0 on entering START.
                                if (Timer == 3) { SwitchStatus(enuStatus.SELECT); }
                            }
                        }
                    }
                    break;
                case enuStatus.SELECT:
                    // All playing rows have finished choosing, either by the player or by auto
                    // move.
                    if (m_iSelectDoneCount == PlayRowCount)
                    {
                        SwitchStatus(enuStatus.RESULT);
                        m_bIsSelectMove = false;
                    }
                    else
                    {
                        if (m_bIsSelectMove == true)
                        {
                            // The timer ran out: force the remaining rows to move, and stop
                            // following the mouse for the rest of this state.
                            if (m_BonusAutoTimer.IsStop())
                            {
                                SetRowSelectAutoMove();
                                m_bIsSelectMove = false;
                            }
                            else
                            {
                                MousePos = Input.mousePosition;
                                // Divides by the screen size and clamps to 0..1, so a pointer
                                // outside the window is pinned to the nearest edge; for example, x
                                // 960 on a 1920-wide screen gives 0.5.
                                MousePos.x = Mathf.Clamp01(MousePos.x / Screen.width);
                                MousePos.y = Mathf.Clamp01(MousePos.y / Screen.height);

                                // Every row gets the point, and each row decides whether to react
                                // to it.
                                for (i = 0; i < m_SelectRow.Length; i++)
                                {
                                    m_SelectRow[i].SetSelectPos(m_Camera.ViewportToWorldPoint(MousePos));
                                }
                            }
                        }
                    }
                    break;
                case enuStatus.RESULT:
                    // Each row given a result reports through m_CheckRow once its reveal ends.
                    if (CheckRowCount == PlayRowCount)
                    {
                        SwitchStatus(enuStatus.SETRESULT);
                    }
                    break;
                case enuStatus.SETRESULT:
                    // Rows report a second time in this state; after that, Timer > 2 adds a pause
                    // of three frames before the score check.
                    if (CheckRowCount == PlayRowCount)
                    {
                        Timer++;
                        if (Timer > 2)
                        {
                            SwitchStatus(enuStatus.CHECKSCORE);
                        }
                    }
                    break;
                case enuStatus.CHECKSCORE:
                    // All the check states share one pattern. While the banner flag is set, count
                    // 31 frames and then start the banner. After the banner ends, clear the
                    // awarded rows and reset Timer to 0. On a later frame, with Timer at 0 and the
                    // banner over, move on.
                    if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasScore)
                    {
                        if (m_bIsSetShowScoreMgr)
                        {
                            // Timer is raised before any Timer == 0 test is reached, so the 0 set
                            // on entry cannot trigger the move on during the first frame.
                            Timer++;
                            if (Timer > 30)
                            {
                                // m_iRoundScore was set to 0 on entry, so after this line it holds
                                // only this round's money.
                                m_iRoundScore += m_BonusGame.m_RoundList[m_RoundIndex].m_iRoundMoney;
                                SoundMgr.m_Instance.PlaySound(24);
                                m_ShowScoreMgr.SetShowScore(m_iRoundScore, ShowScoreMgr.enuShowType.SCORE);
                                m_bIsSetShowScoreMgr = false;
                            }
                        }

                        // Timer stays above 30 after the banner starts, because it is raised only
                        // while the flag is set.
                        if (m_ShowScoreMgr.ShowScoreOver() && Timer > 30)
                        {
                           
                            for (i = 0; i < m_SelectRow.Length; i++)
                            {
                                // Only rows that have both finished their award animation and
                                // scored are cleared.
                                if (m_SelectRow[i].m_bAwardFinish == true && m_SelectRow[i].IsGetScore)
                                {
                                    m_SelectRow[i].SetGetAward(false);
                                }
                            }
                            Timer = 0;
                        }
                        else
                        {
                            // Reached on the frame after the reset to 0 above, since Timer is no
                            // longer raised in this state.
                            if (m_ShowScoreMgr.ShowScoreOver() && Timer == 0)
                            {
                                SwitchStatus(enuStatus.CHECKGAMEOVER);
                            }
                        }
                    }
                    else
                    {
                        // No score this round, so go straight to the game over check.
                        SwitchStatus(enuStatus.CHECKGAMEOVER);
                    }
                    break;
                case enuStatus.CHECKGAMEOVER:
                    if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasGameOver)
                    {
                        if (m_bIsSetShowScoreMgr)
                        {
                            Timer++;
                            if (Timer > 30)
                            {
                                m_ShowScoreMgr.SetShowScore(0, ShowScoreMgr.enuShowType.GAMEOVER);
                                m_bIsSetShowScoreMgr = false;
                            }
                        }

                        if (m_ShowScoreMgr.ShowScoreOver() && Timer > 30)
                        {

                            // Uses a local counter r rather than the shared field i, because
                            // SwitchStatus(OVER) inside this loop runs its own loop over i and
                            // would otherwise change this loop's index.
                            for (int r = 0; r < m_SelectRow.Length; r++)
                            {
                                if (m_SelectRow[r].m_bAwardFinish == true && m_SelectRow[r].IsGameOver)
                                {
                                    m_SelectRow[r].SetGetAward(false);
                                    // A game over row ends the round here and skips level up,
                                    // unlock and max level. The loop and the Timer reset still
                                    // finish, and Update enters the OVER case on the next frame.
                                    SwitchStatus(enuStatus.OVER);
                                }
                            }
                            Timer = 0;
                        }
                        else
                        {
                            // No row ended the game, so continue with level ups.
                            if (m_ShowScoreMgr.ShowScoreOver() && Timer == 0)
                            {
                                SwitchStatus(enuStatus.CHECKLEVELUP);
                            }
                        }
                    }
                    else
                    {
                        SwitchStatus(enuStatus.CHECKLEVELUP);
                    }
                    break;
                case enuStatus.CHECKLEVELUP:
                    if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasLevelUp)
                    {
                        if (m_bIsSetShowScoreMgr)
                        {
                            Timer++;
                            if (Timer > 30)
                            {
                                m_ShowScoreMgr.SetShowScore(0, ShowScoreMgr.enuShowType.LEVELUP);
                                m_bIsSetShowScoreMgr = false;
                            }
                        }

                        //顯示升級訊息
                        if (m_ShowScoreMgr.ShowScoreOver() && Timer > 30)
                        {
                            for (i = 0; i < m_SelectRow.Length; i++)
                            {
                                if (m_SelectRow[i].m_bAwardFinish == true && m_SelectRow[i].IsLevelUp)
                                {
                                    m_SelectRow[i].SetGetAward(false);

                                    // Only rows whose level is below 7 get a level up call.
                                    if (m_BonusGameRoundData._Level[i] < 7)
                                    {
                                        if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasMaxLevel)
                                        {
                                            // In a round with the max level flag set, the new
                                            // target comes from the rate table row for the current
                                            // level; Random.Range(0, 3) with ints yields 0, 1 or
                                            // 2.
                                            m_SelectRow[i].SetLevelUp(m_BonusGameRoundData._Level[i] + 1,
                                                MainGameData.BonusGameLevelRate[m_BonusGameRoundData._Level[i]][Random.Range(0, 3)]);
                                        }
                                        else
                                        {
                                            // Otherwise the target comes from the next round's
                                            // TargetNumber, so a next round must exist in
                                            // m_RoundList.
                                            m_SelectRow[i].SetLevelUp(m_BonusGameRoundData._Level[i] + 1, m_BonusGame.m_RoundList[m_RoundIndex + 1].m_TargetNumber[i]);
                                        }
                                    }
                                }
                            }
                            Timer = 0;
                            SoundMgr.m_Instance.PlaySound(21);
                        }
                        else
                        {
                            // Each levelled row reports through m_CheckRow after its level up, so
                            // this waits for all LevelUpRowCount of them.
                            if (m_ShowScoreMgr.ShowScoreOver() && Timer == 0 && CheckRowCount == LevelUpRowCount)
                            {
                                SwitchStatus(enuStatus.CHECKUNLOCK);
                            }
                        }
                    }
                    else
                    {
                        SwitchStatus(enuStatus.CHECKUNLOCK);
                    }
                    break;
                case enuStatus.CHECKUNLOCK:
                    if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasUnLock)
                    {
                        if (m_bIsSetShowScoreMgr)
                        {
                            Timer++;
                            if (Timer > 30)
                            {                                
                                m_ShowScoreMgr.SetShowScore(0, ShowScoreMgr.enuShowType.UNLOCK);
                                m_bIsSetShowScoreMgr = false;
                            }
                        }
                        if (m_ShowScoreMgr.ShowScoreOver() && Timer > 30)
                        {
                            for (i = 0; i < m_SelectRow.Length; i++)
                            {
                                if (m_SelectRow[i].m_bAwardFinish == true && m_SelectRow[i].IsUnLock)
                                {                                   
                                    m_SelectRow[i].SetGetAward(false);
                                    // New rows are placed right after the playing rows. For
                                    // example, with PlayRowCount 3 the first unlock in this phase
                                    // gets index 3 and a second one index 4. This needs m_SelectRow
                                    // to be long enough for that index. In the last round, with no
                                    // next round to read, the target comes from the rate table.
                                    UnLockRowIndex = (UnLockRowIndex < 0) ? PlayRowCount : UnLockRowIndex + 1;
                                    //創造新欄 位置:未開放出來的常數+今天開放的欄位號碼
                                    m_SelectRow[UnLockRowIndex].IsNewOpnRow = true;
                                    if (m_RoundIndex + 1 <= m_BonusGame.m_RoundList.Count)
                                    {
                                        if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasMaxLevel || m_RoundIndex + 1 == m_BonusGame.m_RoundList.Count)
                                        {
                                            // The new row's level is the unlocking row's _Result
                                            // minus BonusMaxLevel, and its rate table row is
                                            // _Result minus 9; for example, a _Result of 10 picks
                                            // row 1.
                                            m_SelectRow[UnLockRowIndex].SetRowStart(m_BonusGameRoundData._Result[i] - MainGameData.BonusMaxLevel,
                                                MainGameData.BonusGameLevelRate[m_BonusGameRoundData._Result[i] - 8 - 1][Random.Range(0, 3)], false);
                                        }
                                        else
                                        {
                                            // The target is read at the new row's index, not at
                                            // the unlocking row's index.
                                            m_SelectRow[UnLockRowIndex].SetRowStart(m_BonusGameRoundData._Result[i] - MainGameData.BonusMaxLevel,
                                                m_BonusGame.m_RoundList[m_RoundIndex + 1].m_TargetNumber[UnLockRowIndex], false);
                                        }
                                    }
                                }
                            }
                            Timer = 0;
                        }
                        else if (m_ShowScoreMgr.ShowScoreOver() && Timer == 0 && CheckRowCount == UnLockRowCount)
                        {
                            // Waits for every unlocked row to report through m_CheckRow.
                            SwitchStatus(enuStatus.CHECKMAXLEVEL);
                        }

                    }
                    else
                    {
                        SwitchStatus(enuStatus.CHECKMAXLEVEL);
                    }
                    break;
                case enuStatus.CHECKMAXLEVEL:
                    if (m_BonusGame.m_RoundList[m_RoundIndex].m_bHasMaxLevel)
                    {
                        if (m_bIsSetShowScoreMgr)
                        {
                            Timer++;
                            if (Timer > 30)
                            {
                                m_ShowScoreMgr.SetShowScore(0, ShowScoreMgr.enuShowType.MAXLEVEL);
                                m_bIsSetShowScoreMgr = false;
                            }
                        }

                        if (m_ShowScoreMgr.ShowScoreOver() && Timer > 30)
                        {
                            for (i = 0; i < m_SelectRow.Length; i++)
                            {

                                if (m_SelectRow[i].m_bAwardFinish == true && m_SelectRow[i].IsMaxLevel)
                                {
                                    m_SelectRow[i].SetGetAward(false);
                                }

                                // Every row with a positive next-round target is set to
                                // BonusMaxLevel, not only the max level rows, so the next round
                                // must exist in m_RoundList.
                                if (m_BonusGame.m_RoundList[m_RoundIndex + 1].m_TargetNumber[i] > 0)
                                {
                                    m_SelectRow[i].SetLevelUp(MainGameData.BonusMaxLevel, m_BonusGame.m_RoundList[m_RoundIndex + 1].m_TargetNumber[i]);
                                }
                            }
                            Timer = 0;
                            SoundMgr.m_Instance.PlaySound(21);
                        }
                        else
                        {
                            // Waits for one report from each playing row and from each row
                            // unlocked this round. UnLockRowCount was recounted on entering
                            // CHECKUNLOCK, the only state that leads here.
                            if (m_ShowScoreMgr.ShowScoreOver() && Timer == 0 && CheckRowCount == (UnLockRowCount + PlayRowCount))
                            {
                                SwitchStatus(enuStatus.OVER);
                            }
                        }
                    }
                    else
                    {
                        SwitchStatus(enuStatus.OVER);
                    }
                    break;
                case enuStatus.OVER:
                    Timer++;
                    // With a delay of 2 the flag is set on the third Update in OVER; with 4, on
                    // the fifth.
                    if (Timer > m_fAwardDelayMaxTime)
                    {                        
                        m_bIsRoundOver = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// 選欄初始化設定
        /// </summary>
        public void SetSelectorInit()
        {
            //生成選欄
            m_SelectRow = new SelectRow[SelectRowPosY.Length];
            // Builds one row per SelectRowPosY entry, hooks up its three callbacks, and then opens
            // all rows. Each row is a new instance, so the += subscriptions are never stacked on
            // the same row.
            for (i = 0; i < SelectRowPosY.Length; i++)
            {                
                GameObject row = Instantiate(m_SelectRowPrefab);
                // Assigning parent keeps the world transform, so scale and local position are then
                // overwritten to put the row at the selector's origin; SetRowOpen later places it
                // by SelectRowPosY.
                row.transform.parent = this.transform;
                row.transform.localScale = new Vector3(1, 1, 1);
                row.transform.localPosition = new Vector3(0, 0, 0);

                m_SelectRow[i] = row.GetComponent<SelectRow>();
                m_SelectRow[i].m_CheckRow += CheckRow;
                m_SelectRow[i].m_CanSelect += RowCanSlect;
                m_SelectRow[i].m_SelectDone += SelectDone;
            }
            SwitchStatus(enuStatus.OPEN);
        }
        private void SwitchStatus(enuStatus e_enuStatus)
        {
            // Sets the state and runs its one-time setup, resetting the counters and flags that
            // the matching Update case relies on.
            m_enuStatus = e_enuStatus;
            switch (e_enuStatus)
            {
                case enuStatus.INIT:
                    m_bIsRoundOver = false;
                    break;
                case enuStatus.OPEN:
                    //顯示選碟盤
                    CheckRowCount = 0;
                    // CheckRowCount has just restarted, so Update can count one report for each
                    // opened row.
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        m_SelectRow[i].SetRowOpen(SelectRowPosY[i], m_NewBonusBallRow[i]);
                    }                        
                    break;
                case enuStatus.START:
                    // Base auto time is 5 in auto play and 6 otherwise; with three playing rows
                    // this gives 8 and 12.
                    if (m_BonusGame.m_bIsAutoPlay)
                    {
                        m_iMaxAutoTime = 5;
                    }
                    else
                    {
                        m_iMaxAutoTime = 6;
                    }                    
                    Timer = 0;
                    PlayRowCount = 0;
                    m_bIsSetBonusRoundShow = true;
                    RowCanSlectCount = 0;
                    m_iSelectDoneCount = 0;
                    //清空上一回合資料，設定使用數字
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        // Round 0 starts every row fresh. Later rounds restart, with the last
                        // argument true, only rows that are neither IDLE nor SELECT, and count
                        // rows still in SELECT as already selectable.
                        if (m_RoundIndex == 0)
                        {
                            m_SelectRow[i].SetRowStart(m_BonusGameRoundData._Level[i], m_BonusGame.m_RoundList[m_RoundIndex].m_TargetNumber[i],false);
                        }
                        else
                        {
                            if (m_SelectRow[i].m_enuRowStatus != SelectRow.enuRowStatus.IDLE)
                            {
                                if (m_SelectRow[i].m_enuRowStatus != SelectRow.enuRowStatus.SELECT)
                                {
                                    m_SelectRow[i].SetRowStart(m_BonusGameRoundData._Level[i],
                                        m_BonusGame.m_RoundList[m_RoundIndex].m_TargetNumber[i], true);
                                }
                                else
                                {
                                    RowCanSlectCount++;
                                }
                            }
                        }
                        // A row plays this round only when both its result and its level are above
                        // zero; each such row adds 1 in auto play, or 2 otherwise, to the time
                        // budget.
                        if (m_BonusGameRoundData._Result[i] > 0 && m_BonusGameRoundData._Level[i] > 0)
                        {
                            PlayRowCount++;//計算遊戲總欄位

                            if (m_BonusGame.m_bIsAutoPlay)
                            {
                                m_iMaxAutoTime++;//預估加入的自動播放秒數
                            }
                            else
                            {
                                m_iMaxAutoTime += 2;
                            }
                        }                                   
                      
                        
                        
                    }
                     
                    break;
                case enuStatus.SELECT:
                    m_bIsSelectMove = true;
                    m_BonusAutoTimer.SetStart();
                    // Only the first RowCanSlectCount rows are started, so selectable rows must
                    // sit at the lowest indexes.
                    for (i = 0; i < RowCanSlectCount; i++)
                    {
                        m_SelectRow[i].SetStartSelect();
                    }
                    break;
                case enuStatus.RESULT:
                    CheckRowCount = 0;
                    IsGetAward = false;
                    Timer = 0;                  
                    m_BonusAutoTimer.SetStop(false);
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        // SetBallResult is the left operand of &&, so it runs for every row, IDLE
                        // ones included; only rows that return true and are not IDLE play the
                        // sound and move to GETRESULT.
                        if (m_SelectRow[i].SetBallResult(m_BonusGame.m_RoundList[m_RoundIndex].BallResult[i]) && 
                            m_SelectRow[i].m_enuRowStatus != SelectRow.enuRowStatus.IDLE)
                        { 
                            SoundMgr.m_Instance.PlaySound(19);
                            m_SelectRow[i].SwitchRowStatus(SelectRow.enuRowStatus.GETRESULT);
                        }
                    }
                    break;
                case enuStatus.SETRESULT:
                    // CheckRowCount restarts so that the rows' second set of reports can be
                    // counted.
                    CheckRowCount = 0;
                    Timer = 0;
                    break;
                case enuStatus.CHECKSCORE:
                    Timer = 0;
                    // The banner object is activated here, in the first check state.
                    m_ShowScoreMgr.gameObject.SetActive(true);
                    m_bIsSetShowScoreMgr = true;
                    m_iRoundScore = 0;
                    //檢查是否有派彩顯示內容
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        // Only rows that are showing a result and are flagged for score get
                        // marked; the other check states apply the same rule with their own flag.
                        if (m_SelectRow[i].m_enuRowStatus == SelectRow.enuRowStatus.RESULTSHOW && 
                            m_SelectRow[i].IsGetScore)
                        {
                            m_SelectRow[i].SetGetAward(true);
                            IsGetAward = true;
                        }
                    }
                    break;
                case enuStatus.CHECKGAMEOVER:
                    Timer = 0;
                    m_bIsSetShowScoreMgr = true;
                    //檢查是否有派彩顯示內容
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        if (m_SelectRow[i].m_enuRowStatus == SelectRow.enuRowStatus.RESULTSHOW &&
                           m_SelectRow[i].IsGameOver)
                        {
                            m_SelectRow[i].SetGetAward(true);
                            IsGetAward = true;
                        }
                    }
                    break;
                case enuStatus.CHECKLEVELUP:
                    Timer = 0;
                    m_bIsSetShowScoreMgr = true;
                    CheckRowCount = 0;
                    // LevelUpRowCount becomes the number of reports Update waits for.
                    LevelUpRowCount = 0;
                    //檢查是否有派彩顯示內容

                     
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        if (m_SelectRow[i].m_enuRowStatus == SelectRow.enuRowStatus.RESULTSHOW &&
                            m_SelectRow[i].IsLevelUp)
                        {
                            m_SelectRow[i].SetGetAward(true);
                            LevelUpRowCount++;
                            IsGetAward = true;
                        }
                    }
                    break;
                case enuStatus.CHECKUNLOCK:
                    Timer = 0;
                    m_bIsSetShowScoreMgr = true;
                    UnLockRowIndex = -1;
                    CheckRowCount = 0;
                    UnLockRowCount = 0;
                    //檢查是否有派彩顯示內容
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        if (m_SelectRow[i].m_enuRowStatus == SelectRow.enuRowStatus.RESULTSHOW &&
                            m_SelectRow[i].IsUnLock)
                        {
                            m_SelectRow[i].SetGetAward(true);
                            // UnLockRowCount is kept after this state and becomes part of
                            // CHECKMAXLEVEL's target.
                            UnLockRowCount++;
                            IsGetAward = true;
                        }
                    }
                    break;
                case enuStatus.CHECKMAXLEVEL:
                    Timer = 0;
                    m_bIsSetShowScoreMgr = true;
                    CheckRowCount = 0;
                    //檢查是否有派彩顯示內容
                    for (i = 0; i < m_SelectRow.Length; i++)
                    {
                        if (m_SelectRow[i].m_enuRowStatus == SelectRow.enuRowStatus.RESULTSHOW &&
                           m_SelectRow[i].IsMaxLevel)
                        {
                            m_SelectRow[i].SetGetAward(true);
                            IsGetAward = true;
                        }
                    }
                    break;
                case enuStatus.OVER:
                    Timer = 0;
                    
                    // The award delay depends on whether any check state marked a row since
                    // RESULT.
                    if (IsGetAward)
                    {
                        m_fAwardDelayMaxTime = 2;
                    }
                    else
                    {
                        m_fAwardDelayMaxTime = 4;
                    }                   

                    //全部欄位顯示訊息
                    for (i = 0; i < PlayRowCount; i++)
                    {
                        // Only the first PlayRowCount rows are switched to OVER; rows unlocked
                        // this round sit after them and keep their status.
                        m_SelectRow[i].SwitchRowStatus(SelectRow.enuRowStatus.OVER);
                    }

                    break;
            }
        }
        /// <summary>
        /// 開始遊戲設定
        /// </summary>
        /// <param name="e_RoundIndex">回合號碼</param>
        /// <param name="e_BonusGameRoundData">回合資料</param>
        public void SetSelectStart(int e_RoundIndex, MainGameData.BonusGameRoundData e_BonusGameRoundData)
        {
            // Starts each round by storing the round data and index, clearing the round over flag
            // and entering START; it depends on SetSelectorInit having built the rows first.
            m_bIsRoundOver = false;
            m_BonusGameRoundData = e_BonusGameRoundData;
            m_RoundIndex = e_RoundIndex;

            SwitchStatus(enuStatus.START);
        }

        private void CheckRow()
        {
            // Callback hooked to each row's m_CheckRow.
            CheckRowCount++;
        }

        private void RowCanSlect()
        {
            // Callback hooked to each row's m_CanSelect.
            RowCanSlectCount++;
        }

        private void SetRowSelectAutoMove()
        {
            // Called when the auto timer stops; only rows still in SELECT are moved.
            for (i = 0; i < m_SelectRow.Length; i++)
            {
                if (m_SelectRow[i].m_enuRowStatus == SelectRow.enuRowStatus.SELECT)
                {
                    m_SelectRow[i].SetAutoMove();                    
                }
            }
        }

        private void SelectDone()
        {
            // Callback hooked to each row's m_SelectDone.
            m_iSelectDoneCount++;
        }
        /// <summary>
        /// 移除選擇欄
        /// </summary>
        public void DesstorySelectRow()
        {
            // Destroys every row object and sets six ball slots of each matching NewBonusBall to
            // OVER. m_SelectRow keeps the references to the destroyed rows until SetSelectorInit
            // builds new ones.
            for (i = 0; i < m_SelectRow.Length; i++)
            {
                Destroy(m_SelectRow[i].gameObject);
                for (j = 0; j < 6; j++)
                {
                    m_NewBonusBallRow[i].SetBallStatus(j, NewBonusBall.enuStatus.OVER);
                }
            }
        }
    }
}
