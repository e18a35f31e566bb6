/*
 * Drives the lights of 16 holes, treated as a 4×4 grid read row by row, through one round; the
 * grid has four rows, four columns and two diagonals. startRandom spins the hole lights until
 * gameInitial delivers the bonus, bar and return positions, and Update then settles the lights and
 * hands control back through mother; gameInitialReserved settles them at once instead. Each
 * ballInHole marks a hole hit and lights it. While balls remain, it flags holes that would
 * complete a line. Once mother reports every ball in, Update runs a frame-counted result sequence
 * that counts finished lines, pays totalBetValue times a rate and calls ballInHoleEnd. holeHited
 * is the shared state that settling, suggestions and scoring all read.
 */
using UnityEngine;

namespace Game15
{
    public class HoleLightMachinaControler : MonoBehaviour
    {
        public HoleLightMachina[] holeLights;
        public LightEffect[] numberLights;
        public LightEffect returnLight;
        public LightEffect barLight;
        /// <summary>
        /// Hit flag per hole, indexed 0–15 row by row, so row r and column c is r*4+c. Bonus
        /// positions set it in gameInitial, and so does each ball that lands.
        /// </summary>
        public bool[] holeHited = new bool[16];
        /// <summary>
        /// Per-hole counter: a bonus position adds 100 and each ball landing adds 1, so 102 means a
        /// bonus hole hit by two balls.
        /// </summary>
        public int[] m_aryHoleState = new int[16];
        public LineWinMachina lineAnimate;
        public MainMachine mother;

        /// <summary>
        /// Update mode: 0 is idle, 1 is the random spin waiting for the result, and 2 is the
        /// end-of-round result sequence. animateCount counts frames within the current mode.
        /// </summary>
        private int animateType;
        private int animateCount;
        //透過遊戲初始化來確定本局得出結果 如果沒有收到 是不會啟動開獎動畫的
        private bool received;
        /// <summary>
        /// Bar hole index, set by gameInitial. While settling, this hole gets stop type 2 and the
        /// return hole gets stop type 1, instead of the hit/unhit display.
        /// </summary>
        public int barAt;
        private int returnAt;
        /// <summary>
        /// Recomputed only when ball sequence 15 lands, and passed to mother.ballInHoleEnd at frame
        /// 140 of the result sequence.
        /// </summary>
        public bool ballInBar;
        public bool ballInReturn;
        /// <summary>
        /// Last winType result; 0 means fewer than two completed lines.
        /// </summary>
        public int type;
        /// <summary>
        /// Holes that would complete a line whose other three holes are already hit. setSuggest and
        /// turnOffSuggest rebuild it.
        /// </summary>
        public bool[] suggestHole = new bool[16];
        /// <summary>
        /// The suggestion set as last shown, kept so the REACH sound plays only when a hole newly
        /// joins the set.
        /// </summary>
        private bool[] lastSuggestHole = new bool[16];
        /// <summary>
        /// Holes belonging to any completed line. winType fills it, and the result sequence uses it
        /// to flash those number lights.
        /// </summary>
        private bool[] winmap = new bool[16];
        /// <summary>
        /// Payout multiplier chosen by winType at frame 30 and applied at frame 60 of the result
        /// sequence.
        /// </summary>
        private long currentRate;

