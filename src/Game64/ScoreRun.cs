/*
 * Animates a score counter drawn as a row of digit sprites. playRunScore counts from a start value
 * to a target over successive frames, and SetScoreMove then pops the number, slides it toward
 * EndPoint and fades it out. Update drives both phases through m_State, which goes from eIdle to
 * eRun to eRunEnd, and only moves on to eScoreMove and back to eIdle when called from outside.
 * setNumber lays out the ten sprites made in Awake, and reset hides them and restores the scale
 * and position. Callers poll isRunEnd and isMoveEnd to learn when each phase has finished.
 */
using UnityEngine;

namespace Game64
{
    public class ScoreRun : MonoBehaviour
    {
        /// <summary>
        /// States driven by Update. Only eIdle accepts a new playRunScore, and eRunEnd stays put
        /// until SetScoreMove or reset is called.
        /// </summary>
        public enum eState
        {
            eIdle,              // 無狀態

            eRun,               // 跑分

            eScoreMove,         // 分數位移
            eRunEnd,            // 結束 Run

        }

        /// <summary>
        /// Prefix of the digit sprite names; the digit character is appended to it, so a prefix of
        /// "num" gives "num0" to "num9".
        /// </summary>
        public string m_sNumberName = "";
        public eState m_State;
        /// <summary>
        /// Horizontal distance between neighbouring digits in local units; setNumber halves it with
        /// integer division to centre the number.
        /// </summary>
        public int m_nSpaceX = 88;
        public GameObject m_prefabNum;
        public Transform m_transParent;
        public ZoomEffect m_ZoomEffect;
        public UIWidget m_Numbers;
        public Transform EndPoint;

        // 輸贏 數字
        private long m_nCurrentScore = 0;
        private long m_nTargetScore = 0;

        private long m_nTempScore = 0;
        private int m_nAddScore = 0;

        private int m_nTime = 0;
        private int m_nTargetTime = 0;

        /// <summary>
        /// i and i2 are loop counters shared by several methods, so loops that use the same one
        /// must not nest through method calls.
        /// </summary>
        private int i = 0;

        /// <summary>
        /// Per-frame step and frame limit for the two counting phases, computed in playRunScore;
        /// Update uses the first step while m_nTime is below m_nFirstTick and the second step
        /// afterwards.
        /// </summary>
        private int m_nFirstAddScore = 0;
        private int m_nSecondAddScore = 0;

        private int m_nFirstTick = 0;
        private int m_nSecondTick = 0;

        private long m_nFirstScore = 0;
        private long m_nSecondScore = 0;

        /// <summary>
        /// OriginalVec holds the number's starting local position. SetVector is the working scale
        /// that the score move multiplies frame by frame, and only reset sets it back to 1.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0f, 0f, 0f);
        private Vector3 SetVector = new Vector3(0f, 0f, 0f);

        private string sNumString = "";
        private string sSpriteName = "";

        private bool m_bIsRunEnd = false;
        private bool m_bIsMoveEnd = false;

        private int nDigit = 0;
        private int nLeastDigitPosX = 0;
        private int i2 = 0;

        private Vector2 posNum = Vector2.zero;

        /// <summary>
        /// Ten sprites, one per digit position, with index 0 the least significant, so numbers of
        /// up to ten digits can be shown.
        /// </summary>
        private UISprite[] m_sprNum = new UISprite[10];

        // =================
        private void Awake()
        {
            GameObject digitObject = null;

            // Builds each digit sprite under m_transParent at the origin with unit scale, one
            // depth above the parent widget so it draws on top of it.
            for (i = 0; i < m_sprNum.Length; i++)
            {
                digitObject = Instantiate(m_prefabNum);
                digitObject.transform.parent = m_transParent;
                digitObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                digitObject.transform.localScale = new Vector3(1f, 1f, 1f);
                m_sprNum[i] = digitObject.GetComponent<UISprite>();
                m_sprNum[i].depth = m_transParent.GetComponent<UIWidget>().depth + 1;
            }

            // Captured before reset() runs, so the first reset restores the prefab's own starting
            // position.
            OriginalVec = m_Numbers.transform.localPosition;

            reset();

        }

