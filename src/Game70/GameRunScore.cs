/*
 * Animates a score as a row of up to seven digit sprites that count up from zero to a set value,
 * then pops, slides toward a target and fades out, all stepped once per frame from Update through
 * one state field. A caller sets the score and starts the show. After a five-frame delay ShowScore
 * picks a counting state from the score's digit count. Each counting state spends one frame
 * zeroing the display, then each frame moves a step from the remaining amount into the shown total
 * and lays the digits out centred on the container. When nothing remains it raises RunOver_Add and
 * idles; SetScoreMove then plays a 15-frame exit that raises RunOver_Move, and Reset restores
 * every counter, flag and visual before the next score.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game70 {
    public class GameRunScore : MonoBehaviour {

        /// <summary>
        /// Phase that Update advances each frame; IDLE does nothing, so the component stays inert
        /// until StartShow or SetScoreMove changes it.
        /// </summary>
        private STATE m_State;

        /// <summary>
        /// The seven digit slots, found as Nums/Num1 to Nums/Num7, so ScoreNums[0] is Num1 and
        /// always shows the rightmost digit.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];

        /// <summary>
        /// Amount still to be counted; each counting frame moves part of it into RunScore until it
        /// reaches 0.
        /// </summary>
        private long GetScore;
        /// <summary>
        /// Decimal text of the full score after SetScore, whose length picks the counting state;
        /// while counting it is overwritten each frame with the running total.
        /// </summary>
        private string StrScroe = string.Empty;
        /// <summary>
        /// Step moved from GetScore to RunScore on the current frame.
        /// </summary>
        private long SaveScore = 0;
        /// <summary>
        /// Total currently shown; starts at 0 on the setup frame and ends equal to the set score.
        /// </summary>
        private long RunScore = 0;

        /// <summary>
        /// Frame counter shared by every state and zeroed at each transition; in the counting
        /// states from three digits up it also multiplies the step size, so counting speeds up.
        /// </summary>
        private int Time_Count = 0;
        /// <summary>
        /// False until a counting state's setup frame has run; only Reset clears it.
        /// </summary>
        private bool CanRun = false;
        /// <summary>
        /// Completion flags polled from outside; each is raised once per run and cleared only by
        /// Reset.
        /// </summary>
        private bool RunOver_Add = false;
        private bool RunOver_Move = false;

        /// <summary>
        /// Width of the first digit sprite, used as the spacing for every slot.
        /// </summary>
        private float SpriteWidth = 0;
        /// <summary>
        /// Scratch position for digit slots; only x is ever written, so every digit sits at y = 0
        /// and z = 0 within the container.
        /// </summary>
        private Vector3 V_Position = new Vector3(0, 0, 0);
        /// <summary>
        /// Authored local position of the container, restored by Reset after an exit animation has
        /// moved it.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0, 0, 0);
        /// <summary>
        /// Scale applied to the container; Reset sets x and y to 1, and ScoreMove multiplies them
        /// from there.
        /// </summary>
        private Vector3 SetVector = new Vector3(0, 0, 0);

        /// <summary>
        /// Target of the exit slide; its localPosition is used directly as a goal for the
        /// container's localPosition.
        /// </summary>
        public Transform EndPoint;

        /// <summary>
        /// Container sprite over all digits; fading, scaling and moving it acts on the whole number
        /// at once.
        /// </summary>
        private UISprite Nums;

        /// <summary>
        /// Loop index kept as a field and shared by every loop in the class.
        /// </summary>
        private int setIndex;

        /// <summary>
        /// Counting states are named by the upper bound of their digit count; ShowScore maps text
        /// lengths 1 to 7 onto them in order.
        /// </summary>
        public enum STATE {
            IDLE,
            ScoreMove,
            DelayStart,
            RunScore_Under10,
            RunScore_Under100,
            RunScore_Under1000,
            RunScore_Under10000,
            RunScore_Under100000,
            RunScore_Under1000000,
            RunScore_Under10000000,
        }

        /// <summary>
        /// Fills the slots, spacing and container that every other method reads, so it must run
        /// before Reset or any show. The container position is stored before calling Reset.
        /// </summary>
        void Awake() {
            Transform TargetTrans = transform;
            for (setIndex = 0; setIndex < 7; setIndex++) {
                ScoreNums[setIndex] = TargetTrans.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
            }
            SpriteWidth = ScoreNums[0].width;
            Nums = TargetTrans.Find("Nums").transform.GetComponent<UISprite>();
            // The start position is captured before Reset, so Reset puts Nums back where it was
            // authored.
            OriginalVec = Nums.transform.localPosition;
            Reset();
        }

        /// <summary>
        /// All timing here is in frames, not seconds, so every delay and animation length depends
        /// on the frame rate.
        /// </summary>
        void Update() {
            switch (m_State) {
                case STATE.IDLE:
                    break;
                // Exit animation over 15 frames. Frames 1 to 4 grow the scale by 10% each, from
                // the 1 that Reset left, to about 1.46. Frames 5 to 14 slide toward EndPoint,
                // shrink the scale by a quarter and fade alpha by 10% per frame.
                case STATE.ScoreMove:
                    ++Time_Count;
                    if (Time_Count < 15) {
                        if (Time_Count < 5) {
                            SetVector.x *= 1.1f;
                            SetVector.y *= 1.1f;
                        }
                        else {
                            // The maximum step is Time_Count squared, so 25 units on frame 5
                            // rising to 196 on frame 14. MoveTowards stops on the target rather
                            // than passing it.
                            Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;
                            Nums.alpha *= 0.9f;
                        }
                        // The scale is applied on every frame from 1 to 14. After ten shrink steps
                        // it is about 1.46 × 0.75^10 ≈ 0.08.
                        Nums.transform.localScale = SetVector;
                    }
                    else {
                        // On frame 15 the container is hidden outright, whatever alpha the fade
                        // reached (about 0.35), and the move flag is raised for the caller to
                        // poll.
                        Time_Count = 0;
                        Nums.alpha = 0;
                        m_State = STATE.IDLE;
                        RunOver_Move = true;
                    }
                    break;
                // Waits five frames after StartShow. Time_Count is zeroed before ShowScore, so the
                // counting state's setup frame sees it go from 0 to 1.
                case STATE.DelayStart:
                    ++Time_Count;
                    if (Time_Count == 5) {
                        Time_Count = 0;
                        ShowScore();
                    }
                    break;
                // Single-digit scores count by exactly one per frame. A score of 7 shows 1 to 7
                // over seven frames and finishes on the eighth; a score of 0 finishes on the first
                // frame after setup, with 0 shown.
                case STATE.RunScore_Under10:
                    // Setup frame, repeated in every counting state. Time_Count rises to 1 on the
                    // first frame in the state, so this block zeroes the total, shows 0 in slot 0
                    // at x = 0, and resets Time_Count so counting frames start at 1. Because only
                    // Reset clears CanRun, a later count without Reset skips this frame.
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            SaveScore = 1;
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // With one digit the first character is the whole total. The slot
                            // stays at x = 0, where setup placed it.
                            ScoreNums[0].spriteName = StrScroe.Substring(0, 1);
                        }
                        else {
                            // Ending the count raises RunOver_Add and idles. Time_Count is left at
                            // 0, which the exit animation relies on.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                // While more than 10 is left the step is a tenth of the remainder, then one per
                // frame. So 50 moves 5, 4, 4, 3 and so on, and the last ten points tick singly.
                case STATE.RunScore_Under100:
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            if (GetScore > 10)
                                SaveScore = GetScore / 10;
                            else
                                SaveScore = 1;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // A one-digit total is written to slot 0, which setup left centred at
                            // x = 0.
                            if (RunScore < 10) {
                                ScoreNums[0].spriteName = StrScroe;
                            }
                            else if (RunScore >= 10 && RunScore < 100) {
                                // Slot i takes the i-th character from the right, so slot 0 is the
                                // units digit. Sprite names are the digit characters themselves.
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // For sprite width W, two digits sit at +W/2 (units) and −W/2
                                    // (tens), centring the pair on the container. Each longer
                                    // layout below uses an offset of (digits − 1) × W / 2 in the
                                    // same way.
                                    V_Position.x = (SpriteWidth / 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;

                        }
                    }
                    break;
                // From here Time_Count rises each counting frame and scales the step. With 500 to
                // count, frame 1 moves (int)(500 × 0.07 × 1) = 35 and frame 2 moves (int)(465 ×
                // 0.07 × 2) = 65. At 100 or less left it falls back to tenths, and 10 or less is
                // added in one final frame, so the total lands exactly on the score.
                case STATE.RunScore_Under1000:
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            ++Time_Count;
                            if (GetScore > 100)
                                SaveScore = (int)(GetScore * 0.07f * Time_Count);
                            else if (GetScore > 10 && GetScore <= 100)
                                SaveScore = GetScore / 10;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (RunScore >= 10 && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Three digits use an offset of W: units at +W, tens at 0 and
                                    // hundreds at −W.
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                // Above 1000 left the step is 4% × frame number; from 101 to 1000 it is 0.6% ×
                // frame number; 51 to 100 moves half; 50 or less finishes at once. Time_Count
                // keeps rising across bands, so 5000 is down to 973 after frame 8, and frame 9
                // moves (int)(973 × 0.006 × 9) = 52.
                case STATE.RunScore_Under10000:
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            ++Time_Count;
                            if (GetScore > 1000)
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            else if (GetScore > 100 && GetScore <= 1000)
                                SaveScore = (int)(GetScore * 0.006f * Time_Count);
                            else if (GetScore > 50 && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (RunScore >= 10 && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Four digits use an offset of 1.5 W, so units sit at +1.5 W
                                    // and thousands at −1.5 W.
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                // Bands here are above 10000 at 4% × frame and 101 to 10000 at 1% × frame. The
                // finer band inherits the frame count built up in the coarser one.
                case STATE.RunScore_Under100000:
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            ++Time_Count;
                            if (GetScore > 10000)
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            else if (GetScore > 100 && GetScore <= 10000)
                                SaveScore = (int)(GetScore * 0.01f * Time_Count);
                            else if (GetScore > 50 && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (RunScore >= 10 && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Five digits use an offset of 2 W, which puts the middle
                                    // digit at x = 0.
                                    V_Position.x = (SpriteWidth * 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                // Bands here are above 100000 at 6% × frame and 101 to 100000 at 1.5% × frame.
                // Totals of 51 to 100 and 50 or less end as in the smaller states.
                case STATE.RunScore_Under1000000:
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            ++Time_Count;
                            if (GetScore > 100000)
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
                            else if (GetScore > 100 && GetScore <= 100000)
                                SaveScore = (int)(GetScore * 0.015f * Time_Count);
                            else if (GetScore > 50 && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (RunScore >= 10 && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth * 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Six digits use an offset of 2.5 W.
                                    V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                // Seven-digit scores fill every slot. Above 1000000 left a frame moves 6% × frame
                // number, so 2000000 moves 120000 on frame 1; from 101 to 1000000 the rate is 1.8%
                // × frame number.
                case STATE.RunScore_Under10000000:
                    if (!CanRun) {
                        ++Time_Count;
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
                    else {
                        if (GetScore > 0) {
                            ++Time_Count;
                            if (GetScore > 1000000)
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
                            else if (GetScore > 100 && GetScore <= 1000000)
                                SaveScore = (int)(GetScore * 0.018f * Time_Count);
                            else if (GetScore > 50 && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            if (RunScore >= 10 && RunScore < 100) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth * 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000000 && RunScore < 10000000) {
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Seven digits use an offset of 3 W: slot 0 sits at +3 W and
                                    // slot 6 at −3 W.
                                    V_Position.x = (SpriteWidth * 3) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// SetScore has to come first, because ShowScore picks the counting state from the length
        /// of the stored score text.
        /// </summary>
        public void StartShow() {
            m_State = STATE.DelayStart;
        }

        /// <summary>
        /// Makes the container opaque, blanks and shows as many slots as the text has characters,
        /// and chooses the counting state by that length; 4567 has length 4 and goes to
        /// RunScore_Under10000. An empty text matches no branch and leaves the state as it was.
        /// Reached from DelayStart, that means another try five frames later.
        /// </summary>
        public void ShowScore() {
            Nums.alpha = 1;
            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) {
                ScoreNums[setIndex].spriteName = string.Empty;
                ScoreNums[setIndex].alpha = 1;
            }
            if (StrScroe.Length == 1) {
                m_State = STATE.RunScore_Under10;
            }
            else if (StrScroe.Length == 2) {
                m_State = STATE.RunScore_Under100;
            }
            else if (StrScroe.Length == 3) {
                m_State = STATE.RunScore_Under1000;
            }
            else if (StrScroe.Length == 4) {
                m_State = STATE.RunScore_Under10000;
            }
            else if (StrScroe.Length == 5) {
                m_State = STATE.RunScore_Under100000;
            }
            else if (StrScroe.Length == 6) {
                m_State = STATE.RunScore_Under1000000;
            }
            else if (StrScroe.Length == 7) {
                m_State = STATE.RunScore_Under10000000;
            }
        }

        /// <summary>
        /// Starts the exit animation. It expects Time_Count at 0, which a finished count leaves,
        /// and scale at 1, which Reset leaves.
        /// </summary>
        public void SetScoreMove() {
            m_State = STATE.ScoreMove;
        }

        /// <summary>
        /// Hides the container and all seven slots and restores unit scale on x and y and the
        /// authored position. It also idles and clears the score, text, counters and both flags, so
        /// the next SetScore and StartShow run the setup frame again.
        /// </summary>
        public void Reset() {
            Nums.alpha = 0;
            for (setIndex = 0; setIndex < 7; setIndex++)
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
        /// Becomes true when the shown total has reached the score and stays true until Reset.
        /// </summary>
        public bool IsRunOver_Add() {
            return RunOver_Add;
        }

        /// <summary>
        /// Becomes true on the last frame of the exit animation and stays true until Reset.
        /// </summary>
        public bool IsRunOver_Move() {
            return RunOver_Move;
        }

        /// <summary>
        /// The text length later selects the counting state: 0 to 9 count by ones, and 1000 to 9999
        /// use the four-digit bands.
        /// </summary>
        public void SetScore(long Score) {
            GetScore = Score;
            StrScroe = GetScore.ToString();
        }


    }
}
