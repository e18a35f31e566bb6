/*
 * Counts a score up from 0 to a target on up to seven digit sprites, one step per Update, and can
 * also play a short scale, move and fade of the whole number. The caller stores the target with
 * SetScore and calls StartShow; after five DelayStart frames, ShowScore picks a counting state
 * from the target's digit count. Each counting state spends one frame showing 0. Then, each frame,
 * it moves part of the remaining GetScore into RunScore and redraws the digits right to left,
 * until GetScore is no longer positive. At that point it sets RunOver_Add and returns to IDLE.
 * SetScoreMove runs a 15-frame exit that sets RunOver_Move; callers poll both flags, and Reset
 * clears them before reuse.
 */
using UnityEngine;

public class RunScoreManager : MonoBehaviour
{

    //-----------------------------------------------------------------------------
    //	enum
    //-----------------------------------------------------------------------------
    public enum STATE
    {
        /// <summary>
        /// Each RunScore_UnderN state serves one digit count, from one digit for Under10 up to
        /// seven for Under10000000, and has its own step sizes and digit layouts.
        /// </summary>
        IDLE = 0,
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

    //-----------------------------------------------------------------------------
    //	parameter
    //-----------------------------------------------------------------------------
    private STATE m_State;
    private int GetScore; //를 받아야하는 점수값
    private int SaveScore; // 실제 집어넣는 점수 값
    private int RunScore; //얼마나 점수가 움직이고 있는가
    /// <summary>
    /// Frame counter shared by every state; each state clears it on leaving, and the counting
    /// states also use it as a rising multiplier on the step size.
    /// </summary>
    private int Time_Count;
    /// <summary>
    /// False until a counting state has spent its first frame showing 0; only Reset clears it, so
    /// without Reset a second StartShow skips that frame and RunScore starts from its old value.
    /// </summary>
    private bool CanRun;
    /// <summary>
    /// This flag and RunOver_Move stay true until Reset.
    /// </summary>
    private bool RunOver_Add;
    private bool RunOver_Move;
    /// <summary>
    /// Holds the target's decimal text after SetScore, whose length selects the state; later it
    /// holds the text of RunScore as it is drawn.
    /// </summary>
    private string StrScroe = string.Empty;
    public string preName;
    /// <summary>
    /// Column width for the digit layout: Num1's width plus m_addSpriteWidth, applied to every
    /// column.
    /// </summary>
    private float SpriteWidth;
    /// <summary>
    /// Target for the ScoreMove slide, read in the same local space as the Nums container.
    /// </summary>
    public Transform EndPoint;

    /// <summary>
    /// Only x is ever written, so digits keep y and z at zero.
    /// </summary>
    private UnityEngine.Vector3 V_Position = new Vector3(0, 0, 0);
    /// <summary>
    /// Rest position of the Nums container; Reset returns it here after a ScoreMove.
    /// </summary>
    private UnityEngine.Vector3 OriginalVec = new Vector3(0, 0, 0);
    /// <summary>
    /// Scale applied to Nums; each ScoreMove frame multiplies it, so it depends on Reset putting x
    /// and y back to 1.
    /// </summary>
    private UnityEngine.Vector3 SetVector = new Vector3(0, 0, 0);
    /// <summary>
    /// Index 0 is child Num1 and always shows the ones digit; higher indices show higher digits, so
    /// at most seven digits can be drawn.
    /// </summary>
    private UISprite[] ScoreNums = new UISprite[7];
    private UISprite Nums;

    //이것는  설정을 미리 할 수 있게 하는 변수.
    private int setIndex;
    public int m_addSpriteWidth;
    //-----------------------------------------------------------------------------
    //	unity function
    //-----------------------------------------------------------------------------

    private void Awake()
    {
        Transform tempTransf = this.transform;

        // Requires children Nums/Num1 through Nums/Num7, each with a UISprite.
        for (setIndex = 0; setIndex < 7; setIndex++)
            ScoreNums[setIndex] = tempTransf.Find(string.Format("Nums/Num{0}",setIndex + 1)).GetComponent<UISprite>(); 

        SpriteWidth = ScoreNums[0].width + m_addSpriteWidth;
        Nums = tempTransf.transform.Find("Nums").transform.GetComponent<UISprite>();
        // Captured before Reset, so every Reset restores the designed position.
        OriginalVec = Nums.transform.localPosition;
        // Reset hides all seven digits; the ones digit is then shown again so a single digit is
        // visible at rest.
        Reset();
        ScoreNums[0].alpha = 1;
     

    }

