using UnityEngine;

namespace Game53
{
    /// <summary>
    /// A number shown as "x" and its value, as the bonus round count; Show runs the shown value up
    /// to the new one over the given seconds (0 shows it at once).
    /// </summary>
    public class ScoreXBase : MonoBehaviour
    {
        public UILabel m_Label;

        private long m_lShow;
        private long m_lTarget;
        private float m_fTime;
        private float m_fTimer;

        public void Init()
        {
            Reset();
        }

        public void Reset()
        {
            m_lShow = m_lTarget = 0;
            m_fTime = m_fTimer = 0;
            m_Label.text = string.Empty;
        }

        public void Show(long value, float time)
        {
            m_lTarget = value;
            m_fTime = time;
            m_fTimer = 0;
            if (time <= 0)
                m_lShow = value;
            m_Label.text = "x" + m_lShow;
        }

        void Update()
        {
            if (m_lShow == m_lTarget)
                return;
            m_fTimer += Time.deltaTime;
            m_lShow = m_fTimer >= m_fTime ? m_lTarget : (long)Mathf.Lerp(m_lShow, m_lTarget, m_fTimer / m_fTime);
            m_Label.text = "x" + m_lShow;
        }
    }
}
