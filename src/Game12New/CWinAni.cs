using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// A win / shuffle effect: a background shown behind its word banner. PlayBg shows both; the
    /// caller ends it through m_WordAni.Stop, which also takes the background down.
    /// </summary>
    public class CWinAni : MonoBehaviour
    {
        public GameObject m_goBg;
        public CWordAni m_WordAni;

        public void PlayBg()
        {
            if (m_goBg != null)
            {
                m_goBg.SetActive(true);
            }
            m_WordAni.setPlay();
        }

        void Update()
        {
            if (m_goBg != null && m_goBg.activeSelf && !m_WordAni.gameObject.activeSelf)
            {
                m_goBg.SetActive(false);
            }
        }
    }
}
