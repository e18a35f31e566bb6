/*
 * Plays a sprite frame sequence on the attached UISprite. Awake builds the frame names once from
 * Prefix, Count and m_iIndexOffset, and Update moves one frame every Speed Updates while m_bPlay
 * is set. At the end of the sequence a looping animation wraps to frame 0. Otherwise onAniEnd
 * fires, and the object is hidden or, with IsIdle, stopped on index 0 until Play is called. Other
 * scripts drive it through Play, Pause, Stop and Set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galrimex
{
    public class BonusAni : MonoBehaviour
    {
        public int Speed = 2;

        public bool IsLoop;

        public bool IsIdle;

        public int Count;

        public string Prefix;
        public int m_iIndexOffset;

        private List<string> frames = new List<string>();

        private UISprite m_Sprite;

        private int mIndex;

        private int m_iTimer;

        private bool m_bPlay = true;

        public VoidDelegate onAniEnd;

        void Awake()
        {
            if (this.m_Sprite == null)
                this.m_Sprite = gameObject.GetComponent<UISprite>();

            for (int i = 0; i < Count; i++)
            {
                // Names are zero-padded to two digits, so Prefix "x" with offset 2 and Count 3
                // gives x02, x03, x04.
                frames.Add(Prefix + (i+ m_iIndexOffset).ToString("00"));
            }
        }

        void OnDisable()
        {
            this.m_iTimer = 0;
            this.mIndex = 0;
            this.m_Sprite.spriteName = frames[mIndex];
        }

        void Update()
        {
            if (!m_bPlay)
                return;

            this.m_iTimer++;
            // Speed counts Updates, so with Speed 2 the sprite changes on every second Update.
            if (m_iTimer == Speed)
            {
                mIndex++;
                if (mIndex > Count - 1)
                {
                    if (!IsLoop)
                    {
                        if (onAniEnd != null)
                            onAniEnd(transform);

                        if (!IsIdle)
                        {
                            // This branch falls through to the wrap below, so frame 0 is set as
                            // the object goes inactive.
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            // Stop clears the index and timer, and the return skips the sprite
                            // update. The last frame stays visible until Play shows frame 0.
                            Stop();
                            return;
                        }
                    }
                    mIndex = 0;
                }
                m_Sprite.spriteName = frames[mIndex];
                this.m_iTimer = 0;
            }
        }

        public void Play()
        {
            m_bPlay = true;
            m_Sprite.spriteName = frames[mIndex];
        }

        public void Pause()
        {
            m_bPlay = false;
        }

        public void Set(int index)
        {
            this.m_Sprite.spriteName = frames[index];
        }

        public void Stop()
        {
            mIndex = 0;
            m_iTimer = 0;
            m_bPlay = false;
        }

        public delegate void VoidDelegate(Transform transform);
    }
}
