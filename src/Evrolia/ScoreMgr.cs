/*
 * Animates a score readout made of seven digit sprites: it counts a value up from zero frame by
 * frame in shrinking steps, keeps the digits centred as the number grows, and can then fly and
 * shrink the digit group toward an end point. Callers work in order: SetScore stores the value and
 * its decimal string, StartShow plays a sound and starts a five-frame delay, and after that delay
 * ShowScore picks a counting state from the number of characters. Update then runs that state
 * until IsRunOver_Add reports true. SetScoreMove starts a fifteen-frame flight that ends with
 * IsRunOver_Move true, and Reset hides the digits and restores scale, position, flags and counters
 * so the sequence can run again. All timing counts Update calls, not seconds, so the speed follows
 * the frame rate.
 */
using UnityEngine;

namespace Evrolia
{
    /// <summary>
    /// Needs child objects NumberShow/Nums/Num1 through Num7, each with a UISprite; Awake finds
    /// them by path and throws when one is missing, because Find then returns null.
    /// </summary>
    public class ScoreMgr : MonoBehaviour
    {
        /// <summary>
        /// Holds an idle state, the flight, the start delay, and one counting state for each digit
        /// count from one to seven; ShowScore maps a score string of length n to the nth RunScore
        /// state.
        /// </summary>
        public enum STATE
        {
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
        };

        //狀態參數
        private ScoreMgr.STATE m_State;
        //獲得的分數
        private long GetScore;
        //字串分數
        private string StrScroe = string.Empty;
        //分數暫存
        private long SaveScore;
        //跑分秀出的分數
        private long RunScore;
        //計時器
        private int Time_Count;
        //開始跑分
        private bool CanRun;
        //跑分跑完
        private bool RunOver_Add;
        //飛分跑完
        private bool RunOver_Move;

        /// <summary>
        /// Digit slots are indexed from the ones place: slot 0 shows the last character of the
        /// score string, slot 1 the tens, and so on. Seven slots limit the display to seven digits.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];
        /// <summary>
        /// Scratch position reused for every digit; only x is ever written, so each digit keeps y
        /// and z at 0 in its parent.
        /// </summary>
        private Vector3 V_Position = new Vector3(0, 0, 0);
        /// <summary>
        /// Local position of Nums captured in Awake; Reset moves Nums back here after a flight.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0, 0, 0);
        /// <summary>
        /// Current scale of Nums during the flight. Only x and y change: they start at 1 after
        /// Reset and are multiplied each frame, while z keeps its initial value.
        /// </summary>
        private Vector3 SetVector = new Vector3(0, 0, 0);
        /// <summary>
        /// Width of the first digit sprite, used as the distance between digit centres in every
        /// layout.
        /// </summary>
        private float SpriteWidth;

        /// <summary>
        /// Prefix for digit sprite names; each digit's sprite name is this prefix followed by one
        /// character of the score.
        /// </summary>
        public string m_sScoreName;
        /// <summary>
        /// Its local position is the target that Nums moves toward during ScoreMove.
        /// </summary>
        public Transform EndPoint;
        /// <summary>
        /// Parent of the digit sprites, so its scale and position move all digits as one group.
        /// </summary>
        public GameObject Nums;

