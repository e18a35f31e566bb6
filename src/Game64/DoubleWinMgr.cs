/*
 * Plays the three result animations of the double game on a frame counter. The normal win shows
 * the pre-double number, an x2 mark and a running score; the others are a big win and a game over.
 * A Play call picks the animation and clears its end flag, and Update fires each effect at fixed
 * ticks. The caller polls IsWinEnd, IsYouWinEnd or IsGameOverEnd to know when to move on.
 */
using UnityEngine;

namespace Game64
{
    public class DoubleWinMgr : MonoBehaviour
    {
        public NumberDisplayer m_NumBeforeDouble;

        public ScoreRun m_WinScoreRun;

        public UISprite m_sprX2;

        public FadeEffect m_fadeWin;
        public FadeEffect m_fadeNumX2;
        public ZoomEffect m_zoomWin;

        public GameObject m_goYouWin;
        public Animator m_animYouWin;
        public ScoreRun m_YouWinScoreRun;

        public FadeEffect m_fadeGameOver;

        /// <summary>
        /// Reused position buffers for placing the pre-double number and the x2 sprite.
        /// </summary>
        Vector2 m_posNumBeforeDouble = Vector2.zero;
        Vector2 m_posX2 = Vector2.zero;

        /// <summary>
        /// Cleared only by the matching Play call, not by Reset, so a flag is meaningful only after
        /// its animation has been started.
        /// </summary>
        private bool m_bWinEnd = false;
        private bool m_bYouWinEnd = false;
        private bool m_bGameOverEnd = false;

        // 0: None, 1: Win, 2: You Win, 3: Game Over
        private int m_nAniType = 0;

        /// <summary>
        /// Stays 0 throughout; each animation is timed by m_nTick alone.
        /// </summary>
        private int m_nStep = 0;
        private int m_nTick = 0;

        private int m_nCurrentScore = 0;
        private int m_nTargetScore = 0;

        /// <summary>
        /// Scratch values for SetNumBeforeDouble, kept as fields.
        /// </summary>
        int numDigits;
        int numWidth;
        float posX;

        public bool IsWinEnd()
        {
            return m_bWinEnd;
        }

        public bool IsYouWinEnd()
        {
            return m_bYouWinEnd;
        }

        public bool IsGameOverEnd()
        {
            return m_bGameOverEnd;
        }       

        void Start()
        {
            Reset();
        }

        void Update()
        {
            // Win timeline: tick 1 fades in the panel and the x2 and starts the zoom, tick 20
            // fades the x2 out, tick 30 runs the score with 30 as its length, and tick 65 marks
            // the end. The counter keeps running afterwards with nothing left to fire.
            if (m_nAniType == 1) // Win
            {
                if (m_nStep == 0)
                {
                    m_nTick++;

                    if (m_nTick == 1)
                    {
                        m_fadeWin.fadeIn(10);
                        m_fadeNumX2.fadeIn(10);
                        m_zoomWin.zoomIn(10);
                    }
                    else if (m_nTick == 20)
                    {
                        m_fadeNumX2.fadeOut(10);
                    }
                    else if (m_nTick == 30)
                    {
                        m_WinScoreRun.playRunScore(m_nCurrentScore, m_nTargetScore, 30);
                    }
                    else if (m_nTick == 65)
                    {
                        m_bWinEnd = true;
                    }
                }
            }
            // Big win: tick 1 shows the panel and runs the score with 60 as its length, tick 121
            // fires the Animator's "off" trigger, and tick 130 marks the end.
            if (m_nAniType == 2) // You Win
            {
                if (m_nStep == 0)
                {
                    m_nTick++;

                    if (m_nTick == 1)
                    {
                        m_goYouWin.SetActive(true);
                        m_YouWinScoreRun.playRunScore(m_nCurrentScore, m_nTargetScore, 60);
                    }
                    else if (m_nTick == 121)
                    {
                        m_animYouWin.SetTrigger("off");
                    }
                    else if(m_nTick == 130)
                    {
                        m_bYouWinEnd = true;
                    }
                }
            }
            // Game over: fade in at tick 1, fade out at tick 50, end at tick 61.
            if (m_nAniType == 3) // Game Over
            {
                if (m_nStep == 0)
                {
                    m_nTick++;

                    if (m_nTick == 1)
                    {
                        m_fadeGameOver.fadeIn(10);
                    }
                    else if (m_nTick == 50)
                    {
                        m_fadeGameOver.fadeOut(10);
                    }
                    else if(m_nTick == 61)
                    {
                        m_bGameOverEnd = true;
                    }
                }
            }
        }

        /// <summary>
        /// Resets each display part and sets the type to 0, which Update ignores; the end flags
        /// keep their values.
        /// </summary>
        public void Reset()
        {
            m_nAniType = 0;
            m_nStep = 0;
            m_nTick = 0;

            m_nCurrentScore = 0;
            m_nTargetScore = 0;

            m_NumBeforeDouble.Reset();
            m_WinScoreRun.reset();
            m_fadeWin.reset(0f);
            m_fadeNumX2.reset(0f);
            m_goYouWin.SetActive(false);
            m_YouWinScoreRun.reset();
            m_fadeGameOver.reset(0f);
        }

        public void PlayWin(int beforeDoubleScore, int afterDoubleScore)
        {
            m_bWinEnd = false;
            m_nAniType = 1;
            m_nStep = 0;
            m_nTick = 0;

            SetNumBeforeDouble(beforeDoubleScore);
            m_nCurrentScore = beforeDoubleScore;
            m_nTargetScore = afterDoubleScore;            
        }

        /// <summary>
        /// Unlike PlayWin, this does not set the pre-double number, since the big win uses only its
        /// own score run.
        /// </summary>
        public void PlayYouWin(int beforeDoubleScore, int afterDoubleScore)
        {
            m_bYouWinEnd = false;
            m_nAniType = 2;
            m_nStep = 0;
            m_nTick = 0;

            m_nCurrentScore = beforeDoubleScore;
            m_nTargetScore = afterDoubleScore;           
        }

        public void PlayGameOver()
        {
            m_bGameOverEnd = false;
            m_nAniType = 3;
            m_nStep = 0;
            m_nTick = 0;
        }

        /// <summary>
        /// Places the number one digit spacing left of centre and the x2 to its right. With 1500
        /// and a spacing of 60, numDigits is 4, numWidth is 130 + 3 * 60 = 310, and the x2 lands at
        /// -60 + 155 + 30 = 125.
        /// </summary>
        void SetNumBeforeDouble(int value)
        {
            m_NumBeforeDouble.Reset();
            m_NumBeforeDouble.SetNumber(value);
            numDigits = value.ToString().Length;
            numWidth = 130 + (numDigits - 1) * m_NumBeforeDouble.m_nSpaceX;
            posX = -m_NumBeforeDouble.m_nSpaceX;
            m_posNumBeforeDouble.x = posX;
            m_posNumBeforeDouble.y = 0f;
            m_NumBeforeDouble.transform.localPosition = m_posNumBeforeDouble;

            // Both halves use integer division, so odd values round down before being added.
            m_posX2.x = m_posNumBeforeDouble.x + numWidth/2 + m_NumBeforeDouble.m_nSpaceX/2;
            m_posX2.y = 0f;
            m_sprX2.transform.localPosition = m_posX2;
        }
    }
}
