/*
 * Counts a number up on a row of up to seven digit sprites, then shrinks, fades and slides the row
 * toward an end point. A caller sets the target with SetScore, starts with StartShow, and must
 * call tick once per step itself, because no Unity update callback is defined here and tick does
 * nothing until StartShow sets m_bPlay. DelayStart waits five ticks, ShowScore picks a counting
 * state from the digit count, and that state moves part of the remaining score into the drawn
 * total on each tick until nothing is left, then raises RunOver_Add. SetScoreMove then runs the
 * exit animation, which ends by raising RunOver_Move, and Reset returns everything to the hidden,
 * idle start.
 */
using UnityEngine;

namespace Game29
{
    public class CRunScore : MonoBehaviour
    {
        /// <summary>
        /// Target of the exit animation; its localPosition is compared directly with the
        /// localPosition of the Nums transform.
        /// </summary>
        public Transform EndPoint;

        /// <summary>
        /// Each RunScore state serves a target with a given number of digits, from Under10 for one
        /// digit to Under10000000 for seven, and has its own step sizes and layout cases.
        /// </summary>
        public enum STATE
        {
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
        //integer
        private STATE m_State;
        /// <summary>
        /// Amount still to count. Every counting step takes SaveScore from here and adds it to
        /// RunScore, so GetScore plus RunScore always equals the value given to SetScore.
        /// </summary>
        private int GetScore;
        /// <summary>
        /// Size of the current counting step, recomputed on every tick.
        /// </summary>
        private int SaveScore;
        /// <summary>
        /// Total that is currently drawn on the digit sprites.
        /// </summary>
        private int RunScore;
        /// <summary>
        /// Tick counter shared by every state: the delay length, the ScoreMove frame number and, in
        /// the counting states from Under1000 up, a multiplier that grows with each step. Each
        /// state sets it back to 0 when it finishes, so the next state starts from zero.
        /// </summary>
        private int Time_Count;
        /// <summary>
        /// False until a counting state's first tick has drawn a single centred "0"; only Reset
        /// sets it false again.
        /// </summary>
        private bool CanRun;
        /// <summary>
        /// Raised when counting has finished; only Reset clears it.
        /// </summary>
        private bool RunOver_Add;
        /// <summary>
        /// Raised when the exit animation has finished; only Reset clears it.
        /// </summary>
        private bool RunOver_Move;
        //float
        private float SpriteWidth;
        //string
        private string StrScroe = string.Empty;
        //Vector
        private Vector3 V_Position = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Local position of Nums as placed in the scene, used by Reset to undo the exit
        /// animation's movement.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Scale applied to Nums during ScoreMove; Reset sets x and y to 1 and each animation tick
        /// multiplies them.
        /// </summary>
        private Vector3 SetVector = new Vector3(0f, 0f, 0f);
        //其它
        private UISprite Nums;
        /// <summary>
        /// Child digit sprites, where index 0 shows units, index 1 tens and so on; seven slots
        /// limit the display to seven digits.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];
        /// <summary>
        /// Gate for tick: set by StartShow, cleared by Reset.
        /// </summary>
        private bool m_bPlay;
        /// <summary>
        /// Loop counter held as a field and reused by Awake, ShowScore, Reset and every digit
        /// layout loop; each loop sets it to 0 before use.
        /// </summary>
        private int setIndex;

        /// <summary>
        /// Finds the children Nums/Num1 to Nums/Num7 in order, so ScoreNums[0] is Num1; a missing
        /// child makes Find return null and the GetComponent call throw.
        /// </summary>
        private void Awake()
        {
            Transform trans = this.transform;

            setIndex = 0;
            while (setIndex < 7)
            {
                ScoreNums[setIndex] = trans.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
                ++setIndex;
            }
            // Width is read from the first digit only, and every layout spaces all digits by this
            // one value.
            SpriteWidth = ScoreNums[0].width;
            Nums = trans.Find("Nums").transform.GetComponent<UISprite>();
            // Captured before Reset, so Reset calls put Nums back where the scene placed it.
            OriginalVec = Nums.transform.localPosition;
            // Reset needs OriginalVec and all sprites found, so it must come last.
            Reset();
        }

