/*
 * Animates a win amount as a floating number and hands it over to the game's score. addScore
 * starts the first phase. The number grows while it flies along the winning line's Bezier path to
 * a common showing point, rests there over a background plate, then shrinks along a sixth path
 * while its value drains into m_gameControlMgr.scoreValue, ending with onEndScoreToWinEvent.
 * setRunScoreToStarCoin starts the second phase, which calls FlashScore and RunScore on the game
 * control and waits for CGame37Main's m_bFlashEnd and m_bScoreRunEnd flags before raising
 * onEndWinToStarCoinEvent. The owner must call tick every frame to advance each step.
 */
using UnityEngine;
using System;

namespace Selnoto
{
    public class CScoreMgr : DrawBase
    {
        /// <summary>
        /// Steps in playing order. JUMP_TO_SHOW_POS through END_RUNSCORE_WIN form the addScore
        /// phase, the last three form the star coin phase, and in NO_ACTION tick does nothing.
        /// </summary>
        public enum STEP_SCORE
        {
            NO_ACTION,
            JUMP_TO_SHOW_POS,
            WAIT_SHOW_SCORE,
            RUN_SCORE_TO_WIN,
            END_RUNSCORE_WIN,
            RUN_WIN_TO_STAR_COIN,
            RUN_NO_WIN_TO_STAR_COIN,
            END_RUN_STAR_COIN,
        }
        /// <summary>
        /// Row of m_aryLineBezierPos the number flies along; addScore overwrites it. Only rows 0 to
        /// 4 are line paths, since row 5 is the path to the WIN panel.
        /// </summary>
        int m_iWinLine = 4;
        CGame37Main m_game37Main;
        STEP_SCORE m_eStep;
        DrawBase m_scoreBackkground;
        CNUMBER m_number;
        /// <summary>
        /// Cubic Bezier control points, four per row. Rows 0 to 4 all end at (636, 590), where the
        /// plate sits, and row 5 starts there and ends at (695, 680), so the two flights join
        /// without a jump.
        /// </summary>
        Vector2[][] m_aryLineBezierPos =
        {
            new []{ new Vector2(408, 530), new Vector2(372, 485), new Vector2(492, 420), new Vector2(636, 590) },
            new []{ new Vector2(488, 406), new Vector2(512, 365), new Vector2(582, 378), new Vector2(636, 590) },
            new []{ new Vector2(635, 352), new Vector2(634, 410), new Vector2(634, 410), new Vector2(636, 590) },
            new []{ new Vector2(784, 402), new Vector2(670, 400), new Vector2(618, 480), new Vector2(636, 590) },
            new []{ new Vector2(866, 528), new Vector2(696, 500), new Vector2(562, 460), new Vector2(636, 590) },
            new []{ new Vector2(636, 590), new Vector2(640, 500), new Vector2(660, 500), new Vector2(695, 680) },
        };
        Vector2 m_vec2CurrentPos = new Vector2();
        Vector3 m_vect3NumberScale = Vector3.one;
        /// <summary>
        /// Flight length in ticks; setStep sets it to 15 on entering either flight step, before
        /// tick reads it.
        /// </summary>
        float m_fJumTotalTick = 30;

        /// <summary>
        /// m_bPlay is what isRun reports. m_bAddScoreEnd gates END_RUNSCORE_WIN and is set both by
        /// the onAddScoreEnd callback and by tick when the drain finishes.
        /// </summary>
        bool m_bPlay, m_bAddScoreEnd;
        /// <summary>
        /// Allows one win sound per round: set by the first addScore, cleared only when the star
        /// coin phase ends.
        /// </summary>
        bool m_bWinSound;

        /// <summary>
        /// m_iCurrentScore is the amount still on the number and m_iLastScore its value one tick
        /// earlier; their difference is what each drain tick moves into the game score.
        /// </summary>
        long m_iCurrentScore;
        long m_iLastScore;
        /// <summary>
        /// Ticks spent in the current step; a step entered from addScore or setRunScoreToStarCoin
        /// first sees 0, one entered from inside tick first sees 1.
        /// </summary>
        int m_iTimeCount;

