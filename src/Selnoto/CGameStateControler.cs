/*
 * Runs a slot round as a tick-driven state machine. Each tick call runs the current GAME_STEP's
 * case once and counts calls in timer, which setStep zeroes, so waits are measured in ticks since
 * the step began. A base spin goes from startClick through WAIT_RESULT, ROLLING, WAIT_COUNTING and
 * COUNTING, then via toCollectOrWait either to NEW_ROUND and WAIT_RUNSCORE_END or into the bonus
 * path of COLLECT_BONUS_ITEM, INTO_BONUS, SHOW_ROUND and repeated rolls. Results come from
 * gameAnalysier.roundData, whose front entries and inner lists are consumed with RemoveAt(0) as
 * rolls, win displays, explosions and rounds finish. Each step therefore reads index 0, relying on
 * earlier steps to have removed what they used.
 */
using UnityEngine;

namespace Selnoto
{
    public class CGameStateControler
    {
        /// <summary>
        /// Values start at 1; a value with no case in tick falls to default, where only timer
        /// advances.
        /// </summary>
        private enum GAME_STEP : int
        {
            WAIT = 1,
            WAIT_RESULT,
            ROLLING,
            COUNTING,
            WASHING,
            INTO_BONUS,
            OUT_BONUS,
            COLLECT_BONUS_ITEM,
            BONUS_HIDE_BOARD,
            NEW_ROUND,
            CLOSE_GATE,
            BONUS_WASH_SCORE,
            WILD_CHANGE,
            HIT_JP,
            JP_ANIMATION,
            OPENING,
            EXPLODE_ITEM,
            SHOW_ROUND,
            BONUS_WASHING,
            WAIT_COUNTING,
            WAIT_RUNSCORE_END,
            MAX,
        }

        /// <summary>
        /// Ticks since the current step began. setStep zeroes it and the end of tick increments it,
        /// so the first tick after a change sees 0. Cases that return early leave it unchanged.
        /// </summary>
        private int timer;
        private GAME_STEP gameState = GAME_STEP.WAIT;
        
        /// <summary>
        /// Cursor over the 15 win slots scanned in COUNTING, 5 lines of 3 positions. It is zeroed
        /// before each scan.
        /// </summary>
        private int winDisplayIndex;
        /// <summary>
        /// Keeps INTO_BONUS from calling bonusRoll.open more than once per bonus; CLOSE_GATE clears
        /// it.
        /// </summary>
        private bool gateOpen;

        /// <summary>
        /// Set when INTO_BONUS enters the bonus and cleared only by updateHistory. While set, no
        /// bet is deducted for rolls, and COUNTING, toCollectOrWait and NEW_ROUND take their bonus
        /// branches.
        /// </summary>
        private bool isBonus;

        /// <summary>
        /// Makes ROLLING handle the stoppable moment once per roll. setRevRoll and
        /// startRoll(int[][]) clear it, and reset leaves it true.
        /// </summary>
        private bool stopClicked;

        private CGame37Main m_game37Main;

        /// <summary>
        /// Outside test mode the constructor moves straight from OPENING to WAIT, so only test mode
        /// plays the opening. timer is zeroed last, overriding the 1 that reset set, so the opening
        /// starts on the second tick.
        /// </summary>
        public CGameStateControler(CGame37Main _game37Main)
        {
            m_game37Main = _game37Main;
            reset();
            m_game37Main.buttonManager.setButton(false, false, true, false, false);

            if (!CGame37Main.m_bTestMod)
            {
                setStep(GAME_STEP.WAIT);
            }

            timer = 0;
        }

        public void reset()
        {
            setStep(GAME_STEP.OPENING);
            // Set after setStep zeroed it, so when reset is called on its own, the very next
            // OPENING tick starts the opening.
            timer = 1;
            winDisplayIndex = 0;
            gateOpen = false;
            isBonus = false;
            stopClicked = true;

            m_game37Main.buttonManager.setButton(false, false, true, false, false);

            // When the flying animation started in COLLECT_BONUS_ITEM ends, the bonus animation is
            // told to go into the bonus; INTO_BONUS then waits for its m_bGoldRoll.
            m_game37Main.flyingAnimation.onEndFlying = new CFlyingAnimation.EventEndFlying(onFlyingAnimatonEnd);
        }

        private void onFlyingAnimatonEnd()
        {
            m_game37Main.bonusAnimation.intoBonus();
        }