        public void reset()
        {
            // Returns to eIdle so a new playRunScore is accepted, then hides all digits and clears
            // both end flags.
            doStateIdle();
            for (i = 0; i < m_sprNum.Length; i++)
            {
                m_sprNum[i].alpha = 0f;
            }

            m_bIsRunEnd = false;
            m_bIsMoveEnd = false;
            m_nCurrentScore = 0;
            m_nTargetScore = 0;
            m_nTempScore = 0;
            m_nAddScore = 0;
            m_nTime = 0;
            m_nTargetTime = 0;

            // Only x and y are set. The score move scales from this value, so reset must run
            // before a second move for it to start again at full size.
            SetVector.x = 1;
            SetVector.y = 1;
            m_Numbers.transform.localScale = SetVector;
            m_Numbers.transform.localPosition = OriginalVec;
        }

        // =================
        private void Update()
        {
            switch (m_State)
            {
                case eState.eIdle:
                    break;

                // 分數跑數字
                case eState.eRun:

                    // m_nTime counts frames since the run started; playRunScore sets it to 0.
                    m_nTime += 1;

                    if (m_nTime < m_nFirstTick)
                        m_nAddScore = m_nFirstAddScore;
                    else
                        m_nAddScore = m_nSecondAddScore;

                    m_nCurrentScore += m_nAddScore;
                    m_nTempScore -= m_nAddScore;

                    // Reaching or passing the target clamps the count to it, so the last step
                    // never shows a value above endScore. Example: going from 0 to 1000 over 100
                    // ticks gives a step of 13; on the 77th frame the count would be 1001, so 1000
                    // is shown and the state becomes eRunEnd.
                    if (m_nCurrentScore < m_nTargetScore)
                    {
                        setNumber(m_nCurrentScore);
                    }
                    else if (m_nCurrentScore >= m_nTargetScore)
                    {
                        m_nCurrentScore = m_nTargetScore;
                        setNumber(m_nCurrentScore);
                        doStateRunEnd();
                    }
                    break;

                case eState.eRunEnd:
                    break;

                case eState.eScoreMove:
                    m_nTime++;
                    // The move lasts fifteen frames. Frames 1 to 4 grow the number by 10% each,
                    // about 1.46 times in total. Frames 5 to 14 shrink it by 25%, fade it by 10%
                    // and move it toward EndPoint. Frame 15 hides it.
                    if (m_nTime < 15)
                    {
                        if (m_nTime < 5)
                        {
                            SetVector.x *= 1.1f;
                            SetVector.y *= 1.1f;
                        }
                        else
                        {
                            // MoveTowards limits each step to m_nTime squared units, so the slide
                            // speeds up from 25 units on frame 5 to 196 units on frame 14.
                            m_Numbers.transform.localPosition = Vector3.MoveTowards(m_Numbers.transform.localPosition, EndPoint.localPosition, m_nTime * m_nTime);
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;
                            m_Numbers.alpha *= 0.9f;
                        }
                        m_Numbers.transform.localScale = SetVector;
                    }
                    else
                    {
                        // Finishing sets m_bIsMoveEnd and returns to eIdle; the flag stays set
                        // until reset runs.
                        m_nTime = 0;
                        m_Numbers.alpha = 0f;
                        m_bIsMoveEnd = true;
                        doStateIdle();
                    }
                    break;
            }

        }

        /// <summary>
        /// 設定數字
        /// </summary>
        private void setNumber(long Number)
        {
            // A negative value sets no digits, so any sprites that were already visible stay as
            // they are.
            if (Number < 0)
                nDigit = 0;
            else
            {
                sNumString = Number.ToString();
                nDigit = sNumString.Length;
            }

            sSpriteName = "";
            for (i2 = 0; i2 < nDigit; i2++)
            {
                // Takes characters from the right, so sprite 0 holds the units digit.
                sSpriteName = sNumString.Substring(nDigit - i2 - 1, 1);

                m_sprNum[i2].spriteName = m_sNumberName + sSpriteName;
                m_sprNum[i2].alpha = 1f;

                // Rightmost x position, chosen so the row is centred on 0. Example: 305 with a
                // spacing of 88 gives 44 * 2 = 88, which places 5 at 88, 0 at 0 and 3 at -88.
                if (i2 == 0)
                    nLeastDigitPosX = (m_nSpaceX / 2) * (nDigit - 1);

                posNum.x = nLeastDigitPosX - m_nSpaceX * i2;
                posNum.y = 0;
                m_sprNum[i2].transform.localPosition = posNum;
            }
        }