        /// <summary>
        /// Runs one step of the current state per call; before StartShow or after Reset it returns
        /// at once.
        /// </summary>
        public void tick()
        {
            if (!m_bPlay) return;

            switch (m_State)
            {
                case STATE.IDLE: break;
                // Exit animation: on ticks 1 to 4 the scale grows by 1.1 per tick (about 1.46
                // after four), on ticks 5 to 14 it shrinks by 0.75 per tick and alpha falls by 0.9
                // per tick, leaving roughly 0.08 scale and 0.35 alpha before the 15th tick hides
                // it.
                case STATE.ScoreMove:
                    {
                        ++Time_Count;
                        if (Time_Count < 15)
                        {
                            if (Time_Count < 5)
                            {
                                SetVector.x *= 1.1f;
                                SetVector.y *= 1.1f;
                            }
                            else
                            {
                                // MoveTowards moves at most Time_Count squared per tick, 25 units
                                // on tick 5 up to 196 on tick 14, so at most 985 units in all; an
                                // end point farther away is not reached.
                                Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                                SetVector.x *= 0.75f;
                                SetVector.y *= 0.75f;
                                Nums.alpha *= 0.9f;
                            }
                            // The digits are children of Nums, so they move and scale along with
                            // it.
                            Nums.transform.localScale = SetVector;
                            break;
                        }
                        // Reached on the 15th tick; the counter goes back to 0 and Nums is fully
                        // hidden before RunOver_Move is raised.
                        Time_Count = 0;
                        Nums.alpha = 0;
                        m_State = STATE.IDLE;
                        RunOver_Move = true;
                        break;
                    }
                // Waits five ticks, then hands over to ShowScore. If StrScroe is empty or longer
                // than seven characters, ShowScore picks no counting state, so this state stays
                // and calls ShowScore again every five ticks.
                case STATE.DelayStart:
                    {
                        ++Time_Count;
                        if (Time_Count == 5)
                        {
                            Time_Count = 0;
                            ShowScore();
                        }
                        break;
                    }
                // One-digit target: the first tick draws "0", then each tick adds exactly 1, so a
                // score of 7 takes seven counting ticks and one more tick to finish.
                case STATE.RunScore_Under10:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            // Time_Count is 0 on entry because DelayStart cleared it just before
                            // calling ShowScore, so this branch always runs on the first tick of
                            // the state.
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {
                            // A one-digit total needs no layout change: ScoreNums[0] stays at x =
                            // 0, where the first tick put it.
                            SaveScore = 1;
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = StrScroe.Substring(0, 1);
                        }
                        else
                        {
                            // The finishing tick: GetScore has reached 0, so the flag is raised
                            // and tick goes idle.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                // Two-digit target: while more than 10 remain, each step is a tenth of the rest,
                // rounded down, and after that it is 1. For 47 the steps are 4, 4, 3, 3, 3, 3, 2
                // and so on, giving totals 4, 8, 11, 14, 17, 20, 22.
                case STATE.RunScore_Under100:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {

                            // A tenth is only taken above 10, and 11 to 19 still give 1, so a step
                            // is never 0 here.
                            if (GetScore > 10)
                                SaveScore = GetScore / 10;
                            else
                                SaveScore = 1;

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            // Below 10 only the sprite name changes; the digit keeps its x = 0
                            // position from the first tick.
                            if (RunScore < 10)
                                ScoreNums[0].spriteName = StrScroe;
                            else if (RunScore >= 10 && RunScore < 100)
                            {
                                // ScoreNums[i] gets the i-th character from the right, so index 0
                                // always holds the units digit. x = W/2 − i·W places two digits at
                                // +W/2 and −W/2, centred on 0.
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                // Three-digit target: above 100 the step is 7% of the rest times Time_Count, so
                // steps grow each tick; from 11 to 100 it is a tenth; at 10 or less the rest is
                // added at once. For 500 the first steps are 35, 65, 84, 88, 79, 62, giving totals
                // 35, 100, 184, 272, 351, 413.
                case STATE.RunScore_Under1000:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {
                            // Time_Count restarted from 0 on the first draw, so the first counting
                            // step uses a multiplier of 1.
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

                            // There is no branch for totals under 10, so while the total stays
                            // below 10 the "0" from the first tick stays drawn.
                            if (RunScore >= 10 && RunScore < 100)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Three digits are spaced W apart at offsets W, 0 and −W,
                                    // centring the middle digit on 0.
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                // Four-digit target: above 1000 the step is 4% of the rest times Time_Count; from
                // 101 to 1000 it is 0.6% times Time_Count; from 51 to 100 it is half; at 50 or
                // less the rest is added at once. For 100 that gives a step of 50 and then the
                // last 50.
                case STATE.RunScore_Under10000:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {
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

                            if (RunScore >= 10 && RunScore < 100)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Four digits start at 1.5·W, placing them at 1.5W, 0.5W,
                                    // −0.5W and −1.5W around 0.
                                    V_Position.x = SpriteWidth / 2f + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                // Five-digit target: same shape as the four-digit state, but with 4% times
                // Time_Count above 10000 and 1% times Time_Count from 101 to 10000.
                case STATE.RunScore_Under100000:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {
                            ++Time_Count;
                            if (GetScore > 10000)
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            else if (GetScore > 100 && GetScore <= 10000)
                                SaveScore = (int)(GetScore * 0.01f * Time_Count);
                            else if (GetScore > 50 && GetScore <= 100)
                                SaveScore = GetScore / 2;
                            else
                                SaveScore = GetScore;
                            // The same transfer as every other state, so GetScore plus RunScore is
                            // unchanged.
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            if (RunScore >= 10 && RunScore < 100)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Five digits start at 2·W, so the middle digit, index 2, sits
                                    // at 0.
                                    V_Position.x = SpriteWidth * 2 - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }

                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                // Six-digit target: 6% of the rest times Time_Count above 100000, 1.5% times
                // Time_Count from 101 to 100000, then half from 51 to 100 and the whole rest at 50
                // or less.
                case STATE.RunScore_Under1000000:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {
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

                            if (RunScore >= 10 && RunScore < 100)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth * 2 - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Six digits start at 2.5·W, so the pair at indexes 2 and 3
                                    // sits at ±0.5·W.
                                    V_Position.x = SpriteWidth / 2f + SpriteWidth * 2 - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                // Seven-digit target, filling all seven sprites: 6% of the rest times Time_Count
                // above 1000000, 1.8% times Time_Count from 101 to 1000000, then the same
                // small-remainder rules as the other states.
                case STATE.RunScore_Under10000000:
                    {
                        if (!CanRun)
                        {
                            ++Time_Count;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = StrScroe;
                                V_Position.x = 0f;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else if (GetScore > 0)
                        {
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

                            if (RunScore >= 10 && RunScore < 100)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f + SpriteWidth - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth * 2 - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth / 2f + SpriteWidth * 2 - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                            else if (RunScore >= 1000000 && RunScore < 10000000)
                            {
                                setIndex = 0;
                                while (setIndex < StrScroe.Length)
                                {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Seven digits start at 3·W, so index 3, the middle digit,
                                    // sits at 0.
                                    V_Position.x = (SpriteWidth * 3) - setIndex * SpriteWidth;
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                    ++setIndex;
                                }
                            }
                        }
                        else
                        {
                            // Finishing tick for the seven-digit count, the same as in every other
                            // counting state.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                            break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns on tick processing, enters the delay state and plays the score sound once.
        /// Time_Count is not cleared here; it is 0 after Reset and after any finished state.
        /// </summary>
        public void StartShow()
        {
            m_bPlay = true;
            m_State = STATE.DelayStart;

            // The returned AudioSource is held only in this local variable.
            AudioSource orderSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(ESound.SCORE), false);
        }
        /// <summary>
        /// Shows Nums and blanks the first StrScroe.Length digit sprites at full alpha, leaving the
        /// rest at the alpha 0 set by Reset, then picks the counting state from the length. For
        /// example "4520" has length 4 and gives RunScore_Under10000. A minus sign counts as a
        /// character, so "-5" gives the two-digit state, which draws "0" and finishes because
        /// GetScore is not above 0.
        /// </summary>
        public void ShowScore()
        {
            Nums.alpha = 1f;

            setIndex = 0;
            while (setIndex < StrScroe.Length)
            {
                ScoreNums[setIndex].spriteName = string.Empty;
                ScoreNums[setIndex].alpha = 1f;
                ++setIndex;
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
        /// Starts the exit animation. It only advances while m_bPlay is true, and it starts from
        /// the current SetVector scale (1 after Reset) and from Time_Count, which is 0 once
        /// counting has finished.
        /// </summary>
        public void SetScoreMove()
        {
            m_State = STATE.ScoreMove;
        }
        /// <summary>
        /// Hides Nums and all seven digits, sets the scale to 1, puts Nums back at its scene
        /// position and clears the score, counters and flags. Digit sprite names and positions are
        /// not touched; they stay hidden by alpha 0, and ShowScore blanks the names of the digits
        /// it uses. m_bPlay ends false, so tick stays idle until StartShow.
        /// </summary>
        public void Reset()
        {
            //Alpha
            Nums.alpha = 0f;
            setIndex = 0;
            while (setIndex < 7)
            {
                ScoreNums[setIndex].alpha = 0f;
                ++setIndex;
            }
            //Scale
            SetVector.x = 1f;
            SetVector.y = 1f;
            Nums.transform.localScale = SetVector;
            //Position
            Nums.transform.localPosition = OriginalVec;
            //State
            m_State = STATE.IDLE;
            //Integer
            GetScore = 0;
            //String
            StrScroe = string.Empty;
            //Integer
            SaveScore = 0;
            RunScore = 0;
            Time_Count = 0;
            CanRun = false;
            //Boolen
            RunOver_Add = false;
            RunOver_Move = false;
            m_bPlay = false;
        }
        /// <summary>
        /// True from the finishing tick of a count until the next Reset.
        /// </summary>
        public bool IsRunOver_Add()
        {
            return RunOver_Add;
        }
        /// <summary>
        /// True from the 15th ScoreMove tick until the next Reset.
        /// </summary>
        public bool IsRunOver_Move()
        {
            return RunOver_Move;
        }
        /// <summary>
        /// Stores the target and its decimal string. The string's length later picks the counting
        /// state, so it must be set before DelayStart ends, five ticks after StartShow; Reset
        /// clears both.
        /// </summary>
        public void SetScore(int Score)
        {
            GetScore = Score;
            StrScroe = GetScore.ToString();
        }
    }
}
