/*
 * Plays a sprite sequence named Prefix00, Prefix01 and so on, moving one frame every Speed
 * Updates. A non-looping run hides its object at the end. OnDisable rewinds to frame 0 and turns
 * playback back on, so every activation starts from the first frame.
 */
using UnityEngine;

namespace Galrimex
{
    public class EffectAni : MonoBehaviour 
    {
        public int Speed = 1;

        public bool IsLoop;

        public int Count;

        public string Prefix;

        private string[] frames;

        private bool IsPlay = true;

        private UISprite m_Sprite;

        private int mIndex;

        private int m_iTimer;

        void Awake()
        {
            if (this.m_Sprite == null)
                this.m_Sprite = gameObject.GetComponent<UISprite>();

            frames = new string[Count];
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i] = Prefix + i.ToString("00");
            }
        }

        void OnDisable()
        {
            this.m_iTimer = 0;
            this.mIndex = 0;
            IsPlay = true;
            this.m_Sprite.spriteName = frames[mIndex];
        }

        void Update()
        {
            if (!IsPlay)
                return;

                this.m_iTimer++;
                if (m_iTimer == Speed)
                {
                    mIndex++;

                    // After the last frame the index wraps to 0 in both cases, so a non-looping
                    // sprite is left showing frame 0 as it deactivates.
                    if (mIndex > frames.Length - 1)
                    {
                        if(!IsLoop)
                            gameObject.SetActive(false);

                        mIndex = 0;
                    }

                    m_Sprite.spriteName = frames[mIndex];
                    this.m_iTimer = 0;
                }          
        }
    }
}
