/*
 * Shows one of five child sprites as a step indicator. Awake caches the sprites and hides them.
 * Each show call hides all of them first, so only one is visible at a time. setOddNum takes the
 * index from its argument, while PlayOddNum uses an internal counter that it advances after
 * showing. Both clamp anything from 5 upward to the last sprite, and Reset rewinds the counter.
 */
using UnityEngine;

namespace Selmenex
{
    public class COddNumber : MonoBehaviour
    {
        private int m_iBomp = 0;

        private UISprite[] m_oddNum = new UISprite[5];

        private void Awake()
        {
            for (int i = 0; i < m_oddNum.Length; i++)
            {
                // The child names run fg_08 to fg_12: i = 0 formats as "fg_08" and i = 4 as
                // "fg_12".
                m_oddNum[i] = transform.Find("fg_" + (i + 8).ToString("00")).GetComponent<UISprite>();
                m_oddNum[i].gameObject.SetActive(false);
            }
        }

        public void setOddNum(int iBomp)
        {
            close();

            if (iBomp >= 5)
                m_oddNum[4].gameObject.SetActive(true);
            else
                m_oddNum[iBomp].gameObject.SetActive(true);
        }

        public void PlayOddNum()
        {
            close();

            CSoundManager.GetInstance.PlayFxSound(29);
            if (m_iBomp >= 5)
                m_oddNum[4].gameObject.SetActive(true);
            else
                m_oddNum[m_iBomp].gameObject.SetActive(true);
            // The counter advances after use, so the first call after Reset shows sprite 0.
            m_iBomp++;
        }

        public void Reset()
        {
            m_iBomp = 0;
            for (int i = 0; i < m_oddNum.Length; i++)
            {
                m_oddNum[i].gameObject.SetActive(false);
            }
        }

        public void close()
        {
            for (int i = 0; i < m_oddNum.Length; i++)
            {
                m_oddNum[i].gameObject.SetActive(false);
            }
        }
    }
}
