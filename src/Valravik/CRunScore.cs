using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The win shown over the board. SetScore stores it, StartShow counts it up on the label over
    /// COUNT_TICKS calls of tick and then raises m_fuRunOver_Add; SetScoreMove flies the label to
    /// EndPoint over MOVE_TICKS calls and then raises m_funOverMove. Both pass the index given to
    /// SetScore / SetScoreMove. Reset hides it and puts it back. The owner calls tick every frame.
    /// </summary>
    public class CRunScore : MonoBehaviour
    {
        public delegate void FUNDEF_CallBackOverMove(int index);

        public const int COUNT_TICKS = 30;
        public const int MOVE_TICKS = 15;

        public UILabel m_Label;
        public Transform EndPoint;

        public event FUNDEF_CallBackOverMove m_funOverMove;
        public event FUNDEF_CallBackOverMove m_fuRunOver_Add;

        private enum STATE { IDLE, COUNT, MOVE }

        private STATE m_State = STATE.IDLE;
        private int m_iScore;
        private int m_iIndex;
        private int m_iTick;
        private Vector3 m_vOriginal;

        void Awake()
        {
            m_vOriginal = m_Label.transform.localPosition;
        }

        public void SetScore(int score, int index = 0)
        {
            m_iScore = score;
            m_iIndex = index;
        }

        public void StartShow()
        {
            m_iTick = 0;
            m_Label.alpha = 1f;
            m_Label.text = "0";
            m_State = STATE.COUNT;
        }

        public void SetScoreMove(int index)
        {
            m_iIndex = index;
            m_iTick = 0;
            m_State = STATE.MOVE;
        }

        public void Reset()
        {
            m_State = STATE.IDLE;
            m_iScore = 0;
            m_iTick = 0;
            m_Label.alpha = 0f;
            m_Label.transform.localPosition = m_vOriginal;
        }

        public void tick()
        {
            if (m_State == STATE.COUNT)
            {
                m_iTick++;
                m_Label.text = ((long)m_iScore * Mathf.Min(m_iTick, COUNT_TICKS) / COUNT_TICKS).ToString();
                if (m_iTick >= COUNT_TICKS)
                {
                    m_State = STATE.IDLE;
                    if (m_fuRunOver_Add != null)
                        m_fuRunOver_Add(m_iIndex);
                }
            }
            else if (m_State == STATE.MOVE)
            {
                m_iTick++;
                m_Label.transform.localPosition = Vector3.Lerp(m_vOriginal, EndPoint.localPosition, (float)m_iTick / MOVE_TICKS);
                if (m_iTick >= MOVE_TICKS)
                {
                    m_Label.alpha = 0f;
                    m_State = STATE.IDLE;
                    if (m_funOverMove != null)
                        m_funOverMove(m_iIndex);
                }
            }
        }
    }
}
