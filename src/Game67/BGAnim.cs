using UnityEngine;

namespace Game67
{
    /// <summary>
    /// The table background of the normal game (NG) and of the respin game (RG): one of the two
    /// is shown at a time.
    /// </summary>
    public class BGAnim : MonoBehaviour
    {
        public GameObject m_BG_NG;
        public GameObject m_BG_RG;

        /// <summary>
        /// 回復到初始狀態 (the normal game's background)
        /// </summary>
        public void ResetBGAnim()
        {
            ChangeToNG();
        }

        public void ChangeToRG()
        {
            m_BG_NG.SetActive(false);
            m_BG_RG.SetActive(true);
        }

        public void ChangeToNG()
        {
            m_BG_RG.SetActive(false);
            m_BG_NG.SetActive(true);
        }
    }
}
