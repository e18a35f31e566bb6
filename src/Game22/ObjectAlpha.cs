using UnityEngine;

namespace Game22
{
    /// <summary>
    /// Fades the alpha of this object's material: the game-over view darkens in and out, the tree
    /// mask fades in or to dark.
    /// </summary>
    public class ObjectAlpha : MonoBehaviour
    {
        public float m_fDarkAlpha = 0.7f;
        public float m_fTime = 0.5f;

        private float m_fFrom;
        private float m_fTo;
        private float m_fTimer;
        private bool m_bFade;

        public void StartViewDark() { Fade(m_fDarkAlpha); }
        public void CloseViewDark() { Fade(0f); }
        public void StartTreeMaskAnim() { Fade(1f); }
        public void StartTreeMaskDark() { Fade(m_fDarkAlpha); }

        private void Fade(float to)
        {
            gameObject.SetActive(true);
            m_fFrom = GetComponent<Renderer>().material.color.a;
            m_fTo = to;
            m_fTimer = 0f;
            m_bFade = true;
        }

        void Update()
        {
            if (!m_bFade)
                return;
            m_fTimer += Time.deltaTime;
            float t = m_fTime > 0f ? Mathf.Clamp01(m_fTimer / m_fTime) : 1f;
            Material mat = GetComponent<Renderer>().material;
            Color c = mat.color;
            mat.color = new Color(c.r, c.g, c.b, Mathf.Lerp(m_fFrom, m_fTo, t));
            if (t >= 1f)
                m_bFade = false;
        }
    }
}