    private void Update()
    {
     

        switch (m_State)
        {
            case STATE.IDLE:
                break;
            case STATE.ScoreMove:
                // Frames 1 to 4 grow the scale by 1.1 each, to about 1.46. Frames 5 to 14 slide
                // toward EndPoint with a per-frame limit of Time_Count squared (25 up to 196
                // units), shrink by 0.75 and fade by 0.9. The number ends near scale 0.08 and
                // alpha 0.35 before frame 15 hides it.
                Time_Count++;
                if (Time_Count < 15)
                {
                    if (Time_Count < 5)
                    {
                        //처음에는 기가 쭉살아남.
                        SetVector.x *= 1.1f;
                        SetVector.y *= 1.1f;
                    }
                    else
                    {
                        // 기가 올라간다.
                        Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                        SetVector.x *= 0.75f;
                        SetVector.y *= 0.75f;
                        Nums.alpha *= 0.9f;
                    }
                    // Scale is written from SetVector every frame, so x and y always grow or
                    // shrink together.
                    Nums.transform.localScale = SetVector;
                }
                else
                {

                    Time_Count = 0;
                    Nums.alpha = 0;
                    m_State = STATE.IDLE;
                    // The container ends invisible at or near EndPoint; only Reset brings it back.
                    RunOver_Move = true;
                }
                break;

            case STATE.DelayStart:
                Time_Count++;

                // Five frames after StartShow; Time_Count is cleared so the chosen state starts
                // its own count from 0.
                if (Time_Count == 5)
                {
                    Time_Count = 0;
                    // If the stored text is empty or longer than seven characters, ShowScore picks
                    // no state, and this call repeats every five frames.
                    ShowScore();
                }
                break;

            case STATE.RunScore_Under10:

                // Every counting state starts here: Time_Count goes from 0 to 1 on the first
                // frame, so this preparation always takes exactly one frame and leaves a 0 in the
                // ones slot at x = 0.
                if (!CanRun)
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
                        // One point per frame, so a target of 7 shows 1 through 7 over seven
                        // frames, and one more frame ends the run.
                        SaveScore = 1;

                        GetScore -= SaveScore;
                        RunScore += SaveScore;
                        StrScroe = RunScore.ToString();
                        // RunScore stays below 10 in this state, so its only character is drawn.
                        ScoreNums[0].spriteName = preName + StrScroe.Substring(0, 1);
                    }
                    else
                    {
                        // Taken on the frame after the last addition, or on the first counting
                        // frame when the target is 0.
                        Time_Count = 0;
                        RunOver_Add = true;
                        SoundStop();
                        m_State = STATE.IDLE;
                    }
                }

                break;
            case STATE.RunScore_Under100:
                // Same one-frame preparation as RunScore_Under10.
                if (!CanRun)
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
                            // Takes a tenth of what is left, or 1 once ten or fewer remain; a
                            // target of 45 shows 4, 8, 11, 14 and then slows to steps of 1 near
                            // the end.
                            SaveScore = GetScore / 10;
                        }
                        else
                        {
                            SaveScore = 1;
                        }

                        GetScore -= SaveScore;
                        RunScore += SaveScore;

                        StrScroe = RunScore.ToString();
                        if (RunScore < 10)
                        {
                            // Below 10 only the ones digit changes, still at x = 0 from the
                            // preparation frame.
                            ScoreNums[0].spriteName = preName + StrScroe;
                        }
                        else if (RunScore >= 10 && RunScore < 100)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                // 단순히 짤라서 넣어야 하는데 더 복잡한 방법은 Length- ... 과 같이 하는것.
                                //만약 짜리는 숫자가 4라고 가정하면 2개가 이므로 3-i으로 되어 아래 것 -1 해줄 필요가 없으므로.

