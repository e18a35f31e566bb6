using UnityEngine;

namespace Dalnetia
{
    /// <summary>
    /// Frame animation of a sprite: setPlay steps through the frame names once per Speed frames
    /// from the first (looping if IsLoop, else hiding at the end when IsOverDisable), setStop
    /// halts it.
    /// </summary>
    public class CSpriteAni : MonoBehaviour
    {
        public string[] frames;
        public int Speed = 2;
        public bool IsLoop = false;
        public bool IsOverDisable = true;

        UISprite m_Sprite;
        bool m_bPlay;
        int m_iIndex;
        int m_iTimer;

        void Awake()
        {
            m_Sprite = GetComponent<UISprite>();
        }

        void Update()
        {
            if (!m_bPlay)
                return;
            if (++m_iTimer < Speed)
                return;
            m_iTimer = 0;
            m_iIndex++;
            if (m_iIndex >= frames.Length)
            {
                if (IsLoop)
                {
                    m_iIndex = 0;
                }
                else
                {
                    m_bPlay = false;
                    if (IsOverDisable)
                        gameObject.SetActive(false);
                    return;
                }
            }
            m_Sprite.spriteName = frames[m_iIndex];
        }

        public void setPlay()
        {
            gameObject.SetActive(true);
            m_iIndex = 0;
            m_iTimer = 0;
            m_bPlay = frames.Length > 0;
            if (m_bPlay)
                m_Sprite.spriteName = frames[0];
        }

        public void setStop()
        {
            m_bPlay = false;
        }
    }
}
