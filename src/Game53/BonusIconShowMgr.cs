/*
 * Toggles per-cell bonus icon, ready and ready-frame objects over a fixed 15 cells. The icon and
 * ready arrays, and any data passed in, need at least 15 entries.
 */
using UnityEngine;

namespace Game53
{
    public class BonusIconShowMgr : MonoBehaviour
    {
        public GameObject[] m_BonusIconAnis;
        public GameObject[] m_BonusReadyAnis;
        public GameObject[] m_BonusReadyFrames;

        int i = 0;

        public void Show(bool[] data)
        {
            for (i = 0; i < 15; i++)
            {
                // Only the first m_BonusReadyFrames.Length cells have a frame, so the rest skip
                // it.
                if (i < m_BonusReadyFrames.Length)
                    m_BonusReadyFrames[i].SetActive(false);
                m_BonusReadyAnis[i].SetActive(false);
                m_BonusIconAnis[i].SetActive(data[i]);
            }
        }

        public void ShowReady(bool[] data)
        {
            for (i = 0; i < 15; i++)
            {
                m_BonusReadyAnis[i].SetActive(data[i]);
            }
        }

        public void ShowReadyFrame(int index,bool show, bool bonus)
        {
           // Accepts index 2 to 4, or 2 to 3 when bonus is set, and uses frame index-2. For
           // example, index 3 toggles frame 1.
           if (index < 2 || index >= 5 || (bonus && index >= 4))
                return;
            m_BonusReadyFrames[index - 2].SetActive(show);
        }

        /// <summary>
        /// Unlike Show, this leaves the ready frames as they are.
        /// </summary>
        public void Reset()
        {
            for (i = 0; i < 15; i++)
            {
                m_BonusReadyAnis[i].SetActive(false);
                m_BonusIconAnis[i].SetActive(false);
            }
        }
    }
}
