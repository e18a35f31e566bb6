/*
 * Plays a flipbook animation on an NGUI sprite by writing frame names built from a prefix and a
 * formatted index. Setting bPlayOnce enables the component, and LateUpdate turns that request into
 * active playback with a fresh play count. Update then advances one frame whenever its per-frame
 * counter passes tickDelay and wraps from nEndIndex back to nStartIndex. On each wrap it decides
 * whether to stop, optionally swapping to NextAtlas and NextSprite. Finish receives the current
 * prefix on every wrap and when the stop-at frame is reached. SetPrefix derives the prefix from
 * the sprite's current name, so each name written depends on the one before it.
 */
using UnityEngine;

namespace Dalnetro
{
    public class GSpriteAniCtrl : MonoBehaviour
    {
        public delegate void Delegate(string iconPrefix);

        public Delegate Finish;

        public UISprite mSprite;
        public string mPrefix = string.Empty;
        /// <summary>
        /// Numeric format string passed to int.ToString; "00" turns frame 5 into "05".
        /// </summary>
        public string indexNumLength = string.Empty;
        public bool bIsSetPrefix = false;

        public int nStartIndex = 1;
        public int nEndIndex = 12;
        public int nPlayTimes = 1;
        /// <summary>
        /// Cycles left in the current run, reloaded from nPlayTimes by LateUpdate and by a sprite
        /// swap.
        /// </summary>
        private int _nPlayTimes = 1;
        public bool bAlwaysPlay = false;
        public bool bStopPlay = false;

        public bool bNeedChange = false;//是否需要換圖
        public bool bReversOnce = false;
        public bool bStopAtOnce = false;
        /// <summary>
        /// Frame index at which playback halts when bStopAtOnce is set.
        /// </summary>
        public int nStopAt = 0;

        public UIAtlas NextAtlas;
        public string NextSprite;

        private float mDelta = 0;
        /// <summary>
        /// Counted in Update calls, not seconds. mDelta gains 1 per frame, so tickDelay 2 advances
        /// a frame every third Update.
        /// </summary>
        public float tickDelay;

        private int mIndex = 0;
        private bool mActive = false;

        public bool _bPlayOnce = false;
        public bool bPlayOnce
        {
            get { return _bPlayOnce; }
            // Enabling is needed because Start disables the component unless it always plays; a
            // disabled component would never reach LateUpdate to pick up the request.
            set
            {
                _bPlayOnce = value;
                if (_bPlayOnce)
                {
                    enabled = true;
                }
            }
        }

        public bool bIsPlayEnd
        {
            // True once playback has stopped and no play-once or stop-at request is pending.
            get { return !mActive && !bPlayOnce && !bStopAtOnce; }
        }

        void Start()
        {
            RebuildSpriteList();
            if (bAlwaysPlay == false && !_bPlayOnce)
                enabled = false;
        }
        void Update()
        {
            if (mActive)
            {
                if (mSprite != null)
                {
                    if (Application.isPlaying)
                    {
                        mDelta += 1;
                        if (mDelta > tickDelay)
                        {
                            if (++mIndex > nEndIndex)
                            {
                                mIndex = nStartIndex;
                                _nPlayTimes--;
                                // Stops on an explicit request, when a non-looping animation has
                                // used its plays, or when the stop-at frame equals nStartIndex.
                                // With nPlayTimes 2 and bAlwaysPlay off, it stops on the second
                                // wrap.
                                if (bStopPlay || (!bAlwaysPlay && _nPlayTimes <= 0) || (bStopAtOnce && mIndex == nStopAt))
                                {
                                    bStopPlay = false;
                                    bStopAtOnce = false;
                                    // After a swap, SetPrefix reads NextSprite's name, so the
                                    // start frame written just below uses NextSprite's prefix.
                                    if (bNeedChange && NextSprite != null && NextAtlas != null)
                                    {
                                        _nPlayTimes = nPlayTimes;
                                        mSprite.atlas = NextAtlas;
                                        mSprite.spriteName = NextSprite;
                                        SetPrefix();

                                        bNeedChange = false;
                                        mActive = false;
                                        enabled = false;
                                        bReversOnce = false;
                                    }
                                    else
                                    {
                                        mActive = false;
                                        enabled = false;
                                    }
                                }

                                if (bReversOnce)
                                {
                                    SetPrefix();
                                    // Mirrors the index: with start 1 and end 12, index 1 shows
                                    // frame 12 and index 12 shows frame 1.
                                    mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString(indexNumLength);
                                }
                                else
                                {
                                    SetPrefix();
                                    mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
                                }

                                // Reversal lasts a single cycle because the flag clears on every
                                // wrap.
                                bReversOnce = false;

                                mDelta = 0;

                                if (Finish != null)
                                    Finish(mPrefix);
                            }
                            else
                            {
                                if (mActive)
                                {
                                    SetPrefix();
                                    if (bReversOnce)
                                    {
                                        mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString(indexNumLength);
                                    }
                                    else
                                    {
                                        mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
                                    }
                                }

                                // Reaching the stop-at frame mid-cycle halts playback but leaves
                                // the component enabled, and mDelta is not reset on this path.
                                if (bStopAtOnce && mIndex == nStopAt)
                                {
                                    mActive = false;
                                    bStopPlay = false;
                                    bStopAtOnce = false;
                                    mActive = false;
                                    if (Finish != null)
                                        Finish(mPrefix);
                                }
                                else
                                    mDelta = 0;
                            }
                        }
                    }
                }
            }
        }

        void LateUpdate()
        {
            if (_bPlayOnce)
            {
                mActive = true;
                _bPlayOnce = false;
                _nPlayTimes = nPlayTimes;
            }
        }

        /// <summary>
        /// Falls back to the UISprite on this GameObject and rewinds to the first frame.
        /// </summary>
        void RebuildSpriteList()
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            mIndex = nStartIndex;
        }

        public void Reset()
        {
            // The prefix is recomputed only when bIsSetPrefix is set; otherwise the last computed
            // prefix is reused for the first frame.
            if (bIsSetPrefix)
                SetPrefix();

            mIndex = nStartIndex;
            if (bReversOnce)
            {
                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString(indexNumLength);
            }
            else
            {
                mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
            }
        }

        public void SetSpriteName(string name)
        {
            // The prefix comes from the name being replaced, not from the new name.
            SetPrefix();
            mSprite.spriteName = name;
        }

        public void SetAlpha(float alpha)
        {
            mSprite.alpha = alpha;
        }

        void SetPrefix()
        {
            // Keeps the text before the first underscore: "coin_05" gives "coin_", "a_b_03" gives
            // "a_", and a name without an underscore gives an empty prefix.
            if (mSprite.spriteName.Contains("_"))
            {
                string[] names = mSprite.spriteName.Split('_');
                mPrefix = names[0] + "_";
            }
            else
            {
                mPrefix = string.Empty;
            }
        }
    }
}
