/*
 * Steps a UISprite through numbered frames named as a prefix plus an index, counting frames rather
 * than seconds between changes. A play request (setting bPlayOnce, or bAlwaysPlay) enables the
 * component. LateUpdate then turns the request into an active run with a fresh repeat count, and
 * Update advances the index from nStartIndex to nEndIndex, wrapping and counting down repeats. A
 * run ends by repeat count, by bStopPlay or at a chosen frame, and it may then swap to another
 * atlas and sprite. The prefix is rebuilt from the current sprite name before each change.
 */
#region General Using Declarations

using UnityEngine;
using System;

#endregion

namespace Game05
{
	/// <summary>
	/// Attaching this script on Sprite object.
	/// It will play Sprite animation.
	/// </summary>
    public class GSpriteAniCtrl : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Sprite change delay time.
        /// </summary>
        public float tickDelay;

        /// <summary>
        /// Unchecked for Loop. Checked for play whole animation once time
        /// </summary>
        public bool _bPlayOnce = false;

        /// <summary>
        /// This value indicate prefix of sprite file.
        /// This value will change current sprite name.
        /// </summary>
        public string mPrefix = string.Empty;

        /// <summary>
        /// If set true, mPrefix will be set based on UISprite.spriteName.
        /// </summary>
        public bool bIsSetPrefix;

        /// <summary>
        /// Whether this sprite will be played always
        /// </summary>
        public bool bAlwaysPlay;

        /// <summary>
        /// Whether sprite animation will be stopped to play.
        /// </summary>
        public bool bStopPlay = false;

        /// <summary>
        /// Start index of sprite. If sprite name is s_Emu_mwcrr033_Anm_00000_1,
        /// this value will be '1'. nStartIndex default value is 1
        /// </summary>
        public int nStartIndex = 1;

        /// <summary>
        /// Last index of sprite. If sprite name is s_Emu_mwcrr033_Anm_00000_9,
        /// this value will be '9'.
        /// After the 9th sprite, it will go to next atlast setted.
        /// If there is no next atlas, current animation stop.
        /// </summary>
        public int nEndIndex = 12;

        /// <summary>
        /// How many times animation will be played.
        /// </summary>
        public int nPlayTimes = 1;

        /// <summary>
        /// When animaton plays 1~4 sprite, and nPlayTimes is 2,
        /// when it plays sprite 5, nPlayTimes is 1.
        /// When next atlas sprite animatin plays, we need just 
        /// a play times.
        /// </summary>
        private int _nPlayTimes = 1;

        /// <summary>
        /// Next atlas after this atlascomplete the animation.
        /// </summary>
        public UIAtlas NextAtlas;

        /// <summary>
        /// Next sprite name after this sprite complete the animation.
        /// After animation of previous sprite is complete,
        /// it will change sprite also.
        /// </summary>
        public string NextSprite;

        /// <summary>
        /// Whether next ray is Needed that after this animation.
        /// </summary>
        public bool bNeedChange;

        /// <summary>
        /// Play this sprite last to first. Name of file is Emu_prr045_00012, Emu_prr045_00011, ..
        /// In this case, nStartIndex shoule be 12 and nEndIndex should be 1.
        /// nStartIndex is bigger than endInex but just play one time. For play several times, use nPlayTimes.
        /// </summary>
        public bool bReversOnce = false;

        /// <summary>
        /// If stop animation at a certain sprite, check that. 
        /// Even though there are more sprite animation remained, current sprite  animation will be stopped. 
        /// </summary>
        public bool bStopAtOnce = false;

        /// <summary>
        /// Indicate sprite index of animation stop point.
        /// </summary>
        public int nStopAt = 0;

        /// <summary>
        /// UI sprite.
        /// </summary>
        public UISprite mSprite;

        /// <summary>
        /// Actual sprite animation play time checker.
        /// </summary>
        private float mDelta = 0.0f;

        /// <summary>
        /// Sprite index. If sprite name is s_Emu_mwcrr033_Anm_00000_9,
        /// this value will be '9'.
        /// </summary>
        private int mIndex = 0;

        /// <summary>
        /// Flag that whether this sprite load.
        /// </summary>
        private bool mActive = false;

        #endregion

        #region Properites

        /// <summary>
        /// Indicate that whether we shoud play this animation once or several times.
        /// </summary>
        public bool bPlayOnce
        {
            get { return _bPlayOnce; }
            set
            {
                _bPlayOnce = value;

                // Enabling here lets LateUpdate start the play on the next frame.
                if (_bPlayOnce)
                    enabled = true;
            }
        }