        void Update()
        {
            if(animateType == 0)
            {
                return;
            }
            if(animateType == 1)
            {
                animateCount++;
                // The spin runs at least 61 frames and then keeps spinning until gameInitial sets
                // received. With both met, the lights settle to the result: return and bar holes
                // show their own stop type, hit holes stay lit with their number light, and the
                // rest stop plain.
                if(animateCount > 60 && received)
                {
                    for(int i = 0; i < 16; i++)
                    {
                        if (i == returnAt)
                        {
                            holeLights[i].stopAtType(1, true);
                            continue;
                        }
                        if(i == barAt)
                        {
                            holeLights[i].stopAtType(2, true);
                            continue;
                        }
                        if (holeHited[i])
                        {
                            numberLights[i].mysprite.spriteName = "light1_2";
                            holeLights[i].stopAtType(0, false);
                            holeLights[i].alwaysLightOn();
                            numberLights[i].keepLight();
                        } else
                        {
                            holeLights[i].stopAtType(0, false);
                        }
                    }
                    // Suggestions come from the bonus hits before control goes back to mother for
                    // the first shot. Clearing received makes this settle happen once.
                    setSuggest();
                    received = false;
                    animateType = 0;
                    mother.resetToHitAt(0);
                    mother.mother.readyToHit();
                }
                return;
            }
            if(animateType == 2)
            {
                animateCount++;
                // Frame 30 scores the board. With no payout, the counter jumps to 139, so the next
                // frame reaches 140 and ends the sequence, skipping the payout at frame 60.
                if (animateCount == 30)
                {
                    type = winType();
                    if (type > 0)
                    {
                        lineAnimate.startAnimate(type);
                        for(int i = 0; i < 16; i++)
                        {
                            if (!winmap[i])
                                continue;
                            numberLights[i].mysprite.spriteName = "line03";
                            numberLights[i].crazyLight2();
                        }

                        // Types 1–4 (two to five lines without both diagonals) play BINGO, types
                        // 5–8 play BINGO_BIG, and type 9 (more than eight lines) plays ALL_LINE.
                        if (5 > type)//1 ~ 4
                            SoundPlayer.PlaySound(VoiceActor.instance.GetSound(VoiceActor.eGameVoice.BINGO));
                        else if (5 <= type && 9 > type)//5 ~ 8
                            SoundPlayer.PlaySound(VoiceActor.instance.GetSound(VoiceActor.eGameVoice.BINGO_BIG));
                        else//ALL_LINE
                            SoundPlayer.PlaySound(VoiceActor.instance.GetSound(VoiceActor.eGameVoice.ALL_LINE));
                    }
                    else
                        animateCount = 49 + 90;
                }
                else if ( animateCount == 60)
                {
                    // Frame 60 pays bet times rate. For example, totalBetValue 10 with three lines
                    // (rate 3) adds 30 to both m_iFinalScore and the controller.
                    long score = mother.mother.controler.totalBetValue * currentRate;
                    mother.mother.m_iFinalScore += score;
                    mother.mother.controler.AddScore(score);
                }
                else if (animateCount == 50 + 90)
                {
                    // Frame 140 reports the bar/return landing to mother, then resets the counter
                    // and goes idle.
                    mother.ballInHoleEnd(ballInBar, ballInReturn);
                    animateCount = 0;
                    animateType = 0;
                }
                return;
            }
        }

        /// <summary>
        /// Applies a result and settles the lights right away, with no spin. received is cleared
        /// just after gameInitial sets it, so Update's spin branch does not see a pending result.
        /// </summary>
        public void gameInitialReserved(int[] bonusPosition, int barPosition, int returnPosition)
        {
            gameInitial(bonusPosition, barPosition, returnPosition);
            received = false;
            for (int i = 0; i < 16; i++)
            {
                if (i == returnAt)
                {
                    holeLights[i].stopAtType(1, true);
                    continue;
                }
                if (i == barAt)
                {
                    holeLights[i].stopAtType(2, true);
                    continue;
                }
                if (holeHited[i])
                {
                    numberLights[i].mysprite.spriteName = "light1_2";
                    holeLights[i].stopAtType(0, false);
                    holeLights[i].alwaysLightOn();
                    numberLights[i].keepLight();
                }
                else
                {
                    holeLights[i].stopAtType(0, false);
                }
            }
        }

        /// <summary>
        /// Stores bar and return positions and rebuilds hit state. Every hole is cleared and its
        /// number sprite reset, then each bonus position is marked hit with 100 added to its state.
        /// A null bonusPosition leaves all holes unhit, and a repeated position adds 100 twice.
        /// Setting received lets the spin in Update settle.
        /// </summary>
        public void gameInitial(int[] bonusPosition, int barPosition, int returnPosition)
        {
            barAt = barPosition;
            returnAt = returnPosition;
            for (int i = 0; i < holeHited.Length; i++)
            {
                numberLights[i].mysprite.spriteName = "light2_2";
                holeHited[i] = false;
                m_aryHoleState[i] = 0;
            }
            if(bonusPosition != null)
            {
                for (int i = 0; i < bonusPosition.Length; i++)
                {
                    holeHited[bonusPosition[i]] = true;
                    m_aryHoleState[bonusPosition[i]] += 100;
                }
            }
            received = true;
        }

        /// <summary>
        /// Starts the settle phase: each hole light begins random type changes, and Update counts
        /// frames from 0 in mode 1.
        /// </summary>
        public void startRandom()
        {
            for(int i = 0; i < 16; i++)
            {
                holeLights[i].startRandomTypeChange();
            }
            animateCount = 0;
            animateType = 1;
        }

