/*
 * Drives a pop-up display that shows either a sliding score number or a result or bonus panel over
 * a shared background. SetShowScore records the type and number and shows the background. The
 * background's events then call SetScore, SetResult or SetBonus, and each acts only for its own
 * type. For a score, Update slides the number in, asks GameControl to add it, waits for the
 * onAddScoreEnd callback, and slides it out. Every path ends in SetShowScoreOver, which hides the
 * pieces and raises the flag that callers poll through ShowScoreOver.
 */
using UnityEngine;

namespace Game41
{
    public class ShowScoreMgr : MonoBehaviour
    {
        /// <summary>
        /// Phases of the score slide: MOVE1 runs in to the centre, STOP waits for the score to be
        /// added, MOVE2 runs out, and END is idle and ready to start again.
        /// </summary>
        public enum enuShowStatus
        { 
            MOVE1,
            STOP,
            MOVE2,
            END,
        }

        public enum enuShowType
        {
            INIT = 0,
            SCORE = 1,
            LEVELUP = 2,
            MAXLEVEL = 3,
            UNLOCK = 4,
            GAMEOVER = 5,
            BONUS = 6,
        }

        //long 最大格式為java.lang.Long MAX_VALUE = 9,223,372,036,854,775,807L
        private long m_iNumber = 0;

        public GameCenter m_GameCenter = null;
        public ScoreBG m_ScoreShowBG = null;
        public GameObject m_Score = null;
        /// <summary>
        /// Indexed by SetResult and SetShowScoreOver as 0 UNLOCK, 1 LEVELUP, 2 MAXLEVEL and 3
        /// GAMEOVER, so all four slots must be filled before Start runs.
        /// </summary>
        public ShowResult[] m_Result = new ShowResult[4];
        public ShowResult m_Bonus = null;
        public NumberShow m_ScoreNumber = null;

        /// <summary>
        /// Set by SetShowScoreOver and cleared by SetShowScore; while it is true, Update does
        /// nothing.
        /// </summary>
        private bool IsShowScoreOver = false;
        private enuShowType m_enuShowType = enuShowType.INIT;
        private enuShowStatus m_enuShowStatus = enuShowStatus.END;

        private UnityEngine.Vector3 m_Pos = new UnityEngine.Vector3();
        private UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(640, 0, 0);
        private UnityEngine.Vector3 EndPos = new UnityEngine.Vector3(-640, 0, 0);
        private UnityEngine.Vector3 StopPos = new UnityEngine.Vector3(0, 0, 0);

        private float m_fScoreMoveSpeed = 50.0f;
        private static float m_fMaxScoreMoveSpeed = 100.0f;
        private static float m_fMinScoreMoveSpeed = 50.0f;
        private int i = 0;
        /// <summary>
        /// Hides everything and wires up every event handler. The panels and the background must be
        /// assigned in the Inspector, or these subscriptions throw.
        /// </summary>
        void Start()
        {
            IsShowScoreOver = false;
            m_enuShowStatus = enuShowStatus.END;
            m_ScoreShowBG.gameObject.SetActive(false);
            for (i = 0; i < m_Result.Length;i++ )
            {
                m_Result[i].gameObject.SetActive(false);
                m_Result[i].m_SetShowResultOver += SetShowScoreOver;
            }
            m_Bonus.gameObject.SetActive(false);
            m_Bonus.m_SetShowResultOver += SetShowScoreOver;
            m_Bonus.m_SetMainGameClose += SetMainGameClose;
            m_ScoreShowBG.m_ShowScoreStart += SetScore;
            m_ScoreShowBG.m_ShowResultStart += SetResult;
            m_ScoreShowBG.m_ShowBonusStart += SetBonus;
            // GameControl calls this back once the added score has finished counting up, which
            // moves the slide from STOP to MOVE2.
            m_GameCenter.m_GameControl.onAddScoreEnd.Add(new EventDelegate(AddScoreEnd));
        }

        void Update()
        {
            if (IsShowScoreOver)
                return;

            if (m_enuShowType != enuShowType.SCORE)
                return;

            // Speed starts at 50 and is multiplied by 1.1 each frame before the check: 50, 55,
            // 60.5 and so on up to about 97.4, then 107.2. The next frame clamps it to 100.
            if (m_enuShowStatus == enuShowStatus.MOVE1)
            {
                if (m_fScoreMoveSpeed < m_fMaxScoreMoveSpeed)
                {
                    m_fScoreMoveSpeed *= 1.1f;
                }
                else
                {
                    m_fScoreMoveSpeed = m_fMaxScoreMoveSpeed;
                }
                // Snaps to the centre once the remaining distance is no more than one step, so the
                // number never overshoots 0 on the way in from 640.
                if (m_Pos.x > StopPos.x + m_fScoreMoveSpeed)
                {
                    m_Pos.x -= m_fScoreMoveSpeed;
                }
                else
                {
                    m_Pos.x = StopPos.x;
                    m_enuShowStatus = enuShowStatus.STOP;
                    // AddScore is called only once, because the state leaves MOVE1 on the same
                    // frame.
                    m_GameCenter.m_GameControl.AddScore(m_iNumber);
                }

                m_Score.transform.localPosition = m_Pos;
            }
            else if (m_enuShowStatus == enuShowStatus.STOP)
            {

            }
            else if (m_enuShowStatus == enuShowStatus.MOVE2)
            {
                // AddScoreEnd sets the speed to 100, so the first MOVE2 frame multiplies it to 10
                // and moves by 10. The next frame sets it to 50, and it stays there until x
                // reaches -640.
                if (m_fScoreMoveSpeed > m_fMinScoreMoveSpeed)
                {
                    m_fScoreMoveSpeed *= 0.1f;
                }
                else
                {
                    m_fScoreMoveSpeed = m_fMinScoreMoveSpeed;
                }

                if (m_Pos.x > EndPos.x + m_fScoreMoveSpeed)
                {
                    m_Pos.x -= m_fScoreMoveSpeed;
                }
                else
                {
                    m_Pos.x = EndPos.x;
                    SetShowScoreOver();
                }

                m_Score.transform.localPosition = m_Pos;
            }
        }