        /// <summary>
        /// Checking flag that whether animation is completed or not. 
        /// </summary>
        public bool bIsPlayEnd
        {
            get
            {
                // A pending play request or stop-at flag counts as not ended, even when nothing is
                // active.
                return (!mActive && !bPlayOnce && !bStopAtOnce);
            }
        }

        #endregion

        #region Unity's event methods

        void Start()
        {
            RebuildSpriteList();

            // Otherwise the component stays disabled until bPlayOnce is set.
            if (bAlwaysPlay == false && !_bPlayOnce) enabled = false;
        }

        void Update()
        {
            if (mActive && mSprite != null)
            {
                if (Application.isPlaying == true)
                {
                    // Counts frames, not time: with a tickDelay of 2, the frame changes every
                    // third Update.
                    mDelta++;

                    if (mDelta > tickDelay)
                    {
                        // Past the last frame, the index wraps to the first, spends one repeat and
                        // checks the stop conditions.
                        if (++mIndex > nEndIndex)
                        {
                            mIndex = nStartIndex;
                            --_nPlayTimes;
                            // With bAlwaysPlay, the repeat count never stops the loop. bStopAtOnce
                            // can match here only when nStopAt equals nStartIndex, since the index
                            // has just wrapped.
                            if (bStopPlay || (!bAlwaysPlay && _nPlayTimes <= 0) || (bStopAtOnce && mIndex == nStopAt))
                            {
                                bStopPlay = false;
                                bStopAtOnce = false;
                                // The atlas swap needs both NextSprite and NextAtlas; without
                                // NextAtlas the run just stops.
                                if (bNeedChange && NextSprite != null)
                                {
                                    if (NextAtlas != null)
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
                                }
                                mActive = false;
                                enabled = false;
                            }
                            // The first frame is still shown after a stop. Reverse order lasts
                            // only this one pass, since bReversOnce is cleared right after.
                            if (bReversOnce)
                            {
                                SetPrefix();
                                // Reverse index: with start 1 and end 12, mIndex 1 shows frame 12
                                // and mIndex 12 shows frame 1.
                                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString();
                            }
                            else
                            {
                                SetPrefix();
                                mSprite.spriteName = mPrefix + mIndex;
                            }
                            bReversOnce = false;
                            // Returns before mDelta is reset, so the next Update advances again
                            // without waiting.
                            return;
                        }
                        if (mActive)
                        {
                            SetPrefix();
                            if (bReversOnce)
                            {
                                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString();
                            }
                            else
                            {
                                mSprite.spriteName = mPrefix + mIndex;
                            }
                        }
                        // Stopping at a chosen frame leaves the component enabled with that frame
                        // shown; only mActive is turned off.
                        if (bStopAtOnce && mIndex == nStopAt)
                        {
                            mActive = false;
                            bStopPlay = false;
                            bStopAtOnce = false;
                            mActive = false;
                            return;
                        }
                        mDelta = 0;
                    }
                }
            }
            
        }

        void LateUpdate()
        {
            // Turns a play request into an active run and reloads the repeat count; for example,
            // nPlayTimes 2 plays the range twice.
            if (_bPlayOnce)
            {
                mActive = true;
                _bPlayOnce = false;
                _nPlayTimes = nPlayTimes;
            }
        }

        #endregion

        #region Protected or private Methods
        void RebuildSpriteList()
        {
            if (mSprite == null)
                mSprite = GetComponent<UISprite>();
            mIndex = nStartIndex;
        }

        /// <summary>
        /// Shows the start frame again (the end frame when reversed) without starting a run;
        /// mSprite must already be set.
        /// </summary>
        public void Reset()
        {
            if (bIsSetPrefix)
                SetPrefix();
            mIndex = nStartIndex;
            if (bReversOnce)
                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString();
            else
                mSprite.spriteName = mPrefix + mIndex;
        }

        /// <summary>
        /// Set prefix of UISprite.
        /// </summary>
        void SetPrefix()
        {
            // The prefix is the text before the first underscore plus '_', so 'run_7' gives
            // 'run_'. A name without an underscore gives an empty prefix, and the sprite name then
            // becomes just the index.
            if( mSprite.spriteName.Contains("_"))
            {
                string[] command = mSprite.spriteName.Split('_');
                mPrefix = command[0] + "_";
            }
            else
            {
                mPrefix = string.Empty;
            }
        }
        #endregion
    }
}
