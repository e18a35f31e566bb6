using UnityEngine;

namespace Game34
{
    /// <summary>
    /// The win board: line and horse wins are added as they are shown, RunScore hands the total
    /// over to the credit, counting the shown figure down to 0 over m_iRunTicks frames, FadeIn/FadeOut move the board's alpha over
    /// m_iFadeTicks frames. IsRunning is true while it counts or fades. m_bBonus marks the board
    /// as the bonus total, which is kept across the bonus rounds.
    /// </summary>
    public class CScore : MonoBehaviour
    {
        public UILabel m_lbScore;
        public UIWidget m_Widget;
        public int m_iRunTicks = 30;
        public int m_iFadeTicks = 10;
        public bool m_bBonus;

        long m_lTotal;
        long m_lShown;
        long m_lRunFrom;
        int m_iRunTick = -1;
        float m_fAlphaStep;

        public void Reset()
        {
            m_lTotal = 0;
            m_lShown = 0;
            m_iRunTick = -1;
            m_fAlphaStep = 0f;
            m_lbScore.text = "0";
        }

        public void AddScore(long lScore)
        {
            m_lTotal += lScore;
            m_lShown = m_lTotal;
            m_lbScore.text = m_lShown.ToString();
        }

        public long GetTotalScore()
        {
            return m_lTotal;
        }

        public void RunScore()
        {
            m_lRunFrom = m_lTotal;
            m_iRunTick = 0;
        }

        public void FadeIn()
        {
            m_fAlphaStep = 1f / m_iFadeTicks;
        }

        public void FadeOut()
        {
            m_fAlphaStep = -1f / m_iFadeTicks;
        }

        public bool IsRunning()
        {
            return m_iRunTick >= 0 || m_fAlphaStep != 0f;
        }

        void Update()
        {
            if (m_fAlphaStep != 0f)
            {
                m_Widget.alpha = Mathf.Clamp01(m_Widget.alpha + m_fAlphaStep);
                if (m_Widget.alpha == 0f || m_Widget.alpha == 1f)
                    m_fAlphaStep = 0f;
            }
            if (m_iRunTick >= 0)
            {
                m_iRunTick++;
                m_lShown = m_lRunFrom * (m_iRunTicks - Mathf.Min(m_iRunTick, m_iRunTicks)) / m_iRunTicks;
                m_lbScore.text = m_lShown.ToString();
                if (m_iRunTick >= m_iRunTicks)
                    m_iRunTick = -1;
            }
        }
    }
}