        /// <summary>
        /// Starts the exit slide at full speed while the number fades out.
        /// </summary>
        private void AddScoreEnd()
        {
            m_enuShowStatus = enuShowStatus.MOVE2;
            m_ScoreNumber.SetFadeOut();
            m_fScoreMoveSpeed = m_fMaxScoreMoveSpeed;
        }


        /// <summary>
        /// Sound choice: no sound for SCORE, clip 5 for GAMEOVER, and clip 20 for every other type.
        /// SoundMgr.m_Instance must exist unless the type is SCORE.
        /// </summary>
        public void SetShowScore(long e_iNumber, enuShowType e_enuShowType)
        { 
            //audio
            if( e_enuShowType == enuShowType.SCORE )
            {
            }
            else if( e_enuShowType == enuShowType.GAMEOVER )
            {
                SoundMgr.m_Instance.PlaySound( 5 );
            }
            else
            {
                SoundMgr.m_Instance.PlaySound( 20 );
            }


            IsShowScoreOver = false;
            m_enuShowType = e_enuShowType;
            m_iNumber = e_iNumber;
            m_ScoreShowBG.gameObject.SetActive(true);
        }

        /// <summary>
        /// Runs for every background score trigger but acts only for SCORE. The number and fade-in
        /// are always applied, while the slide restarts from 640 only if the previous one reached
        /// END.
        /// </summary>
        public void SetScore()
        {
            if( m_enuShowType != enuShowType.SCORE )
            {
                return;
            }

            m_ScoreNumber.SetNumber(m_iNumber);
            m_ScoreNumber.SetFadeIn();
            if (m_enuShowStatus == enuShowStatus.END)
            {
                m_enuShowStatus = enuShowStatus.MOVE1;
                m_Score.transform.localPosition = StartPos;
                m_Pos = m_Score.transform.localPosition;
                m_fScoreMoveSpeed = m_fMinScoreMoveSpeed;
            }
        }

        /// <summary>
        /// INIT, SCORE and BONUS match no case here, so for them the call does nothing.
        /// </summary>
        public void SetResult()
        {
            switch (m_enuShowType)
            {
                case enuShowType.UNLOCK:
                    m_Result[0].gameObject.SetActive(true);
                    break;
                case enuShowType.LEVELUP:
                    m_Result[1].gameObject.SetActive(true);
                    break;
                case enuShowType.MAXLEVEL:
                    m_Result[2].gameObject.SetActive(true);
                    break;
                case enuShowType.GAMEOVER:
                    m_Result[3].gameObject.SetActive(true);
                    break;
            }
        }

        public void SetBonus()
        {
            if( m_enuShowType == enuShowType.BONUS )
            {
                m_Bonus.gameObject.SetActive( true );
            }
        }

        /// <summary>
        /// Polled by callers to learn that the current display has closed.
        /// </summary>
        public bool ShowScoreOver()
        {
            return IsShowScoreOver;
        }

        /// <summary>
        /// Reached from the end of MOVE2 or from any result or bonus panel reporting it is done.
        /// Resetting the status to END for SCORE is what lets the next SetScore start a new slide.
        /// </summary>
        public void SetShowScoreOver()
        {
            IsShowScoreOver = true;
            switch (m_enuShowType)
            {
                case enuShowType.SCORE:
                    m_ScoreNumber.DestroyNumber();
                    m_enuShowStatus = enuShowStatus.END;
                    break;
                case enuShowType.UNLOCK:
                    m_Result[0].gameObject.SetActive(false);
                    break;
                case enuShowType.LEVELUP:
                    m_Result[1].gameObject.SetActive(false);
                    break;
                case enuShowType.MAXLEVEL:
                    m_Result[2].gameObject.SetActive(false);
                    break;
                case enuShowType.GAMEOVER:
                    m_Result[3].gameObject.SetActive(false);
                    break;
                case enuShowType.BONUS:
                    m_Bonus.gameObject.SetActive(false);

                    SoundMgr.m_Instance.PlaySound( 11 );     
                    break;
            }
            // The background is hidden for every type, including INIT, which matches no case.
            m_ScoreShowBG.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hooked only to the bonus panel's close event.
        /// </summary>
        public void SetMainGameClose()
        {
            m_GameCenter.m_MainGame.SetMainGameIdle();
        }
    }
}
