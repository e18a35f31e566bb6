using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game21
{
    /// <summary>
    /// Frame animation on this object's sprite: plays the atlas's sprites from the first name on at
    /// the given frames per second, the given number of times, and reports every frame shown.
    /// </summary>
    public class AS2DAnimationTime : MonoBehaviour
    {
        public event Action<AS2DAnimationTime, int> EventEveryAction;

        private UISprite m_Sprite;
        private List<string> m_Frames = new List<string>();
        private float m_fFrameTime = 1f / 15f;
        private int m_iTimes = 1;
        private int m_iPlayed;
        private int m_iFrame;
        private float m_fTimer;
        private bool m_bPlay;

        public bool isPlaying
        {
            get { return m_bPlay; }
        }

        void Awake()
        {
            m_Sprite = GetComponent<UISprite>();
        }

        public void SetNewAnimation(UIAtlas atlas, string firstName, int fps, int times)
        {
            m_Frames.Clear();
            foreach (UISpriteData data in atlas.spriteList)
                m_Frames.Add(data.name);
            m_Frames.Sort(string.CompareOrdinal);
            int first = m_Frames.IndexOf(firstName);
            if (first > 0)
                m_Frames.RemoveRange(0, first);
            m_Sprite.atlas = atlas;
            m_Sprite.spriteName = firstName;
            m_fFrameTime = 1f / fps;
            m_iTimes = times;
        }

        public void Play(bool fromStart)
        {
            if (fromStart)
            {
                m_iFrame = 0;
                m_iPlayed = 0;
                m_fTimer = 0f;
            }
            m_bPlay = m_Frames.Count > 0;
        }

        void Update()
        {
            if (!m_bPlay)
                return;
            m_fTimer += Time.deltaTime;
            while (m_bPlay && m_fTimer >= m_fFrameTime)
            {
                m_fTimer -= m_fFrameTime;
                m_Sprite.spriteName = m_Frames[m_iFrame];
                EventEveryAction?.Invoke(this, m_iFrame);
                if (++m_iFrame >= m_Frames.Count)
                {
                    m_iFrame = 0;
                    if (++m_iPlayed >= m_iTimes)
                        m_bPlay = false;
                }
            }
        }
    }
}
