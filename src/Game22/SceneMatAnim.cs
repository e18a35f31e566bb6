using UnityEngine;

namespace Game22
{
    /// <summary>
    /// Fades the scene material to dark or back to bright over m_fTime seconds.
    /// </summary>
    public class SceneMatAnim : MonoBehaviour
    {
        public Material m_SceneMat;
        public Color m_DarkColor = new Color(0.3f, 0.3f, 0.3f, 1f);
        public Color m_BrightColor = Color.white;
        public float m_fTime = 0.5f;

        private Color m_From;
        private Color m_To;
        private float m_fTimer;
        private bool m_bFade;

        public void StartToDarkAnim() { Fade(m_DarkColor); }
        public void StartToBrightAnim() { Fade(m_BrightColor); }

        private void Fade(Color to)
        {
            m_From = m_SceneMat.color;
            m_To = to;
            m_fTimer = 0f;
            m_bFade = true;
        }

        void Update()
        {
            if (!m_bFade)
                return;
            m_fTimer += Time.deltaTime;
            float t = m_fTime > 0f ? Mathf.Clamp01(m_fTimer / m_fTime) : 1f;
            m_SceneMat.color = Color.Lerp(m_From, m_To, t);
            if (t >= 1f)
                m_bFade = false;
        }
    }
}
