/*
 * Steps a sprite through a frame animation. SetActiveAnim picks an intro sequence (frames 0–25) or
 * a loop sequence (frames 0–21) by BroState. tick, called by the owner, advances one frame every
 * PlaySpeed calls. When the intro ends, tick switches to the loop sequence and keeps looping.
 * ResetValue hides the sprite and clears all playback state.
 */
using Game48;
using UnityEngine;

namespace Game48
{
    public class Wild_BrotherAnim : MonoBehaviour
    {
        public UISprite m_Sprite;

        /// <summary>
        /// 1 or 2 selects the sprite set. Any other value keeps whatever name was set before, and
        /// ResetValue clears that name to empty.
        /// </summary>
        public int BroState;
        private bool m_isLoop;
        private int m_AnimMaxIndex;
        private bool m_AnimPlay;
        private string m_AnimName = string.Empty;
        private int m_SpriteIndex;
        private int m_iTimer;
        public int PlaySpeed = 2;
        public void tick()
        {
            if (m_AnimPlay)
            {
                m_iTimer++;
                // The equality test needs PlaySpeed to be at least 1. With the default 2, the
                // frame advances every second call.
                if (m_iTimer == PlaySpeed)
                {
                    m_iTimer = 0;
                    m_SpriteIndex++;
                    if (m_SpriteIndex > m_AnimMaxIndex)
                    {
                        m_SpriteIndex = 0;
                        // At the end of the intro it switches to the loop sequence and returns
                        // without drawing. The next frame drawn is therefore loop frame 01.
                        if (m_isLoop == false)
                        {
                            m_isLoop = true;
                            m_AnimMaxIndex = 21;

                            if (BroState == 1)
                            {
                                m_AnimName = "wildcubeloop01_";
                            }
                            else if (BroState == 2)
                            {
                                m_AnimName = "wildcubeloop02_";
                            }
                            return;
                        }
                    }

                    // Pads to two digits. For example, frame 5 gives "_05" and frame 12 gives
                    // "_12".
                    if (m_SpriteIndex < 10)
                    {
                        m_Sprite.spriteName = m_AnimName + "0" + m_SpriteIndex;
                    }
                    else
                    {
                        m_Sprite.spriteName = m_AnimName + m_SpriteIndex;
                    }
                }
            }
        }

        public void SetActiveAnim(bool _Active, bool _IsLoop)
        {
            m_AnimPlay = _Active;

            if (m_AnimPlay == false)
            {
                m_Sprite.alpha = 0.0f;
            }
            else
            {
                m_Sprite.alpha = 1.0f;
            }

            m_isLoop = _IsLoop;

            if (m_isLoop == true)
            {
                m_AnimMaxIndex = 21;

                if (BroState == 1)
                {
                    m_AnimName = "wildcubeloop01_";
                }
                else if (BroState == 2)
                {
                    m_AnimName = "wildcubeloop02_";
                }
            }
            else
            {
                m_AnimMaxIndex = 25;

                if (BroState == 1)
                {
                    m_AnimName = "wildcubein01_";
                }
                else if (BroState == 2)
                {
                    m_AnimName = "wildcubein02_";
                }
            }

            m_SpriteIndex = 0;
            // Draws frame 00 straight away, so the first tick step shows frame 01.
            m_Sprite.spriteName = m_AnimName + "0" + m_SpriteIndex;

            m_iTimer = 0;
        }

        public void ResetValue()
        {
            m_Sprite.alpha = 0.0f;
            m_AnimMaxIndex = 0;
            m_SpriteIndex = 0;
            m_AnimName = string.Empty;
            m_isLoop = false;
            m_AnimPlay = false;
            m_iTimer = 0;
        }
    }
}
