/*
 * Flip-book animation for an NGUI UISprite. The frames are sprites named with a prefix plus a
 * number from nStartIndex to nEndIndex, advanced at mFPS using accumulated frame time. The
 * component starts disabled unless bAlwaysPlay or bPlayOnce is set. Setting bPlayOnce true enables
 * it, and the next LateUpdate turns that request into an active run of nPlayTimes loops. Update
 * advances mIndex and counts finished loops. When a stop condition is met, it can swap to
 * NextAtlas/NextSprite before going idle.
 */
using UnityEngine;

namespace Valravik {
    /// <summary>
    /// Sprite圖片動畫控制腳本
    /// </summary>
    public class GSpriteAniCtrl : MonoBehaviour {
        //組件屬性.
        public int mFPS = 30;
        public string mPrefix = string.Empty;
        public int nStartIndex = 1;
        public int nEndIndex = 12;
        public int nPlayTimes = 1; // 全域設定播放次數

        /// <summary>
        /// Raw play request, consumed and cleared in LateUpdate.
        /// </summary>
        public bool _bPlayOnce;//是否播放1次. 1代表true, 0代表false.
        public bool bIsSetPrefix = false;
        public bool bAlwaysPlay = false;//是否常駐
        public bool bStopPlay = false; //讓迴圈無法繼續跑，以停下.

        public UIAtlas NextAtlas;//下一個圖集
        public string NextSprite;//下張圖片
        public bool bNeedChange;

        /// <summary>
        /// Loops left in the current run, reloaded from nPlayTimes when a run starts or the sprite
        /// is swapped.
        /// </summary>
        private int _nPlayTimes = 1; // 每次動畫都要是一樣的

        public bool bReversOnce;
        public bool bStopAtOnce;
        /// <summary>
        /// Frame index at which a bStopAtOnce run halts.
        /// </summary>
        public int nStopAt;

        // === 無限連接 === //
        public bool isContinuous;

        // === 0123換成prefix_1/13/19 === //
        public bool isNoStartIndex;

        //Call By Code.
        public bool bPlayOnce {
            get {
                return _bPlayOnce;
            }
            set {
                _bPlayOnce = value;
                if (_bPlayOnce)
                {
                    enabled = true;
                }
            }
        }

        //判定是否播放完成.
        public bool bIsPlayEnd {
            get {
                // True only when no run is active, no play request is pending and no stop-at is
                // armed.
                if (!this.mActive && !this.bPlayOnce && !bStopAtOnce)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        //Sprite 圖片載入.
        private UISprite mSprite;

        //Private:
        private float mDelta = 0f;
        private int mIndex = 0;
        private bool mActive = false;

        void Start() {
            RebuildSpriteList();

            // Unless bAlwaysPlay or bPlayOnce is set, stays disabled until bPlayOnce switches it on.
            if (!bAlwaysPlay && !_bPlayOnce) {
                //強制關閉.
                enabled = false; 
            }
        }

        void Update() {
            //判定顯示，正常動態顯示：
            if (mActive) {
                if (mSprite != null && mFPS > 0f) {
                    mDelta += Time.deltaTime;
                    float rate = 1f / mFPS;
                    // Advances at most one frame per Update and carries the remainder. At mFPS 30
                    // the rate is about 0.0333 s, so a 0.05 s frame advances once and keeps about
                    // 0.0167 s.
                    if (rate < mDelta) {
                        mDelta = (rate > 0f) ? mDelta - rate : 0f;
                        // Wraps from past nEndIndex back to nStartIndex and counts one loop. With
                        // start 1, end 12 and nPlayTimes 1, the wrap after frame 12 ends the run.
                        if (++mIndex > nEndIndex) {
                            mIndex = nStartIndex;
                            //_nPlayTimes:每次動畫的播放次數，動畫跑完後-1.

                            _nPlayTimes--;
                            // Stops when bStopPlay is raised, when a non-permanent run has used
                            // its loops, or when the stop-at frame equals the start index. A
                            // pending sprite change is applied first and always ends the run;
                            // otherwise isContinuous keeps it going.
                            if (bStopPlay || 
                                ((!bAlwaysPlay && _nPlayTimes <= 0) || (bStopAtOnce && mIndex == nStopAt))) {
                                bStopPlay = false;
                                bStopAtOnce = false;
                                // SetPrefix runs after NextSprite is assigned, so the prefix comes
                                // from the new sprite's name.
                                if (bNeedChange && (NextSprite != null) && (NextAtlas != null)) {
                                    _nPlayTimes = nPlayTimes;
                                    mSprite.atlas = NextAtlas;
                                    mSprite.spriteName = NextSprite;
                                    SetPrefix();
                                    bNeedChange = false;
                                    mActive = false;
                                    enabled = false;
                                    bReversOnce = false;

                                } else if (isContinuous == false) {
                                    mActive = false;
                                    enabled = false;
                                }
                            }
                            
                            //播放最後一張結束後是否停留?
                            if (bReversOnce) {
                                SetPrefix();
                                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1);
                            }else if (isNoStartIndex == false) {
                                SetPrefix();
                                mSprite.spriteName = mPrefix + mIndex.ToString();
                            }
                            
                            bReversOnce = false;
                            
                            return;
                        } else if (mActive) {//==== 可能最後一張結束後會停留 ====
                            // The prefix is re-derived from the current sprite name on every step
                            // before the next name is built.
                            SetPrefix();
                            if (bReversOnce) {
                                mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1);
                            } else {
                                mSprite.spriteName = mPrefix + mIndex.ToString();
                            }
                        }
                        // Halts on the stop-at frame without disabling the component, so Update
                        // keeps running but does nothing while mActive is false.
                        if (bStopAtOnce && mIndex == nStopAt) {
                            bStopPlay = false;
                            bStopAtOnce = false;
                            mActive = false;
                            return;
                        }
                    }
                }
            }
        }

        //Call By Code.
        void LateUpdate() {
            // Because this runs after Update, the first frame change happens on the following
            // Update.
            if (_bPlayOnce) {
                mActive = true;
                _bPlayOnce = false;
                _nPlayTimes = nPlayTimes;
            }
        }

        /// <summary>
        /// 於Start()被呼叫.
        /// </summary>
        public void RebuildSpriteList() {
            // Caches the UISprite; Update does nothing while it is null.
            if (mSprite == null) {
                mSprite = GetComponent<UISprite>();
            }
            mIndex = nStartIndex;
        }

        public void Reset() {
            if (bIsSetPrefix) {
                SetPrefix();
            }
            isNoStartIndex = false;
            mIndex = nStartIndex;
            if (bReversOnce) {//設定倒轉圖片.
                if (mSprite != null) {
                    mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1);
                } else if (mSprite != null) {
                    mSprite.spriteName = mPrefix + mIndex;
                }
            }
        }

        private void SetPrefix() {
            // Keeps the text before the first underscore plus an underscore, so "fire_07" gives
            // "fire_" and "a_b_03" gives "a_". A name without an underscore gives an empty prefix.
            if (mSprite.spriteName.Contains("_")) {
                string[] str = mSprite.spriteName.Split(new char[] { '_' });
                mPrefix = str[0] + '_';
            } else {
                mPrefix = string.Empty;
            }
        }
    }
}
