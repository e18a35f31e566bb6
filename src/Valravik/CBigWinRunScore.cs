/*
 * Shows a win amount as a row of up to seven digit sprites that counts up from zero, then shrinks,
 * flies the row toward EndPoint and fades it out. The caller sets the target with SetScore, calls
 * StartShow, and then calls tick once per frame. tick is a state machine: after a short delay,
 * ShowScore picks a counting state from the target's digit count. Counting ends by setting a flag
 * that IsRunOver_Add reports and raising m_fuRunOver_Add with OverIndex. The fly-out runs only
 * after the caller calls SetScoreMove, and ends the same way through IsRunOver_Move and
 * m_funOverMove. Reset hides the row and clears the counters and flags before the next show.
 */
using UnityEngine;

namespace Valravik
{
    public class CBigWinRunScore : MonoBehaviour
    {
        /// <summary>
        /// States of tick. ScoreMove and DelayStart are timed by Time_Count. Each RunScore state
        /// handles a target with one more digit than the one before it, from one digit in
        /// RunScore_Under10 to seven in RunScore_Under10000000.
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
        };

        /// <summary>
        /// Handle to the sound started by BigWinSound(true). Null means no sound is held, so a
        /// repeated StartShow does not start a second one.
        /// </summary>
        private AudioSource Sound = null;
        private STATE m_State;
        /// <summary>
        /// Digit sprites Num1 to Num7 under Nums. Index 0 always draws the ones digit, index 1 the
        /// tens, and so on leftward.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];
        /// <summary>
        /// Decimal text of the target after SetScore, which ShowScore uses to count digits. During
        /// counting it is rewritten with the current RunScore.
        /// </summary>
        private string StrScroe = string.Empty;
        /// <summary>
        /// Shared position for the digit sprites. Only x is ever changed, so every digit sits at y
        /// and z of zero.
        /// </summary>
        private Vector3 V_Position = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Target of the fly-out. MoveTowards is given Nums' localPosition and this transform's
        /// localPosition directly, so the row lands on it only if both share one parent space.
        /// </summary>
        public Transform EndPoint;
        /// <summary>
        /// Authored local position of Nums, restored by each Reset.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Local scale applied to Nums. Reset sets x and y to 1, and ScoreMove multiplies them on
        /// each tick.
        /// </summary>
        private Vector3 SetVector = new Vector3(0.0f, 0.0f, 0.0f);
        private UISprite Nums;
        /// <summary>
        /// Amount still left to count. Each counting tick moves SaveScore of it into RunScore, so
        /// GetScore plus RunScore stays equal to the target given to SetScore.
        /// </summary>
        private int GetScore;
        /// <summary>
        /// Step size of the latest counting tick.
        /// </summary>
        private int SaveScore;
        /// <summary>
        /// Value currently drawn by the digit sprites.
        /// </summary>
        private int RunScore;
        /// <summary>
        /// Gate for tick, set by StartShow and cleared by Reset. While it is false, tick does
        /// nothing, including a fly-out requested through SetScoreMove.
        /// </summary>
        private bool m_bPlay;
        /// <summary>
        /// Frame counter shared by all states. It is the delay length in DelayStart, the one-tick
        /// gate before counting, the step multiplier in counting states of three or more digits,
        /// and the frame number in ScoreMove. Each state sets it back to 0 when it ends, so the
        /// next state starts from 0.
        /// </summary>
        private int Time_Count;
        /// <summary>
        /// Loop counter reused by Awake, ShowScore, Reset and every digit layout loop.
        /// </summary>
        private int setIndex;
        /// <summary>
        /// Set on the first tick of a counting state once the 0 is drawn. Only Reset clears it, so
        /// a second count without Reset skips that setup tick and continues from the old RunScore.
        /// </summary>
        private bool CanRun = false;
        /// <summary>
        /// Completion flags for the counting and moving phases. They stay true until Reset.
        /// </summary>
        private bool RunOver_Add = false;
        private bool RunOver_Move = false;
        /// <summary>
        /// Value passed to both completion events. SetScore sets it, and SetScoreMove sets it
        /// again.
        /// </summary>
        private int OverIndex = 0;
        /// <summary>
        /// Width of Num1, used as the spacing between digit centres.
        /// </summary>
        private float SpriteWidth = 0.0f;

