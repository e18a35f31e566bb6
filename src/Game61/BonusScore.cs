/*
 * Shows a round's score, either as an equation animation followed by the total or as the total
 * alone. m_iStatus is the phase: 0 waits 105 ticks while the equation plays, and 1 scales the
 * total up from zero over 10 ticks. Phase 2 holds it 30 ticks and fades it out over 10, then Reset
 * returns the status to -1, which callers poll as the done signal. Music is lowered for the whole
 * display and restored in Reset.
 */
using UnityEngine;

namespace Game61
{
    public class BonusScore : MonoBehaviour
    {
        public Animator m_ScoreAni;
        public BonusScoreMsg[] m_Msg;
        public MapBase m_TotalScore;
        public Transform m_Trans;
        public UIWidget m_Widget;
       
        [HideInInspector]
        public int m_iStatus = -1;

        private int i;
        private int m_iTimer = 0;
        private int m_iScore = 0;
        private Vector3 m_vScale = Vector3.zero;
        private int m_iType = -1;

        void Update()
        {
            if (m_iStatus == -1)
                return;

            if (m_iStatus == 0)
            {
                m_iTimer++;
                if (m_iTimer == 105)
                {
                    m_TotalScore.SetNum(m_iScore, "score_number_", 93);
                    m_vScale = Vector3.zero;
                    m_Trans.localScale = m_vScale;
                    m_Widget.alpha = 1;

                    m_iStatus = 1;
                    m_iTimer = 0;
                }
            }
            else if (m_iStatus == 1)
            {
                m_iTimer++;
                // Scale reaches one at tick 10, e.g. tick 4 gives 0.4.
                m_vScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_iTimer / 10.0f);
                m_Trans.localScale = m_vScale;
                if (m_iTimer == 1)
                {
                    // m_iType is -1 only after the single-value Play, which picks a different
                    // sound than the equation path.
                    CSoundMgr.GetInstance.PlaySound(m_iType == -1 ? 50 : 28);
                }
                else if (m_iTimer == 10)
                {
                    m_iStatus = 2;
                    m_iTimer = 0;
                }
            }
            else if (m_iStatus == 2)
            {
                m_iTimer++;
                if (m_iTimer > 30)
                {
                    // Alpha falls from 1 at tick 30 to 0 at tick 40, e.g. tick 35 gives 0.5.
                    m_Widget.alpha = Mathf.Lerp(1.0f, 0, (m_iTimer - 30) / 10.0f);
                    if (m_iTimer == 40)
                    {
                        m_iStatus = -1;
                        m_iTimer = 0;
                        Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Type 0 shows num1+num2 and adds; any other type shows num1Xnum2 and multiplies. Type
        /// also indexes m_Msg, so it must be a valid index there. Example: Play(50, 1, 3) shows
        /// 50X3 and stores 150.
        /// </summary>
        public void Play(int num1, int type, int num2)
        {
            m_ScoreAni.gameObject.SetActive(true);
            m_Msg[type].Set(num1.ToString() + (type == 0 ? "+" : "X") + num2.ToString());
            m_ScoreAni.SetTrigger("score_number" + (type == 0 ? "+" : "X"));
            m_iType = type;

            if (m_iType == 0)
            {
                m_iScore = num1 + num2;
            }
            else
            {
                m_iScore = num1 * num2;
            }
            

            m_iStatus = 0;
            m_iTimer = 0;
            // The total stays hidden during the 105-tick equation phase; the end of phase 0 makes
            // it visible.
            m_Widget.alpha = 0;
            CSoundMgr.GetInstance.PlaySound(30);
            CSoundMgr.GetInstance.SetMusicLowVolume(true);
        }

        /// <summary>
        /// Skips the equation phase and starts directly at the scale-up, so the display takes 50
        /// ticks instead of 155.
        /// </summary>
        public void Play(int score)
        {
            m_iScore = score;
            m_TotalScore.SetNum(m_iScore, "score_number_", 93);
            m_vScale = Vector3.zero;
            m_Trans.localScale = m_vScale;
            m_Widget.alpha = 1;

            m_iStatus = 1;
            m_iTimer = 0;
            
            m_iType = -1;
            CSoundMgr.GetInstance.SetMusicLowVolume(true);
        }

        void Reset()
        {
            CSoundMgr.GetInstance.SetMusicLowVolume(false);
            m_ScoreAni.gameObject.SetActive(false);
            for (i = 0; i < m_Msg.Length; i++)
            {
                m_Msg[i].Clear();
            }
            m_TotalScore.Clear();
            m_iStatus = -1;
            m_iTimer = 0;
            m_iType = -1;
        }

        /// <summary>
        /// Returns the last computed score, which Reset does not clear.
        /// </summary>
        public int GatScore()
        {
            return m_iScore;
        }
    }
}