        //======================================================================
        // 函數區域
        //======================================================================
        void Awake()
        {
            // Caches the transform once for the seven lookups below.
            Transform m_mTransform = transform;
            for (int i = 0; i < 7; i++)
            {
                // Children Num1 to Num7 fill slots 0 to 6.
                ScoreNums[i] = m_mTransform.Find("NumberShow/Nums/Num" + (i + 1).ToString()).GetComponent<UISprite>();
            }
            // Every layout assumes all digit sprites share the first one's width.
            SpriteWidth = ScoreNums[0].width;
            // Must be captured before Reset runs, because Reset writes this value back to Nums;
            // called earlier, it would move Nums to the zero vector.
            OriginalVec = Nums.transform.localPosition;
            // Starts hidden and idle, so nothing shows until a score is set and StartShow runs.
            Reset();
        }
        //======================================================================
        void Update()
        {
            // Runs once per frame. Every timer here is Time_Count counted in frames, and each
            // phase sets it to 0 on exit so the next phase starts from 0.
            switch (m_State)
            {
                //----------
                //閒置狀態
                //----------
                case STATE.IDLE:
                    break;
                //----------
                //分數飛移狀態
                //----------
                case STATE.ScoreMove:
                    // Incremented before the checks, so frames 1 to 14 animate and frame 15
                    // finishes.
                    Time_Count++;
                    if (Time_Count < 15)
                    {
                        // Frames 1 to 4 grow the scale by 10% each, peaking at 1.1^4 ≈ 1.464.
                        if (Time_Count < 5)
                        {
                            SetVector.x *= 1.1f;
                            SetVector.y *= 1.1f;
                        }
                        else
                        {
                            // Frames 5 to 14 move at most Time_Count squared local units per frame
                            // (25, then 36, up to 196), so the motion speeds up. MoveTowards never
                            // overshoots, and the ten steps allow up to 985 units in all.
                            Nums.transform.localPosition = Vector3.MoveTowards(
                                Nums.transform.localPosition,
                                EndPoint.localPosition,
                                Time_Count * Time_Count);
                            // Shrinks by 25% per frame over these ten frames: 1.464 × 0.75^10 ≈
                            // 0.082 of the original size at the end.
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;
                        }
                        // Applied on every animated frame; on frame 15 the last scale is left as
                        // it is.
                        Nums.transform.localScale = SetVector;
                    }
                    else
                    {
                        // Frame 15 stops the flight and raises the flag read by IsRunOver_Move;
                        // the position stays wherever the steps reached.
                        Time_Count = 0;
                        m_State = STATE.IDLE;
                        RunOver_Move = true;
                    }
                    break;
                //----------
                //延遲跑分的開始時間
                //----------
                case STATE.DelayStart:
                    // Counts frames since StartShow.
                    Time_Count++;
                    // The fifth frame hands off to ShowScore. This needs Time_Count to start below
                    // 5, which Reset and the end of each phase ensure. If ShowScore matches no
                    // length, the state stays here and ShowScore is tried again every five frames.
                    if (Time_Count == 5)
                    {
                        Time_Count = 0;
                        ShowScore();
                    }
                    break;
                //----------
                //進行跑分<10分
                //----------
                case STATE.RunScore_Under10:
                    // The first frame of every counting state is a setup frame. CanRun is false
                    // and Time_Count is 0 from DelayStart, so the increment makes it 1, and the
                    // display shows a single 0 centred at x 0. Only Reset clears CanRun, so
                    // without a Reset between shows this setup frame is skipped.
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else
                    {
                        // One-digit scores count by exactly 1 per frame. A score of 7 shows 1 to 7
                        // over seven frames and ends on the eighth, when GetScore has reached 0. A
                        // score of 0 shows the setup 0 and finishes on the next frame.
                        if (GetScore > 0)
                        {
                            SaveScore = 1;
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // RunScore stays a single digit here, so its first character is its
                            // only digit, and slot 0 keeps x 0 from setup.
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe.Substring(0, 1);
                        }
                        else
                        {
                            // Finishing sets the frame counter to 0 and raises the flag read by
                            // IsRunOver_Add; the digits last drawn stay visible.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                //----------
                //進行跑分<100分
                //----------
                case STATE.RunScore_Under100:
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else
                    {
                        if (GetScore > 0)
                        {
                            // Each step is a tenth of what remains, using integer division, so the
                            // count slows as it nears the target; at 10 or less it goes by 1.
                            // Example 57: steps 5, 5, 4, 4, 3 show 5, 10, 14, 18, 21, and so on.
                            if (GetScore > 10)
                            {
                                SaveScore = GetScore / 10;
                            }
                            else
                            {
                                SaveScore = 1;
                            }
                            // Subtracting from the remainder and adding to the shown value keeps
                            // GetScore + RunScore equal to the score from SetScore on every frame.
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // While RunScore has one digit, only slot 0 is renamed, and it keeps x
                            // 0 from setup.
                            if (RunScore < 10)
                            {
                                ScoreNums[0].spriteName = m_sScoreName + StrScroe;
                            }
                            else if (RunScore >= 10 && RunScore < 100)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    // Digit i is read from the end of the string, so slot 0 gets
                                    // the ones digit and slot 1 the tens.
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Two digits sit at +W/2 and -W/2, centring the number on x 0.
                                    // Every layout below follows x = (n-1)/2·W - i·W for n digits,
                                    // giving first offsets of W, 1.5W, 2W, 2.5W and 3W for three
                                    // to seven digits.
                                    V_Position.x = SpriteWidth / 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                //----------
                //進行跑分<1000分
                //----------
                case STATE.RunScore_Under1000:
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else
                    {
                        if (GetScore > 0)
                        {
                            // Unlike the two smaller states, Time_Count grows on every counting
                            // frame and is not reset between branches, so the share taken from the
                            // remainder rises over time.
                            Time_Count++;
                            if (GetScore > 100)
                            {
                                // Above 100, the step is 7% of the remainder times the frame
                                // count, truncated to int. Example 500: 35, then 465 × 0.14 → 65,
                                // then 400 × 0.21 → 84, showing 35, 100, 184.
                                SaveScore = (int)(GetScore * 0.07f * Time_Count);
                            }
                            else if (GetScore > 10 && GetScore <= 100)
                            {
                                // From 11 to 100, the step is a tenth of the remainder by integer
                                // division; at 10 or less, the rest arrives in one step.
                                SaveScore = GetScore / 10;
                            }
                            else
                            {
                                SaveScore = GetScore;
                            }
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // No branch handles RunScore below 10, so such a value leaves the
                            // setup 0 on screen until the count passes 9.
                            if (RunScore >= 10 && RunScore < 100)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth / 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Three digits are centred at W, 0 and -W.
                                    V_Position.x = SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                //----------
                //進行跑分<10000分
                //----------
                case STATE.RunScore_Under10000:
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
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
                                // Above 1000, the step is 4% × Time_Count of the remainder.
                                // Example 2000: 80, then 1920 × 0.08 → 153, showing 80, then 233.
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 1000)
                            {
                                // From 101 to 1000, the factor 0.006 × Time_Count can truncate to
                                // 0. The count then pauses while Time_Count keeps rising, until
                                // the product reaches 1. For example, a remainder of 150 steps 0
                                // at Time_Count 1 and 1 at Time_Count 2.
                                SaveScore = (int)(GetScore * 0.006f * Time_Count);
                            }
                            else if (GetScore > 50 && GetScore <= 100)
                            {
                                // From 51 to 100, half the remainder is taken. For example, 80
                                // drops to 40, and the last 40 then arrives in one step through
                                // the else branch.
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
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth / 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Four digits sit at 1.5W, 0.5W, -0.5W and -1.5W.
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                //----------
                //進行跑分<100000分
                //----------
                case STATE.RunScore_Under100000:
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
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
                                // Five-digit scores use a factor of 0.04 above 10000 and 0.01 from
                                // 101 to 10000, each times the frame count.
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 10000)
                            {
                                SaveScore = (int)(GetScore * 0.01f * Time_Count);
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
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth / 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Five digits are centred on the middle one, from 2W down to
                                    // -2W.
                                    V_Position.x = (SpriteWidth * 2) - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                //----------
                //進行跑分<1000000分
                //----------
                case STATE.RunScore_Under1000000:
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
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
                                // Six-digit scores use a factor of 0.06 above 100000 and 0.015
                                // from 101 to 100000, each times the frame count.
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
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
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth / 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = (SpriteWidth * 2) - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Six digits start at 2.5W for the ones digit.
                                    V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                //----------
                //進行跑分<10000000分
                //----------
                case STATE.RunScore_Under10000000:
                    if (!CanRun)
                    {
                        Time_Count++;
                        if (Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;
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
                                // Seven-digit scores use a factor of 0.06 above 1000000 and 0.018
                                // from 101 up. The float product is truncated to int before it is
                                // stored in the long step.
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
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
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth / 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = (SpriteWidth * 2) - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000000 && RunScore < 10000000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Seven digits fill every slot, from 3W for the ones digit to
                                    // -3W.
                                    V_Position.x = (SpriteWidth * 3) - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else
                        {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
            }
        }
        //======================================================================
        public void StartShow()
        {
            // Expects SetScore to have run first; counting begins after the five-frame delay,
            // while the sound plays at once.
            m_State = STATE.DelayStart;

            // Plays through the shared SoundMgr instance.
            SoundMgr.m_Instance.PlaySound(g_CommonSound.SCORE);
        }
        //======================================================================
        //秀分數
        //======================================================================
        public void ShowScore()
        {
            // Blanks and reveals only as many slots as the score has characters, so slots past
            // that length stay at alpha 0 from Reset.
            for (int i = 0; i < StrScroe.Length; i++)
            {
                ScoreNums[i].spriteName = string.Empty;
                ScoreNums[i].alpha = 1;
            }
            // Length n selects the nth counting state; for example, "4520" has length 4 and
            // selects RunScore_Under10000. Lengths one to seven match the seven slots, and an
            // empty string selects nothing and leaves the state as it was.
            if (StrScroe.Length == 1)
            {
                m_State = STATE.RunScore_Under10;
            }
            else if (StrScroe.Length == 2)
            {
                m_State = STATE.RunScore_Under100;
            }
            else if (StrScroe.Length == 3)
            {
                m_State = STATE.RunScore_Under1000;
            }
            else if (StrScroe.Length == 4)
            {
                m_State = STATE.RunScore_Under10000;
            }
            else if (StrScroe.Length == 5)
            {
                m_State = STATE.RunScore_Under100000;
            }
            else if (StrScroe.Length == 6)
            {
                m_State = STATE.RunScore_Under1000000;
            }
            else if (StrScroe.Length == 7)
            {
                m_State = STATE.RunScore_Under10000000;
            }
        }
        //======================================================================
        //設定狀態為移動狀態
        //======================================================================
        public void SetScoreMove()
        {
            // Starts the flight. Scale continues from SetVector, which is 1 in x and y only after
            // Reset, and finishing a count leaves Time_Count at 0 so all fifteen frames run.
            m_State = STATE.ScoreMove;
        }
        //======================================================================
        //重置
        //======================================================================
        public void Reset()
        {
            // Hides all seven digits, whatever the last score's length.
            for (int i = 0; i < 7; i++)
            {
                ScoreNums[i].alpha = 0;
            }
            // Scale returns to 1 in x and y, and position returns to the one captured in Awake,
            // undoing any flight.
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
            // Clearing CanRun brings back the setup frame of the counting states, and clearing
            // both done flags lets callers wait for a fresh count and flight.
            CanRun = false;
            RunOver_Add = false;
            RunOver_Move = false;
        }
        //======================================================================
        //得知跑分是否結束
        //======================================================================
        public bool IsRunOver_Add()
        {
            // True from the frame counting finishes until Reset.
            return RunOver_Add;
        }
        //======================================================================
        //得知飛分是否結束
        //======================================================================
        public bool IsRunOver_Move()
        {
            // True from the fifteenth flight frame until Reset.
            return RunOver_Move;
        }
        //======================================================================
        //設定分數
        //======================================================================
        public void SetScore(long Score)
        {
            // Stores the remaining amount to count; Update subtracts from it down to 0.
            GetScore = Score;
            // The length of this decimal string later selects the counting state and how many
            // slots ShowScore reveals; for example, a score of 0 gives "0", length 1.
            StrScroe = GetScore.ToString();
        }
    };
}
