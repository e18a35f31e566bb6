/*
 * Animates a UISprite by switching its sprite name to a base name plus a two-digit frame index,
 * advancing the index every m_nDelay frames. Play picks the stage from the animation type and
 * loads that stage's name and index range. Update advances the frames. When the index passes the
 * end, CheckAniEnd decides whether to stop, restart the loop, or move from the start clip to the
 * loop clip.
 */
using System;
using UnityEngine;

namespace Elveria {
    public class SpriteAnimation : MonoBehaviour {
        public enum eAniType {
            eStartOnce,      //启动播放一次
            eLoop,           //循环播放
            eStartAndLoop,   //启动播放一次，然后循环播放
        }

        enum eStage {
            eStart,  //进入循环成功播放前的执行前状态
            eLoop,   //循环成功播放状态
        }

        public delegate void onFinished();
        public onFinished m_onFinished;

        #region Member
        public eAniType m_AniType;

        UISprite            m_sprAni;

        public string       m_sStartAnimationName       = "";
        public string       m_sLoopAnimationName        = "";

        public int          m_nStartAnimationStartIndex;
        public int          m_nStartAnimationEndIndex;
        public int          m_nLoopAnimationStartIndex;
        public int          m_nLoopAnimationEndIndex;

        int m_nIndex;
        int m_nTick;
        /// <summary>
        /// Frames each image is held during steady play. After Play, the first image is held one
        /// frame longer, because m_nTick starts at 0 rather than 1.
        /// </summary>
        public int m_nDelay                     = 2;

        int m_nStartIndex;
        int m_nEndIndex;
        String m_sAnimationName = "";

        eStage m_Stage;

        /// <summary>
        /// start阶段结束进入loop时，true从loop的下一帧开始播放，false从loop的第一帧开始播放
        /// 仅对eStartAndLoop有效
        /// </summary>
        public bool m_bStartToLoopPlayNext;

        bool    m_bPlay;
        /// <summary>
        /// When true, OnEnable restarts the animation every time the object is enabled.
        /// </summary>
        public bool m_bEnablePlay;
        /// <summary>
        /// Set by StopAndPlayEnd. Only the loop stage of eStartAndLoop reads it, stopping once the
        /// current cycle ends. Stop and Play clear it.
        /// </summary>
        bool m_bPlayEnd;
        #endregion

        #region MonoBehaviour
        void Awake() {
            if (m_sprAni == null) {
                m_sprAni = this.GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// Awake does not run while the GameObject is inactive, so this lets managers bind the
        /// sprite before calling Show, Hide or Play.
        /// </summary>
        public void OnStartInit()
        {
            m_sprAni = GetComponent<UISprite>();
        }

        void OnEnable() {
            if (m_bEnablePlay) {
                Play();
            }
        }
        #endregion

        #region public function//
        /// <summary>
        /// Restarts from the first frame of the start clip, or of the loop clip for eLoop, and
        /// shows that frame at once. It does not change alpha, so a hidden sprite also needs Show.
        /// </summary>
        public void Play() {
            m_bPlay = true;
            m_bPlayEnd = false;
            m_nTick = 0;
            if (m_AniType == eAniType.eStartOnce) {
                m_Stage = eStage.eStart;
            } else if (m_AniType == eAniType.eLoop) {
                m_Stage = eStage.eLoop;
            } else if (m_AniType == eAniType.eStartAndLoop) {
                m_Stage = eStage.eStart;
            }
            SetAniData();
        }

        public void Show()
        {
            m_sprAni.alpha = 1f;
        }

        public void Hide()
        {
            m_sprAni.alpha = 0f;
        }

        /// <summary>
        /// Freezes on the current image without hiding or resetting it.
        /// </summary>
        public void Stop()
        {
            m_bPlay = false;
            m_bPlayEnd = false;
        }

        public void StopAndPlayEnd()
        {
            m_bPlayEnd = true;
        }
    
        void Update() {
            if (!m_bPlay) {
                return;
            }
            if (m_nTick == m_nDelay) {
                m_nTick = 0;
                m_nIndex++;
                // The end frame is held for a full delay before this check, and the out-of-range
                // index is never drawn. For eStartOnce, the sprite stays on the end frame after
                // stopping.
                if (m_nIndex > m_nEndIndex) {
                    CheckAniEnd();
                    return;
                }
                // ToString("00") pads to at least two digits: base "Fx" with index 7 gives "Fx07",
                // and with index 12 gives "Fx12".
                m_sprAni.spriteName = m_sAnimationName + m_nIndex.ToString("00");
            }
            m_nTick++;
        }
        #endregion

        #region private function//
        private void SetAniData(bool setLoopPlayNext = false) {
            if (m_Stage == eStage.eStart) {
                SetStartAniData();
            } else if (m_Stage == eStage.eLoop) {
                SetLoopAniData(setLoopPlayNext);
            }
        }
        private void CheckAniEnd() {
            if (m_AniType == eAniType.eStartOnce) {
                m_bPlay = false;
                if (m_onFinished != null) {
                    m_onFinished();
                }
            }
            // For eLoop the stage is always eLoop, so this restarts at the loop start index and
            // ignores m_bPlayEnd.
            if (m_AniType == eAniType.eLoop) {
                SetAniData();
            }
            if (m_AniType == eAniType.eStartAndLoop) {
                if (m_Stage == eStage.eStart) {
                    m_Stage = eStage.eLoop;
                    SetAniData(m_bStartToLoopPlayNext);
                } else if (m_Stage == eStage.eLoop) {
                    if (m_bPlayEnd) {
                        Stop();
                    }
                    else {
                        SetAniData();
                    }
            }
        }
        }
        private void SetStartAniData() {
            m_sAnimationName = m_sStartAnimationName;

            m_nStartIndex = m_nStartAnimationStartIndex;
            m_nEndIndex = m_nStartAnimationEndIndex;

            m_nIndex = m_nStartIndex;

            m_sprAni.spriteName = m_sAnimationName + m_nIndex.ToString("00");
        }
        private void SetLoopAniData(bool playNext) {
            m_sAnimationName = m_sLoopAnimationName;
        
            m_nStartIndex = m_nLoopAnimationStartIndex;
            m_nEndIndex = m_nLoopAnimationEndIndex;
        
            if (playNext) {
                m_nIndex = m_nStartIndex + 1;
            }
            else {
                m_nIndex = m_nStartIndex;
            }
            // This matches the value Update leaves right after advancing, so the first loop image
            // is held for the same m_nDelay frames as the rest.
            m_nTick = 1;

            m_sprAni.spriteName = m_sAnimationName + m_nIndex.ToString("00");
        }
        #endregion
    }
}
