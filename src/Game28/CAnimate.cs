/*
 * Animates a UISprite through a list of sprite names, driven by tick counts. m_aryChangePoint[k]
 * is the tick count at which frame k gives way to frame k+1. The counter is not reset between
 * frames, so these are cumulative thresholds. When size mode is on, each frame is made
 * pixel-perfect and then scaled. A looping animation restarts at frame 0; otherwise the finish
 * event fires and stop runs. setInitAnimate must be called before any other method.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game28
{
    public class CAnimate : MonoBehaviour
    {
        /// <summary>
        /// When true, frame changes go through setStatusSize; set only by setSize.
        /// </summary>
        public bool m_bSize;
        public UISprite m_Sprite;
        public float m_fSize;
        private List<int> m_aryChangePoint = new List<int>();
        private int m_iCurrentIndex;
        private List<string> m_aryPictures;
        private bool m_bLoop;
        public bool m_bPlaying;
        private int m_iTickCount;
        public int m_iAniKind;
        /// <summary>
        /// Drops by 3 on every frame change and is reset by stop, setPicStr and setInitAnimate;
        /// this class never applies it.
        /// </summary>
        public float m_fAngle;

        /// <summary>
        /// Fires with this gameObject when a non-looping animation passes its last frame.
        /// </summary>
        public event CAnimate.FUNDEF_FunFinish m_funFinish;

        public void setInitAnimate(
          UISprite sprite,
          List<string> bitmapDateSet,
          bool iloop,
          List<int> ichangePoint)
        {
            this.m_Sprite = sprite;
            this.m_iCurrentIndex = 0;
            this.m_aryPictures = bitmapDateSet;
            // Shows frame 0 without scaling, even if size mode is on.
            this.setStatus(0);
            this.m_bLoop = iloop;
            this.m_aryChangePoint = ichangePoint;
            this.m_bPlaying = false;
            this.m_iTickCount = 0;
            this.m_fAngle = 0.0f;
        }

        public void setPicStr(List<string> bitmapDateSet)
        {
            this.m_iCurrentIndex = 0;
            this.m_aryPictures = bitmapDateSet;
            this.setStatus(0);
            this.m_iTickCount = 0;
            this.m_fAngle = 0.0f;
        }

        public void setSize(float size)
        {
            this.m_fSize = size;
            this.m_bSize = true;
        }

        /// <summary>
        /// An index at or beyond the list length is ignored and leaves the current index unchanged.
        /// </summary>
        public void setStatus(int newStatus)
        {
            if (newStatus >= this.m_aryPictures.Count)
                return;
            this.m_Sprite.spriteName = this.m_aryPictures[newStatus];
            this.m_Sprite.MakePixelPerfect();
            this.m_iCurrentIndex = newStatus;
        }

        public void setStatusSize(int newStatus)
        {
            if (newStatus >= this.m_aryPictures.Count)
                return;
            this.m_Sprite.spriteName = this.m_aryPictures[newStatus];
            this.m_Sprite.MakePixelPerfect();
            // Example: size 0.5 turns a pixel-perfect 100x80 frame into 50x40.
            this.m_Sprite.width = (int)(this.m_Sprite.width * this.m_fSize);
            this.m_Sprite.height = (int)(this.m_Sprite.height * this.m_fSize);
            this.m_iCurrentIndex = newStatus;
        }

        public void tick()
        {
            if (!this.m_bPlaying)
                return;
            ++this.m_iTickCount;
            // Needs a change point for every frame index. Example: points {3,6,9} with 3 frames
            // show frame 1 at tick 3, frame 2 at tick 6, and at tick 9 either loop to frame 0 or
            // finish.
            if (this.m_iTickCount < this.m_aryChangePoint[this.m_iCurrentIndex])
                return;
            ++this.m_iCurrentIndex;
            this.m_fAngle -= 3f;
            if (this.m_iCurrentIndex == this.m_aryPictures.Count)
            {
                if (this.m_bLoop)
                {
                    this.m_iTickCount = 0;
                    this.m_iCurrentIndex = 0;
                    if (!this.m_bSize)
                        this.setStatus(this.m_iCurrentIndex);
                    else
                        this.setStatusSize(this.m_iCurrentIndex);
                }
                else
                {
                    // The handler runs before stop, so during it m_bPlaying is still true. The
                    // index stays equal to the frame count.
                    if (this.m_funFinish != null)
                        this.m_funFinish(this.gameObject);
                    this.stop();
                }
            }
            else if (!this.m_bSize)
                this.setStatus(this.m_iCurrentIndex);
            else
                this.setStatusSize(this.m_iCurrentIndex);
        }

        /// <summary>
        /// Resets the index without redrawing, so the first frame change shows frame 1.
        /// </summary>
        public void play()
        {
            this.m_bPlaying = true;
            this.m_iTickCount = 0;
            this.m_iCurrentIndex = 0;
        }

        public void stop()
        {
            this.m_bPlaying = false;
            this.m_iTickCount = 0;
            this.m_fAngle = 0.0f;
        }

        public int getCurrentIndex() => this.m_iCurrentIndex;

        public delegate void FUNDEF_FunFinish(GameObject obj);
    }
}
