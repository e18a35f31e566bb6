using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// The round's win counter: counts from 0 up to the score over the given frames, can zoom in,
    /// then moves to EndPoint over m_nMoveTick frames.
    /// </summary>
    public class ScoreRun : MonoBehaviour
    {
        public UILabel m_Label;
        public Transform EndPoint;
        public int m_nMoveTick = 15;

        private long m_nScore;
        private int m_nRunTick;
        private int m_nTick;
        private bool m_bRunning;
        private bool m_bMoving;
        private int m_nMoveCount;
        private Vector3 m_vStart;
        private Vector3 m_vLocal;
        private bool m_bMoved;

        public void reset()
        {
            m_bRunning = false;
            m_bMoving = false;
            m_nScore = 0;
            if (m_bMoved) transform.localPosition = m_vLocal;
            m_bMoved = false;
            transform.localScale = Vector3.one;
            if (m_Label != null) m_Label.text = string.Empty;
            gameObject.SetActive(false);
        }

        public void playRunScore(long score, int tick, bool bonus)
        {
            gameObject.SetActive(true);
            m_nScore = score;
            m_nRunTick = Mathf.Max(1, tick);
            m_nTick = 0;
            m_bRunning = true;
            m_bMoving = false;
            transform.localScale = Vector3.one;
            showScore(0);
        }

        public void setScoreZoomIn()
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        public void SetScoreMove()
        {
            m_bRunning = false;
            showScore(m_nScore);
            m_vLocal = transform.localPosition;
            m_bMoved = true;
            m_vStart = transform.position;
            m_nMoveCount = 0;
            m_bMoving = true;
        }

        public bool isRunEnd()
        {
            return !m_bRunning;
        }

        public bool isMoveEnd()
        {
            return !m_bMoving;
        }

        void Update()
        {
            if (m_bRunning)
            {
                m_nTick++;
                showScore(m_nTick >= m_nRunTick ? m_nScore : m_nScore * m_nTick / m_nRunTick);
                if (m_nTick >= m_nRunTick) m_bRunning = false;
            }
            else if (m_bMoving)
            {
                m_nMoveCount++;
                if (EndPoint != null)
                    transform.position = Vector3.Lerp(m_vStart, EndPoint.position, (float)m_nMoveCount / m_nMoveTick);
                if (m_nMoveCount >= m_nMoveTick) m_bMoving = false;
            }
        }

        void showScore(long value)
        {
            if (m_Label != null) m_Label.text = value.ToString();
        }
    }
}
