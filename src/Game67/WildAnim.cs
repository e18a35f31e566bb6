/*
 * Plays a wild-symbol effect from two SpriteAnim sequences and a frame sprite. PlayWildAnim starts
 * m_WildNormal once, with its callback at frame 3. That callback starts m_WildAdd and moves
 * m_WildNormal's callback to frame 34, which raises m_WildAnimEnd. Meanwhile, Update fades
 * m_WildFrameAdd in and out over 30 frames.
 */
using UnityEngine;

namespace Game67
{
    public class WildAnim : MonoBehaviour
    {
        /// <summary>
        /// 代理人
        /// </summary>
        public delegate void m_delegate();

        public m_delegate m_WildAnimEnd;
        public SpriteAnim m_WildNormal;
        public SpriteAnim m_WildAdd;
        public UISprite m_WildFrameAdd;

        private bool m_isPlaying;
        private int m_Tick;
        /// <summary>
        /// 回復到初始狀態
        /// </summary>
        public void ResetWildAnim()
        {
            this.m_WildNormal.StopAnim();
            this.m_WildAdd.StopAnim();
            this.m_WildFrameAdd.alpha = 0f;
        }

        public void PlayWildAnim()
        {
            m_WildNormal.m_SpriteAnimEnd = StartPlayWildAdd;
            // SetCallBackIndex persists across runs, so this puts the callback back to 3 after
            // StartPlayWildAdd left it at 34.
            m_WildNormal.SetCallBackIndex(3);
            this.m_WildFrameAdd.alpha = 0f;
            this.m_WildNormal.StartAnim(false, true, true);
            m_Tick = 0;
            m_isPlaying = true;
        }

        void StartPlayWildAdd()
        {
            this.m_WildAdd.StartAnim(false, true, true);
            m_WildNormal.m_SpriteAnimEnd = new SpriteAnim.m_delegate(WildAnimEnd);
            // m_WildAnimEnd fires only if m_WildNormal's frames reach index 34.
            m_WildNormal.SetCallBackIndex(34);
        }

        void WildAnimEnd()
        {
            if (m_WildAnimEnd != null)
                m_WildAnimEnd();
        }

        void Update()
        {
            if (!m_isPlaying) return;

            m_Tick++;
            // Ticks 2 to 9 add 0.11 each, 0.88 in all, and tick 10 sets 1. Alpha then holds
            // through tick 20, ticks 21 to 29 remove 0.9 in total, and tick 30 sets 0 and stops.
            if (m_Tick >= 2 && m_Tick < 10)
            {
                m_WildFrameAdd.alpha += 0.11f;
            }
            else if (m_Tick == 10)
            {
                m_WildFrameAdd.alpha = 1f;
            }

            else if (m_Tick >= 21 && m_Tick < 30)
            {
                m_WildFrameAdd.alpha -= 0.1f;
            }
            else if (m_Tick == 30)
            {
                m_Tick = 0;
                m_isPlaying = false;
                m_WildFrameAdd.alpha = 0f;
            }
        }

    }
}
