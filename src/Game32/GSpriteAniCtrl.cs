/*
 * Plays a numbered sprite sequence on the attached UISprite by renaming the sprite to a prefix
 * plus a frame index between nStartIndex and nEndIndex, at mFPS frames per second. PlayAni, or
 * setting bPlayOnce, enables the component, and LateUpdate turns that request into an active run
 * with a fresh play count. Update then advances one frame per elapsed frame time, and on each wrap
 * decides whether to keep looping, stop, or swap to NextAtlas and NextSprite. bReversOnce shows
 * the current pass in reverse order, and bStopAtOnce halts on nStopAt.
 */
using UnityEngine;

namespace Game32 {
    /// <summary>
    /// 選擇使用SpriteAnimation,但是iPhone4s stack太大沒辦法使用
    /// 因此有些點使用的話要自己做了,此只適合播放一次 
    /// </summary>
    public class GSpriteAniCtrl : MonoBehaviour {

        public bool _bPlayOnce;
        #region public
        public int mFPS = 30;
        public string mPrefix = string.Empty;
        public int nStartIndex = 1;
        public int nEndIndex = 12;
        public int nPlayTimes = 1;
        public bool bIsSetPrefix;
        public bool bAlwaysPlay;
        public bool bStopPlay;
        public UIAtlas NextAtlas;
        public string NextSprite;
        public bool bNeedChange;
        public bool bReversOnce;
        public bool bStopAtOnce;
        public int nStopAt;
        #endregion
        #region private
        private int _nPlayTimes = 1;
        private UISprite mSprite;
        private float mDelta = 0f;
        private int mIndex = -1;
        public bool mActive = false;
        #endregion
        #region property
        public bool bPlayOnce {
            get {
                return _bPlayOnce;
            }
            set {
                _bPlayOnce = value;
                if (_bPlayOnce) {
                    enabled = true;
                }
            }
        }

        public bool bIsPlayEnd {
            get {
                // True once no run is active and no play-once or stop-at request is pending.
                return !mActive && !bPlayOnce && !bStopAtOnce;
            }
        }

        #endregion
        void Start() {
            RebuildSpriteList();
            if (!bAlwaysPlay && !_bPlayOnce) {
                enabled = false;
            }
        }
        void Update() {
            if (mActive && mSprite != null && Application.isPlaying && mFPS > 0f)
            {
                mDelta += Time.deltaTime;
                float frameTime = 1f / mFPS;
                if (frameTime < mDelta)
                {
                    mDelta = (frameTime > 0) ? mDelta - frameTime : 0;
                    mIndex = mIndex + 1;

                    if (mIndex > nEndIndex)
                    {
                        mIndex = nStartIndex;
                        _nPlayTimes--;
                        // && binds tighter than ||, so this stops in three cases: an explicit
                        // stop; an exhausted count when not looping forever; or a stop at nStopAt
                        // that equals the start frame just wrapped to.
                        if (bStopPlay || !bAlwaysPlay && _nPlayTimes <= 0 || bStopAtOnce && mIndex == nStopAt)
                        {
                            bStopPlay = false;
                            bStopAtOnce = false;
                            // After the swap the frame assignment below still runs, so the sprite
                            // shows the new prefix plus the start frame. E.g. NextSprite "idle_5"
                            // with nStartIndex 1 ends as "idle_1".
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
                        if(bReversOnce)
                        {
                            SetPrefix();
                            // Reverse maps index i to nEndIndex - i + 1, so with frames 1 to 12,
                            // index 1 shows 12 and index 12 shows 1.
                            mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString();
                        }
                        else
                        {
                            SetPrefix();
                            mSprite.spriteName = mPrefix + mIndex.ToString();
                        }
                        // Reversal lasts for one pass only.
                        bReversOnce = false;
                    }
                    else
                    {
                        if (mActive)
                        {
                            SetPrefix();
                            if(bReversOnce)
                            {
                                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString();
                            }
                            else
                            {
                                mSprite.spriteName = mPrefix + mIndex.ToString();
                            }
                        }

                        // Stopping here leaves mIndex on nStopAt, so the next run continues from
                        // nStopAt + 1 unless Reset rewinds it.
                        if (bStopAtOnce && mIndex == nStopAt)
                        {
                            mActive = false;
                            bStopPlay = false;
                            bStopAtOnce = false;
                            mActive = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handling the request here, after Update, restores the play count from nPlayTimes and
        /// clears the flag, so each request is consumed once.
        /// </summary>
        void LateUpdate() {
            if (_bPlayOnce)
            {
                mActive = true;
                _bPlayOnce = false;
                _nPlayTimes = nPlayTimes;
            }
        }
        void RebuildSpriteList()
        {
            if (mSprite == null)
            {
                mSprite = GetComponent<UISprite>();
            }
            mIndex = nStartIndex;
        }
        /// <summary>
        /// Rewinds to nStartIndex and shows that frame, or its reversed counterpart. It needs the
        /// sprite cached by Start, and it keeps the existing prefix unless bIsSetPrefix is set.
        /// </summary>
        public void Reset() {
            if(bIsSetPrefix) {
                SetPrefix();
            }
            if(bReversOnce)
            {
                mIndex = nStartIndex;
                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString();
            }
            else
            {
                mIndex = nStartIndex;
                mSprite.spriteName = mPrefix + mIndex.ToString();
            }
        }        

        /// <summary>
        /// The prefix is everything before the first underscore plus the underscore, e.g. "coin_3"
        /// gives "coin_". A name without one gives an empty prefix, so frames are named by number
        /// alone.
        /// </summary>
        void SetPrefix()
        {
            if (!mSprite.spriteName.Contains("_"))
            {
                mPrefix = string.Empty;
            }
            else
            {
                string[] parts = mSprite.spriteName.Split('_');
                mPrefix = parts[0] + "_";
            }
        }

        public void PlayAni() {
            enabled = true;
            mActive = true;
            bPlayOnce = true;
        }
    }
}