        public event System.Action onEndScoreToWinEvent;
        public event System.Action onEndWinToStarCoinEvent;
        public int checkCredit;
        public void init(CGame37Main _game37Game)
        {
            m_game37Main = _game37Game;

            m_scoreBackkground = CRes._Res.createDraw<CNUMBER>(
                "scoreBackGround", CRes._Res.Atlas_4, "num2_bg"
                , 0, 0, null, depth, UIWidget.Pivot.TopLeft);

            m_scoreBackkground.pivot = UIWidget.Pivot.Center;
            // The plate is placed once at the shared end point of the line paths and stays hidden
            // until the number arrives.
            m_scoreBackkground.setLocal(m_aryLineBezierPos[0][3].x, m_aryLineBezierPos[0][3].y);
            NGUITools.SetActive(m_scoreBackkground.gameObject, false);

            m_number = CRes._Res.createDraw<CNUMBER>(
                "scoreNumber", null, "", 0, 0, null, depth + 1, UIWidget.Pivot.TopLeft);

            m_number.pivot = UIWidget.Pivot.Center;
            // Six-digit number; reset hides it, and addScore replaces this first value before it
            // is shown.
            m_number.init(6, depth + 1);
            m_number.setNumber(543210);

            // Lets the game control signal the end of its own score addition through
            // m_bAddScoreEnd.
            m_game37Main.m_gameControlMgr.onAddScoreEnd.Add(new EventDelegate(onEndAddScore));

            reset();
        }

        void onEndAddScore()
        {
            m_bAddScoreEnd = true;
        }

        /// <summary>
        /// 展示得分 no 線段
        /// </summary>
        /// <param name="iScore"></param>
        public void addScore(long iScore, int iWinLine)
        {
            m_bPlay = true;
            m_bAddScoreEnd = false;
            m_iWinLine = iWinLine;
            // Both values start at the full win, so the first drain tick measures its drop from
            // the whole amount.
            m_iCurrentScore = m_iLastScore = iScore;

            NGUITools.SetActive(m_number.gameObject, true);
            m_number.setNumber(iScore);

            // Only the first addScore since the last star coin phase may play the win sound.
            if (m_bWinSound == false)
            {
                m_bWinSound = true;
                if (m_game37Main.gameRoll.isBonus == false)  //bonus時，BonusMode.tick會呼叫播放WIN音效
                {
                    SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_WIN, false);
                }
            }

            setStep(STEP_SCORE.JUMP_TO_SHOW_POS);
        }

        /// <summary>
        /// 展示金幣
        /// </summary>
        public void setRunScoreToStarCoin()
        {
            m_bPlay = true;
            // Code outside this class raises both flags when the flash and the score run finish,
            // so they are cleared before the steps that wait on them begin.
            m_game37Main.m_bFlashEnd = false;
            m_game37Main.m_bScoreRunEnd = false;
            // Test mode only logs a mismatch between the game control's score and the analyser's
            // total win; play goes on either way.
            if (CGame37Main.m_bTestMod && m_game37Main.m_gameControlMgr.scoreValue != m_game37Main.gameAnalysier.totalWin)
            {
                Debug.Log("gameAnalysier totalWin != m_gameControlMgr.getScore()");
            }
            // A zero score skips the flash and goes straight to running the score.
            if (m_game37Main.m_gameControlMgr.scoreValue > 0)
            {
                setStep(STEP_SCORE.RUN_WIN_TO_STAR_COIN);
            }
            else
            {
                setStep(STEP_SCORE.RUN_NO_WIN_TO_STAR_COIN);
            }
        }

        /// <summary>
        /// isRun => 控制中獎線是否運作
        /// </summary>
        /// <returns></returns>
        public bool isRun()
        {
            return m_bPlay;
        }

