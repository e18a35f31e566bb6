/*
 * Animates a numeric score. After SetScore stores a value and StartShow is called, Update waits a
 * few frames, then counts a displayed total up from 0 to that value on up to seven digit sprites,
 * redrawing and re-centring the digits each frame. Counting speed depends on how many digits the
 * score has, and ShowScore uses that count to pick one of the RunScore states. When the count
 * ends, IsRunOver_Add turns true; SetScoreMove then grows, shrinks, fades and slides the digit
 * group toward EndPoint and raises IsRunOver_Move. Everything is timed in Update calls rather than
 * seconds, all states share Time_Count, and Reset returns the component to its hidden idle start.
 */
using UnityEngine;

namespace Game71 {
    public class GameRunScore : MonoBehaviour {
        /// <summary>
        /// Phase of the Update state machine. ScoreMove and DelayStart are entered through
        /// SetScoreMove and StartShow. ShowScore chooses a RunScore_UnderN state from the digit
        /// count of the score, so one digit gives Under10 and seven give Under10000000, and each
        /// state uses its own step rule. ScoreMove and every RunScore state fall back to IDLE when
        /// done.
        /// </summary>
        public enum STATE {
            IDLE = 0,
            ScoreMove,
            DelayStart,
            RunScore_Under10,
            RunScore_Under100,
            RunScore_Under1000,
            RunScore_Under10000,
            RunScore_Under100000,
            RunScore_Under1000000,
            RunScore_Under10000000
        }

        /// <summary>
        /// Current phase; IDLE does nothing in Update, so the component stays inert between runs.
        /// </summary>
        STATE m_State;
        /// <summary>
        /// GetScore is the amount still to be counted and shrinks each step, SaveScore is the size
        /// of the current step, and RunScore is the running total shown on screen. Once counting
        /// has started, GetScore plus RunScore stays equal to the value given to SetScore.
        /// </summary>
        long GetScore, SaveScore, RunScore;
        /// <summary>
        /// Frame counter shared by every state. DelayStart and ScoreMove time their phases with it,
        /// each RunScore state uses it on its priming frame, and from Under1000 up it scales the
        /// step size. Each state sets it back to 0 when it finishes, which ScoreMove depends on
        /// because SetScoreMove does not clear it.
        /// </summary>
        int Time_Count;
        /// <summary>
        /// CanRun becomes true once the first frame of a RunScore state has drawn a 0. RunOver_Add
        /// and RunOver_Move are the completion flags read through IsRunOver_Add and IsRunOver_Move,
        /// and only Reset clears them.
        /// </summary>
        bool CanRun, RunOver_Add, RunOver_Move;
        /// <summary>
        /// Width of one digit sprite, read from the first digit in Awake and used as the fixed
        /// spacing for all seven when the digits are centred.
        /// </summary>
        float SpriteWidth;
        /// <summary>
        /// Holds the digit string of the target score after SetScore, then is reused each frame for
        /// the running total. Reset empties it, and ShowScore reads its length to pick the counting
        /// state.
        /// </summary>
        string StrScroe = string.Empty;
        /// <summary>
        /// Scratch position written into each digit's localPosition. Only x is ever changed, so
        /// every digit sits at y 0 and z 0 inside its parent.
        /// </summary>
        Vector3 V_Position = new Vector3(0, 0, 0);
        Vector3 OriginalVec = new Vector3(0, 0, 0);
        /// <summary>
        /// Scale applied to the Nums group during ScoreMove. Reset sets x and y to 1, and the
        /// ScoreMove frames multiply them in place.
        /// </summary>
        Vector3 SetVector = new Vector3(0, 0, 0);
        public Transform EndPoint;
        /// <summary>
        /// Parent sprite of the digit sprites; changing its alpha, scale and position moves the
        /// whole number at once.
        /// </summary>
        UISprite Nums;
        int setIndex;
        /// <summary>
        /// Digit sprites Num1 to Num7. Index 0 shows the ones digit and is the rightmost, index 1
        /// shows the tens digit, and so on leftward.
        /// </summary>
        UISprite[] ScoreNums = new UISprite[7];

