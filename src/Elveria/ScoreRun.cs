/*
 * Animates a score counter drawn with a row of digit sprites, then can fly the number to an end
 * point while fading it out. playRunScore sets the per-frame increments and enters eRun. Update
 * then adds an increment each frame and redraws the digits through setNumber until the target is
 * reached, stopping in eRunEnd. SetScoreMove starts a 15-frame grow, shrink, move and fade that
 * ends back in eIdle. Callers poll isRunEnd and isMoveEnd to learn when each phase has finished,
 * and reset hides the digits and restores scale and position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

namespace Elveria
{
    /// <summary>
    /// 分数滚动
    /// 
    /// </summary>
    public class ScoreRun : MonoBehaviour
    {
        [HideInInspector]
        public enum eState
        {
            eIdle,
            eRun,
            eScoreMove,
            eRunEnd
        }

        /// <summary>
        /// Update picks its branch from this state, and playRunScore only starts a run while it is
        /// eIdle.
        /// </summary>
        public eState m_State;
        public string m_sNumberName = string.Empty;
        public GameObject m_prefabNum;
        public Transform m_transParent;
        public ZoomEffect m_ZoomEffect;
        public UIWidget m_Numbers;
        public Transform EndPoint;
        private long m_nCurrentScore;
        private long m_nTargetScore;
        private long m_nTempScore;
        private int m_nAddScore;
        /// <summary>
        /// Frame counter shared by the run and the move phases; each phase sets it back to 0 when
        /// it starts.
        /// </summary>
        private int m_nTime;
        private int m_nTargetTime;
        private int i;
        private int m_nFirstAddScore;
        private int m_nSecondAddScore;
        private int m_nFirstTick;
        private int m_nSecondTick;
        private Vector3 OriginalVec = new Vector3(0f, 0f, 0f);
        private long m_nFirstScore;
        private long m_nSecondScore;
        private Vector3 SetVector = new Vector3(0f, 0f, 0f);
        private bool m_bIsRunEnd;
        private bool m_bIsMoveEnd;
        /// <summary>
        /// The ten digit sprites made in Awake. Index 0 holds the units digit, index 1 the tens,
        /// and so on.
        /// </summary>
        private UISprite[] m_sprNum = new UISprite[10];
        /// <summary>
        /// Horizontal distance between neighbouring digit centres, used by setNumber to lay out the
        /// row.
        /// </summary>
        public int m_nSpaceX = 88;
        private Vector3 m_PosDown = new Vector3(0f, -30f,0f);//幸运飞轮中间分数的y位置
        private string sNumString = string.Empty;
        private int nDigit;
        private int nLeastDigitPosX;
        private string sSpriteName = string.Empty;
        private int i2;
        private Vector2 posNum = Vector2.zero;
        /// <summary>
        /// Each sprite is parented under m_transParent, so m_prefabNum, m_transParent and m_Numbers
        /// must be assigned before Awake runs.
        /// </summary>
        private void Awake()
        {
            GameObject gameObject = null;
            for (i = 0; i < m_sprNum.Length; i++)
            {
                gameObject = UnityEngine.Object.Instantiate<GameObject>(m_prefabNum);
                gameObject.transform.parent = m_transParent;
                gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                m_sprNum[i] = gameObject.GetComponent<UISprite>();
                // Drawing one depth above the parent widget keeps the digits in front of it.
                m_sprNum[i].depth = m_transParent.GetComponent<UIWidget>().depth + 1;
            }

            // Captured before reset, because reset moves m_Numbers back to this position, for
            // example after a luckyWin run.
            OriginalVec = m_Numbers.transform.localPosition;
            reset();
        }

        /// <summary>
        /// 滚动器初始化
        /// 
        /// </summary>
        public void reset()
        {
            // Returning to eIdle is what lets playRunScore accept the next run. Both end flags are
            // cleared here and nowhere else.
            doStateIdle();
            for (i = 0; i < m_sprNum.Length; i++)
            {
                m_sprNum[i].alpha = 0f;
            }
            m_bIsRunEnd = false;
            m_bIsMoveEnd = false;
            m_nCurrentScore = 0L;
            m_nTargetScore = 0L;
            m_nTempScore = 0L;
            m_nAddScore = 0;
            m_nTime = 0;
            m_nTargetTime = 0;
            // Scale 1 is the starting point that the move phase's 1.1 and 0.75 factors multiply.
            SetVector.x = 1f;
            SetVector.y = 1f;
            m_Numbers.transform.localScale = SetVector;
            m_Numbers.transform.localPosition = OriginalVec;
        }

        /// <summary>
        /// Advances one step per rendered frame, so run speed follows frame rate rather than
        /// elapsed time. eIdle and eRunEnd do nothing.
        /// </summary>
        private void Update()
        {
            if (m_State == eState.eIdle)
            {

            }
            else if (m_State == eState.eRun)
            {
                m_nTime++;

                // Frames before m_nFirstTick use the first step, and later frames use the second
                // step.
                if (m_nTime < m_nFirstTick)
                {
                    m_nAddScore = m_nFirstAddScore;
                }
                else
                {
                    m_nAddScore = m_nSecondAddScore;
                }

                m_nCurrentScore += m_nAddScore;
                m_nTempScore -= m_nAddScore;

                if (m_nCurrentScore < m_nTargetScore)
                {
                    setNumber(m_nCurrentScore);
                }
                else if (m_nCurrentScore >= m_nTargetScore)
                {
                    // Any overshoot is clamped, so the last value shown is exactly the target.
                    m_nCurrentScore = m_nTargetScore;
                    setNumber(m_nCurrentScore);
                    doStateRunEnd();
                }
            }
            else if (m_State != eState.eRunEnd)
            {
                if (m_State == eState.eScoreMove)
                {
                    m_nTime++;

                    // Frames 1–4 grow the number by 1.1 per frame. Frames 5–14 move, shrink by
                    // 0.75 and fade by 0.9. Frame 15 hides it and returns to idle.
                    if (m_nTime < 15)
                    {
                        if (m_nTime < 5)
                        {
                            SetVector.x *= 1.1f;
                            SetVector.y *= 1.1f;
                        }
                        else
                        {
                            // The allowed step is m_nTime squared, for example 25 units on frame 5
                            // and 196 on frame 14, so the move speeds up.
                            m_Numbers.transform.localPosition = Vector3.MoveTowards(m_Numbers.transform.localPosition, EndPoint.localPosition, (float)(m_nTime * m_nTime));
                            SetVector.x = SetVector.x * 0.75f;
                            SetVector.y = SetVector.y * 0.75f;
                            m_Numbers.alpha *= 0.9f;
                        }
                        m_Numbers.transform.localScale = SetVector;

                    }
                    else
                    {
                        m_nTime = 0;
                        m_Numbers.alpha = 0f;
                        m_bIsMoveEnd = true;
                        doStateIdle();//状态改回了eIdle
                    }
                }
            }
        }

        /// <summary>
        /// startScore开始值，endScore目标值，tick运行时间
        /// 
        /// </summary>
        public void playRunScore(long startScore, long endScore, int tick, bool luckyWin = false)
        {
            // Calls made in any other state are ignored. After a run ends the state stays eRunEnd
            // until reset or the move phase returns it to eIdle.
            if (m_State == eState.eIdle)
            {
                m_nFirstAddScore = 0;
                m_nSecondAddScore = 0;
                m_nFirstTick = 0;
                m_nSecondTick = 0;
                m_nFirstScore = 0L;
                m_nSecondScore = 0L;
                m_Numbers.alpha = 1f;

                if (m_ZoomEffect != null)
                {
                    m_ZoomEffect.zoomIn(10);
                }

                m_nTime = 0;
                m_nCurrentScore = startScore;
                m_nTargetScore = endScore;
                m_nTempScore = (long)endScore;
                m_nTargetTime = tick;

                if(luckyWin)//幸运中奖
                {
                    // Only the y position is taken from m_PosDown. reset moves the number back to
                    // OriginalVec.
                    m_Numbers.transform.localPosition = m_PosDown;//把秒分数移动到pos down位置
                }

                if (m_nTargetScore > m_nCurrentScore)
                {
                    // The difference is divided as a long before scaling. For example, 0 to 1000
                    // over tick 100 gives 1000/100 = 10, and 10 × 1.33 gives 13.
                    m_nFirstAddScore = (int)((m_nTargetScore - m_nCurrentScore) / m_nTargetTime * 1.33f);

                    // A step that is a multiple of 5 is raised by one, for example 10 becomes 11,
                    // so the units digit does not stay fixed or flip between two values.
                    if (m_nFirstAddScore % 5 == 0)
                    {
                        m_nFirstAddScore++;
                    }

                    // These phase lengths are taken from the score difference, not from tick. For
                    // a difference of 1000 they are 700 and 300.
                    m_nFirstTick = (int)((m_nTargetScore - m_nCurrentScore) * 0.7f);
                    m_nSecondTick = (int)((m_nTargetScore - m_nCurrentScore) * 0.3f);
                    m_nFirstScore = m_nFirstAddScore * m_nFirstTick;
                    m_nSecondScore = m_nTargetScore - m_nCurrentScore - m_nFirstScore;
                    // A zero second tick gives a step of 0 instead of a division by zero.
                    m_nSecondAddScore = m_nSecondTick > 0 ? (int)(m_nSecondScore / m_nSecondTick) : 0;

                    if (m_nSecondAddScore % 5 == 0)
                    {
                        m_nSecondAddScore++;
                    }
                }
                // If endScore is not above startScore, both steps stay 0. The first Update then
                // sees current ≥ target, shows endScore and ends the run.
                doStateRun();
            }
        }

        public void setScoreZoomIn(int tick, float toScale)
        {
            m_ZoomEffect.zoomToScale(tick, toScale);
        }

        public void SetScoreMove()
        {
            // Starts the move from any state and restarts the frame counter.
            doStateScoreMove();
        }

        private void doStateIdle()
        {
            m_State = eState.eIdle;
        }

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
        /// 滚分是否结束
        /// 
        /// </summary>
        public bool isRunEnd()
        {
            // Stays true from the end of the run until the next run starts or reset is called.
            if (m_bIsRunEnd)
            {
                return true;
            }
            return false;
        }

        public bool isMoveEnd()
        {
            // Set only at the end of the move phase and cleared only by reset.
            if (m_bIsMoveEnd)
            {
                return true;
            }
            return false;
        }

        private void setNumber(long number)
        {
            if (number < 0L)
            {
                // A negative number shows no digits, so every sprite is hidden by the second loop.
                nDigit = 0;
            }
            else
            {
                sNumString = number.ToString();
                nDigit = sNumString.Length;
            }
            sSpriteName = string.Empty;
            for (i2 = 0; i2 < nDigit; i2++)
            {
                // Digits are read from the right. For 305 with spacing 88, nLeastDigitPosX is 44 ×
                // 2 = 88, so '5' sits at x = 88, '0' at 0 and '3' at −88, which centres the row.
                sSpriteName = sNumString.Substring(nDigit - i2 - 1, 1);
                m_sprNum[i2].spriteName = m_sNumberName + sSpriteName;
                m_sprNum[i2].alpha = 1f;

                if (i2 == 0)
                {
                    nLeastDigitPosX = m_nSpaceX / 2 * (nDigit - 1);
                }
                posNum.x = (float)(nLeastDigitPosX - m_nSpaceX * i2);
                posNum.y = 0f;
                m_sprNum[i2].transform.localPosition = posNum;
            }
            // Sprites left over from a longer earlier number are hidden.
            for (i2 = nDigit; i2 < m_sprNum.Length; i2++)
            {
                m_sprNum[i2].alpha = 0f;
            }
        }
    }
}
