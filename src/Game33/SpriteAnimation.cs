/*
 * Plays frame-by-frame sprite swaps on a UISprite for a wild or chest effect, building each sprite
 * name from a base name plus a frame number. playAnimation sets the frame range and shows the
 * first frame, and Update advances one frame every second call. onFinished then restores or
 * replaces the sprite and runs the caller's callback once. playWild turns an icon into the wild
 * frames and ends on a target icon, stopWild runs them backwards to the saved sprite, and
 * playChest loops until stopChest.
 */
using UnityEngine;

namespace Game33
{
    public class SpriteAnimation : MonoBehaviour
    {
        public enum eAnimationType
        {
            eWild,
            eChest,
        }

        public enum ePlayStyle
        {
            eOnce,
            eLoop,
            eReversOnce,
        }

        public eAnimationType m_AniType;

        public ePlayStyle m_PlayStyle;

        private bool m_bPlay = false;

        private int m_nNowFrame;

        private UISprite m_Sprite;

        public string m_sIconName = string.Empty;

        public string m_sWildName = "wild";

        public string m_sChestName = "chest";

        private string m_sName = string.Empty;

        /// <summary>
        /// Sprite shown before a forward wild or any chest animation started; reset and the end of
        /// a reverse wild put it back.
        /// </summary>
        private string m_sOriSpriteName = string.Empty;

        /// <summary>
        /// For eReversOnce, m_nStart is the higher frame and m_nEnd the lower one.
        /// </summary>
        private int m_nStart = 1;

        private int m_nEnd = 8;

        /// <summary>
        /// Update calls since the last frame change; a frame advances when it reaches 2.
        /// </summary>
        private float m_fTime = 0;

        /// <summary>
        /// Icon index shown when a forward wild animation ends.
        /// </summary>
        private int m_nTargetIndex;

        private EndCallBack m_EndCallBack;

        public delegate void EndCallBack();

        void Awake()
        {
            m_Sprite = this.GetComponent<UISprite>();
            m_nStart = 1;
            m_nNowFrame = m_nStart;
        }

        /// <summary>
        /// Worked chest eOnce case: frames run 1 to 8 and playAnimation shows frame 1. Every second
        /// call advances a frame, so frame 8 shows after 14 calls, and the 16th call finds 9, stops
        /// and calls onFinished.
        /// </summary>
        void Update()
        {
            if(m_bPlay)
            {
                m_fTime++;
                if (m_fTime == 2)
                {
                    switch (m_PlayStyle)
                    {
                        case ePlayStyle.eOnce:
                            m_nNowFrame++;
                            m_fTime = 0;
                            if (m_nNowFrame > m_nEnd)
                            {
                                m_nNowFrame = m_nStart;
                                m_bPlay = false;
                                onFinished();
                            }
                            else
                            {
                                m_Sprite.spriteName = m_sName + m_nNowFrame;
                            }
                            break;
                        // Loop wraps back to m_nStart and never finishes on its own.
                        case ePlayStyle.eLoop:
                            m_nNowFrame++;
                            m_fTime = 0;
                            if (m_nNowFrame > m_nEnd)
                            {
                                m_nNowFrame = m_nStart;
                            }
                            m_Sprite.spriteName = m_sName + m_nNowFrame;
                            break;
                        // Counts down, for wild from 7 to 1, and stops once the frame drops below
                        // 1.
                        case ePlayStyle.eReversOnce:
                            m_nNowFrame--;
                            m_fTime = 0;
                            if (m_nNowFrame < m_nEnd)
                            {
                                m_nNowFrame = m_nStart;
                                m_bPlay = false;
                                onFinished();
                            }
                            else
                            {
                                m_Sprite.spriteName = m_sName + m_nNowFrame;
                            }
                            break;
                    }
                }
            }
        }

        public void setTargetIndex(int index)
        {
            m_nTargetIndex = index;
        }

