using UnityEngine;

namespace Torvarex
{
    /// <summary>
    /// The win shown over the reels. SetScore stores it, StartShow counts it up on the label over
    /// COUNT_TICKS calls of tick (then IsRunOver_Add), SetScoreMove flies the label to EndPoint
    /// over MOVE_TICKS calls (then IsRunOver_Move). Reset hides it and returns it to its place.
    /// The owner calls tick once a frame.
    /// </summary>
    public class CRunScore : MonoBehaviour
    {
        public const int COUNT_TICKS = 30;
        public const int MOVE_TICKS = 15;

        public UILabel m_Label;
        public Transform EndPoint;

        private enum STATE { IDLE, COUNT, MOVE }

        private STATE m_State = STATE.IDLE;
        private long m_iScore;
        private int m_iTick;
        private bool m_bRunOverAdd;
        private bool m_bRunOverMove;
        private Vector3 m_vOriginal;

        void Awake()
        {
            m_vOriginal = m_Label.transform.localPosition;
        }

        public void SetScore(long score)
        {
            m_iScore = score;
        }

        public void StartShow()
        {
            m_iTick = 0;
            m_bRunOverAdd = false;
            m_Label.alpha = 1f;
            m_Label.text = "0";
            m_State = STATE.COUNT;
        }

        public void SetScoreMove()
        {
            m_iTick = 0;
            m_State = STATE.MOVE;
        }

        public bool IsRunOver_Add()
        {
            return m_bRunOverAdd;
        }

        public bool IsRunOver_Move()
        {
            return m_bRunOverMove;
        }

        public void Reset()
        {
            m_State = STATE.IDLE;
            m_iScore = 0;
            m_iTick = 0;
            m_bRunOverAdd = false;
            m_bRunOverMove = false;
            m_Label.alpha = 0f;
            m_Label.transform.localPosition = m_vOriginal;
        }

        public void tick()
        {
            if (m_State == STATE.COUNT)
            {
                m_iTick++;
                m_Label.text = (m_iScore * Mathf.Min(m_iTick, COUNT_TICKS) / COUNT_TICKS).ToString();
                if (m_iTick >= COUNT_TICKS)
                {
                    m_bRunOverAdd = true;
                    m_State = STATE.IDLE;
                }
            }
            else if (m_State == STATE.MOVE)
            {
                m_iTick++;
                m_Label.transform.localPosition = Vector3.Lerp(m_vOriginal, EndPoint.localPosition, (float)m_iTick / MOVE_TICKS);
                if (m_iTick >= MOVE_TICKS)
                {
                    m_Label.alpha = 0f;
                    m_bRunOverMove = true;
                    m_State = STATE.IDLE;
                }
            }
        }
    }
}
