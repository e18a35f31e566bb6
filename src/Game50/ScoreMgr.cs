/*
 * Animates a score readout built from seven digit sprites, with the frame as the unit of time.
 * SetScore stores the target value and its decimal string. StartShow waits five frames, and
 * ShowScore then picks a counting state from the number of digits. Each frame of that state moves
 * a step from the remaining amount (GetScore) into the shown amount (RunScore), renames the digit
 * sprites, re-centres them, and sets RunOver_Add once nothing remains. SetScoreMove then plays a
 * fifteen-frame pop-and-fly of Nums toward EndPoint and sets RunOver_Move; Reset hides the digits
 * and clears every counter, so SetScore has to run again after it.
 */
using UnityEngine;

namespace Game50
{
    public class ScoreMgr : MonoBehaviour
    {
        /// <summary>
        /// Update runs one case per frame. ShowScore picks one of the seven RunScore states from
        /// the target's digit count, and those states differ in how big a step they take and how
        /// many digit layouts they can draw.
        /// </summary>
        public enum STATE
        {
            IDLE,                                                                            // 待機狀態
            ScoreMove,                                                                       // 數字變小彈出
            DelayStart,                                                                      // 延遲開始顯示
            RunScore_Under10,                                                                // 進位計算分數增加 (0-9)
            RunScore_Under100,                                                               // 進位計算分數增加 (0-99)
            RunScore_Under1000,                                                              // 進位計算分數增加 (0-999)
            RunScore_Under10000,                                                             // 進位計算分數增加 (0-9999)
            RunScore_Under100000,                                                            // 進位計算分數增加 (0-99999)
            RunScore_Under1000000,                                                           // 進位計算分數增加 (0-999999)
            RunScore_Under10000000                                                           // 進位計算分數增加 (0-9999999)
        }
        private STATE m_State;                                                               // 狀態
        /// <summary>
        /// Amount still to be added to the display. Each counting frame subtracts SaveScore from
        /// it, and the run ends on the first frame that finds it no longer positive.
        /// </summary>
        private long GetScore;                                                               // 獲得分數
        /// <summary>
        /// Size of the step taken in the current counting frame.
        /// </summary>
        private long SaveScore;
        /// <summary>
        /// Value currently drawn. It starts at 0 on the first counting frame and grows by each
        /// step.
        /// </summary>
        private long RunScore;                                                               // 計算分數用
        /// <summary>
        /// Frame counter shared by ScoreMove, DelayStart and the counting states. In the
        /// three-digit and larger states it keeps rising through the run and multiplies the step
        /// size.
        /// </summary>
        private int Time_Count;                                                              // 計時
        /// <summary>
        /// False until the first frame of a counting state has reset RunScore and drawn a lone 0.
        /// Only Reset sets it back to false.
        /// </summary>
        private bool CanRun;                                                                 // 開始移動分數
        private bool RunOver_Add;
        private bool RunOver_Move;
        /// <summary>
        /// After SetScore this holds the target's decimal string, and ShowScore counts its
        /// characters. During counting it is overwritten with RunScore's string every frame.
        /// </summary>
        private string StrScroe = string.Empty;
        /// <summary>
        /// Only x is ever changed, so every digit placed with this vector gets a local y and z of
        /// 0.
        /// </summary>
        private Vector3 V_Position = new Vector3(0, 0, 0);
        /// <summary>
        /// OriginalVec keeps Nums' starting local position for Reset. SetVector is the scale
        /// applied to Nums: Reset sets its x and y to 1, and ScoreMove multiplies them.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0, 0, 0);private Vector3 SetVector = new Vector3(0, 0, 0);
        /// <summary>
        /// Index 0 is the child Num1 and shows the ones digit, and higher indexes show higher
        /// places. This is why the layout loops read the string from its end.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];
        /// <summary>
        /// Width of the first digit sprite, used as the spacing for all seven.
        /// </summary>
        private float SpriteWidth;
        /// <summary>
        /// Sprite-name prefix. A single digit character is appended to it, so the atlas needs this
        /// prefix followed by each of 0 through 9.
        /// </summary>
        public string m_sScoreName;
        /// <summary>
        /// ScoreMove moves Nums toward this transform's localPosition.
        /// </summary>
        public Transform EndPoint;
        /// <summary>
        /// Parent of the digit sprites. ScoreMove scales and moves it as one piece.
        /// </summary>
        public GameObject Nums;

        private void Awake()
        {
            Transform m_Transform = transform;
            for(int i = 0; i < 7; i++)
            {
                // Each child Num1 to Num7 must exist under NumberShow/Nums. If one is missing,
                // Find returns null and the GetComponent call on it throws.
                ScoreNums[i] = m_Transform.Find(string.Format("NumberShow/Nums/Num{0}", (i + 1))).GetComponent<UISprite>();
            }
            SpriteWidth = ScoreNums[0].width;
            // OriginalVec is read before Reset runs, so Reset and later Resets return Nums to its
            // authored position.
            OriginalVec = Nums.transform.localPosition;
            // Hides all seven digits and puts the component in IDLE before the first Update.
            Reset();
        }

