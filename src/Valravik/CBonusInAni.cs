using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The door opening into the bonus: setInOpen plays it for OPEN_SECONDS seconds, m_bPlay is set
    /// meanwhile, and m_funFinish is raised at the end. Game42MainGame.startBonus sets the bonus
    /// up 1.5 s after opening it plus the board's fade, and waits for the door after that: the
    /// door ends later, so its finish finds the bonus set up and starts it.
    /// </summary>
    public class CBonusInAni : MonoBehaviour
    {
        public delegate void FUNDEF_FunFinish();

        public const float OPEN_SECONDS = 2.5f;

        public event FUNDEF_FunFinish m_funFinish;

        [HideInInspector]
        public bool m_bPlay = false;

        private float m_fTime = 0f;

        public void setInOpen()
        {
            gameObject.SetActive(true);
            m_fTime = 0f;
            m_bPlay = true;
        }

        void Update()
        {
            if (!m_bPlay)
                return;
            m_fTime += Time.deltaTime;
            if (m_fTime < OPEN_SECONDS)
                return;
            m_bPlay = false;
            gameObject.SetActive(false);
            if (m_funFinish != null)
                m_funFinish();
        }
    }
}
