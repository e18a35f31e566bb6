/*
 * Shows or hides an effect object, remembering whether it is playing; in bonus mode Play also
 * hides every object in m_Objs.
 */
using UnityEngine;

namespace Nordatec
{
    public class FxFrame : MonoBehaviour
    {
        public GameObject[] m_Objs;
        bool m_bIsPlay;
        int i;
        public void Play(bool e_bInBonus)
        {
            m_bIsPlay = true;
            if(e_bInBonus)
            {
                for (i = 0; i < m_Objs.Length; i++)
                {
                    m_Objs[i].SetActive(false);
                }
            }
            gameObject.SetActive(true);
        }
        public void Stop()
        {
            m_bIsPlay = false;
            // Every entry is reactivated even if Play ran without the bonus flag.
            for (i = 0; i < m_Objs.Length; i++)
            {
                m_Objs[i].SetActive(true);
            }
            gameObject.SetActive(false);
        }
        public bool IsPlay()
        {
            return m_bIsPlay;
        }
    }
}
