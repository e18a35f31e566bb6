using UnityEngine;

namespace Game34
{
    /// <summary>
    /// The change between the normal and the bonus scene: the cover animation plays, the scene
    /// behind it is switched at the middle, and OnFinish is raised when it has played out.
    /// </summary>
    public class CSceneMgr : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public VoidDelegate OnFinish;

        public CPicPlayer m_Cover;
        public GameObject m_NormalScene;
        public GameObject m_BonusScene;
        public int m_iSwitchTick = 30;
        public int m_iEndTick = 60;

        bool m_bToBonus;
        int m_iTick = -1;

        public void PlayBonus()
        {
            Play(true);
        }

        public void PlayNormal()
        {
            Play(false);
        }

        void Play(bool bToBonus)
        {
            m_bToBonus = bToBonus;
            m_iTick = 0;
            m_Cover.gameObject.SetActive(true);
        }

        void Update()
        {
            if (m_iTick < 0)
                return;
            m_iTick++;
            if (m_iTick == m_iSwitchTick)
            {
                m_NormalScene.SetActive(!m_bToBonus);
                m_BonusScene.SetActive(m_bToBonus);
            }
            else if (m_iTick >= m_iEndTick)
            {
                m_iTick = -1;
                m_Cover.gameObject.SetActive(false);
                if (OnFinish != null)
                    OnFinish();
            }
        }
    }
}