        public void reset()
        {
            // Drops any step in progress without raising either end event; m_bWinSound is left as
            // it is.
            m_bPlay = false;
            m_eStep = STEP_SCORE.NO_ACTION;

            NGUITools.SetActive(m_number.gameObject, false);
            NGUITools.SetActive(m_scoreBackkground.gameObject, false);
        }

        void setStep(STEP_SCORE eStep)
        {
            m_eStep = eStep;
            // Every step change restarts the count from zero.
            m_iTimeCount = 0;

            switch (m_eStep)
            {
                case STEP_SCORE.JUMP_TO_SHOW_POS:
                    setNumberScale(0);
                    m_number.transform.localScale = m_vect3NumberScale;
                    m_fJumTotalTick = 15;
                    break;
                case STEP_SCORE.RUN_SCORE_TO_WIN:
                    m_fJumTotalTick = 15;
                    break;
            }
        }

        public void tick()
        {
            switch (m_eStep)
            {
                case STEP_SCORE.JUMP_TO_SHOW_POS:
                    // Scale follows progress m_iTimeCount / 15: 0 on the first tick after
                    // addScore, about 0.067 more each tick, 1 at count 15.
                    setNumberScale(m_iTimeCount / m_fJumTotalTick);

                    updateJumpToTarget();

                    // The test is strictly greater, so the step lasts until count 16. From count
                    // 15 on, updateJumpToTarget pins the number to the path end at scale 1, so the
                    // plate appears with the number already in place.
                    if (m_iTimeCount > m_fJumTotalTick)
                    {
                        NGUITools.SetActive(m_scoreBackkground.gameObject, true);

                        setStep(STEP_SCORE.WAIT_SHOW_SCORE);
                    }

                    break;

                case STEP_SCORE.WAIT_SHOW_SCORE:

                    // Entered from tick, this step first sees 1, so the number rests on the plate
                    // for 16 ticks.
                    if (m_iTimeCount > 15)
                    {
                        NGUITools.SetActive(m_scoreBackkground.gameObject, false);

                        setStep(STEP_SCORE.RUN_SCORE_TO_WIN);
                    }

                    break;

                case STEP_SCORE.RUN_SCORE_TO_WIN:

                    updateJumpToWIN();

                    // Shrinks as it flies, from 14/15 at count 1 to 0 at count 15.
                    setNumberScale(1 - m_iTimeCount / m_fJumTotalTick);

                    // Adds only this tick's drop. The drops telescope to exactly the original win,
                    // since the current value reaches 0 at count 15. For a win of 1500 the first
                    // tick adds 100 (lerp by 1/15 leaves 1400), and the second adds 187 (lerp by
                    // 2/15 leaves 1213).
                    m_game37Main.m_gameControlMgr.scoreValue += updateDecreaseScore();
                    if (m_iTimeCount > m_fJumTotalTick)
                    {
                        // Setting the flag here lets END_RUNSCORE_WIN finish on the next tick
                        // without waiting for the game control's callback.
                        m_bAddScoreEnd = true;
                        setStep(STEP_SCORE.END_RUNSCORE_WIN);
                    }
                    break;

                case STEP_SCORE.END_RUNSCORE_WIN:
                    // Holds until m_bAddScoreEnd is true. The flag is cleared before the end
                    // event, and m_bPlay is already false, so handlers see isRun return false.
                    if (m_bAddScoreEnd == false)
                    {
                        return;
                    }
                    m_bAddScoreEnd = false;
                    m_bPlay = false;
                    NGUITools.SetActive(m_number.gameObject, false);


                    if (onEndScoreToWinEvent != null) onEndScoreToWinEvent();
                    break;

                case STEP_SCORE.RUN_WIN_TO_STAR_COIN:
                    // Entered from setRunScoreToStarCoin, this step sees 0 on its first tick, so
                    // the flash starts on the second.
                    if (m_iTimeCount == 1)
                    {
                        m_game37Main.m_gameControlMgr.FlashScore(3, 15,false);
                    }
                    else if (m_iTimeCount > 45 && m_game37Main.m_bFlashEnd)
                    {
                        // Consuming the flag means RunScore runs once per reported flash end, and
                        // never before count 46.
                        m_game37Main.m_bFlashEnd = false;
                        m_game37Main.m_gameControlMgr.RunScore(true);
                    }
                    else if (m_game37Main.m_bScoreRunEnd)
                    {
                        // Checked only on ticks where neither earlier branch fired.
                        setStep(STEP_SCORE.END_RUN_STAR_COIN);
                    }

                    break;

                case STEP_SCORE.RUN_NO_WIN_TO_STAR_COIN:

                    if (m_iTimeCount == 1)
                    {
                        // With no win there is nothing to flash, so the score run starts on the
                        // step's second tick.
                        m_game37Main.m_gameControlMgr.RunScore(true);
                    }
                    else if (m_game37Main.m_bScoreRunEnd)
                    {
                        setStep(STEP_SCORE.END_RUN_STAR_COIN);
                    }

                    break;
                case STEP_SCORE.END_RUN_STAR_COIN:
                    // Entered from tick, the count first reads 1 here, so the phase ends on the
                    // step's tenth tick and the next round may play the win sound again.
                    if (m_iTimeCount >= 10)
                    {
                        m_bPlay = false;
                        m_bWinSound = false;

                        if (onEndWinToStarCoinEvent != null) onEndWinToStarCoinEvent();
                        setStep(STEP_SCORE.NO_ACTION);
                    }

                    break;
            }

            // Runs after every step's work, including the tick that changed step, so setStep's
            // zero reads 1 on the new step's first tick.
            m_iTimeCount++;
        }
        /// <summary>
        /// 跳轉到得分顯示結果位置
        /// </summary>
        void updateJumpToTarget()
        {
            // Progress count / 15 picks the point on the winning line's curve.
            m_vec2CurrentPos = DrawBase.getPointBezier(ref m_aryLineBezierPos[m_iWinLine], m_iTimeCount / m_fJumTotalTick);

            m_number.setLocal(m_vec2CurrentPos.x, m_vec2CurrentPos.y);

            // From the flight's end on, the number is pinned to the last control point at full
            // scale, so progress above 1 never moves it away.
            if (m_iTimeCount >= m_fJumTotalTick)
            {
                m_number.setLocal(m_aryLineBezierPos[m_iWinLine][3].x, m_aryLineBezierPos[m_iWinLine][3].y);
                setNumberScale(1);
            }
        }