        private void Update()
        {
            // One case runs per frame. IDLE does nothing, so the last drawn state stays on screen
            // until a public method changes m_State.
            switch (m_State)
            {
                case STATE.IDLE:                                                             // 待機狀態                    
                    break;

                // Fifteen-frame exit: frames 1 to 4 grow Nums by 10% each, frames 5 to 14 shrink
                // it by 25% each while moving it, and frame 15 ends. From scale 1 the scale peaks
                // near 1.46 (1.1^4) and ends near 0.08 (1.4641 × 0.75^10). SetScoreMove does not
                // clear Time_Count, so this relies on a finished count or Reset having left it at
                // 0.
                case STATE.ScoreMove:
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
                            // The largest move allowed per frame is Time_Count squared: 25 units
                            // on frame 5, rising to 196 on frame 14, about 985 units in total, so
                            // the motion speeds up. EndPoint's localPosition is used as it is, in
                            // whatever parent space it has.
                            Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;
                        }
                        // Applied on frames 1 to 14 only. Only x and y of SetVector ever change.
                        Nums.transform.localScale = SetVector;
                    }
                    else
                    {
                        Time_Count = 0;
                        m_State = STATE.IDLE;
                        // Read through IsRunOver_Move. It stays true until Reset.
                        RunOver_Move = true;
                    }
                    break;

                // Waits five frames, then calls ShowScore. Time_Count is zeroed first so the
                // counting state's first-frame check sees 1. If ShowScore finds an empty string or
                // more than seven characters, the state stays DelayStart, so this counts another
                // five frames and calls it again.
                case STATE.DelayStart:
                    Time_Count++;
                    if (Time_Count == 5)
                    {
                        Time_Count = 0;
                        ShowScore();
                    }
                    break;