                                // 예를 들어 상관관계를 잘보자.
                                //setIndex 0 -> LangthIndex 2
                                //SetIndex 1 -> LangthIndex 1
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // Two digits are centred on zero: the ones digit at +SpriteWidth/2
                                // and the tens digit at -SpriteWidth/2, so 15 and -15 with a width
                                // of 30.
                                V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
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
                        ScoreNums[0].spriteName = preName + StrScroe;
                        V_Position.x = 0;
                        ScoreNums[0].transform.localPosition = V_Position;
                    }
                }
                else
                {
                    if (GetScore > 0)
                    {

                        // Counts counting frames from 1, so the share of the remainder taken grows
                        // on every frame.
                        Time_Count++;

                        if (GetScore > 100)
                        {
                            // Above 100 left, the step is 7 percent of the remainder times the
                            // frame count. A target of 500 shows 35, then adds 65 to reach 100,
                            // then 84 to reach 184, speeding up before the smaller tiers take
                            // over.
                            SaveScore = (int)(GetScore * 0.07f * Time_Count);
                        }
                        else if (GetScore > 10 && GetScore <= 100)
                        {
                            // From 11 to 100 left it takes a tenth per frame; at 10 or fewer, the
                            // whole rest is added at once.
                            SaveScore = GetScore / 10;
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
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // Three digits use x = SpriteWidth - i * SpriteWidth, so with a
                                // width of 30 the ones, tens and hundreds sit at 30, 0 and -30;
                                // each layout offset is (digits - 1) / 2 widths, keeping the
                                // number centred as it gains digits.
                                V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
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
                            // Above 1000 left, the step is 4 percent of the remainder times the
                            // frame count.
                            SaveScore = (int)(GetScore * 0.04f * Time_Count);
                        }
                        else if (GetScore > 100 && GetScore <= 1000)
                        {
                            // From 101 to 1000 left, the step is 0.6 percent times the frame
                            // count; 1000 left on the first counting frame gives a step of 6, and
                            // small remainders can round down to 0 until the frame count grows.
                            SaveScore = (int)(GetScore * 0.006f * Time_Count);
                        }
                        else if (GetScore > 50 && GetScore <= 100)
                        {
                            // From 51 to 100 left, half goes each frame, so 100 left takes 50 and
                            // then the last 50 at once.
                            SaveScore = GetScore / 2;
                        }
                        else
                        {
                            // At 50 or fewer left, all of it is added in one frame.
                            SaveScore = GetScore;
                        }

                        GetScore -= SaveScore;
                        RunScore += SaveScore;

                        StrScroe = RunScore.ToString();

                        if (RunScore >= 10 && RunScore < 100)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 1000 && RunScore < 10000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // Four digits use an offset of 1.5 widths, so with a width of 30
                                // they sit at 45, 15, -15 and -45.
                                V_Position.x = SpriteWidth / 2 + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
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
                            // Above 10000 left, the step is 4 percent times the frame count; from
                            // 101 to 10000 left, it is 1 percent times the frame count.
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
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 1000 && RunScore < 10000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 10000 && RunScore < 100000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // Five digits use an offset of two widths, which puts the middle
                                // digit at zero.
                                V_Position.x = SpriteWidth * 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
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
                            // Above 100000 left, the step is 6 percent times the frame count; from
                            // 101 to 100000 left, it is 1.5 percent.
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
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 1000 && RunScore < 10000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 10000 && RunScore < 100000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth * 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100000 && RunScore < 1000000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // Six digits use an offset of 2.5 widths.
                                V_Position.x = SpriteWidth / 2 + SpriteWidth * 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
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
                            // Above 1000000 left, the step is 6 percent times the frame count;
                            // from 101 to 1000000 left, it is 1.8 percent.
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
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 1000 && RunScore < 10000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 10000 && RunScore < 100000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth * 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 100000 && RunScore < 1000000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2 + SpriteWidth * 2 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                            }
                        }
                        else if (RunScore >= 1000000 && RunScore < 10000000)
                        {
                            for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
                            {
                                ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // Seven digits use an offset of three widths: the ones digit sits
                                // three widths right of zero and the millions digit three widths
                                // left.
                                V_Position.x = SpriteWidth * 3 - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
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


    /// <summary>
    /// Called once each time a counting state finishes.
    /// </summary>
    private void SoundStop()
    { 
    }

    //-----------------------------------------------------------------------------
    //	Public Method
    //-----------------------------------------------------------------------------
    public void StartShow( bool isBonus = false)
    {
        // Only arms the five-frame delay; SetScore must run first, because ShowScore reads
        // StrScroe.
        m_State = STATE.DelayStart;
    }

    public void ShowScore()
    {
        // Makes the container visible and shows one digit slot per target digit; each slot holds
        // the bare preName name until the count writes a digit into it.
        Nums.alpha = 1;
        for (setIndex = 0; setIndex < StrScroe.Length && setIndex < ScoreNums.Length; setIndex++)
        {
            ScoreNums[setIndex].spriteName = preName + string.Empty;
            ScoreNums[setIndex].alpha = 1;
        }
        
        // The digit count picks the state: 345 has length 3 and runs RunScore_Under1000.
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

    /// <summary>
    /// Replaces whatever state is active, so a count still running stops where it is.
    /// </summary>
    public void SetScoreMove()
    {
        m_State = STATE.ScoreMove;
        
    }

    /// <summary>
    /// Returns everything to the Awake layout: full alpha, scale 1, the OriginalVec position and
    /// all digits hidden. It also clears counters, flags and the stored target, so SetScore must be
    /// called again afterwards.
    /// </summary>
    public void Reset()
    {
        Nums.alpha = 1;
        for (setIndex = 0; setIndex < 7; setIndex++)
        {
            ScoreNums[setIndex].alpha = 0; 
        }
        SetVector.x = 1;
        SetVector.y = 1;
        Nums.transform.localScale = SetVector;
        // Needed because ScoreMove moves Nums toward EndPoint.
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
    /// True from the end of counting until Reset.
    /// </summary>
    public bool IsRunOver_Add()
    {
        return RunOver_Add;
    }

    public bool IsRunOver_Move()
    {
        return RunOver_Move;
    }
    /// <summary>
    /// Takes a long but stores it as an int. The length of its decimal text must be 1 to 7 for a
    /// counting state to be chosen; that length also sets how many slots ShowScore shows.
    /// </summary>
    public void SetScore(long Score)
    {
        GetScore = (int)Score;
        StrScroe = GetScore.ToString();

    }


}