        /// <summary>
        /// 跳轉到WIN 面板上
        /// </summary>
        void updateJumpToWIN()
        {
            m_vec2CurrentPos = DrawBase.getPointBezier(ref m_aryLineBezierPos[5], m_iTimeCount / m_fJumTotalTick);

            m_number.setLocal(m_vec2CurrentPos.x, m_vec2CurrentPos.y);

            if (m_iTimeCount >= m_fJumTotalTick)
            {
                m_number.setLocal(m_aryLineBezierPos[5][3].x, m_aryLineBezierPos[5][3].y);
            }
        }

        /// <summary>
        /// Only x and y change; z keeps the 1 from Vector3.one.
        /// </summary>
        void setNumberScale(float fScale)
        {
            m_vect3NumberScale.x = fScale;
            m_vect3NumberScale.y = fScale;
            m_number.transform.localScale = m_vect3NumberScale;
        }

        long updateDecreaseScore()
        {
            // Mathf.Lerp clamps progress to 0..1, so from count 15 on the result is 0. Each tick
            // lerps from the value left by the previous tick, not from the original win, and the
            // cast drops the fraction.
            m_iCurrentScore = (long)Mathf.Lerp(m_iCurrentScore, 0, m_iTimeCount / m_fJumTotalTick);

            long dropCount = m_iLastScore - m_iCurrentScore;

            m_iLastScore = m_iCurrentScore;

            return dropCount;
        }
    }
}
