/*
 * Counts a score up on a row of seven digit sprites frame by frame, then grows, shrinks, fades and
 * slides the row toward a target. SetScore stores the amount and its text, StartShow waits five
 * frames, and ShowScore picks a counting state by digit count. Update then moves the amount from
 * GetScore into RunScore in steps and redraws the digits centred on x = 0. The end of the count
 * sets RunOver_Add; SetScoreMove then starts the move, which sets RunOver_Move. Time_Count is one
 * frame counter shared by all states, and only Reset clears CanRun and both finish flags, so Reset
 * must run between shows.
 */
using Public;
using UnityEngine;

namespace Game72
{
//* 過關遊戲的得分控制，因因應最後一關、金關、銀關有各自連線的關係，故獨立出來給最後獨立使用。
  public class GameRunScore : MonoBehaviour
  {
    /// <summary>
    /// IDLE does nothing, DelayStart waits before ShowScore, and ScoreMove plays the exit
    /// animation. Each RunScore_UnderN state counts a score whose text has as many characters as N
    /// has zeros, so 4321 uses RunScore_Under10000.
    /// </summary>
    public enum STATE { IDLE, ScoreMove, DelayStart, RunScore_Under10, RunScore_Under100, RunScore_Under1000, RunScore_Under10000, RunScore_Under100000, RunScore_Under1000000, RunScore_Under10000000 }

    private STATE m_State = STATE.IDLE;

    private UISprite[] ScoreNums = new UISprite[7];  //最大數字是XXXXXXX
    //暫存原本得分
    private long GetScore = 0;
    /// <summary>
    /// Text of the score as given to SetScore. Its length, not its value, chooses the counting
    /// state, and Reset empties it.
    /// </summary>
    private string StrScroe = string.Empty;
    /// <summary>
    /// Amount moved from GetScore to RunScore on the current frame.
    /// </summary>
    private long SaveScore = 0;
    /// <summary>
    /// Total drawn on the digits so far. It starts at 0 on the setup frame and grows by each step
    /// until GetScore is no longer above 0.
    /// </summary>
    private long RunScore = 0;
    /// <summary>
    /// Frame counter shared by DelayStart, ScoreMove and the counting states. Each of them sets it
    /// back to 0 when handing over, so the next state starts counting from 0.
    /// </summary>
    private int Time_Count = 0;
    /// <summary>
    /// Only Reset sets this back to false. Without Reset, a later count skips the setup frame and
    /// keeps adding to the old RunScore.
    /// </summary>
    private bool CanRun = false;      //是否可以開始跑分 (需Delay一個時間，剛進來的第一個GetScore有時不會被帶到)
    private bool RunOver_Add = false; //跑分結束
    private bool RunOver_Move = false;//移動結束
    /// <summary>
    /// Loop index shared by Awake, ShowScore and Reset. Because it is a field, it keeps its last
    /// value between calls.
    /// </summary>
    private int setIndex;

    /// <summary>
    /// Reused position for each digit. Only x is ever written, so y and z stay 0 and every digit
    /// sits on one line of its parent.
    /// </summary>
    Vector3 V_Position = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Width of the first digit sprite, used as the spacing for all seven digits.
    /// </summary>
    private float SpriteWidth;
    /// <summary>
    /// Its localPosition is used directly as the target for Nums.transform.localPosition during
    /// ScoreMove.
    /// </summary>
    public Transform EndPoint;
    Vector3 OriginalVec = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Scale applied to Nums during ScoreMove. Reset puts x and y back to 1; z is never written, so
    /// it stays at the 0 it was declared with.
    /// </summary>
    Vector3 SetVector = new Vector3(0f, 0f, 0f);
    UISprite Nums;

    /// <summary>
    /// Finds the children Nums/Num1 to Nums/Num7, so ScoreNums[0] is Num1 and later holds the units
    /// digit. These lookups must succeed before Reset touches the sprites.
    /// </summary>
    void Awake()
    {
      Transform TBand = transform;
      for(setIndex = 0; setIndex < 7; setIndex++)
      {
        ScoreNums[setIndex] = TBand.Find("Nums/Num" + (setIndex + 1)).GetComponent<UISprite>();
      }
      SpriteWidth = ScoreNums[0].width;
      Nums = TBand.Find("Nums").transform.GetComponent<UISprite>();
      // The start position is captured before Reset, so Reset puts Nums back where it was
      // authored.
      OriginalVec = Nums.transform.localPosition;
      Reset();
    }