                // Every counting state follows the same pattern. The first frame draws a lone 0 at
                // x 0 and sets CanRun, and every later frame adds one step and redraws. With a
                // one-digit target the step is always 1, so a target of 7 reaches 7 seven frames
                // after the 0.
                case STATE.RunScore_Under10:
                    if (!CanRun)
                    {
                        Time_Count++;
                        // Time_Count is 0 on entry from DelayStart, so this is true on the very
                        // first frame.
                        if(Time_Count == 1)
                        {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe;

                            // A single digit is centred at x 0.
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
                            // RunScore never exceeds 9 here, so the first character is the whole
                            // value.
                            ScoreNums[0].spriteName = m_sScoreName + StrScroe.Substring(0, 1);
                        }
                        else
                        {
                            // Time_Count is left at 0 so that ScoreMove starts from its first
                            // frame.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;

                // Two-digit targets take a tenth of what remains each frame until 10 or less
                // remains, then 1 per frame. For 50 the steps are 5, 4, 4, giving RunScore 5, 9
                // and 13, and the final ten frames add 1 each.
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
                            // Below 10 only the ones sprite is renamed. It still sits at x 0 from
                            // the first frame.
                            if (RunScore < 10)
                            {
                                ScoreNums[0].spriteName = m_sScoreName + StrScroe;
                            }
                            else if (RunScore >= 10 && RunScore < 100)
                            {
                                // Digits are written from the right, so i = 0 takes the last
                                // character. The x offset centres the number: with two digits the
                                // ones sits at +SpriteWidth/2 and the tens at −SpriteWidth/2.
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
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

                // While more than 100 remains, three-digit targets take 7% × Time_Count of the
                // remainder, so the share grows each frame (7%, 14%, 21%, ...). For 999 the first
                // steps are 69, 130 (14% of 930) and 168 (21% of 800). Between 11 and 100 a tenth
                // is taken.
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
                            // Unlike the one- and two-digit states, Time_Count rises through the
                            // whole run and scales the step.
                            Time_Count++;
                            if (GetScore > 100)
                            {
                                // The float product is cast to int, dropping the fraction.
                                SaveScore = (int)(GetScore * 0.07f * Time_Count);
                            }
                            else if (GetScore > 10 && GetScore <= 100)
                            {
                                SaveScore = GetScore / 10;
                            }
                            else
                            {
                                // At 10 or less remaining the whole rest goes in one step, so the
                                // run ends on the next frame.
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
                                // Three digits centre on an offset of SpriteWidth: the ones at
                                // +SpriteWidth, the tens at 0 and the hundreds at −SpriteWidth.
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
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

                // Four-digit targets take 4% × Time_Count of the remainder above 1000, and 0.6% ×
                // Time_Count from 101 to 1000. Between 51 and 100 they take half, and at 50 or
                // less the whole remainder. The 0.6% rate gives a step of 0 whenever remainder ×
                // 0.006 × Time_Count is below 1; the rising Time_Count makes later steps non-zero.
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
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 1000)
                            {
                                SaveScore = (int)(GetScore * 0.006f * Time_Count);
                            }
                            else if (GetScore > 50 && GetScore <= 100)
                            {
                                // Halving 51 to 100 leaves at most 50. For example 80 gives a step
                                // of 40, and the remaining 40 then goes in one step.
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
                                    // Four digits centre on an offset of 1.5 × SpriteWidth, which
                                    // puts the gap between the middle two digits at x 0.
                                    V_Position.x = SpriteWidth / 2 + SpriteWidth - i * SpriteWidth;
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

                // Five-digit targets take 4% × Time_Count above 10000 remaining and 1% ×
                // Time_Count from 101 to 10000. After that they use the same half and
                // whole-remainder steps as the four-digit state.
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
                                    V_Position.x = SpriteWidth / 2 + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // An offset of 2 × SpriteWidth puts the middle of five digits
                                    // at x 0.
                                    V_Position.x = SpriteWidth * 2 - i * SpriteWidth;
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

                // Six-digit targets take 6% × Time_Count above 100000 remaining, so the first
                // three steps take 6%, 12% and 18% of what is left. From 101 to 100000 they take
                // 1.5% × Time_Count, then half, then the whole remainder.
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
                                    V_Position.x = SpriteWidth / 2 + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth * 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // Six digits centre on an offset of 2.5 × SpriteWidth.
                                    V_Position.x = SpriteWidth / 2 + SpriteWidth * 2 - i * SpriteWidth;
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

                // Seven-digit targets take 6% × Time_Count above 1000000 remaining and 1.8% ×
                // Time_Count from 101 to 1000000, then half, then the whole remainder. No state
                // exists past this one, so an eight-digit target never starts counting.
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
                                    V_Position.x = SpriteWidth / 2 + SpriteWidth - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth * 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    V_Position.x = SpriteWidth / 2 + SpriteWidth * 2 - i * SpriteWidth;
                                    ScoreNums[i].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000000 && RunScore < 10000000)
                            {
                                for (int i = 0; i < StrScroe.Length; i++)
                                {
                                    ScoreNums[i].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length - i - 1, 1);
                                    // An offset of 3 × SpriteWidth puts the middle of seven digits
                                    // at x 0, and seven digits use every entry of ScoreNums.
                                    V_Position.x = SpriteWidth * 3 - i * SpriteWidth;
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

        /// <summary>
        /// Only starts the five-frame delay. SetScore must have run first, because ShowScore reads
        /// the digit count from StrScroe when the delay ends.
        /// </summary>
        public void StartShow()
        {
            m_State = STATE.DelayStart;
        }

        /// <summary>
        /// Blanks and shows only as many sprites as the string has characters; the rest keep alpha
        /// 0 from Reset. StrScroe must still hold the target string set by SetScore, since during a
        /// count it holds the running value instead. Calling this directly skips the delay.
        /// </summary>
        public void ShowScore()
        {
            for (int i = 0; i < StrScroe.Length; i++)
            {
                ScoreNums[i].spriteName = string.Empty;
                ScoreNums[i].alpha = 1;
            }

            // A negative score's string includes the minus sign, so "-5" counts as two characters.
            // GetScore is then not positive, and the chosen state ends on its second frame.
            if (StrScroe.Length == 1)
            {
                m_State = STATE.RunScore_Under10;
            }
            else if (StrScroe.Length == 2)
            {
                m_State = STATE.RunScore_Under100;
            }
            else if(StrScroe.Length == 3)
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
        /// Starts the pop-and-fly from whatever Time_Count holds. A finished count leaves it at 0,
        /// so calling this after IsRunOver_Add returns true gives the full fifteen frames.
        /// </summary>
        public void SetScoreMove()
        {
            m_State = STATE.ScoreMove;
        }

        /// <summary>
        /// Returns the display to a hidden, unscaled start. Sprite names are left as they are, but
        /// alpha 0 hides them. StrScroe and GetScore are cleared, so SetScore must run again before
        /// the next StartShow.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < 7; i++)
            {
                ScoreNums[i].alpha = 0;
            }

            // Only x and y are set. The z component keeps its initial value.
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
            // Both flags are cleared so that the next show's completion can be detected again.
            RunOver_Add = false;
            RunOver_Move = false;
        }

        /// <summary>
        /// True from the frame a count finishes until Reset.
        /// </summary>
        public bool IsRunOver_Add()
        {
            return RunOver_Add;
        }

        /// <summary>
        /// True from frame 15 of ScoreMove until Reset.
        /// </summary>
        public bool IsRunOver_Move()
        {
            return RunOver_Move;
        }

        /// <summary>
        /// The string's length later picks the counting state. A value of 10,000,000 or more has
        /// eight digits and matches no state, so DelayStart keeps retrying.
        /// </summary>
        public void SetScore(long Score)
        {
            GetScore = Score;
            StrScroe = GetScore.ToString();
        }
    }
}