        /// <summary>
        /// Replaces any running animation and its callback; the first frame is shown at once and
        /// resized by MakePixelPerfect.
        /// </summary>
        public void playAnimation(eAnimationType type, ePlayStyle playStyle, EndCallBack endCallBack)
        {
            m_bPlay = true;
            m_AniType = type;
            m_PlayStyle = playStyle;
            m_EndCallBack = endCallBack;

            switch (m_AniType)
            {
                case eAnimationType.eWild:
                    m_sName = m_sWildName;
                    switch (m_PlayStyle)
                    {
                        // Only the forward wild saves the current sprite, so a later reverse run
                        // restores the icon that showed before the wild began.
                        case ePlayStyle.eOnce:
                            m_sOriSpriteName = m_Sprite.spriteName;
                           
                            m_nStart = 1;
                            m_nEnd = 7;
                            break;
                        case ePlayStyle.eLoop:
                            m_nStart = 1;
                            m_nEnd = 7;
                            break;
                        case ePlayStyle.eReversOnce:
                            m_nStart = 7;
                            m_nEnd = 1;
                            break;
                    }
                    break;
                case eAnimationType.eChest:
                    m_sOriSpriteName = m_Sprite.spriteName;
                    m_sName = m_sChestName;
                    switch (m_PlayStyle)
                    {
                        case ePlayStyle.eOnce:
                            
                            m_nStart = 1;
                            m_nEnd = 8;
                            break;
                        case ePlayStyle.eLoop:
                            m_nStart = 1;
                            m_nEnd = 8;
                            break;
                        case ePlayStyle.eReversOnce:
                            m_nStart = 8;
                            m_nEnd = 1;
                            break;
                    }
                    break;
            }
            m_nNowFrame = m_nStart;
            m_Sprite.spriteName = m_sName + m_nNowFrame;

            m_Sprite.MakePixelPerfect();
        }

        /// <summary>
        /// Stops playback, shows the saved original sprite and sets the base name back to
        /// m_sIconName.
        /// </summary>
        public void reset()
        {
            m_sName = m_sIconName;
            m_Sprite.spriteName = m_sOriSpriteName;
            m_Sprite.MakePixelPerfect();
            m_bPlay = false;
        }

        /// <summary>
        /// A forward wild ends on the target icon's sprite, a reverse wild restores the saved
        /// sprite and clears the target, and a chest calls reset; a wild loop changes nothing here.
        /// </summary>
        void onFinished()
        {
            switch (m_AniType)
            {
                case eAnimationType.eWild:
                    switch (m_PlayStyle)
                    {
                    case ePlayStyle.eOnce:
                        m_Sprite.spriteName = IconSource.getSpriteName(m_nTargetIndex);
                        break;
                    case ePlayStyle.eReversOnce:
                        m_Sprite.spriteName = m_sOriSpriteName;
                        m_nTargetIndex = 0;
                        break;
                    }
                    break;
                case eAnimationType.eChest:
                    reset();                    
                    break;
            }
            if (m_EndCallBack != null)
            {
                EndCallBack callBack = m_EndCallBack;
                // Cleared before the call, so a callback that starts a new animation with its own
                // callback keeps it.
                m_EndCallBack = null;
                callBack();
            }
        }

        public void playChest()
        {
            playAnimation(eAnimationType.eChest, ePlayStyle.eLoop, null);
        }

        /// <summary>
        /// Drops the callback first so that stopping runs none, then applies the finish step for
        /// the current animation type.
        /// </summary>
        public void stopChest()
        {
            m_EndCallBack = null;
            onFinished();
        }

        /// <summary>
        /// The target index is set before playing so that onFinished can show it.
        /// </summary>
        public void playWild(int index, EndCallBack endCallBack)
        {
            m_nTargetIndex = index;
            playAnimation(eAnimationType.eWild, ePlayStyle.eOnce, endCallBack);
        }

        /// <summary>
        /// Runs the wild frames backwards from 7 and ends on the sprite saved by playWild.
        /// </summary>
        public void stopWild(EndCallBack endCallBack)
        {
            playAnimation(eAnimationType.eWild, ePlayStyle.eReversOnce, endCallBack);
        }
    }
}
