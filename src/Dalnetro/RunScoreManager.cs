/*
 * Animates a score readout made of seven digit sprites. The readout counts up to a target frame by
 * frame, and afterwards the whole group can grow, fly to a target point and fade out. Callers run
 * SetScore, then StartShow, which waits five frames before ShowScore picks a counting state from
 * the number of digits. That state moves GetScore into RunScore on each Update and redraws the
 * digits until nothing is left. The caller polls IsRunOver_Add, may then call SetScoreMove and
 * poll IsRunOver_Move, and must call Reset before the next run.
 */
using UnityEngine;

namespace Dalnetro
{
    public class RunScoreManager : MonoBehaviour
    {
        /// <summary>
        /// IDLE does nothing and ScoreMove plays the exit animation. DelayStart waits before
        /// counting. Each RunScore_UnderN state counts a target below N, one state per digit count
        /// from one to seven.
        /// </summary>
        public enum STATE
        {
            IDLE
          , ScoreMove
          , DelayStart
          , RunScore_Under10
          , RunScore_Under100
          , RunScore_Under1000
          , RunScore_Under10000
          , RunScore_Under100000
          , RunScore_Under1000000
          , RunScore_Under10000000
        };

        /// <summary>
        /// Drives the switch in Update. It is set by StartShow, ShowScore, SetScoreMove and Reset,
        /// and goes back to IDLE when a count or the exit animation ends.
        /// </summary>
        private STATE m_State;
        /// <summary>
        /// GetScore is the amount still to add. Each counting frame moves SaveScore from GetScore
        /// to RunScore, so their sum stays equal to the value given to SetScore.
        /// </summary>
        int GetScore = 0;
        int SaveScore = 0;
        int RunScore = 0;
        /// <summary>
        /// One frame counter shared by DelayStart, the counting states and ScoreMove. Each of them
        /// sets it back to 0 when it finishes, so the next timed state starts from 0. The
        /// percentage-based counting states also use it as a growing multiplier.
        /// </summary>
        int Time_Count = 0;
        /// <summary>
        /// False until the first counting frame has shown a single 0. It is set true there and
        /// cleared only by Reset.
        /// </summary>
        bool CanRun = false;
        /// <summary>
        /// Completion flags for the count and the exit animation. Once set, they stay true until
        /// Reset.
        /// </summary>
        bool RunOver_Add = false;
        bool RunOver_Move = false;
        /// <summary>
        /// Scratch position for placing digit slots. Only x is ever changed, so y and z stay 0.
        /// </summary>
        Vector3 V_Position = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Start localPosition of Nums, read in Awake and written back by Reset.
        /// </summary>
        Vector3 OriginalVec = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Scale applied to Nums during ScoreMove. Reset sets x and y to 1, and each animated frame
        /// multiplies the current value, so the changes compound.
        /// </summary>
        Vector3 SetVector = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Prefix for every digit sprite name. A slot showing a digit is named preName followed by
        /// that one character of the number.
        /// </summary>
        public string preName;
        /// <summary>
        /// Decimal text of a number. SetScore fills it with the target, and ShowScore measures its
        /// length to pick a state. Counting then overwrites it with RunScore's text on every step.
        /// </summary>
        private string StrScroe = string.Empty;


        /// <summary>
        /// Width of the first slot, used as the spacing between digit centres for all seven slots.
        /// </summary>
        private float SpriteWidth;
        public Transform EndPoint;
        private UISprite Nums;
        /// <summary>
        /// Slots Num1 to Num7 under Nums. Slot 0 holds the units digit, slot 1 the tens, and so on,
        /// so slot i shows the character at StrScroe.Length - 1 - i.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];
        /// <summary>
        /// Loop index kept as a field and reused by Awake, ShowScore, Reset and every layout loop.
        /// </summary>
        int setIndex;
        /// <summary>
        /// Needs children at Nums/Num1 to Nums/Num7 and at Nums. If one is missing, Find returns
        /// null and the GetComponent call throws. Reset runs last, so every slot starts hidden.
        /// </summary>
        void Awake()
        {
            Transform tran = transform;
            setIndex = 0;
            while (setIndex < 7)
            {
                ScoreNums[setIndex] = tran.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
                ++setIndex;
            }

            SpriteWidth = ScoreNums[0].width;

            Nums = tran.Find("Nums").transform.GetComponent<UISprite>();
            OriginalVec = Nums.transform.localPosition;
            Reset();

        }