        private void setStep(GAME_STEP iStep)
        {
            timer = 0;
            gameState = iStep;
            switch (gameState)
            {
                // History is recorded on entry, while isBonus still tells whether the finished
                // round was a bonus; updateHistory then clears it.
                case GAME_STEP.WAIT_RUNSCORE_END:
                    {
                        updateHistory();
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }
        public void tick()
        {
            switch (gameState)
            {
                case GAME_STEP.WAIT:
                    {
                        //spinButton click
                    }
                    break;
                case GAME_STEP.OPENING:
                    {
                        // The opening and looping background start on a single tick; later ticks
                        // only poll openingDone.
                        if (timer == 1)
                        {
                            m_game37Main.gameRoll.opening();
                            AudioSource opening = SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_BG, true);
                        }
                        else if (timer > 1)
                        {
                            if (m_game37Main.gameRoll.openingDone)
                            {
                                m_game37Main.buttonManager.setButton(true, false, true, true, false);
                                setStep(GAME_STEP.WAIT);
                            }
                        }
                    }
                    break;
                case GAME_STEP.WAIT_RESULT:
                    {
                        // Polls until the analyser has a result; setRevRoll then hands the
                        // received reel items to the already spinning reels.
                        if (m_game37Main.gameAnalysier.analysierDone)
                        {
                            setRevRoll();
                        }
                    }
                    break;
                case GAME_STEP.ROLLING:
                    {
                        // At tick 50 the bonus background loop starts when roundAnimation.round is
                        // 1. At tick 60 the reels are told to stop without any click.
                        if (timer == 50)
                        {
                            if (m_game37Main.roundAnimation.round == 1)
                            {
                                AudioSource rool3 = SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_BG, true);
                            }
                        }

                        if (timer == 60)
                        {
                            m_game37Main.gameRoll.stopRoll(false);
                        }

                        // On the first tick the reels report stoppable, an AutoBet value of 0 or
                        // less offers the stop button to the player. Any positive value calls
                        // stopRoll at once.
                        if (m_game37Main.gameRoll.stopable && !stopClicked)
                        {
                            stopClicked = true;

                            if ( m_game37Main.m_gameControlMgr.m_AutoBet.GetBetValue() <= 0 )
                            {
                                m_game37Main.buttonManager.setButton(false, false, false, true, true);
                            }

                            else
                            {
                                stopClick();
                            }
                        }

                        // Once the reels halt, the base background restarts outside bonus, only
                        // help stays enabled and winning lines are shown; counting begins after 20
                        // ticks.
                        if (!m_game37Main.gameRoll.isRolling)
                        {
                            if (!isBonus)
                            {
                                AudioSource rool3 = SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_BG, true);
                            }
                            m_game37Main.buttonManager.setButton(false, false, false, true, false);

                            AudioSource line = SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_LINE);

                            m_game37Main.lineItemManager.showLine();
               
                            setStep(GAME_STEP.WAIT_COUNTING);
                        }
                    }
                    break;
                case GAME_STEP.WAIT_COUNTING:
                    {
                        // This break leaves the switch, not just the if, so timer still advances
                        // toward 20.
                        if (timer < 20)
                        {
                            break;
                        }
                        m_game37Main.gameRoll.setLineDarkMask(m_game37Main.gameAnalysier.roundData[0].lineWinItem[0]);
                        m_game37Main.gameRoll.startCounting();
                        winDisplayIndex = 0;
                        setStep(GAME_STEP.COUNTING);

                    }
                    break;
                case GAME_STEP.COUNTING:
                    {
                        if (timer < 10)
                        {
                            break;
                        }

                        // With a win, at most one nonzero slot is shown per pass. A pass runs only
                        // after the previous display and score run have finished.
                        if (m_game37Main.gameAnalysier.roundData[0].totalWin[0] > 0)
                        {
                            if (m_game37Main.winItemDisplayer.showWinDone)
                            {
                                if (!m_game37Main.m_scoreMgr.isRun())
                                {
                                    long win = 0;
                                    // Scans slots in order, slot i being line i / 3 and position i
                                    // % 3, so i = 7 reads lineWin[0][2][1]. The first nonzero win
                                    // is scored and displayed and the cursor moves past it, so the
                                    // next pass resumes there.
                                    while (winDisplayIndex < 15)
                                    {
                                        int lineIndex = winDisplayIndex / 3;
                                        win = m_game37Main.gameAnalysier.roundData[0].lineWin[0][lineIndex][winDisplayIndex % 3];
                                        if (win > 0)
                                        {
                                            m_game37Main.m_scoreMgr.addScore(win, lineIndex);
                                            m_game37Main.winItemDisplayer.showWin(lineIndex, m_game37Main.gameAnalysier.roundData[0].lineWinItem[0][lineIndex][winDisplayIndex % 3]);
                                            ++winDisplayIndex;
                                            break;
                                        }
                                        ++winDisplayIndex;

                                    }

                                    // After all 15 slots and the last score and display, this win
                                    // set is consumed. In bonus its totalWin entry is dropped too
                                    // and the board explodes. COUNTING and EXPLODE_ITEM then
                                    // alternate until a set whose totalWin[0] is 0 is reached.
                                    if ( winDisplayIndex >= 15 )
                                    {
                                        if ( !m_game37Main.m_scoreMgr.isRun() && m_game37Main.winItemDisplayer.showWinDone )
                                        {
                                            m_game37Main.gameAnalysier.roundData[0].lineWin.RemoveAt(0);
                                            m_game37Main.gameAnalysier.roundData[0].lineWinItem.RemoveAt(0);
                                            if (!isBonus)
                                            {
                                                setStep(GAME_STEP.WASHING);
                                            }
                                            else
                                            {
                                                m_game37Main.gameAnalysier.roundData[0].totalWin.RemoveAt(0);
                                                setStep(GAME_STEP.EXPLODE_ITEM);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no win, the no-win sound plays at tick 15 and the step moves on
                            // after tick 50. In bonus, WASHING is used while more than one
                            // roundData entry remains.
                            if (timer == 15)
                            {
                                AudioSource nowin = SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_NOWIN);
                            }

                            if (timer > 50)
                            {
                                if (isBonus)
                                {
                                    if (m_game37Main.gameAnalysier.roundData.Count > 1)
                                    {
                                        setStep(GAME_STEP.WASHING);
                                    }
                                    else
                                    {
                                        toCollectOrWait();
                                    }
                                }
                                else
                                {
                                    toCollectOrWait();
                                }
                            }
                        }
                    }
                    break;
                case GAME_STEP.EXPLODE_ITEM:
                    {
                        // At tick 15 explode is given explodeSet[0] and rollItem[0]. Once
                        // explodeDone, those two entries are consumed and COUNTING restarts with
                        // the dark mask of the next line set.
                        if (timer == 15)
                        {
                            m_game37Main.winItemDisplayer.explode(m_game37Main.gameAnalysier.roundData[0].explodeSet[0], m_game37Main.gameAnalysier.roundData[0].rollItem[0]);
                            m_game37Main.gameRoll.startCounting();
                        }

                        if (timer > 15)
                        {
                            if (m_game37Main.winItemDisplayer.explodeDone)
                            {
                                setStep(GAME_STEP.COUNTING);
                                timer = 0;
                                winDisplayIndex = 0;
                                m_game37Main.gameAnalysier.roundData[0].explodeSet.RemoveAt(0);
                                m_game37Main.gameAnalysier.roundData[0].rollItem.RemoveAt(0);
                                m_game37Main.gameRoll.setLineDarkMask(m_game37Main.gameAnalysier.roundData[0].lineWinItem[0]);
                                m_game37Main.gameRoll.startCounting();
                     
                             }
                        }
                    }
                    break;
                case GAME_STEP.BONUS_HIDE_BOARD:
                    {
                        toCollectOrWait();
                    }
                    break;
                case GAME_STEP.WASHING:
                    {
                        if (!m_game37Main.m_scoreMgr.isRun())
                        {
                            toCollectOrWait();
                        }
                    }
                    break;
                case GAME_STEP.INTO_BONUS:
                    {
                        // Waits for m_bGoldRoll, then opens the gate once and restarts timer, so
                        // the 122-tick wait counts from the open.
                        if (m_game37Main.bonusAnimation.m_bGoldRoll)
                        {
                            if (m_game37Main.bonusRoll.state == 0 && !gateOpen)
                            {
                                m_game37Main.bonusRoll.open();
                                gateOpen = true;
                                timer = 0;
                            }

                            if (!m_game37Main.bonusRoll.gateAction && timer > 122)
                            {
                                // Drops the base-game entry; each remaining roundData entry then
                                // drives one bonus round through SHOW_ROUND and NEW_ROUND.
                                m_game37Main.gameAnalysier.roundData.RemoveAt(0);
                                isBonus = true;

                                m_game37Main.roundAnimation.showRound();
                                setStep(GAME_STEP.SHOW_ROUND);
                            }
                        }
                    }
                    break;
                case GAME_STEP.SHOW_ROUND:
                    {
                        // startRoll switches to ROLLING, so this fires once per round.
                        if (!m_game37Main.roundAnimation.isShowRound)
                        {
                            startRoll(m_game37Main.gameAnalysier.roundData[0].rollItem[0]);
                        }
                    }
                    break;
                case GAME_STEP.CLOSE_GATE:
                    {
                        // Waits for bonusRoll.state to return to 0 after the close issued in
                        // NEW_ROUND.
                        if (m_game37Main.bonusRoll.state == 0)
                        {
                            m_game37Main.bonusAnimation.endBonus();
                            gateOpen = false;
                            setStep(GAME_STEP.OUT_BONUS);
                        }
                    }
                    break;
                case GAME_STEP.OUT_BONUS:
                    {
                        if (m_game37Main.bonusAnimation.outBoard)
                        {
                            // Cleared here so the flag is consumed and does not carry over into a
                            // later bonus.
                            m_game37Main.bonusAnimation.outBoard = false;
                            m_game37Main.roundAnimation.resetRound();
                            setStep(GAME_STEP.BONUS_WASHING);
                        }
                    }
                    break;
                case GAME_STEP.BONUS_WASHING:
                    {
                        if (!m_game37Main.m_scoreMgr.isRun())
                        {
                            // Test mode skips the bonus history request; the reels return to their
                            // base form either way.
                            if (!CGame37Main.m_bTestMod)
                            {
                                m_game37Main.sendGetBonusHistory();
                            }
                            timer = 0;

                            m_game37Main.gameRoll.changeRoll(false);
                            m_game37Main.roundAnimation.resetRound();


                            setStep(GAME_STEP.WAIT_RUNSCORE_END);
                        }
                    }
                    break;
                case GAME_STEP.COLLECT_BONUS_ITEM:
                    {
                        if (m_game37Main.winItemDisplayer.collectDone)
                        {
                            setStep(GAME_STEP.INTO_BONUS);
                            m_game37Main.gameRoll.changeRoll(true);
                            m_game37Main.flyingAnimation.play();
                        }
                    }
                    break;
                case GAME_STEP.NEW_ROUND:
                    {
                        // Waits for counting to end, then consumes the finished roundData entry.
                        // In bonus, an empty list ends the bonus and otherwise the next round is
                        // shown; a base round goes to WAIT_RUNSCORE_END.
                        if (!m_game37Main.gameRoll.isEndCounting)
                        {
                            m_game37Main.gameAnalysier.roundData.RemoveAt(0);

                            if (isBonus)
                            {
                                if (m_game37Main.gameAnalysier.roundData.Count <= 0)
                                {
                                    m_game37Main.bonusRoll.close();
                                    m_game37Main.winItemDisplayer.removeBonusItem();
                                    m_game37Main.bonusAnimation.outBonus();
                                    setStep(GAME_STEP.CLOSE_GATE);
                                    SoundManager.stopSound(SoundManager.SOUND_TYPE.BONUS_SOUND_LIGHTING);
                                }
                                else
                                {
                                    m_game37Main.roundAnimation.showRound();
                                    setStep(GAME_STEP.SHOW_ROUND);
                                }
                            }
                            else
                            {
                                setStep(GAME_STEP.WAIT_RUNSCORE_END);
                            }
                        }
                    }
                    break;
                case GAME_STEP.WAIT_RUNSCORE_END:
                    {
                        // These returns skip ++timer, so timer stays still while waiting.
                        // m_bScoreRunEnd is cleared by startClick, so each spin waits for it to be
                        // set again.
                        if (m_game37Main.m_scoreMgr.isRun())
                        {
                            return;
                        }

                        if (!m_game37Main.m_bScoreRunEnd)
                        {
                            return;
                        }

                        // Auto play starts the next spin directly; otherwise every button except
                        // stop is enabled and the machine idles in WAIT.
                        if (m_game37Main.AutoStartGame())
                        {
                            startClick("B");
                        }
                        else
                        {
                            m_game37Main.buttonManager.setButton(true, true, true, true, false);
                            setStep(GAME_STEP.WAIT);
                        }
                    }
                    break;
                default:
                    break;
            }
            ++timer;
        }


        /// <summary>
        /// Calls setRunScoreToStarCoin, clears firstTouch and records the bet and total win with
        /// the bonus flag, then clears isBonus for the next spin.
        /// </summary>
        private void updateHistory()
        {
            m_game37Main.m_scoreMgr.setRunScoreToStarCoin();
            m_game37Main.firstTouch = false;
            m_game37Main.m_historyInfo.updateHistoricalData(isBonus, m_game37Main._Bet, m_game37Main.gameAnalysier.totalWin, 1);
            isBonus = false;
        }

        /// <summary>
        /// Ends reel counting and chooses what follows. A base round whose bonusLine is not -1
        /// collects its bonus items first; every other case goes to NEW_ROUND.
        /// </summary>
        private void toCollectOrWait()
        {
            m_game37Main.gameRoll.endCounting();
            if (!isBonus)
            {
                if (m_game37Main.gameAnalysier.roundData[0].bonusLine != -1)
                {
                    m_game37Main.winItemDisplayer.startCollect(m_game37Main.gameAnalysier.roundData[0].bonusLine);
                    setStep(GAME_STEP.COLLECT_BONUS_ITEM);
                }
                else
                {
                    setStep(GAME_STEP.NEW_ROUND);
                }
            }
            else
            {
                setStep(GAME_STEP.NEW_ROUND);
            }
        }
        /// <summary>
        /// Starts a roll from given items, as SHOW_ROUND does for bonus rounds. The bet is deducted
        /// only outside bonus and test mode, and the used rollItem entry is consumed.
        /// </summary>
        public void startRoll(int[][] item)
        {
            m_game37Main.gameRoll.startRoll(item);
            if (!isBonus)
            {
                if (!CGame37Main.m_bTestMod)
                {
                    Lobby.BasicInfo.Money -= m_game37Main._Bet;
                }
            }
            stopClicked = false;
            m_game37Main.buttonManager.setButton(false, false, false, true, false);
            m_game37Main.gameAnalysier.roundData[0].rollItem.RemoveAt(0);
            setStep(GAME_STEP.ROLLING);


        }

        /// <summary>
        /// Gives the reels the received items of roundData[0] for the spin startRoll() already
        /// began, consumes that entry and enters ROLLING.
        /// </summary>
        public void setRevRoll ()
        {
            m_game37Main.gameRoll.setRcvItem(m_game37Main.gameAnalysier.roundData[0].rollItem[0]);
            m_game37Main.gameAnalysier.roundData[0].rollItem.RemoveAt(0);
            stopClicked = false;
            setStep(GAME_STEP.ROLLING);
        }

        /// <summary>
        /// Starts the reels before the result arrives. Unlike the overload, it changes neither the
        /// step nor stopClicked.
        /// </summary>
        public void startRoll()
        {
            m_game37Main.gameRoll.startRoll();

            if (!isBonus)
            {
                if (!CGame37Main.m_bTestMod)
                {
                    Lobby.BasicInfo.Money -= m_game37Main._Bet;
                }
            }
            m_game37Main.buttonManager.setButton(false, false, false, true, false);

            timer = 0;
        }

        /// <summary>
        /// Passes true here, whereas ROLLING's timed stop passes false.
        /// </summary>
        public void stopRoll()
        {
            if (m_game37Main.gameRoll.stopable)
            {
                m_game37Main.gameRoll.stopRoll(true);
            }
        }

        /// <summary>
        /// Refuses the spin when the bet would take Money below zero: Money 90 with bet 100 gives
        /// -10 and shows a message box, while Money 100 is allowed. The bet itself is deducted
        /// locally in startRoll, before the request is sent.
        /// </summary>
        public void startClick(string s)
        {
            if (!CGame37Main.m_bTestMod)
            {
                if (Lobby.BasicInfo.Money - m_game37Main._Bet < 0)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    return;
                }
            }

            m_game37Main.m_bScoreRunEnd = false;

            m_game37Main.m_historyInfo._bPlaying = true;
            m_game37Main.gameAnalysier.startAnalysis();
            startRoll();
            setStep(GAME_STEP.WAIT_RESULT);

            if (!CGame37Main.m_bTestMod)
            {
                m_game37Main.SendStartSpin();
            }
            else
            {
                // Test mode feeds a fixed local byte array to recvBetReturn in place of sending
                // the spin request.
                byte[] farmes = new byte[]
                {
                    21, 0, 0, 172, 148, 0, 0, 15, 230, 36, 22, 137, 104, 37, 116, 163,
                    108, 21, 84, 73, 80, 3, 73, 217, 19, 40, 195, 13, 176, 1, 80, 0,
                    106, 75, 65, 34, 228, 34, 48, 49, 16, 37, 106, 10, 193, 4, 36, 12,
                    48, 85, 16, 8, 106, 42, 193, 70, 36, 4, 48, 69, 16, 32, 106, 42,
                    193, 70, 36, 4, 48, 5, 16, 24, 106, 42, 193, 70, 36, 34, 101, 148,
                    228, 19, 34, 64, 65, 33, 9
                };

                bool bret = m_game37Main.recvBetReturn(ref farmes);
            }
        }

        public void stopClick()
        {
            stopRoll();
        }
    }
}
