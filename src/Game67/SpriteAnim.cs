/*
 * Plays a frame-by-frame sprite animation by renaming an NGUI UISprite to m_SpriteName plus a
 * two-digit frame index. StartAnim shows the first frame and starts playback. Update then steps
 * one frame every m_TickFrame updates and calls m_SpriteAnimEnd on reaching the callback frame.
 * After m_MaxIndex it either loops back to m_LoopStartIndex or stops, optionally hiding the
 * sprite. StopAnim halts on the current frame.
 */
using UnityEngine;

namespace Game67
{
    public class SpriteAnim : MonoBehaviour
    {
        /// <summary>
        /// 代理人
        /// </summary>
        public delegate void m_delegate();
        public m_delegate m_SpriteAnimEnd;
        public UISprite m_Sprite;

        public float Alpha
        {
            get { return m_Sprite.alpha; }
            set { m_Sprite.alpha = value; }
        }

        /// <summary>
        ///    圖片名稱 (style A -> A_00  style B -> BB_00)
        /// </summary>
        public string m_SpriteName = "";
        private bool m_isLoop = true;
        public int m_TickFrame;                             // 每X幀切換一次畫面
        public int m_MaxIndex = 0;
        public int m_LoopStartIndex = 0;
        private int m_AnimIndex = 0;
        private bool m_isPlaying = false;
        private bool m_isAutoClose = false;
        private int m_Tick;
        /// <summary>
        /// -1 means unset; the first StartAnim replaces it with m_MaxIndex, and it then keeps that
        /// value until SetCallBackIndex changes it, even if m_MaxIndex changes.
        /// </summary>
        private int m_CallBackIndex = -1;
        void Update()
        {
            if (!m_isPlaying) return;

            m_Tick++;
            if (m_Tick >= m_TickFrame)
            {
                m_Tick = 0;
                m_AnimIndex++;
                // Frames run up to m_MaxIndex inclusive: with m_MaxIndex 5, names 00 to 05 are
                // shown, and the step to 6 loops or stops.
                if (m_AnimIndex < (m_MaxIndex + 1))
                {
                    // The "00" format pads to two digits, so frame 7 becomes "07".
                    m_Sprite.spriteName = m_SpriteName + m_AnimIndex.ToString("00");

                    if (m_AnimIndex == m_CallBackIndex)
                    {
                        //CallBack
                        if (m_SpriteAnimEnd != null)
                            m_SpriteAnimEnd();
                    }
                }
                else
                {
                    if (m_isLoop)
                    {
                        // The loop-back frame skips the callback check, so a callback set at
                        // m_LoopStartIndex fires only when that frame is reached by stepping.
                        m_AnimIndex = m_LoopStartIndex;
                        m_Sprite.spriteName = m_SpriteName + m_AnimIndex.ToString("00");
                    }
                    else
                    {
                        m_isPlaying = false;

                        if (m_isAutoClose)
                            m_Sprite.alpha = 0;
                    }
                }
            }
        }

        public void StartAnim(bool _isLoop = true, bool _MakePixelPerfect = true, bool _isAutoClose = false, int _StartIndex = 0, float _SetAlpha = 1f)
        {
            m_AnimIndex = _StartIndex;
            m_isPlaying = true;
            m_isLoop = _isLoop;
            m_isAutoClose = _isAutoClose;
            m_Sprite.spriteName = m_SpriteName + m_AnimIndex.ToString("00");
            if (_MakePixelPerfect) m_Sprite.MakePixelPerfect();

            if (m_CallBackIndex == -1)
                m_CallBackIndex = m_MaxIndex;

            m_Sprite.alpha = _SetAlpha;
        }

        public void SetCallBackIndex(int _CallBackIndex)
        {
            m_CallBackIndex = _CallBackIndex;
        }

        public void StopAnim(float _SetAlpha = 0f)
        {
            this.m_Sprite.alpha = _SetAlpha;
            this.m_isPlaying = false;
        }


    }
}
