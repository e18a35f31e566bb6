using UnityEngine;

namespace Game22
{
    /// <summary>
    /// Darkens or lights the cube materials: the three normal ones and the three highlight (HG)
    /// ones each fade to their target colour over m_fTime seconds.
    /// </summary>
    public class MatChange : MonoBehaviour
    {
        public Material[] m_Mats = new Material[3];
        public Material[] m_HGMats = new Material[3];
        public Color m_DarkColor = new Color(0.3f, 0.3f, 0.3f, 1f);
        public Color m_ShineColor = Color.white;
        public float m_fTime = 0.5f;

        private Material[] m_Fading = new Material[6];
        private Color[] m_From = new Color[6];
        private Color[] m_To = new Color[6];
        private float[] m_Timer = new float[6];

        public void StartDark_mat1() { Fade(0, m_Mats[0], m_DarkColor); }
        public void StartDark_mat2() { Fade(1, m_Mats[1], m_DarkColor); }
        public void HG_StartDark_Mat1() { Fade(3, m_HGMats[0], m_DarkColor); }
        public void HG_StartDark_Mat3() { Fade(5, m_HGMats[2], m_DarkColor); }
        public void HG_SetShine_Mat3() { Fade(5, m_HGMats[2], m_ShineColor); }

        private void Fade(int slot, Material mat, Color to)
        {
            m_Fading[slot] = mat;
            m_From[slot] = mat.color;
            m_To[slot] = to;
            m_Timer[slot] = 0f;
        }

        void Update()
        {
            for (int i = 0; i < m_Fading.Length; i++)
            {
                if (m_Fading[i] == null)
                    continue;
                m_Timer[i] += Time.deltaTime;
                float t = m_fTime > 0f ? Mathf.Clamp01(m_Timer[i] / m_fTime) : 1f;
                m_Fading[i].color = Color.Lerp(m_From[i], m_To[i], t);
                if (t >= 1f)
                    m_Fading[i] = null;
            }
        }
    }
}
