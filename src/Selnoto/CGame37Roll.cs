/*
 * Drives the radial roll display and its small UI pieces. CGameRoll owns five CSingleRoll strips,
 * a CWheel and dark overlay masks, and its tick runs whichever phase is active: a spin, an
 * end-of-count mask blink, or a staggered opening animation, all sharing one timer field. A spin
 * begins with startRoll, receives results through setRcvItem and halts through stopRoll, after
 * which tick stops strip 0 and then each next strip once the previous one is nearly stopped.
 * CLineItemManager grows or hides five fanned light lines, CNUMBER lays out digit sprites centered
 * on zero, and CRoundAnimation moves a two-digit round banner in and out with a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Selnoto
{
    /// <summary>
    /// Strips 0 to 3 are always started, ticked and given results; strip 4 takes part only while
    /// isBonus is set, which changeRoll toggles.
    /// </summary>
    public class CGameRoll : DrawBase
    {
        public CGame37Main game37Main;

        /// <summary>
        /// Five strips indexed 0 to 4, created in init, so init must run before any other method.
        /// </summary>
        public CSingleRoll[] roll;    //롤대상
        CWheel wheel;
        /// <summary>
        /// Per-line flags filled by setLineDarkMask; only flagged lines have their dark mask faded,
        /// zeroed or shown.
        /// </summary>
        public bool[] isLineDarkMaskShow = new bool[5];
        DrawBase[] darkLineMask;
        DrawBase darkMask;
        public bool isBonus;          //보너스구간인가
        public bool isRolling;        //롤링중인가
        /// <summary>
        /// Set by startCounting; while true, each idle tick raises mask alpha by 0.1, and
        /// setDarkMask clears it once darkMask passes 0.7.
        /// </summary>
        bool m_bShowDarkMask;         // 빈배경 알파값 res 대한 변화
        public bool isEndCounting;    //카운팅끝에 배경 깜빡임 제어 플레그
        /// <summary>
        /// Set by stopRoll and cleared when every strip is idle; while set, tick stops strips one
        /// after another.
        /// </summary>
        bool isStop;
        /// <summary>
        /// Latches true for the rest of a spin once any stopRoll call passes true; only the two
        /// startRoll methods and reset clear it.
        /// </summary>
        bool quickStop;
        /// <summary>
        /// Recomputed on every rolling tick; true only when strips 3 and 4 both report m_bMaxSpeed.
        /// </summary>
        public bool stopable;
        /// <summary>
        /// Shared by three phases: spinning (starts at -16), end counting (starts at 0) and opening
        /// (starts at 0), so starting one phase restarts the count for any other that is running.
        /// </summary>
        public int timer;             //타이머
        public bool openingDone;      //오프닝 수행했는지에 대한 플레그값

        //내부 사용 전용 변수
        int i, j;
        public CGameRoll()
        {

        }

        public void init(CGame37Main _game37Main)
        {
            game37Main = _game37Main;

            isStop = false;
            isRolling = false;
            isEndCounting = false;
            isBonus = false;

            // True means idle ticks skip the opening animation until opening() clears it.
            openingDone = true;

            y = 607;

            //롤생성
            roll = new CSingleRoll[5];
            for (i = 0; i < 5; i++)
            {
                roll[i] = CRes._Res.createDraw<CSingleRoll>("roll_"+i, null, string.Empty, 0, 0, base.gameObject, depth + 1, UIWidget.Pivot.TopLeft);
                roll[i].init(i, this);

                roll[i].x = 636;
                roll[i].y = 0;
                // -36 is the rest rotation; the opening animation and changeRoll both return
                // strips to it.
                roll[i].rotation = -36;
            }

            //어두운 배경 10%
            darkMask = CRes._Res.createDraw<DrawBase>("darkMask", CRes._Res.Atlas_1, "gamebg3", 162, -476, base.gameObject, depth + 3, UIWidget.Pivot.TopLeft);
            darkMask.alpha = 0;

            //보너스구간일때 각라인 10%
            darkLineMask = new DrawBase[5];
            for (i = 0; i < 5; i++)
            {
                darkLineMask[i] = CRes._Res.createDraw<DrawBase>("darkLineMask_"+i, CRes._Res.Atlas_1, "gamebg4", 0, 0, base.gameObject, depth + 2, UIWidget.Pivot.TopLeft);
                // A bottom pivot makes the rotated masks fan out from the shared point (636, 0)
                // used by the strips.
                darkLineMask[i].setPovit(UIWidget.Pivot.Bottom);
                darkLineMask[i].alpha = 0;

                int iAngle = (i - 2) * 36;
                darkLineMask[i].x = 636;
                darkLineMask[i].y = 0;
                darkLineMask[i].width = 52;
                darkLineMask[i].rotation = iAngle;
                
            }

            // The wheel has no parent and a fixed depth of 17, and is then centered at (636, y),
            // with y already set to 607.
            wheel = CRes._Res.createDraw<CWheel>("wheel",  null, string.Empty, 636, 607, null, 17, UIWidget.Pivot.TopLeft);
            wheel.pivot = UIWidget.Pivot.Center;

            wheel.setLocal(636, y);
            wheel.init(this);
        }

        /// <summary>
        /// Returns every flag, strip, mask and the wheel to the idle state; calling
        /// changeRoll(false) at the end also hides strip 4 and leaves bonus mode.
        /// </summary>
        public void reset()
        {
            openingDone = true;
            game37Main.lineItemManager.reset();


            isStop = false;
            isRolling = false;
            isEndCounting = false;
            isBonus = false;

            quickStop = false;
            stopable = false;

            darkMask.visible = false;
            darkMask.alpha = 0;

            for (i = 0; i < 5; i++)
            {
                roll[i].reset();

                isLineDarkMaskShow[i] = false;
                darkLineMask[i].alpha = 0;
                darkLineMask[i].visible = false;
            }

            timer = 0;

            wheel.reset();
            changeRoll(false);
        }


        /// <summary>
        /// With isRolling set it advances a spin; otherwise it ticks the line manager and strips,
        /// fades masks in, runs the end-of-count sequence and runs the opening animation if one is
        /// pending.
        /// </summary>
        public void tick()
        {
            wheel.tick();

            if (isRolling)
            {
                #region simulate
                // startRoll sets timer to -16, so the turn sound, plus the background sound
                // outside bonus, starts 15 ticks after the spin begins.
                if (timer == -1)
                {
                    SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_TURN, false);
                    if (isBonus == false)
                    {
                        SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_BG, false);
                    }
                }

                //stop 신호가 오면 3개 플레그를 확인하여 1번을 멈추는 플레그 On한다.
                if (isStop)
                {
                    // Both branches work the same way: strip 0 is stopped first, and strip i is
                    // stopped only after strip i-1 reports nearlyStop, so stops ripple across the
                    // strips over successive ticks.
                    if (quickStop == true)
                    {
                        if (roll[0].getState() == CSingleRoll.START)
                        {
                            roll[0].stopRoll();
                        }

                        for (i = 1; i < 5; i++)
                        {
                            if (roll[i - 1].nearlyStop)
                            {
                                // The START check keeps stopRoll from being sent again to a strip
                                // that is already stopping or stopped.
                                if (roll[i].getState() == CSingleRoll.START)
                                {                                    
                                    roll[i].stopRoll();
                                }
                            }    
                        }
                    }
                    else
                    {
                        if (roll[0].getState() == CSingleRoll.START)
                        { 
                            roll[0].stopRoll();
                        }

                        for (i = 1; i < 5; i++)
                        {
                            if (roll[i - 1].nearlyStop)
                            {
                                if (roll[i].getState() == CSingleRoll.START)
                                {
                                    roll[i].stopRoll();
                                }
                            }
                        }
                    }
                }

                for (i = 0; i < 4; i++)
                {
                    roll[i].tick();
                }

                if (isBonus)
                {
                    roll[4].tick();
                }

                stopable = true;
                for (i = 3; i < 5; i++)
                {
                    if (roll[i].m_bMaxSpeed == false)
                    {
                        stopable = false;
                        break;
                    }
                }

                // All five strips are checked, so strip 4 must reach NO_ACTION as well before the
                // spin counts as finished.
                isRolling = false;
                for (i = 0; i < 5; i++)
                {
                    if (roll[i].getState() != CSingleRoll.NO_ACTION)
                    {
                        isRolling = true;
                        break;
                    }
                }
                // On the tick the last strip goes idle, the stop request is cleared and the spin
                // sounds are stopped.
                if (isRolling == false)
                {
                    isStop = false;
                    SoundManager.stopSound(SoundManager.SOUND_TYPE.ROLL_SOUND_TURN);
               
                    if (isBonus == false)
                    {
                        SoundManager.stopSound(SoundManager.SOUND_TYPE.ROLL_SOUND_BG);
                    }
                }

                timer++;
                #endregion
            }
            else
            {
                // Idle branch: strips keep ticking so they can finish their own animations after
                // the spin.
                game37Main.lineItemManager.tick();
                
                for (i = 0; i < 4; i++)
                {
                    roll[i].tick();
                }

                if (isBonus)
                {
                    roll[4].tick();
                }

                // Fades masks in by 0.1 per tick; setDarkMask clears the flag after roughly seven
                // ticks, once alpha exceeds 0.7.
                if (m_bShowDarkMask == true)
                {
                    setDarkMask(true);
                }

                if (isEndCounting)
                {
                    timer++;

                    #region simulate this code
                    // Counting from endCounting's reset: ticks 1 and 2 zero the alphas, ticks 3 to
                    // 9 do nothing, and tick 10 ends the sequence and hides every mask.
                    if (timer < 3 )
                    {
                        setDarkMask(false);
                    }
                    else if (timer > 9)
                    {
                        isEndCounting = false;
                        darkMask.visible = false;

                        for(i=0; i<5; i++)
                        { 
                            darkLineMask[i].visible = false;
                        }
                    }
                    #endregion
                }

                if (openingDone == false)
                {
                    #region simulate this code
                    for (i = 0; i < 4; i++)
                    {
                        // Strip i starts 15 ticks after the previous one and spins for 31 ticks by
                        // a shrinking step of 10/1.03^k degrees. Those steps add up to roughly 206
                        // degrees, which offsets most of the -198 applied in opening().
                        if (timer >= (i * 15) && timer < (31 + (i * 15)))
                        {
                            roll[i].rotation += 10 / Mathf.Pow(1.03f, (timer - (i * 15)));
                        }
                        else if (timer == (31 + (i * 15)))
                        {
                            // Settles in two ticks: at 31+15i the rotation becomes
                            // (rotation-36)/2, and on the next tick it snaps to -36.
                            roll[i].rotation = (roll[i].rotation - 36) / 2;
                        }
                        else if (timer == (32 + (i * 15)))
                        {
                            roll[i].rotation = -36;
                        }

                        // The stop sound plays one tick before each strip settles, at tick 30+15i.
                        if (timer == (31 + (i * 15) - 1))
                        {
                            SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_STOP, false);
                        }

                        // More than 8 ticks into its own spin, strip i clears the 2i+3 items that
                        // opening() marked.
                        if ((timer - (i * 15)) > 8)
                        {
                            for (j = 0; j < (i * 2) + 3; j++)
                            {
                                roll[i].setRollItem(j, false);
                            }
                        }
                    }

                    // All four strips settle by tick 77. The lines start growing at tick 93, and
                    // the opening ends at tick 96 with the start sound stopped.
                    if (timer == 93)
                    {
                        game37Main.lineItemManager.showLine();
                        game37Main.lineItemManager.tick();
                    }
                    else if (timer < 96)
                    {
                        game37Main.lineItemManager.tick();
                    }
                    else if (timer == 96)
                    {
                        openingDone = true;
                        SoundManager.stopSound(SoundManager.SOUND_TYPE.ROLL_SOUND_START);
                    }

                    timer++;
                    #endregion
                }
            }
        }

        /// <summary>
        /// Fills strips 0 to 3 with random symbols and starts the staggered opening that tick plays
        /// while openingDone is false.
        /// </summary>
        public void opening()
        {
            int[][] value = new int[4][];

            SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_START, false);

            roll[0].visible = true;
            roll[1].visible = true;
            roll[2].visible = true;
            roll[3].visible = true;

            for (i = 0; i < 4; i++)
            {
                // Strip lengths are 7, 14, 21 and 28 symbols.
                value[i] = new int[((i + 1) * 7)];
                for (j = 0; j < value[i].Length; j++)
                {
                    // The int overload of Range excludes its upper bound, so symbols are 0 to 5.
                    value[i][j] = UnityEngine.Random.Range(0, 6);
                    
                }
            }

            // Each of the 5 lines reads one cell per strip, at offsets 2+i, 2(2+i), 3(2+i) and
            // 4(2+i). For i = 4 these are 6, 12, 18 and 24, all inside the strip lengths.
            for (i = 0; i < 5; i++)
            {
                // Later cells on a line are redrawn with resetItem so they differ from chosen
                // earlier cells. For example, with strips 0 and 1 both showing 3, strips 2 and 3
                // are redrawn to anything but 3.
                if (value[0][2 + i] == 5)
                {
                    value[1][(2 + i) * 2] = resetItem(-1, -1);
                    value[2][(2 + i) * 3] = resetItem(value[1][(2 + i) * 2], -1);
                    value[3][(2 + i) * 4] = resetItem(value[2][(2 + i) * 3], value[1][(2 + i) * 2]);
                }
                else if (value[1][(2 + i) * 2] == 5)
                {
                    value[2][(2 + i) * 3] = resetItem(value[0][2 + i], -1);
                    value[3][(2 + i) * 4] = resetItem(value[2][(2 + i) * 3], value[0][2 + i]);
                }
                else if (value[1][(2 + i) * 2] == value[0][2 + i])
                {
                    value[2][(2 + i) * 3] = resetItem(value[0][2 + i], -1);
                    value[3][(2 + i) * 4] = resetItem(value[0][2 + i], -1);
                }
                else if (value[2][(2 + i) * 3] == 5)
                {
                    value[3][(2 + i) * 4] = resetItem(value[1][(2 + i) * 2], value[0][2 + i]);
                }
                else if (value[2][(2 + i) * 3] == value[0][2 + i])
                {
                    value[3][(2 + i) * 4] = resetItem(value[0][2 + i], -1); ;
                }
                else if (value[2][(2 + i) * 3] == value[1][(2 + i) * 2])
                {
                    value[3][(2 + i) * 4] = resetItem(value[1][(2 + i) * 2], -1);
                }
            }

            for (i = 0; i < 4; i++)
            {
                roll[i].setRoll(value[i]);
                // The strips start 198 degrees back, and the tick animation spins them forward to
                // -36.
                roll[i].rotation -= 198;

                // Marks the first 3, 5, 7 and 9 items of strips 0 to 3; tick clears the same
                // counts later.
                for (j = 0; j < (i * 2) + 3; j++)
                {
                    roll[i].setRollItem(j, true);
                }
            }

            timer = 0;
            openingDone = false;
        }

        /// <summary>
        /// Draws 0 to 4 until the value differs from both arguments. Passing -1 removes a
        /// constraint because -1 is never drawn, and the result is never 5.
        /// </summary>
        public int resetItem(int item1, int item2)
        {
            int resetItem;
            do
            {
                resetItem = UnityEngine.Random.Range(0, 5);
            } while (resetItem == item1 || resetItem == item2);

            return resetItem;
        }

        /// <summary>
        /// A line is marked dark when the first three entries of its row are all 0, so data needs
        /// five rows of at least three entries. The bonus line, when set, is then unmarked.
        /// </summary>
        public void setLineDarkMask(int[][] data)
        {
            for (int a = 0; a < 5; a++)
            {
                if (data[a][0] == 0 && data[a][1] == 0 && data[a][2] == 0)
                {
                    isLineDarkMaskShow[a] = true;
                }
                else
                {
                    isLineDarkMaskShow[a] = false;
                }
                
            }

            // bonus way ? -1 bonus-off
            if (game37Main.gameAnalysier.roundData[0].bonusLine != -1)
            {
                // The bounds check skips bonusLine values that are not valid indexes.
                if (game37Main.gameAnalysier.roundData[0].bonusLine < isLineDarkMaskShow.Length)
                {
                    isLineDarkMaskShow[game37Main.gameAnalysier.roundData[0].bonusLine] = false;
                }
            }
        }

        /// <summary>
        /// true raises alphas by 0.1 per call and false zeroes them; either way, the full mask and
        /// the flagged line masks are then clamped to the range 0 to 0.7.
        /// </summary>
        public void setDarkMask(bool showMask)
        {
            if (showMask == true)
            {
                darkMask.alpha += 0.1f;

                for (i = 0; i < 5; i++)
                {
                    if (isLineDarkMaskShow[i] == true)
                    {
                        darkLineMask[i].alpha += 0.1f;
                    }
                }
            }
            else
            {
                darkMask.alpha = 0f;

                for (i = 0; i < 5; i++)
                {
                    if (isLineDarkMaskShow[i] == true)
                    {
                        darkLineMask[i].alpha = 0f;
                    }
                }
            }

            // Reaching the 0.7 cap is what ends the fade-in started by startCounting.
            if (darkMask.alpha > 0.7f)
            {
                darkMask.alpha = 0.7f;
                m_bShowDarkMask = false;
            }
            else if (darkMask.alpha < 0)
            {
                darkMask.alpha = 0;
            }
            
            // The clamp covers all five line masks, while unflagged masks keep whatever alpha they
            // already had.
            for (i = 0; i < 5; i++)
            {
                if (darkLineMask[i].alpha > 0.7f)
                {
                    darkLineMask[i].alpha = 0.7f;
                }

                if (darkLineMask[i].alpha < 0)
                {
                    darkLineMask[i].alpha = 0;
                }
            }
        }

        /// <summary>
        /// Makes the full mask and the flagged line masks visible at alpha 0; idle ticks then fade
        /// them in.
        /// </summary>
        public void startCounting()
        {
            darkMask.visible = true;

            for (i = 0; i < 5; i++)
            {
                if (isLineDarkMaskShow[i] == true)
                {
                    darkLineMask[i].visible = true;
                }
                else
                {
                    darkLineMask[i].visible = false;
                }
            }
            m_bShowDarkMask = true;
        }

        /// <summary>
        /// Starts the ten-tick sequence in tick that zeroes and then hides the masks.
        /// </summary>
        public void endCounting()
        {
            isEndCounting = true;
            timer = 0;
        }

        /// <summary>
        /// item needs four rows, or five in bonus mode, with row i going to strip i.
        /// </summary>
        public void startRoll(int[][] item)
        {
            game37Main.lineItemManager.hideLine();

            for (i = 0; i < 4; i++)
            {
                roll[i].startRoll(isBonus, item[i]);
            }

            if (isBonus)
            {
                roll[4].startRoll(isBonus, item[4]);
            }

            isStop = false;
            stopable = false;
            isRolling = true;
            quickStop = false;
            // -16 delays the turn sound in tick by 15 ticks.
            timer = -16;

            wheel.startRoll(); 
			game37Main.energyBar.startGrow(20, 3, 120);

            SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_START, false);
        }

        /// <summary>
        /// Only requests the stop; tick stops the strips one by one on later ticks.
        /// </summary>
        public void stopRoll(bool _quickStop)
        {
            // A false argument never clears a quick stop that is already latched.
            if (quickStop == false)
            {
                if (_quickStop == true)
                {
                    quickStop = _quickStop;
                }
            }

            for (int a = 0; a < 5; a++)
            {
                roll[a].quickStop = quickStop;
            }

            isStop = true;

            if (wheel.state == CWheel.START)
            {
                wheel.stopRoll();
            }

            // If called within 15 ticks of startRoll, this jumps past -1, so the turn sound in
            // tick never plays for that spin.
            timer = 0;
			game37Main.energyBar.endGrow(12);
        }

        /// <summary>
        /// Strip 4 goes back to its rest rotation each time, whether it is being shown or hidden.
        /// </summary>
        public void changeRoll(bool _isBonus)
        {
            isBonus = _isBonus;

            if (isBonus == true)
            { 
                roll[4].visible = true;
            }
            else if (isBonus == false)
            { 
                roll[4].visible = false;
            }

            roll[4].rotation = -36;
        }

        /// <summary>
        /// Starts the strips without new symbols; results can come later through setRcvItem.
        /// </summary>
        public void startRoll()
        {
            for (i = 0; i < 4; i++)
            {
                roll[i].startRoll();
            }

            if (isBonus)
            {
                roll[4].startRoll();
            }

            game37Main.lineItemManager.hideLine();

            isStop = false;
            stopable = false;
            isRolling = true;
            quickStop = false;
            timer = -16;

            wheel.startRoll(); 
			game37Main.energyBar.startGrow(20, 3, 120);

            SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_START, false);
        }

        /// <summary>
        /// Same row layout as startRoll(item): four rows, or five in bonus mode.
        /// </summary>
        public void setRcvItem(int[][] item)
        {
            for (i = 0; i < 4; i++)
            {
                roll[i].setResult(isBonus, item[i]);
            }

            if (isBonus)
            {
                roll[4].setResult(isBonus, item[4]);
            }
        }
    }

    public class CLineItemManager : DrawBase
    {
        public DrawBase[] line; //라인자체

        public CGame37Main mother;

        int lightWidth;       
        /// <summary>
        /// Full sprite height taken after MakePixelPerfect; showing a line means growing it back to
        /// this height.
        /// </summary>
        int iOldLightHeight;
        int timer;               
        bool bLineShow;          

        public CGame37Main m_game37Main;
        int i;


        public CLineItemManager()
        {

        }

        public void init(CGame37Main _game37Main)
        {
            m_game37Main = _game37Main;

            bLineShow = false;

            y = 607;
            line = new DrawBase[5];
            for (int a = 0; a < 5; a++)
            {
                line[a] = CRes._Res.createDraw<DrawBase>("lightLine_" + a, CRes._Res.Atlas_1, "gamebg5", 0, 0, base.gameObject, 1, UIWidget.Pivot.TopLeft);
                line[a].setPovit(UIWidget.Pivot.Bottom); //set anchor
                // Same fan of angles as the dark line masks in CGameRoll, from -72 to 72.
                line[a].rotation = (a - 2) * 36;
                line[a].MakePixelPerfect(); //Recalculates the size of the widget based on the texture's dimensions.
                line[a].width = 72;
            }

            iOldLightHeight = line[0].height;
            line[3].depth = line[1].depth = 2;
            hideLine();
        }

        public void reset()
        {         
            timer = 0;
            bLineShow = false;

            // hide all line.
            hideLine();
        }

        /// <summary>
        /// Grows the lines over three ticks in thirds with integer division. For a height of 100
        /// that gives 33, 66 and 99, after which growth stops.
        /// </summary>
        public void tick()
        {
            if(bLineShow == true)
            {
                timer++;
                if (timer <= 3)
                {
                    for (i = 0; i < 5; i++)
                    {
                        line[i].height = (iOldLightHeight / 3) * timer;
                    }
                }
                if (timer >= 3)
                {
                    bLineShow = false;
                }
            }
        }

        /// <summary>
        /// Collapses the lines first so the growth in tick starts from zero.
        /// </summary>
        public void showLine()
        {
            timer = 0;
            bLineShow = true;
            hideLine();
        }

        /// <summary>
        /// Shows full lines at once and cancels any growth in progress.
        /// </summary>
        public void open()
        {
            bLineShow = false;

            for (i = 0; i < 5; i++)
            {
                line[i].height = iOldLightHeight;
            }
        }

        /// <summary>
        /// true sets heights to 0, and false restores the full height without animating.
        /// </summary>
        public void hideLine(bool bHide = true)
        {
            if(bHide == true)
            {
                for (i = 0; i < 5; i++)
                {
                    line[i].height = 0;
                }
            }else
            {
                for (i = 0; i < 5; i++)
                {
                    line[i].height = iOldLightHeight;
                }
            }
        }

        /// <summary>
        /// Puts the base sprite back on every line.
        /// </summary>
        public void hideWinLine()
        {
            for (i = 0; i < 5; i++)
            {
                line[i].spriteName = "gamebg5";
            }
        }
    }

    /// <summary>
    /// Digits are stored least significant first and laid out right to left around x = 0.
    /// </summary>
    public class CNUMBER : DrawBase
    {
        DrawBase[] m_aryNumber = null;
        private int m_iUsePicNum = 0;
        private int m_iPicWith = 0;
        private int m_iPicCenterWidthShift = 0;
        /// <summary>
        /// Never assigned in this class, so it stays 0 and digits touch.
        /// </summary>
        private int m_iPicGap = 0;

        public CNUMBER()
        {

        }

        /// <summary>
        /// All digit sprites take their width from the first one.
        /// </summary>
        public void init(int iPicNum, int iDepth)
        {
            m_aryNumber = new DrawBase[iPicNum];

            for(int i = 0; i < iPicNum; i++)
            {
                m_aryNumber[i] = CRes._Res.createDraw<DrawBase>("scoreNum_" + i, CRes._Res.Atlas_4 , "num2_0", 0, 0, base.gameObject, iDepth, UIWidget.Pivot.TopLeft);
                m_aryNumber[i].pivot = UIWidget.Pivot.Center;
            }
            m_iPicWith = m_aryNumber[0].width;
            reset();
        }

        private void reset()
        {
            //갯수에 상관없이 돌린다.
            for(int i = 0; i < m_aryNumber.Length; i++)
            {
                NGUITools.SetActive(m_aryNumber[i].gameObject, false);
            }
            m_iUsePicNum = 0;
        }
        
        /// <summary>
        /// Negative values are ignored and leave the previous number shown. The number must not
        /// have more digits than init created, or indexing runs past the array.
        /// </summary>
        public void setNumber(long iNum)
        {
            if (iNum < 0)
            {
                return;
            }

            reset();
            
            long index = iNum;

            m_iUsePicNum = 0;

            // The do-while makes 0 still show a single "0".
            do {
                m_aryNumber[m_iUsePicNum].spriteName = "num2_" + (index % 10);
                NGUITools.SetActive(m_aryNumber[m_iUsePicNum].gameObject, true);

                index /= 10;
                ++m_iUsePicNum;
            } while (index != 0);
            
            // Centering example: with 3 digits of width 20 and no gap, the shift is 60/2-10 = 20,
            // giving x positions 20, 0 and -20 for the ones, tens and hundreds digits.
            m_iPicCenterWidthShift = ((m_iUsePicNum * m_iPicWith) + ((m_iUsePicNum - 1) * m_iPicGap)) / 2 - (m_iPicWith / 2);

            for (int i = 0; i < m_iUsePicNum; i++)
            {
                m_aryNumber[i].x = (((m_iUsePicNum - i - 1) * m_iPicWith) - m_iPicCenterWidthShift) + ((m_iUsePicNum - i - 1) * m_iPicGap);
            }
        }
    }

    /// <summary>
    /// A banner with a fixed label and two digit sprites, moved by a coroutine while isShowRound is
    /// true.
    /// </summary>
    public class CRoundAnimation : DrawBase
    {
        public CGame37Main m_game37Main;
        DrawBase[] number;
        public bool isShowRound;
        public int round;
        private static int MOVE_Y;

        public CRoundAnimation()
        {

        }

        public void init(CGame37Main _game37Main)
        {
            m_game37Main = _game37Main;

            isShowRound = false;

            CRes._Res.createDraw<DrawBase>("roundWord", CRes._Res.Atlas_4, "round_10", 30, 170, base.gameObject, depth + 1, UIWidget.Pivot.TopLeft);

            number = new DrawBase[2];
            for (int a = 0; a < 2; a++)
            {
                number[a] = CRes._Res.createDraw<DrawBase>("number", CRes._Res.Atlas_4 , "round_0", 330, 170, base.gameObject, depth + 1, UIWidget.Pivot.TopLeft);
                // The second digit overlaps the first by 4 pixels.
                number[a].x = 330 + (a * (number[a].width - 4));
            }

            reset();
        }

        public void reset()
        {
            isShowRound = false;
            round = 0;
            visible = false;
        }
        
        /// <summary>
        /// Moves y up in steps of height/8 to 49, waits one second, then moves it down until it
        /// drops below -height. With a height of 80, each leg takes 13 frames.
        /// </summary>
        IEnumerator startMove()	//유니티2d용 에니메이션 함수
        {
            while (this.y < 49)
            {
                this.y += this.height/8;

                if (this.y > 49)
                {
                    this.y = 49;
                }

                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(1);

            while (this.y > -this.height)
            {
                this.y -= this.height/8;
               
                yield return new WaitForEndOfFrame();
            }

            this.isShowRound = false;
            this.visible = false;
        }

        public void showRound()
        {
            round++;

            // The first call only counts, so round 1 is never shown.
            if(round == 1)
            {
                return;
            }
          
            this.visible = true;
            // The "00" format pads to two digits, so round 2 shows "02"; only the first two
            // characters are used.
            string _str = round.ToString("00");

            for (int i = 0; i < 2; i++)
            {
                number[i].spriteName = "round_" + _str.Substring(i, 1); 
            }

            this.isShowRound = true;
            this.y = -this.height;
            this.visible = true;

            StartCoroutine(startMove());	//코루틴을 연결해준다.

            SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_ROUND, false);
        }

        /// <summary>
        /// Resets the count without hiding the banner, so the next showRound is again skipped as
        /// the first round.
        /// </summary>
        public void resetRound()
        {
            round = 0;
        }
    }
}
