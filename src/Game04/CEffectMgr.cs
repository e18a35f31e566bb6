/*
 * Shows the win icon effect at a spot chosen from the landed lamp index and turns jackpot effects
 * on and off by type. Awake caches the icon's transform, and PlayIcon relies on that having run.
 */
using UnityEngine;

namespace Game04
{
    public class CEffectMgr : MonoBehaviour
    {
        public GameObject m_goIconEffect;
        public GameObject[] m_aryJPEffect;
        private Transform m_tmIconEffect;
        private Vector2 m_v2IconPos = new Vector2();

        public void PlayIcon(int iTarget)
        {
            bool bSet = true;
            // Several lamps share a spot. Lamps 6, 12 and 18, and any index above 23, have no
            // case, so no icon is shown for them.
            switch (iTarget)
            {
                case 0:
                case 1:
                case 23:
                    m_v2IconPos.x = 342;
                    m_v2IconPos.y = 174;
                    break;
                case 2:
                case 7:
                case 19:
                    m_v2IconPos.x = 425;
                    m_v2IconPos.y = 174;
                    break;
                case 3:
                case 14:
                case 15:
                    m_v2IconPos.x = 299;
                    m_v2IconPos.y = -177;
                    break;
                case 4:
                case 5:
                    m_v2IconPos.x = 299;
                    m_v2IconPos.y = -1;
                    break;
                case 8:
                case 9:
                case 21:
                    m_v2IconPos.x = 464;
                    m_v2IconPos.y = -177;
                    break;
                case 10:
                case 20:
                case 22:
                    m_v2IconPos.x = 382;
                    m_v2IconPos.y = -177;
                    break;
                case 11:
                case 13:
                    m_v2IconPos.x = 464;
                    m_v2IconPos.y = -1;
                    break;
                case 16:
                case 17:
                    m_v2IconPos.x = 382;
                    m_v2IconPos.y = -1;
                    break;
                default:
                    bSet = false;
                    break;
            }
            if (bSet)
            {
                // The Vector2 converts to a Vector3 with z set to 0.
                m_tmIconEffect.localPosition = m_v2IconPos;
                m_goIconEffect.SetActive(true);
            }
        }

        public void StopIcon()
        {
            m_goIconEffect.SetActive(false);
        }

        /// <summary>
        /// iType indexes m_aryJPEffect directly, so each jackpot kind needs an entry at its enum
        /// value.
        /// </summary>
        public void PlayJP(int iType)
        {
            m_aryJPEffect[iType].SetActive(true);
        }

        public void StopJP()
        {
            // Only active effects are switched off. The bar manager calls this and StopIcon each
            // time it goes idle.
            for (int i = 0; i < m_aryJPEffect.Length; i++)
            {
                if (m_aryJPEffect[i].activeSelf)
                {
                    m_aryJPEffect[i].SetActive(false);
                }
            }
        }

        // Use this for initialization
        void Awake()
        {
            m_tmIconEffect = m_goIconEffect.transform;
        }
    }
}
