/*
 * Plays a numbered sprite sequence on one UISprite, advancing one image every m_TickFrame Update
 * calls and either stopping on the last image or looping. Play shows the first image and resets
 * the counters. Update builds each sprite name from the base name, an optional type string, the
 * separator and a two-digit index, and calls m_FrameAnimEnd each time the sequence runs out. When
 * sound is enabled, one specific base name also plays sound 14 at the start and on each loop.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;


namespace Game54
{
    public class FrameAnim : MonoBehaviour
    {
        public delegate void m_delegate();

        public m_delegate m_FrameAnimEnd;

        public UISprite m_Sprite;
        public int m_StartIndex;        // 起始圖檔
        public int m_MaxIndex;          // 最大圖檔
        int m_TotalIndex;
        bool m_isPlaySound = false;

        public bool m_IsLoop;
        public int m_TickFrame;        // 幾幀切換下一張
        int m_PlayIndex = 0;
        int m_Timer;
        public bool m_IsPlay = false;   // 播放開關
        public string m_Spritename = string.Empty;
        string m_SpriteType = string.Empty;
        public string m_UnderLine = "_";

        void Start()
        {
            // Counts images from m_StartIndex. Starting at 1 with max 9 gives 9 images (01 to 09);
            // any other start adds one, so starting at 0 with max 9 gives 10 images (00 to 09).
            if (m_StartIndex == 1)
            {
                m_TotalIndex = m_MaxIndex;
            }
            else
            {
                m_TotalIndex = m_MaxIndex + 1;
            }
        }


        void Update()
        {
            if (!m_IsPlay)
            {
                return;
            }
            m_Timer++;

            if (m_Timer == m_TickFrame)
            {
                m_Timer = 0;

                // The index is advanced before the check, so with 10 images the ticks show 01 to
                // 09 after the 00 that Play shows, and the tenth tick ends the sequence.
                m_PlayIndex++;
                if (m_PlayIndex < m_TotalIndex)
                {

                    m_Sprite.spriteName = m_Spritename + m_SpriteType + m_UnderLine + (m_StartIndex + m_PlayIndex).ToString("00");

                }
                else
                {
                    // A non-looping run leaves the last image visible; only Stop hides it.
                    if (!m_IsLoop)
                    {
                        m_IsPlay = false;
                    }
                    else
                    {
                        m_PlayIndex = 0;
                        m_Sprite.spriteName = m_Spritename + m_SpriteType + m_UnderLine + (m_StartIndex + m_PlayIndex).ToString("00");
                        if (m_isPlaySound) 
                        {
                            if(m_Spritename == "icon_BG_words_00")
                            {
                                GameMain.GetInstance.m_SoundMgr.PlaySound(14);
                            }
                        }
                    }

                    // Fires on every pass, so a looping animation reports each lap and never stops
                    // by itself.
                    if (m_FrameAnimEnd != null)
                    {
                        m_FrameAnimEnd();
                    }
                }
            }
        }

        public void Play(bool _isPlaySound = false)
        {
            m_Timer = 0;
            m_IsPlay = true;
            m_PlayIndex = 0;
            m_SpriteType = string.Empty;
            m_Sprite.spriteName = m_Spritename + m_SpriteType + m_UnderLine + (m_StartIndex + m_PlayIndex).ToString("00");
            m_Sprite.MakePixelPerfect();
            m_Sprite.alpha = 1;
            m_isPlaySound = _isPlaySound;
            if(m_isPlaySound)
            {
                if (m_Spritename == "icon_BG_words_00")
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(14);
                }
            }

        }

        public void SetIsPlaySound(bool _isPlaySound)
        {
            m_isPlaySound = _isPlaySound;
        }

        /// <summary>
        /// Puts the type number between the base name and the separator, so type 2 at index 3 gives
        /// a name ending in 2_03. The sound flag is left as it was.
        /// </summary>
        public void Play(int _type)
        {
            m_Timer = 0;
            m_IsPlay = true;
            m_PlayIndex = 0;
            m_SpriteType = _type.ToString();
            m_Sprite.spriteName = m_Spritename + m_SpriteType + m_UnderLine + (m_StartIndex + m_PlayIndex).ToString("00");
            m_Sprite.MakePixelPerfect();
            m_Sprite.alpha = 1;
        }
        public void Stop(bool _isPlaySound = false)
        {
            m_IsPlay = false;
            m_Sprite.alpha = 0;
            m_isPlaySound = _isPlaySound;
        }

        public bool isPlaying()
        {
            return m_IsPlay;
        }
    }
}