        /// <summary>
        /// Looks up the seven child digit sprites and the Nums parent, records where Nums starts,
        /// and hides everything through Reset. The children must exist under the names built below;
        /// otherwise Find returns null and the GetComponent call on it throws.
        /// </summary>
        void Awake() {
            Transform tmp = transform;
            for (setIndex = 0; setIndex < 7; setIndex++)
                ScoreNums[setIndex] = tmp.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();

            SpriteWidth = ScoreNums[0].width;
            Nums = tmp.Find("Nums").transform.GetComponent<UISprite>();
            // The start position is captured before Reset, so Reset puts Nums back where it was
            // authored.
            OriginalVec = Nums.transform.localPosition;
            Reset();
        }

        /// <summary>
        /// Runs one step of the current state per call, so every duration below is a count of
        /// frames and changes with frame rate.
        /// </summary>
        void Update() {
            switch (m_State) {
                case STATE.IDLE:
                    break;
                // Fifteen-frame exit effect for the digit group. Frames 1 to 4 grow the scale by
                // 10% each, to about 1.46. Frames 5 to 14 slide Nums toward EndPoint, shrink the
                // scale by 25% each and fade by 10% each. Frame 15 hides the group, returns to
                // IDLE and sets RunOver_Move.
                case STATE.ScoreMove:
                    Time_Count ++;
                    if (Time_Count < 15) {
                        if (Time_Count < 5) {
                            SetVector.x *= 1.1f;
                            SetVector.y *= 1.1f;
                        } else {
                            // The maximum move per frame is Time_Count squared, so the slide
                            // accelerates from 25 units on frame 5 to 196 on frame 14, at most 985
                            // in total. After the ten shrink frames the scale is about 1.46 ×
                            // 0.056 ≈ 0.08. The alpha, starting from the 1 that ShowScore set, is
                            // about 0.35 before frame 15 sets it to 0.
                            Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition,
                                Time_Count * Time_Count);
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;
                            Nums.alpha *= 0.9f;
                        }

                        Nums.transform.localScale = SetVector;
                    } else {
                        Time_Count = 0;
                        Nums.alpha = 0;
                        m_State = STATE.IDLE;
                        RunOver_Move = true;
                    }

                    break;
                // Waits until the fifth frame after StartShow, then lets ShowScore blank the
                // digits and choose a RunScore state by digit count. Time_Count is reset first
                // because the chosen state counts its frames from 0.
                case STATE.DelayStart:
                    Time_Count ++;
                    if (Time_Count == 5) {
                        Time_Count = 0;
                        ShowScore();
                    }

                    break;
                // One-digit score. The first frame shows 0, then the total goes up by exactly 1
                // per frame, so a score of 7 takes 7 more frames. Only the single character is
                // drawn, on the ones sprite that the priming frame placed at x 0.
                case STATE.RunScore_Under10:
                    if (CanRun) {
                        if (GetScore > 0) {
                            SaveScore = 1;
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe.Substring(0, 1);
                        } else {
                            // Reached on the frame after the last step. A score of 0 arrives here
                            // right after the priming frame, so its display stays at 0.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        // Priming frame shared by every RunScore state. On the first Update after
                        // ShowScore it zeroes the total, draws 0 on the ones digit at x 0 and sets
                        // CanRun so that counting starts on the next frame. Time_Count goes back
                        // to 0 so the step formulas below start from 1.
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }

                    break;
                case STATE.RunScore_Under100:
                    if (CanRun) {
                        if (GetScore > 0) {
                            // The step is a tenth of what remains while more than 10 is left, then
                            // 1. For 50 the total goes 5, 9, 13, 16 with shrinking steps, and the
                            // last 10 come one per frame, so the count slows near the end.
                            if (GetScore > 10)
                                SaveScore = GetScore / 10;
                            else
                                SaveScore = 1;
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // While the total is still one digit it stays on the ones sprite at x
                            // 0; from 10 on, the digits are laid out right to left from the
                            // string.
                            if (RunScore < 10)
                                ScoreNums[0].spriteName = StrScroe;
                            else if (10 <= RunScore && RunScore < 100) {
                                // Digit i takes the character i places from the right of the
                                // string and sits at x = (length − 1) × SpriteWidth / 2 − i ×
                                // SpriteWidth, which centres the number on 0. With two digits, the
                                // ones digit sits at +W/2 and the tens digit at −W/2. The later
                                // states repeat this with a fixed offset for each length.
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        } else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }

                    break;
                case STATE.RunScore_Under1000:
                    if (CanRun) {
                        if (GetScore > 0) {
                            Time_Count ++;
                            // From three digits up, the step grows with Time_Count, so counting
                            // speeds up while a lot remains. For 500, frame 1 moves 35 (500 × 0.07
                            // × 1) and frame 2 moves 65 (465 × 0.14, truncated), reaching 100.
                            // Once 100 or less remains the step is a tenth of the rest, and at 10
                            // or less the whole rest is added at once.
                            if (GetScore > 100)
                                SaveScore =(int)( ((float)GetScore) * 0.07f * Time_Count);
                            else if (10 < GetScore && GetScore <= 100)
                                SaveScore = GetScore / 10;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (10 <= RunScore && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100 <= RunScore && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Three digits use an offset of W, so the hundreds, tens and
                                    // ones digits sit at −W, 0 and +W.
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        } else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    break;
                case STATE.RunScore_Under10000:
                    if (CanRun) {
                        if (GetScore > 0) {
                            Time_Count ++;
                            // With more than 1000 left, each frame moves 4% of the rest times the
                            // frame number; between 101 and 1000 left, only 0.6% times the frame
                            // number. The cast truncates, so a frame can move nothing: with 150
                            // left on frame 1, 150 × 0.006 = 0.9 becomes 0, and counting resumes
                            // once Time_Count is large enough. From 51 to 100 left, half the rest
                            // moves, and 50 or less finishes in one step.
                            if (GetScore > 1000)
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            else if (100 < GetScore && GetScore <= 1000)
                                SaveScore = (int)(GetScore * 0.006f * Time_Count);
                            else if (50 < GetScore && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (10 <= RunScore && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100 <= RunScore && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (1000 <= RunScore && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Four digits use an offset of 1.5 × W, half a digit further
                                    // left for each extra digit.
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        } else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }

                    break;
                case STATE.RunScore_Under100000:
                    if (CanRun) {
                        if (GetScore > 0) {
                            Time_Count ++;
                            // Same shape as the four-digit rule, with 4% above 10000 and 1% from
                            // 101 to 10000, each times the frame number.
                            if (GetScore > 10000)
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            else if (100 < GetScore && GetScore <= 10000)
                                SaveScore = (int)(GetScore * 0.01f * Time_Count);
                            else if (50 < GetScore && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (10 <= RunScore && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100 <= RunScore && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (1000 <= RunScore && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (10000 <= RunScore && RunScore < 100000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Five digits use an offset of 2 × W.
                                    V_Position.x = (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        } else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    break;
                case STATE.RunScore_Under1000000:
                    if (CanRun) {
                        if (GetScore > 0) {
                            Time_Count ++;
                            // Six-digit rule: 6% above 100000 and 1.5% from 101 to 100000, each
                            // times the frame number.
                            if (GetScore > 100000)
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
                            else if (100 < GetScore && GetScore <= 100000)
                                SaveScore = (int)(GetScore * 0.015f * Time_Count);
                            else if (50 < GetScore && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (10 <= RunScore && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100 <= RunScore && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (1000 <= RunScore && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (10000 <= RunScore && RunScore < 100000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100000 <= RunScore && RunScore < 1000000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Six digits use an offset of 2.5 × W.
                                    V_Position.x = (SpriteWidth / 2f) + (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        } else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    break;
                case STATE.RunScore_Under10000000:
                    if (CanRun) {
                        if (GetScore > 0) {
                            Time_Count ++;
                            // Seven-digit rule: 6% above 1000000 and 1.8% from 101 to 1000000,
                            // each times the frame number. Seven digits is the most ScoreNums can
                            // show.
                            if (GetScore > 1000000)
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
                            else if (100 < GetScore && GetScore <= 1000000)
                                SaveScore = (int)(GetScore * 0.018f * Time_Count);
                            else if (50 < GetScore && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (10 <= RunScore && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100 <= RunScore && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (1000 <= RunScore && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (10000 <= RunScore && RunScore < 100000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (100000 <= RunScore && RunScore < 1000000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            } else if (1000000 <= RunScore && RunScore < 10000000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Seven digits use an offset of 3 × W and fill all seven
                                    // sprites.
                                    V_Position.x = (SpriteWidth * 3f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        } else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    } else {
                        Time_Count ++;
                        if (Time_Count == 1) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Begins the show for the value last given to SetScore. Nothing changes on screen until
        /// DelayStart hands over to ShowScore five frames later.
        /// </summary>
        public void StartShow() {
            m_State = STATE.DelayStart;
        }

        /// <summary>
        /// Makes the group visible, plus as many digit sprites as the score has digits, with blank
        /// names. It then picks the RunScore state from that digit count. Digit sprites past the
        /// length keep the alpha Reset gave them, so unused places stay hidden. If StrScroe is
        /// empty, as after Reset without SetScore, nothing is shown, no branch matches and m_State
        /// is left as it was.
        /// </summary>
        public void ShowScore() {
            Nums.alpha = 1;
            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                ScoreNums[setIndex].spriteName = string.Empty;
                ScoreNums[setIndex].alpha = 1;
            }

            if (StrScroe.Length == 1)
                m_State = STATE.RunScore_Under10;
            else if (StrScroe.Length == 2)
                m_State = STATE.RunScore_Under100;
            else if (StrScroe.Length == 3)
                m_State = STATE.RunScore_Under1000;
            else if (StrScroe.Length == 4)
                m_State = STATE.RunScore_Under10000;
            else if (StrScroe.Length == 5)
                m_State = STATE.RunScore_Under100000;
            else if (StrScroe.Length == 6)
                m_State = STATE.RunScore_Under1000000;
            else if (StrScroe.Length == 7)
                m_State = STATE.RunScore_Under10000000;
        }

        /// <summary>
        /// ScoreMove counts up from the current Time_Count, which a finished RunScore state or
        /// Reset leaves at 0. If this is called while another state has a larger count, the effect
        /// runs shorter or ends at once.
        /// </summary>
        public void SetScoreMove() {
            m_State = STATE.ScoreMove;
        }

        /// <summary>
        /// Hides the group and all seven digits, restores scale 1 and the position captured in
        /// Awake, and clears the score, counters and both completion flags. Digit names and
        /// positions are left as they are; ShowScore blanks the names of the digits it shows, and
        /// the count redraws them.
        /// </summary>
        public void Reset() {
            Nums.alpha = 0;
            for (setIndex = 0; setIndex < 7; setIndex ++)
                ScoreNums[setIndex].alpha = 0;

            SetVector.x = 1;
            SetVector.y = 1;
            Nums.transform.localScale = SetVector;
            Nums.transform.localPosition = OriginalVec;

            m_State = STATE.IDLE;
            GetScore = 0;
            StrScroe = string.Empty;
            SaveScore = 0;
            RunScore = 0;
            Time_Count = 0;
            CanRun = false;
            RunOver_Add = false;
            RunOver_Move = false;
        }

        /// <summary>
        /// True from the frame the count finished until Reset. The flag is only exposed here; no
        /// callback is raised when the count ends.
        /// </summary>
        public bool IsRunOver_Add() {
            return RunOver_Add;
        }

        /// <summary>
        /// Same as IsRunOver_Add, but for the exit effect; it becomes true on the fifteenth
        /// ScoreMove frame.
        /// </summary>
        public bool IsRunOver_Move() {
            return RunOver_Move;
        }

        /// <summary>
        /// Stores the target and its digit string. Call it before StartShow, because ShowScore
        /// chooses the counting state from this string's length. Nothing is drawn here, and
        /// RunScore is not cleared until the priming frame zeroes it.
        /// </summary>
        public void SetScore(long Score) {
            GetScore = Score;
            StrScroe = GetScore.ToString();
        }
    }
}
