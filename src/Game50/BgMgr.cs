using UnityEngine;

namespace Game50
{
    /// <summary>
    /// Swaps the background between the normal game and the bonus stage.
    /// </summary>
    public class BgMgr : MonoBehaviour
    {
        public GameObject m_NormalBg;
        public GameObject m_BonusBg;

        public void SetNormalBG()
        {
            m_NormalBg.SetActive(true);
            m_BonusBg.SetActive(false);
        }

        public void SetBonusBg()
        {
            m_NormalBg.SetActive(false);
            m_BonusBg.SetActive(true);
        }
    }
}