        public delegate void FUNDEF_CallBackOverAdd(int index);
        public delegate void FUNDEF_CallBackOverMove(int index);
        /// <summary>
        /// Raised once when ScoreMove finishes, after RunOver_Move is set.
        /// </summary>
        public event CBigWinRunScore.FUNDEF_CallBackOverMove m_funOverMove = null;
        /// <summary>
        /// Raised once when a counting state finishes, after RunOver_Add is set. It shares the
        /// FUNDEF_CallBackOverMove delegate type with m_funOverMove.
        /// </summary>
        public event CBigWinRunScore.FUNDEF_CallBackOverMove m_fuRunOver_Add = null;

        /// <summary>
        /// Finds the sprites by child path, so the object needs children Nums/Num1 through
        /// Nums/Num7 carrying UISprite components. Transform.Find returns null for a missing child,
        /// and the GetComponent call on it then throws.
        /// </summary>
        void Awake()
        {
            Transform transform = base.transform;
            setIndex = 0;
            while (setIndex < 7)
            {
                // Num1 lands in slot 0, the ones digit.
                ScoreNums[setIndex] = transform.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
                ++setIndex;
            }
            // Every digit slot is spaced by this one width, so the seven sprites are laid out as
            // if they were equally wide.
            SpriteWidth = ScoreNums[0].width;
            // Nums is the parent that is scaled, moved and faded as a whole. It is also a UISprite
            // whose alpha ShowScore and Reset set.
            Nums = transform.Find("Nums").transform.GetComponent<UISprite>();
            // OriginalVec is read before Reset runs, so Reset puts Nums back at its authored
            // position.
            OriginalVec = Nums.transform.localPosition;
            // Reset dereferences ScoreNums and Nums, so it has to follow the lookups above. It
            // leaves the row hidden and the state IDLE.
            Reset();
        }