    /// <summary>
    /// Advances the current state once per frame, so every timing in this class counts frames, not
    /// seconds.
    /// </summary>
    void Update()
    {
      switch(m_State)
      {
        case STATE.IDLE:
          break;                                    
        // Frames 1 to 4 grow the scale by 1.1 each, reaching about 1.46. Frames 5 to 14 slide Nums
        // toward EndPoint while shrinking it by 0.75 and fading it by 0.9 per frame, ending near
        // 0.08 scale and 0.35 alpha. Frame 15 hides it and finishes.
        case STATE.ScoreMove:
          Time_Count++;
          if(Time_Count < 15)                                         
          {
            if(Time_Count < 5)                                                                       
            {
              SetVector.x *= 1.1f;
              SetVector.y *= 1.1f;
            }
            else
            {
              // The allowed step is Time_Count squared, so the slide speeds up: 25 units on frame
              // 5 and 196 on frame 14.
              Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
              SetVector.x *= 0.75f;
              SetVector.y *= 0.75f;
              Nums.alpha *= 0.9f;                
            }
            // SetVector carries the running scale from frame to frame, so the move must start from
            // the 1 that Reset sets.
            Nums.transform.localScale = SetVector;
          }
          else
          {
            // The scale is left at its final small value; only Reset restores it.
            Time_Count = 0;
            Nums.alpha = 0f;
            m_State = STATE.IDLE;
            RunOver_Move = true;
          }
          break;                  
        // Waits five frames, then hands over to ShowScore, which picks the counting state.
        case STATE.DelayStart:
          Time_Count++;
          if(Time_Count == 5)
          {
            Time_Count = 0;
            // If ShowScore matches no length, as with an empty StrScroe, the state stays
            // DelayStart and this fires again every five frames.
            ShowScore();
          }
          break;
        case STATE.RunScore_Under10:
          // Setup frame used by every counting state. On the first Update Time_Count reaches 1 at
          // once, so CanRun turns true, RunScore is zeroed and the units digit shows "0" at x = 0
          // before any counting starts.
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            // Moves one point per frame, so a score of 7 takes seven frames after the setup frame.
            SaveScore = 1;
            GetScore -= SaveScore;
            RunScore += SaveScore;
            StrScroe = RunScore.ToString();
            // Only the first character is drawn, because this state is chosen for a one-character
            // score.
            ScoreNums[0].spriteName = StrScroe.Substring(0, 1);
          }
          else
          {
            // Every counting state finishes the same way: RunOver_Add is raised and the state
            // drops to IDLE, leaving the digits as drawn.
            Time_Count = 0;
            RunOver_Add = true;
            m_State = STATE.IDLE;
          }
          break;
        case STATE.RunScore_Under100:
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            // Takes a tenth of what remains while more than 10 is left, then 1 per frame. For
            // example, 57 moves 5, 5, 4, 4, 3 and so on, and the last ten points go one at a time.
            if(GetScore > 10)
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
            // Below 10, only the units sprite changes and keeps the x = 0 from the setup frame.
            // From 10 on, the two-digit layout takes over.
            if(RunScore < 10)
            {
              ScoreNums[0].spriteName = StrScroe;
            }
            else if(RunScore >= 10 && RunScore < 100)
            {
              // Digits are filled from the right: index i takes the i-th character from the end,
              // so ScoreNums[0] is the units digit.
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                // Centres the number on x = 0. With n digits the units digit sits at (n - 1) ×
                // width / 2 and each higher digit one width to the left; for two digits of width
                // 40 that is 20 and -20.
                V_Position.x = (SpriteWidth / 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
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
        case STATE.RunScore_Under1000:
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            // Time_Count was zeroed on the setup frame, so it now counts counting frames and
            // scales the step, which makes the count speed up.
            Time_Count++;
            if(GetScore > 100)
            {
              // Above 100, the step is 7% of the rest times the frame count. For 500 it moves 35
              // on frame 1, then 465 × 0.07 × 2 = 65.1 becomes 65 on frame 2.
              SaveScore = (int)(GetScore * 0.07f * Time_Count);
            }
            else if(GetScore > 10 && GetScore <= 100)
            {
              SaveScore = GetScore / 10;
            }
            else
            {
              // At 10 or less the whole rest moves at once, and the count ends on the next Update.
              SaveScore = GetScore;
            }
            GetScore -= SaveScore;
            RunScore += SaveScore;
            StrScroe = RunScore.ToString();
            // The two- and three-digit layouts use offsets of width / 2 and width, following the
            // same centring rule.
            if(RunScore >= 10 && RunScore < 100)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100 && RunScore < 1000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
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
        case STATE.RunScore_Under10000:
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            Time_Count++;
            if(GetScore > 1000)
            {
              // Above 1000, the step is 4% of the rest per counted frame. For 1234, 49.36 is cut
              // to 49 on frame 1, then 1185 × 0.08 = 94.8 moves 94.
              SaveScore = (int)(GetScore * 0.04f * Time_Count);
            }
            else if(GetScore > 100 && GetScore <= 1000)
            {
              // The cast drops fractions, so early frames can move nothing. For example, 150 ×
              // 0.006 × 1 = 0.9 becomes 0, and only the growing Time_Count gets the count moving.
              SaveScore = (int)(GetScore * 0.006f * Time_Count);
            }
            else if(GetScore > 50 && GetScore <= 100)
            {
              // From 51 to 100, half the rest moves per frame; at 50 or less all of it moves at
              // once.
              SaveScore = GetScore / 2;
            }
            else
            {
              SaveScore = GetScore;
            }
            GetScore -= SaveScore;
            RunScore += SaveScore;
            StrScroe = RunScore.ToString();
            if(RunScore >= 10 && RunScore < 100)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100 && RunScore < 1000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 1000 && RunScore < 10000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                // Four digits are offset by one and a half widths, so with width 40 they sit at
                // 60, 20, -20 and -60.
                V_Position.x = (SpriteWidth / 2) + (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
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
        case STATE.RunScore_Under100000:
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            Time_Count++;
            if(GetScore > 10000)
            {
              // Same shape as the four-digit state, with 4% above 10000 and 1% from 101 to 10000,
              // each times the counted frames. The half-step and last-step rules are unchanged.
              SaveScore = (int)(GetScore * 0.04f * Time_Count);
            }
            else if(GetScore > 100 && GetScore <= 10000)
            {
              SaveScore = (int)(GetScore * 0.01f * Time_Count);
            }
            else if(GetScore > 50 && GetScore <= 100)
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
            if(RunScore >= 10 && RunScore < 100)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100 && RunScore < 1000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 1000 && RunScore < 10000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) + (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 10000 && RunScore < 100000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                // Five digits are offset by two widths, so with width 40 they sit at 80, 40, 0,
                // -40 and -80.
                V_Position.x = (SpriteWidth * 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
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
        case STATE.RunScore_Under1000000:
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            Time_Count++;
            if(GetScore > 100000)
            {
              // Six-digit rates are 6% above 100000 and 1.5% from 101 to 100000, each times the
              // counted frames.
              SaveScore = (int)(GetScore * 0.06f * Time_Count);
            }
            else if(GetScore > 100 && GetScore <= 100000)
            {
              SaveScore = (int)(GetScore * 0.015f * Time_Count);
            }
            else if(GetScore > 50 && GetScore <= 100)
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
            if(RunScore >= 10 && RunScore < 100)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100 && RunScore < 1000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 1000 && RunScore < 10000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) + (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 10000 && RunScore < 100000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth * 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100000 && RunScore < 1000000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                // Six digits are offset by two and a half widths, which keeps the number centred.
                V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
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
        case STATE.RunScore_Under10000000:
          if(CanRun == false)
          {
            Time_Count++;
            if(Time_Count == 1)
            {
              CanRun = true;
              Time_Count = 0;
              RunScore = 0;
              StrScroe = RunScore.ToString();
              ScoreNums[0].spriteName = StrScroe;
              V_Position.x = 0;
              ScoreNums[0].transform.localPosition = V_Position;
            }
          }
          else if(GetScore > 0)
          {
            Time_Count++;
            if(GetScore > 1000000)
            {
              // Seven-digit rates are 6% above 1000000 and 1.8% from 101 to 1000000, each times
              // the counted frames. Seven digits is as many as ScoreNums holds.
              SaveScore = (int)(GetScore * 0.06f * Time_Count);
            }
            else if(GetScore > 100 && GetScore <= 1000000)
            {
              SaveScore = (int)(GetScore * 0.018f * Time_Count);
            }
            else if(GetScore > 50 && GetScore <= 100)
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
            if(RunScore >= 10 && RunScore < 100)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100 && RunScore < 1000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 1000 && RunScore < 10000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) + (SpriteWidth) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 10000 && RunScore < 100000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth * 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 100000 && RunScore < 1000000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                V_Position.x = (SpriteWidth / 2) + (SpriteWidth * 2) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
              }
            }
            else if(RunScore >= 1000000 && RunScore < 10000000)
            {
              for(int iArI = 0; iArI < StrScroe.Length; iArI++)
              {
                ScoreNums[iArI].spriteName = StrScroe.Substring(StrScroe.Length - iArI - 1, 1);
                // Seven digits are offset by three widths, so the units digit sits at 3 × width
                // and the highest digit at -3 × width.
                V_Position.x = (SpriteWidth * 3) - (iArI * SpriteWidth);
                ScoreNums[iArI].transform.localPosition = V_Position;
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
    }

    /// <summary>
    /// Only arms the delay. SetScore must have run before the five frames pass, because ShowScore
    /// reads StrScroe.
    /// </summary>
    public void StartShow()
    {
      m_State = STATE.DelayStart;
    }

    /// <summary>
    /// Shows the group and clears and shows as many digit sprites as StrScroe has characters, then
    /// enters the counting state for that length. Digits past that length keep their earlier alpha,
    /// which Reset sets to 0.
    /// </summary>
    public void ShowScore()
    {
      Nums.alpha = 1f;
      for(setIndex = 0; setIndex < StrScroe.Length; setIndex++)
      {
        ScoreNums[setIndex].spriteName = string.Empty;
        ScoreNums[setIndex].alpha = 1f;
      }

      if(StrScroe.Length == 1)
      {
        m_State = STATE.RunScore_Under10;
      }
      else if(StrScroe.Length == 2)
      {
        m_State = STATE.RunScore_Under100;
      }
      else if(StrScroe.Length == 3)
      {
        m_State = STATE.RunScore_Under1000;
      }
      else if(StrScroe.Length == 4)
      {
        m_State = STATE.RunScore_Under10000;
      }
      else if(StrScroe.Length == 5)
      {
        m_State = STATE.RunScore_Under100000;
      }
      else if(StrScroe.Length == 6)
      {
        m_State = STATE.RunScore_Under1000000;
      }
      else if(StrScroe.Length == 7)
      {
        // An empty StrScroe matches no case and leaves the state unchanged.
        m_State = STATE.RunScore_Under10000000;
      }
    }

    /// <summary>
    /// Starts the grow, shrink and fade exit. It relies on SetVector being 1 and Time_Count being
    /// 0, which both the end of a count and Reset leave in place.
    /// </summary>
    public void SetScoreMove()
    {
      m_State = STATE.ScoreMove;
    }

    /// <summary>
    /// Hides everything, restores scale 1 and the authored position, and clears every counter and
    /// flag. Awake calls it, and it must run again before the next SetScore and StartShow for a
    /// fresh count.
    /// </summary>
    public void Reset()
    {
      Nums.alpha = 0.0f;
      for(setIndex = 0; setIndex < 7; setIndex++)
      {
        ScoreNums[setIndex].alpha = 0.0f;
      }
      SetVector.x = 1.0f;
      SetVector.y = 1.0f;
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
    /// True from the end of a count until Reset.
    /// </summary>
    public bool IsRunOver_Add()
    {
      return RunOver_Add;
    }

    /// <summary>
    /// True from the end of ScoreMove until Reset.
    /// </summary>
    public bool IsRunOver_Move()
    {
      return RunOver_Move;
    }

    /// <summary>
    /// Stores both the amount to count and its decimal text. The text length later picks the
    /// counting state, so 999 and 1000 take different states.
    /// </summary>
    public void SetScore(long Score)
    {
      GetScore = Score;
      StrScroe = GetScore.ToString();
    }
  };
}
