/*
 * Plays a one-shot sprite frame animation on a UISprite, advancing one frame every Speed updates
 * and deactivating the object after the last frame; disabling rewinds it to the first frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class BonusAni : MonoBehaviour
    {
        public int Count;
        public string Prefix;
        private List<string> frames = new List<string>();
        public int Speed = 2;
        public int m_iIndexOffset = 0;

        private UISprite m_Sprite;
        private int mIndex = 0;
        private int m_iTimer = 0;

        void Awake()
        {
            if (m_Sprite == null)
            {
                m_Sprite = this.gameObject.GetComponent<UISprite>();
            }
            // Frame names are Prefix plus a two-digit number, e.g. Prefix "a", Count 3 and offset
            // 5 give a05, a06, a07.
            for (int i = 0; i < Count; i++)
            {
                frames.Add(Prefix + (i + m_iIndexOffset).ToString("00"));
            }
        }

        void OnDisable()
        {
            m_iTimer = 0;
            mIndex = 0;
            m_Sprite.spriteName = frames[mIndex];
            m_Sprite.alpha = 1;
        }


        void Update()
        {
            m_iTimer++;
            // Speed must be at least 1, since the counter first reaches 1 and is only reset on a
            // match.
            if (m_iTimer == Speed)
            {
                mIndex++;
                if (mIndex > Count - 1)
                {
                    // Deactivation triggers OnDisable, which rewinds to frame 0 for the next
                    // activation.
                    this.gameObject.SetActive(false);
                    return;
                }

                m_Sprite.spriteName = frames[mIndex];
                m_iTimer = 0;
            }
        }
    }
}
