/*
 * Flips a sprite through the names in m_AniName, counting Update calls. While playing, each
 * m_nDelay-th Update moves to the next name. Stepping past the last name sets the frame index to
 * -1 and counts a pass. Once the pass count reaches m_nPlayTimes, or after one pass when that is
 * 0, playback stops and the finish callback runs.
 */
using UnityEngine;

namespace Game27
{
    public class SpriteAnimation : MonoBehaviour
    {
        public UISprite m_sprAni;
        public bool m_bPlay;
        /// <summary>
        /// Stops after this many full passes; 0 plays one pass.
        /// </summary>
        public int m_nPlayTimes;
        /// <summary>
        /// Updates per frame. The counter is tested for equality after incrementing from 0, so it
        /// must be at least 1 or frames never advance.
        /// </summary>
        public int m_nDelay = 1;
        public string[] m_AniName;
        /// <summary>
        /// Set to -1 at the end of a pass so that the next advance shows frame 0.
        /// </summary>
        private int m_nNowFrame;
        private int m_nTime;
        /// <summary>
        /// Passes completed in the current play; reset by play, stop and on finishing.
        /// </summary>
        private int m_nPlayTimes2;
        public SpriteAnimation.finishCallBack m_FinishCallBack;

        private void Update()
        {
            if (!this.m_bPlay)
                return;
            ++this.m_nTime;
            if (this.m_nTime != this.m_nDelay)
                return;
            this.m_nTime = 0;
            ++this.m_nNowFrame;
            // Example: with 4 names and delay 2, frames change every second Update, and the pass
            // ends on the advance after index 3.
            if (this.m_nNowFrame < this.m_AniName.Length && this.m_nNowFrame >= 0)
            {
                this.m_sprAni.spriteName = this.m_AniName[this.m_nNowFrame];
            }
            else
            {
                ++this.m_nPlayTimes2;
                this.m_nNowFrame = -1;
                if (this.m_nPlayTimes2 != this.m_nPlayTimes && this.m_nPlayTimes != 0)
                    return;
                this.m_nPlayTimes2 = 0;
                this.m_bPlay = false;
                if (this.m_FinishCallBack == null)
                    return;
                this.m_FinishCallBack();
            }
        }

        /// <summary>
        /// Does not reset the frame index. After stop it is 0, so the first advance shows the
        /// second name.
        /// </summary>
        public void play()
        {
            this.m_bPlay = true;
            this.m_nTime = 0;
            this.m_nPlayTimes2 = 0;
            this.m_sprAni.alpha = 1f;
        }

        /// <summary>
        /// Shows frame 0's name while hidden, so m_AniName must not be empty.
        /// </summary>
        public void stop()
        {
            this.m_nTime = 0;
            this.m_nNowFrame = 0;
            this.m_sprAni.spriteName = this.m_AniName[this.m_nNowFrame];
            this.m_nPlayTimes2 = 0;
            this.m_bPlay = false;
            this.m_sprAni.alpha = 0.0f;
        }

        public delegate void finishCallBack();
    }
}
