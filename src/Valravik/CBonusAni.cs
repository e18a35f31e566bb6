using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The bonus title. InGameAni fades it in and, once shown, raises m_funInGameOut; OutGameAni
    /// fades it out and sets m_bOut when it is gone. Each fade lasts FADE_FRAMES frames.
    /// </summary>
    public class CBonusAni : MonoBehaviour
    {
        public delegate void FUNDEF_InGameOut();

        public const int FADE_FRAMES = 30;

        public event FUNDEF_InGameOut m_funInGameOut;

        [HideInInspector]
        public bool m_bOut = false;

        private UIWidget m_Widget;
        private int m_iFrame = -1;
        private bool m_bIn;

        void Awake()
        {
            m_Widget = GetComponent<UIWidget>();
        }

        public void InGameAni()
        {
            gameObject.SetActive(true);
            m_bIn = true;
            m_bOut = false;
            m_iFrame = 0;
        }

        public void OutGameAni()
        {
            m_bIn = false;
            m_bOut = false;
            m_iFrame = 0;
        }

        void Update()
        {
            if (m_iFrame < 0)
                return;
            m_iFrame++;
            float t = Mathf.Clamp01((float)m_iFrame / FADE_FRAMES);
            m_Widget.alpha = m_bIn ? t : 1f - t;
            if (m_iFrame < FADE_FRAMES)
                return;
            m_iFrame = -1;
            if (m_bIn)
            {
                if (m_funInGameOut != null)
                    m_funInGameOut();
            }
            else
            {
                m_bOut = true;
            }
        }
    }
}
