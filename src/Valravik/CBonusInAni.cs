using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The door opening into the bonus: setInOpen plays it for OPEN_FRAMES frames, m_bPlay is set
    /// meanwhile, and m_funFinish is raised at the end.
    /// </summary>
    public class CBonusInAni : MonoBehaviour
    {
        public delegate void FUNDEF_FunFinish();

        public const int OPEN_FRAMES = 90;

        public event FUNDEF_FunFinish m_funFinish;

        [HideInInspector]
        public bool m_bPlay = false;

        private int m_iFrame = 0;

        public void setInOpen()
        {
            gameObject.SetActive(true);
            m_iFrame = 0;
            m_bPlay = true;
        }

        void Update()
        {
            if (!m_bPlay)
                return;
            m_iFrame++;
            if (m_iFrame < OPEN_FRAMES)
                return;
            m_bPlay = false;
            gameObject.SetActive(false);
            if (m_funFinish != null)
                m_funFinish();
        }
    }
}