        // 跑分
        /// <summary>
        /// 分數去跑起來
        /// </summary>
        /// <param name="startScore">開始分數</param>
        /// <param name="endScore">結束分數</param>
        /// <param name="tick">幾個 Tick 跑完(幾個Frame)</param>
        public void playRunScore(long startScore, long endScore, int tick, bool bonus = false)
        {
            // Only starts from eIdle. Calls made while counting, finished or moving are ignored,
            // so reset must run or a score move must complete first.
            switch (m_State)
            {
                case eState.eIdle:
                    m_nFirstAddScore = 0;
                    m_nSecondAddScore = 0;

                    m_nFirstTick = 0;
                    m_nSecondTick = 0;


                    m_nFirstScore = 0;
                    m_nSecondScore = 0;
         
                    m_Numbers.alpha = 1f;

                    // The zoom effect is optional and is skipped when it is not assigned.
                    if (m_ZoomEffect != null)
                    {
                        m_ZoomEffect.zoomIn(10, null);
                    }

                    m_nTime = 0;
                    m_nCurrentScore = startScore;
                    m_nTargetScore = endScore;
                    m_nTempScore = endScore;
                    m_nTargetTime = tick;

                    // When endScore is not above startScore, both steps stay 0, so the first
                    // Update frame clamps to endScore and ends the run at once.
                    if (m_nTargetScore > m_nCurrentScore)
                    {
                        // The step is the difference divided by tick using long division, then
                        // raised by a third; tick must be nonzero here. Example: 1000 over 100
                        // ticks gives 10 * 1.33 = 13.3, truncated to 13.
                        m_nFirstAddScore = (int)(((m_nTargetScore - m_nCurrentScore) / m_nTargetTime) * 1.33f);
                        // A step that is a multiple of five, including zero, is raised by one, so
                        // a difference smaller than tick still advances by at least one per frame.
                        if (m_nFirstAddScore % 5 == 0)
                            m_nFirstAddScore++;

                        // Both frame limits come from the score difference, not from tick: a
                        // difference of 1000 gives 700 and 300.
                        m_nFirstTick = (int)((m_nTargetScore - m_nCurrentScore) * 0.7f);

                        m_nSecondTick = Mathf.Max(1, (int)((m_nTargetScore - m_nCurrentScore) * 0.3f));

                        m_nFirstScore = (m_nFirstAddScore * m_nFirstTick);

                        m_nSecondScore = (m_nTargetScore - m_nCurrentScore) - m_nFirstScore;

                        // m_nSecondTick is at least 1, so a difference of 3 or less still divides
                        // safely.
                        m_nSecondAddScore = (int)(m_nSecondScore / m_nSecondTick);
                        if (m_nSecondAddScore % 5 == 0)
                            m_nSecondAddScore++;
                    }

                    doStateRun();
                    break;

                default:
                    break;
            }
        }

        public void setScoreZoomIn() 
        {

        }

        /// <summary>
        /// Switches to eScoreMove from any state and restarts the frame count at 0.
        /// </summary>
        public void SetScoreMove()
        {
            doStateScoreMove();
        }
        
        /* --------狀態機------- */
        /// <summary>
        /// 無狀態
        /// </summary>
        private void doStateIdle()
        {
            m_State = eState.eIdle;
        }
        /// <summary>
        /// 跑分狀態
        /// </summary>
        private void doStateRun()
        {
            m_State = eState.eRun;
            m_bIsRunEnd = false;
        }
        private void doStateRunEnd()
        {
            m_State = eState.eRunEnd;
            m_bIsRunEnd = true; 
        }
        private void doStateScoreMove()
        {
            m_State = eState.eScoreMove;
            m_nTime = 0;
        }

        /// <summary>
        /// True from the frame the count reaches its target until the next run starts or reset
        /// runs.
        /// </summary>
        public bool isRunEnd()
        {
            return m_bIsRunEnd;
        }

        public bool isMoveEnd()
        {
            return m_bIsMoveEnd;
        }
    }
}