        /// <summary>
        /// Records one landed ball. sequence 15 is the only one checked for bar or return.
        /// </summary>
        public void ballInHole(int sequence, int hole)
        {
            holeHited[hole] = true;
            m_aryHoleState[hole]++;
            numberLights[hole].mysprite.spriteName = "light2_2";
            // A bar or return hole gets its steady hole light only when ball 15 lands there; other
            // balls landing there light just the number.
            if (hole == barAt || hole == returnAt)
            {
                if(sequence == 15)
                    holeLights[hole].alwaysLightOn();
            }
            else
            {
                holeLights[hole].alwaysLightOn();
            }
            if(sequence == 15)
            {
                // Both flags are cleared first, so ball 15's hole alone decides them.
                ballInBar = false;
                ballInReturn = false;
                if(hole == barAt)
                {
                    ballInBar = true;
                    barLight.keepLight();
                    SoundPlayer.PlaySound(VoiceActor.instance.GetSound(VoiceActor.eGameVoice.SLOT_GAME));
                }else if (hole == returnAt)
                {
                    ballInReturn = true;
                    returnLight.keepLight();
                    SoundPlayer.PlaySound(VoiceActor.instance.GetSound(VoiceActor.eGameVoice.BACK_BET));
                }
            }
            numberLights[hole].keepLight();
            // When mother reports all balls in, suggestion lights are cleared and the result
            // sequence starts from frame 0. Otherwise suggestions are refreshed for the new hit.
            if (mother.isAllBallInHole())
            {
                animateCount = 0;
                turnOffSuggest();
                animateType = 2;
            }
            else
            {
                setSuggest();
            }
        }

        /// <summary>
        /// Turns off all lights and clears the hit, state and suggestion arrays. holeLights is
        /// indexed up to numberLights.Length, so both arrays are expected to be the same length.
        /// barAt, returnAt and the ball flags are left as they are.
        /// </summary>
        public void reset()
        {
            for (int i = 0; i < numberLights.Length; i++)
            {
                numberLights[i].turnOff();
                holeLights[i].turnOff();
            }
            returnLight.turnOff();
            barLight.turnOff();
            for (int i = 0; i < 16; i++)
            {
                suggestHole[i] = false;
                lastSuggestHole[i] = false;
            }
            for (int i = 0; i < holeHited.Length; i++)
            {
                holeHited[i] = false;
                m_aryHoleState[i] = 0;
            }
        }

        /// <summary>
        /// Rebuilds suggestHole from the ten lines, then lights each suggested hole and its number.
        /// It plays REACH if any hole is suggested now that was not suggested last time.
        /// </summary>
        private void setSuggest()
        {
            for (int i = 0; i < 16; i++)
            {
                suggestHole[i] = false;
            }
            almost(0, 1, 2, 3);
            almost(4, 5, 6, 7);
            almost(8, 9, 10, 11);
            almost(12, 13, 14, 15);
            almost(0, 4, 8, 12);
            almost(1, 5, 9, 13);
            almost(2, 6, 10, 14);
            almost(3, 7, 11, 15);
            almost(0, 5, 10, 15);
            almost(3,6,9,12);
            for (int i = 0; i < 16; i++)
            {
                if(suggestHole[i])
                {
                    holeLights[i].suggestLightOn();
                    numberLights[i].slowFlash2();
                }
            }
            // Only indices not suggested last time are compared. A newly suggested hole makes same
            // false, but a suggestion that disappears does not. For example, last {3} and now
            // {3,7} plays REACH, while last {3,7} and now {3} stays silent.
            bool same = true;
            for (int i = 0; i < 16; i++)
            {
                if(!lastSuggestHole[i])
                    same &= suggestHole[i] == lastSuggestHole[i];
            }
            if(!same)
                SoundPlayer.PlaySound(VoiceActor.instance.GetSound(VoiceActor.eGameVoice.REACH));
            for (int i = 0; i < 16; i++)
            {
                lastSuggestHole[i] = suggestHole[i];
            }
        }

        /// <summary>
        /// Recomputes the suggestion set from the current hits and turns off those holes' lights.
        /// suggestHole is left filled, and lastSuggestHole is not touched.
        /// </summary>
        private void turnOffSuggest()
        {
            for (int i = 0; i < 16;i++)
            {
                suggestHole[i] = false;
            }
            almost(0, 1, 2, 3);
            almost(4, 5, 6, 7);
            almost(8, 9, 10, 11);
            almost(12, 13, 14, 15);
            almost(0, 4, 8, 12);
            almost(1, 5, 9, 13);
            almost(2, 6, 10, 14);
            almost(3, 7, 11, 15);
            almost(0, 5, 10, 15);
            almost(3, 6, 9, 12);
            for (int i = 0; i < 16; i++)
            {
                if (suggestHole[i])
                {
                    holeLights[i].turnOff();
                    numberLights[i].turnOff();
                }
            }
        }