        /// <summary>
        /// Advances the current state by one step per frame. All timing here counts frames, not
        /// seconds, so on-screen durations change with frame rate.
        /// </summary>
        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    {
                        break;
                    }
                // Runs until Time_Count reaches 15, counting from its value on entry, which is 0
                // after a finished count. Frames 1 to 4 grow the scale by 10% each, to 1.1^4 =
                // 1.4641. Frames 5 to 14 move, shrink and fade. Frame 15 hides Nums and sets
                // RunOver_Move.
                case STATE.ScoreMove:
                    {
                        Time_Count++;
                        if (Time_Count < 15)
                        {
                            if (Time_Count < 5)
                            {
                                SetVector.x *= 1.1f;
                                SetVector.y *= 1.1f;
                            }
                            else
                            {
                                // The step limit is Time_Count squared, 25 on frame 5 up to 196 on
                                // frame 14. MoveTowards does not overshoot, so once less than that
                                // distance remains, Nums lands exactly on EndPoint.
                                Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                                // Ten shrink frames take the scale from 1.4641 to about 1.4641 ×
                                // 0.75^10 ≈ 0.082, and alpha from 1 to 0.9^10 ≈ 0.35, before frame
                                // 15 sets alpha to 0.
                                SetVector.x *= 0.75f;
                                SetVector.y *= 0.75f;
                                Nums.alpha *= 0.9f;
                            }
                            Nums.transform.localScale = SetVector;
                        }
                        else
                        {
                            Time_Count = 0;
                            Nums.alpha = 0;
                            m_State = STATE.IDLE;
                            RunOver_Move = true;
                        }
                        break;
                    }
                case STATE.DelayStart:
                    {
                        // Waits five Update frames after StartShow. Time_Count is cleared before
                        // ShowScore runs so the counting state begins from 0. If StrScroe is
                        // empty, ShowScore leaves this state in place, and it fires again every
                        // five frames.
                        Time_Count++;
                        if (Time_Count == 5)
                        {
                            Time_Count = 0;
                            ShowScore();
                        }
                        break;
                    }
                // One-digit targets. After the setup frame, each frame adds exactly 1. A target of
                // 7 takes seven adding frames plus one more that sees GetScore at 0 and finishes.
                case STATE.RunScore_Under10:
                    {
                        // Setup runs once per run, on the first frame of the state: Time_Count
                        // reaches 1 at once, RunScore starts at 0, and slot 0 shows a 0 at x = 0.
                        // Every counting state opens with this same block.
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                SaveScore = 1;
                                GetScore -= SaveScore;
                                RunScore += SaveScore;
                                StrScroe = RunScore.ToString();
                                // RunScore stays below 10 in this state, so the first character is
                                // the whole number.
                                ScoreNums[0].spriteName = preName + StrScroe.Substring(0, 1);
                            }
                            else
                            {
                                // GetScore at or below 0 ends the count. The flag goes up, the
                                // channel-5 loop started by StartShow stops, and the state returns
                                // to IDLE.
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
                // Two-digit targets. A tenth of the remainder moves while more than 10 is left,
                // otherwise 1. For 57 the steps are 5, 5, 4, 4, 3, and so on, and they are 1 once
                // the remainder is under 20.
                case STATE.RunScore_Under100:
                    {
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                if (GetScore > 10)
                                {
                                    SaveScore = GetScore / 10;
                                }
                                else
                                {
                                    SaveScore = 1;
                                }
                                GetScore -= SaveScore;
                                RunScore += SaveScore;
                                StrScroe = RunScore.ToString();

                                // Below 10, only slot 0 is renamed, and it keeps the x = 0 it got
                                // during setup. From 10 on, both slots are redrawn and
                                // repositioned.
                                if (RunScore < 10)
                                {
                                    ScoreNums[0].spriteName = preName + StrScroe;
                                }
                                else if (RunScore >= 10 && RunScore < 100)
                                {
                                    // Writes digits right to left, with slot 0 taking the last
                                    // character. Slot 0 sits at (digits - 1) × W / 2 and each next
                                    // slot one width further left, which centres the number on x =
                                    // 0. With two digits, the units go to +W/2 and the tens to
                                    // -W/2.
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }

                            }
                            else
                            {
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
                // Three-digit targets. While more than 100 is left, the step is 7% of the
                // remainder times the counting frame number; 11 to 100 left moves a tenth, and 10
                // or less moves all of it. For 500: 35 (465 left), 65 (400 left), 84 (316 left),
                // 88 (228 left).
                case STATE.RunScore_Under1000:
                    {
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                // Counts adding frames since setup cleared it, so percentage steps
                                // grow each frame even as the remainder shrinks.
                                Time_Count++;
                                if (GetScore > 100)
                                {
                                    // The int cast truncates, so 316 × 0.07 × 4 = 88.48 moves 88.
                                    SaveScore = (int)(GetScore * 0.070f * Time_Count);
                                }
                                else if (GetScore > 10 && GetScore <= 100)
                                {
                                    SaveScore = GetScore / 10;
                                }
                                else
                                {
                                    SaveScore = GetScore;
                                }
                                GetScore -= SaveScore;
                                RunScore += SaveScore;
                                StrScroe = RunScore.ToString();

                                // Values below 10 are not redrawn in this state. A target of 105
                                // first moves 7, and slot 0 still shows the setup 0 on that frame.
                                if (RunScore >= 10 && RunScore < 100)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100 && RunScore < 1000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        // Three digits: the units go to +W, the tens to 0 and the
                                        // hundreds to -W.
                                        V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                            }
                            else
                            {
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
                // Four-digit targets. More than 1000 left moves 4% × frame number, 101 to 1000
                // moves 0.6% × frame number, 51 to 100 moves half, and 50 or less moves all. For
                // 5000: 200 (4800 left), 384 (4416 left), 529 (3887 left).
                case STATE.RunScore_Under10000:
                    {
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                Time_Count++;
                                if (GetScore > 1000)
                                {
                                    SaveScore = (int)(GetScore * 0.040f * Time_Count);
                                }
                                else if (GetScore > 100 && GetScore <= 1000)
                                {
                                    // Time_Count keeps rising from where the faster band left it.
                                    // A product under 1 truncates to 0, and that frame moves
                                    // nothing.
                                    SaveScore = (int)(GetScore * 0.006f * Time_Count);
                                }
                                else if (GetScore > 50 && GetScore <= 100)
                                {
                                    SaveScore = GetScore / 2;
                                }
                                else
                                {
                                    SaveScore = GetScore;
                                }
                                GetScore -= SaveScore;
                                RunScore += SaveScore;


                                StrScroe = RunScore.ToString();
                                if (RunScore >= 10 && RunScore < 100)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100 && RunScore < 1000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 1000 && RunScore < 10000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        // Four digits: slot 0 at 1.5 widths, down to the thousands
                                        // at -1.5 widths.
                                        V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                            }
                            else
                            {
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
                // Five-digit targets: 4% × frame number above 10000 left, 1% × frame number for
                // 101 to 10000, half for 51 to 100, the rest at once. The layout adds a five-digit
                // branch with slot 0 at two widths.
                case STATE.RunScore_Under100000:
                    {
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                Time_Count++;
                                if (GetScore > 10000)
                                {
                                    SaveScore = (int)(GetScore * 0.040f * Time_Count);
                                }
                                else if (GetScore > 100 && GetScore <= 10000)
                                {
                                    SaveScore = (int)(GetScore * 0.010f * Time_Count);
                                }
                                else if (GetScore > 50 && GetScore <= 100)
                                {
                                    SaveScore = GetScore / 2;
                                }
                                else
                                {
                                    SaveScore = GetScore;
                                }
                                GetScore -= SaveScore;
                                RunScore += SaveScore;

                                StrScroe = RunScore.ToString();
                                if (RunScore >= 10 && RunScore < 100)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100 && RunScore < 1000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 1000 && RunScore < 10000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 10000 && RunScore < 100000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth * 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                            }
                            else
                            {
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
                // Six-digit targets: 6% × frame number above 100000 left, 1.5% × frame number for
                // 101 to 100000, then the same halving and final step. Six digits put slot 0 at
                // 2.5 widths.
                case STATE.RunScore_Under1000000:
                    {
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                Time_Count++;
                                if (GetScore > 100000)
                                {
                                    SaveScore = (int)(GetScore * 0.060f * Time_Count);
                                }
                                else if (GetScore > 100 && GetScore <= 100000)
                                {
                                    SaveScore = (int)(GetScore * 0.015f * Time_Count);
                                }
                                else if (GetScore > 50 && GetScore <= 100)
                                {
                                    SaveScore = GetScore / 2;
                                }
                                else
                                {
                                    SaveScore = GetScore;
                                }
                                GetScore -= SaveScore;
                                RunScore += SaveScore;

                                StrScroe = RunScore.ToString();
                                if (RunScore >= 10 && RunScore < 100)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100 && RunScore < 1000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 1000 && RunScore < 10000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 10000 && RunScore < 100000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth * 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100000 && RunScore < 1000000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                            }
                            else
                            {
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
                // Seven-digit targets, and any longer text ShowScore sends here: 6% × frame number
                // above 1000000 left, 1.8% × frame number for 101 to 1000000. Seven digits fill
                // every slot, with slot 0 at three widths. A RunScore of 10000000 or more matches
                // no layout branch, and the slots keep their last drawing.
                case STATE.RunScore_Under10000000:
                    {
                        if (CanRun == false)
                        {
                            Time_Count++;
                            if (Time_Count == 1)
                            {
                                CanRun = true;
                                Time_Count = 0;
                                RunScore = 0;
                                StrScroe = RunScore.ToString();
                                ScoreNums[0].spriteName = preName + StrScroe;
                                V_Position.x = 0;
                                ScoreNums[0].transform.localPosition = V_Position;
                            }
                        }
                        else
                        {
                            if (GetScore > 0)
                            {
                                Time_Count++;
                                if (GetScore > 1000000)
                                {
                                    SaveScore = (int)(GetScore * 0.060f * Time_Count);
                                }
                                else if (GetScore > 100 && GetScore <= 1000000)
                                {
                                    SaveScore = (int)(GetScore * 0.018f * Time_Count);
                                }
                                else if (GetScore > 50 && GetScore <= 100)
                                {
                                    SaveScore = GetScore / 2;
                                }
                                else
                                {
                                    SaveScore = GetScore;
                                }
                                GetScore -= SaveScore;
                                RunScore += SaveScore;

                                StrScroe = RunScore.ToString();
                                if (RunScore >= 10 && RunScore < 100)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100 && RunScore < 1000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 1000 && RunScore < 10000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 10000 && RunScore < 100000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = SpriteWidth * 2 - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 100000 && RunScore < 1000000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                                else if (RunScore >= 1000000 && RunScore < 10000000)
                                {
                                    setIndex = 0;
                                    while (setIndex < StrScroe.Length)
                                    {
                                        ScoreNums[setIndex].spriteName = preName + StrScroe.Substring((StrScroe.Length - setIndex) - 1, 1);
                                        V_Position.x = (SpriteWidth * 3) - (setIndex * SpriteWidth);
                                        ScoreNums[setIndex].transform.localPosition = V_Position;
                                        setIndex++;
                                    }
                                }
                            }
                            else
                            {
                                Time_Count = 0;
                                RunOver_Add = true;
                                SoundStop();
                                m_State = STATE.IDLE;
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Channel 5 is the loop channel StartShow plays on.
        /// </summary>
        void SoundStop()
        {
            SoundManager.GetInstance.StopLoop(5);
        }
        /// <summary>
        /// Leaves the score untouched, so SetScore must come first: ShowScore reads StrScroe five
        /// frames later. isBonus only picks which clip, index 37 or 51 of SoundManager, loops on
        /// channel 5.
        /// </summary>
        public void StartShow(bool isBonus = false)
        {
            m_State = STATE.DelayStart;

            if (isBonus)
                SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(37), 5);
            else
                SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(51), 5);

        }
        /// <summary>
        /// Shows the group and one slot per digit, each named plain preName until counting redraws
        /// it. Slots past the digit count keep the alpha 0 from Reset. Calling it directly skips
        /// the DelayStart wait.
        /// </summary>
        public void ShowScore()
        {
            Nums.alpha = 1;
            setIndex = 0;
            while (setIndex < StrScroe.Length && setIndex < ScoreNums.Length)
            {
                ScoreNums[setIndex].spriteName = preName + string.Empty;
                ScoreNums[setIndex].alpha = 1;
                setIndex++;
            }

            // Lengths 1 to 6 select their own counting state, and 7 or more share the seven-digit
            // state. With an empty string, m_State is left as it was.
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
            else if (StrScroe.Length >= 7)
                m_State = STATE.RunScore_Under10000000;
        }

        /// <summary>
        /// Time_Count is not cleared here, so the 15 frames count from its current value, which is
        /// 0 after a finished count.
        /// </summary>
        public void SetScoreMove()
        {
            m_State = STATE.ScoreMove;
        }

        /// <summary>
        /// Hides the group and all seven slots, restores scale 1 and the start position, and clears
        /// counters, text and flags. Slot positions are left as drawn. Calls are needed between
        /// runs: without this, CanRun stays true and the next count skips its setup frame.
        /// </summary>
        public void Reset()
        {
            Nums.alpha = 0;
            setIndex = 0;
            while (setIndex < 7)
            {
                ScoreNums[setIndex].alpha = 0;
                setIndex++;
            }

            SetVector.x = 1;
            SetVector.y = 1;
            Nums.transform.localScale = SetVector;
            // Awake captures the real start position in OriginalVec before its call to Reset, so
            // this line keeps that position.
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
        /// True from the frame the count finishes until Reset.
        /// </summary>
        public bool IsRunOver_Add()
        {
            return RunOver_Add;
        }
        /// <summary>
        /// True from the frame ScoreMove ends until Reset.
        /// </summary>
        public bool IsRunOver_Move()
        {
            return RunOver_Move;
        }

        /// <summary>
        /// Stores the target as an int, so in an unchecked context (the default) a long outside the
        /// int range wraps. A negative target gives text starting with '-', so a -5 picks the
        /// two-digit state, which ends on its first adding frame because GetScore is not above 0.
        /// </summary>
        public void SetScore(long Score)
        {
            GetScore = (int)Score;
            StrScroe = GetScore.ToString();
        }


    };
}