        /// <summary>
        /// Advances the active state by one step per call. Nothing here reads frame time, so every
        /// speed depends on how often the caller invokes it.
        /// </summary>
        public void tick()
        {
            if (!m_bPlay)
                return;
            switch (m_State)
            {
                // The fly-out lasts 15 ticks. Ticks 1 to 4 grow the scale by 1.1 each, reaching
                // about 1.46. Ticks 5 to 14 move Nums toward EndPoint by at most Time_Count
                // squared units (25, 36, up to 196) and shrink the scale by 0.75 and the alpha by
                // 0.9 each tick, ending near 0.08 scale and 0.35 alpha. Tick 15 hides the row and
                // finishes.
                case STATE.ScoreMove:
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
                            // MoveTowards does not overshoot, so once the allowed distance exceeds
                            // what is left, the row sits exactly on EndPoint's local position.
                            Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;
                            Nums.alpha *= 0.9f;
                        }
                        // The scale is applied on every tick in both halves, with only x and y of
                        // SetVector changing.
                        Nums.transform.localScale = SetVector;
                        break;
                    }
                    // The alpha is forced to exactly 0, so the row is hidden whatever value the
                    // fade had reached.
                    Time_Count = 0;
                    Nums.alpha = 0.0f;
                    m_State = STATE.IDLE;
                    RunOver_Move = true;
                    // The event is optional; RunOver_Move is set either way.
                    if (m_funOverMove == null)
                        break;
                    m_funOverMove(OverIndex);
                    break;
                // Waits five ticks after StartShow, then lets ShowScore choose the counting state.
                // If ShowScore chooses none, the state stays DelayStart and the wait repeats.
                case STATE.DelayStart:
                    ++Time_Count;
                    if (Time_Count != 5)
                        break;
                    Time_Count = 0;
                    ShowScore();
                    break;
                // One-digit target. The count rises by exactly 1 per tick, so a target of 7 takes
                // the setup tick, seven counting ticks and one finishing tick.
                case STATE.RunScore_Under10:
                    // Setup tick shared by all counting states. Time_Count goes from 0 to 1, so
                    // the check passes on the first call. The tick draws a 0 in the ones slot at x
                    // 0 and returns without counting.
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        // Setup touches only slot 0. The other visible slots keep the empty names
                        // set by ShowScore until the count reaches their digit.
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
                    if (GetScore > 0)
                    {
                        SaveScore = 1;
                        GetScore -= SaveScore;
                        RunScore += SaveScore;
                        StrScroe = RunScore.ToString();
                        // RunScore stays below 10 here, so its first character is the whole
                        // number.
                        ScoreNums[0].spriteName = "win_" + StrScroe.Substring(0, 1);
                        break;
                    }
                    // Finishing path, shared in the same form by every counting state. It is
                    // reached on the first tick where GetScore is no longer positive. A target of
                    // 0 therefore draws 0 on the setup tick and finishes on the next tick, and a
                    // negative target that selects a state finishes the same way.
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
                // Two-digit target. While more than 10 remains, each step is a tenth of the
                // remainder (integer division); at 10 or less, the step is 1. For 57 the steps are
                // 5, 5, 4, 4, 3 and so on, with the last ones coming one at a time.
                case STATE.RunScore_Under100:
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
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
                        // Below 10, only the ones slot changes, and it keeps the centred x of 0
                        // from the setup tick.
                        if (RunScore < 10)
                        {
                            ScoreNums[0].spriteName = "win_" + StrScroe;
                            break;
                        }
                        else if (RunScore >= 10 && RunScore < 100)
                        {
                            // Layout shared by all counting states. Slot i shows the character at
                            // Length-i-1, so slot 0 holds the ones digit. Its x is (digits-1)/2
                            // widths minus i widths, which centres the row on 0. For 35 with a
                            // width of 100, slot 0 shows 5 at x 50 and slot 1 shows 3 at x -50.
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2.0f - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                            break;
                        }
                        else
                            break;
                    }
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
                // Three-digit target. Above 100, the step is 7% of the remainder times Time_Count,
                // so steps speed up as Time_Count rises. From 11 to 100 the step is a tenth, and
                // at 10 or less the rest is taken at once. For 500, tick 1 takes
                // (int)(500*0.07*1)=35, leaving 465; tick 2 takes (int)(465*0.14)=65, leaving 400
                // with 100 shown.
                case STATE.RunScore_Under1000:
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
                    if (GetScore > 0)
                    {
                        ++Time_Count;
                        // Setup left Time_Count at 0, so the first counting tick uses a multiplier
                        // of 1.
                        if (GetScore > 100)
                        {
                            SaveScore = (int)(GetScore * 0.07f * Time_Count);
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
                        // Values below 10 match no branch here, so the ones slot keeps the 0 drawn
                        // at setup until RunScore reaches 10.
                        if (RunScore >= 10 && RunScore < 100)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2.0f - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // With three digits, the ones digit sits at +1 width, the tens at
                                // 0 and the hundreds at -1 width.
                                V_Position.x = SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else
                            break;
                        break;
                    }
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
                // Four-digit target. Above 1000, the step is 0.1% of the remainder times
                // Time_Count; from 101 to 1000 it is 0.3% times Time_Count; from 51 to 100 it is
                // half; at 50 or less it is all of the remainder. The int cast can make a step 0
                // while Time_Count is small, but Time_Count grows on every tick, so the count
                // keeps moving. For 5000 the steps are 5, then (int)(4995*0.002)=9, then
                // (int)(4986*0.003)=14.
                case STATE.RunScore_Under10000:
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
                    if (GetScore > 0)
                    {
                        ++Time_Count;
                        if (GetScore > 1000)
                        {
                            SaveScore = (int)(GetScore * 0.001f * Time_Count);
                        }
                        else if (GetScore > 100 && GetScore <= 1000)
                        {
                            SaveScore = (int)(GetScore * 0.003f * Time_Count);
                        }
                        else if (GetScore > 50 && GetScore <= 100)
                        {
                            // A remainder of 100 becomes 50 here, and the next tick takes the
                            // remaining 50 in one step.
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2.0f - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // With four digits, the ones digit sits at +1.5 widths, putting
                                // the row's centre between the tens and hundreds.
                                V_Position.x = (SpriteWidth / 2.0f) + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else
                            break;
                        break;
                    }
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
                // Five-digit target. The steps match the four-digit case, with the 0.1% rule above
                // 10000 and the 0.3% rule from 101 to 10000. The layout gains one branch for five
                // digits.
                case STATE.RunScore_Under100000:
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
                    if (GetScore > 0)
                    {
                        ++Time_Count;
                        if (GetScore > 10000)
                        {
                            SaveScore = (int)(GetScore * 0.001f * Time_Count);
                        }
                        else if (GetScore > 100 && GetScore <= 10000)
                        {
                            SaveScore = (int)(GetScore * 0.003f * Time_Count);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2.0f - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = (SpriteWidth / 2.0f) + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 10000 && RunScore < 100000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // With five digits, the ones digit sits at +2 widths and the
                                // leftmost digit at -2 widths.
                                V_Position.x = (SpriteWidth * 2.0f) - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else
                            break;
                        break;
                    }
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
                // Six-digit target: 0.1% above 100000, 0.3% from 101 to 100000, then the same half
                // and whole steps.
                case STATE.RunScore_Under1000000:
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
                    if (GetScore > 0)
                    {
                        ++Time_Count;
                        if (GetScore > 100000)
                        {
                            SaveScore = (int)(GetScore * 0.001f * Time_Count);
                        }
                        else if (GetScore > 100 && GetScore <= 100000)
                        {
                            SaveScore = (int)(GetScore * 0.003f * Time_Count);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2.0f - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = (SpriteWidth / 2.0f) + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 10000 && RunScore < 100000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = (SpriteWidth * 2.0f) - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100000 && RunScore < 1000000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // With six digits, the ones digit sits at +2.5 widths.
                                V_Position.x = (SpriteWidth / 2.0f) + (SpriteWidth*2.0f) - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else
                            break;
                        break;
                    }
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
                // Seven-digit target, the widest the seven slots allow: 0.1% above 1000000, 0.3%
                // from 101 to 1000000, then the same half and whole steps.
                case STATE.RunScore_Under10000000:
                    if (!CanRun)
                    {
                        ++Time_Count;
                        if (Time_Count != 1)
                            break;
                        CanRun = true;
                        Time_Count = 0;
                        RunScore = 0;
                        StrScroe = RunScore.ToString();
                        ScoreNums[0].spriteName = "win_" + StrScroe;
                        V_Position.x = 0.0f;
                        ScoreNums[0].transform.localPosition = V_Position;
                        break;
                    }
                    if (GetScore > 0)
                    {
                        ++Time_Count;
                        if (GetScore > 1000000)
                        {
                            SaveScore = (int)(GetScore * 0.001f * Time_Count);
                        }
                        else if (GetScore > 100 && GetScore <= 1000000)
                        {
                            SaveScore = (int)(GetScore * 0.003f * Time_Count);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = SpriteWidth / 2.0f - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100 && RunScore < 1000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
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
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = (SpriteWidth / 2.0f) + SpriteWidth - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 10000 && RunScore < 100000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = (SpriteWidth * 2.0f) - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 100000 && RunScore < 1000000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                V_Position.x = (SpriteWidth / 2.0f) + (SpriteWidth * 2.0f) - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else if (RunScore >= 1000000 && RunScore < 10000000)
                        {
                            setIndex = 0;
                            while (setIndex < StrScroe.Length)
                            {
                                ScoreNums[setIndex].spriteName = "win_" + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                // With seven digits, the ones digit sits at +3 widths and the
                                // leftmost digit at -3 widths.
                                V_Position.x = (SpriteWidth *3.0f) - setIndex * SpriteWidth;
                                ScoreNums[setIndex].transform.localPosition = V_Position;
                                ++setIndex;
                            }
                        }
                        else
                            break;
                        break;
                    }
                    Time_Count = 0;
                    RunOver_Add = true;
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add == null)
                        break;
                    m_fuRunOver_Add(OverIndex);
                    break;
            }
        }

        /// <summary>
        /// Starts a show for the value given to SetScore: it enables tick, enters the five-tick
        /// delay and starts the win sound. Reset does not stop that sound; only BigWinSound(false)
        /// does.
        /// </summary>
        public void StartShow()
        {
            m_bPlay = true;
            m_State = STATE.DelayStart;
            BigWinSound(true);
        }

        /// <summary>
        /// Makes the row visible and picks the counting state from the number of characters in
        /// StrScroe. Only the first StrScroe.Length slots get alpha 1 and an empty sprite name, so
        /// the remaining slots stay hidden from Reset. Lengths one to seven map to the seven
        /// counting states. An empty StrScroe, as after Reset without SetScore, leaves m_State
        /// unchanged.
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
            else if(StrScroe.Length == 6)
            {
                m_State = STATE.RunScore_Under1000000;
            }
            else if (StrScroe.Length == 7)
            {
                m_State = STATE.RunScore_Under10000000;
            }
        }

        /// <summary>
        /// Starts the fly-out and replaces OverIndex, the value m_funOverMove will receive.
        /// Time_Count is not cleared here, so the fly-out depends on the finished counting state
        /// having left it at 0.
        /// </summary>
        public void SetScoreMove(int index)
        {
            m_State = STATE.ScoreMove;
            OverIndex = index;
        }

        /// <summary>
        /// Hides the parent and all seven digit sprites, sets x and y scale to 1 and restores Nums'
        /// authored position. It clears every counter, score and flag, including CanRun and
        /// m_bPlay, so the next SetScore and StartShow begin from the setup tick. It leaves the
        /// sound, the events, OverIndex and the sprite names as they are.
        /// </summary>
        public void Reset()
        {
            Nums.alpha = 0.0f;
            setIndex = 0;
            while (setIndex < 7)
            {
                ScoreNums[setIndex].alpha = 0.0f;
                ++setIndex;
            }
            SetVector.x = 1f;
            SetVector.y = 1f;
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
            m_bPlay = false;
        }

        /// <summary>
        /// Polling alternatives to the two events; each stays true from the end of its phase until
        /// Reset.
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
        /// Stores the target and its decimal text. Call it before StartShow, because ShowScore
        /// reads StrScroe to choose the state. The index becomes OverIndex for the counting event.
        /// Calling it mid-count replaces the remainder still to be counted but not the chosen
        /// state.
        /// </summary>
        public void SetScore(int Score, int index = 0)
        {
            GetScore = Score;
            StrScroe = GetScore.ToString();
            OverIndex = index;
        }

        /// <summary>
        /// True starts the sound from SoundManager through SoundPlayer, but only when no handle is
        /// held. False stops and drops the held handle. A call with nothing to do is ignored.
        /// </summary>
        public void BigWinSound(bool bPlay)
        {
            if (bPlay)
            {
                if (null == Sound)
                {
                    Sound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(38), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else if (null != Sound)
            {
                Sound.Stop();
                Sound = null;
            }
        }
    }
}