        /// <summary>
        /// Marks the one missing hole of a line when exactly three of its four holes are hit. With
        /// none or two or more missing, nothing is marked. A hole can be marked by several lines.
        /// </summary>
        private void almost(int hole0, int hole1, int hole2, int hole3)
        {
            if(!holeHited[hole0] && holeHited[hole1] && holeHited[hole2] && holeHited[hole3])
            {
                suggestHole[hole0] = true;
            }
            else if(holeHited[hole0] && !holeHited[hole1] && holeHited[hole2] && holeHited[hole3])
            {
                suggestHole[hole1] = true;
            }
            else if (holeHited[hole0] && holeHited[hole1] && !holeHited[hole2] && holeHited[hole3])
            {
                suggestHole[hole2] = true;
            }
            else if (holeHited[hole0] && holeHited[hole1] && holeHited[hole2] && !holeHited[hole3])
            {
                suggestHole[hole3] = true;
            }
        }

        /// <summary>
        /// Counts the completed lines among the ten, marks their holes in winmap and maps the count
        /// to a result type and payout rate. full means both diagonals are complete, and it matters
        /// only at five lines.
        /// </summary>
        private int winType()
        {
            for(int i = 0; i < 16; i++)
            {
                winmap[i] = false;
            }
            currentRate = 0;
            bool full = holeHited[0] & holeHited[5] & holeHited[10] & holeHited[15] &
                        holeHited[3] & holeHited[6] & holeHited[9] & holeHited[12];
            int lines = 0;
            if(holeHited[0] && holeHited[1] && holeHited[2] && holeHited[3])
            {
                winmap[0] = true;
                winmap[1] = true;
                winmap[2] = true;
                winmap[3] = true;
                lines++;
            }
            if (holeHited[4] && holeHited[5] && holeHited[6] && holeHited[7])
            {
                winmap[4] = true;
                winmap[5] = true;
                winmap[6] = true;
                winmap[7] = true;
                lines++;
            }
            if (holeHited[8] && holeHited[9] && holeHited[10] && holeHited[11])
            {
                winmap[8] = true;
                winmap[9] = true;
                winmap[10] = true;
                winmap[11] = true;
                lines++;
            }
            if (holeHited[12] && holeHited[13] && holeHited[14] && holeHited[15])
            {
                winmap[12] = true;
                winmap[13] = true;
                winmap[14] = true;
                winmap[15] = true;
                lines++;
            }
            if (holeHited[0] && holeHited[4] && holeHited[8] && holeHited[12])
            {
                winmap[0] = true;
                winmap[4] = true;
                winmap[8] = true;
                winmap[12] = true;
                lines++;
            }
            if (holeHited[1] && holeHited[5] && holeHited[9] && holeHited[13])
            {
                winmap[1] = true;
                winmap[5] = true;
                winmap[9] = true;
                winmap[13] = true;
                lines++;
            }
            if (holeHited[2] && holeHited[6] && holeHited[10] && holeHited[14])
            {
                winmap[2] = true;
                winmap[6] = true;
                winmap[10] = true;
                winmap[14] = true;
                lines++;
            }
            if (holeHited[3] && holeHited[7] && holeHited[11] && holeHited[15])
            {
                winmap[3] = true;
                winmap[7] = true;
                winmap[11] = true;
                winmap[15] = true;
                lines++;
            }
            if (holeHited[0] && holeHited[5] && holeHited[10] && holeHited[15])
            {
                winmap[0] = true;
                winmap[5] = true;
                winmap[10] = true;
                winmap[15] = true;
                lines++;
            }
            if (holeHited[3] && holeHited[6] && holeHited[9] && holeHited[12])
            {
                winmap[3] = true;
                winmap[6] = true;
                winmap[9] = true;
                winmap[12] = true;
                lines++;
            }
            // Count to (type, rate): 2→(1,2), 3→(2,3), 4→(3,4), 5→(4,5), or (5,15) if full,
            // 6→(6,24), 7→(7,36), 8→(8,48), 9 or 10→(9,100). Zero or one line returns 0 with rate
            // 0.
            if(lines == 2)
            {
                currentRate = 2;
                return 1;
            }
            if (lines == 3)
            {
                currentRate = 3;
                return 2;
            }
            if (lines == 4)
            {
                currentRate = 4;
                return 3;
            }
            if (lines == 5 && !full)
            {
                currentRate = 5;
                return 4;
            }
            if (lines == 5 && full)
            {
                currentRate = 15;
                return 5;
            }
            if (lines == 6)
            {
                currentRate = 24;
                return 6;
            }
            if (lines == 7)
            {
                currentRate = 36;
                return 7;
            }
            if (lines == 8)
            {
                currentRate = 48;
                return 8;
            }
            if (lines > 8)
            {
                currentRate = 100;
                return 9;
            }
            return 0;
        }
    }
}
