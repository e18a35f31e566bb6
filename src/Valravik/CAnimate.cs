using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// A sprite flip-book driven by its owner's tick: each picture of setPicStr stays for
    /// iTickCount ticks. A looping animation starts over at the end; a single one stops, hides the
    /// sprite unless bEX is set, and raises m_funFinish with its number.
    /// </summary>
    public class CAnimate : MonoBehaviour
    {
        public delegate void FUNDEF_FunFinish(int index);

        public event FUNDEF_FunFinish m_funFinish;

        [HideInInspector]
        public bool m_bPlaying = false;

        private UISprite m_Sprite;
        private string[] m_aryPictures = new string[0];
        private bool m_bLoop;
        private bool m_bEX;
        private int m_iNo;
        private float m_fTickCount = 1f;
        private int m_iPicCount;
        private int m_iFrame;
        private float m_fTick;

        public void setInitAnimate(UISprite sprite, bool iloop, int iNo, float iTickCount, int iPicCount, bool bEX = false)
        {
            m_Sprite = sprite;
            m_bLoop = iloop;
            m_iNo = iNo;
            m_fTickCount = Mathf.Max(iTickCount, 1f);
            m_iPicCount = iPicCount;
            m_bEX = bEX;
        }

        public void setPicStr(string[] pictures)
        {
            m_aryPictures = pictures;
        }

        public void play()
        {
            m_iFrame = 0;
            m_fTick = 0f;
            m_bPlaying = true;
            m_Sprite.gameObject.SetActive(true);
            ShowFrame();
        }

        public void stop()
        {
            m_bPlaying = false;
        }

        public void tick()
        {
            if (!m_bPlaying)
                return;
            m_fTick += 1f;
            if (m_fTick < m_fTickCount)
                return;
            m_fTick = 0f;
            m_iFrame++;
            if (m_iFrame >= Count())
            {
                if (m_bLoop)
                {
                    m_iFrame = 0;
                }
                else
                {
                    m_bPlaying = false;
                    if (!m_bEX)
                        m_Sprite.gameObject.SetActive(false);
                    if (m_funFinish != null)
                        m_funFinish(m_iNo);
                    return;
                }
            }
            ShowFrame();
        }

        private int Count()
        {
            return Mathf.Min(m_iPicCount, m_aryPictures.Length);
        }

        private void ShowFrame()
        {
            if (m_iFrame < Count())
                m_Sprite.spriteName = m_aryPictures[m_iFrame];
        }
    }
}
