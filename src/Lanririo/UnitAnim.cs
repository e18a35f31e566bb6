/*
 * Plays a symbol or effect frame animation on a UISprite and can report a chosen frame through
 * onAnimOver. SetAnimState(true, ...) picks the name prefix, pass count, callback frame and
 * callback state from the icon index and action. It then shows frame 00 and starts playback, and
 * Update advances one frame every m_PlayTick calls. After the last pass it calls
 * SetAnimState(false, 999), which hides the sprite.
 */
using UnityEngine;

namespace Lanririo
{
    public class UnitAnim : MonoBehaviour
    {
        public UISprite m_Sprite;
        //動畫最大格數
        public int m_AnimMaxIndex;
        //動畫撥放的圖片名稱.
        public string m_SpriteName = string.Empty;
        //影格速度.
        public int m_PlayTick = 2;

        //判斷是否以播放捲軸動畫
        private bool m_isPlay = false;
        //是否有Callback
        private bool m_isCallBack = false;
        //動畫播放Callback當時候的影格Index
        private int m_CallBackIndex = 0;
        //當前捲軸動畫狀態
        private string m_CallBackState = string.Empty;
        //動畫播放次數
        public int m_PlayTime = 1;
        //ICon的Index
        private int m_IconIndex = 0;
        //影格Index
        private int m_SpriteIndex = 0;
        //影格時間.
        private int m_iTimer = 0;
        //動畫撥放結束的Callback.
        public delegate void m_delegate(string _State);
        public m_delegate onAnimOver;

        void Update()
        {
            if (!m_isPlay)
            {
                return;
            }
            m_iTimer++;
            if (m_iTimer == m_PlayTick)
            {
                m_iTimer = 0;

                if (m_isCallBack)
                {
                    // The check runs before the frame advances, so the callback comes one tick
                    // after frame m_CallBackIndex is shown, and only on the final pass (m_PlayTime
                    // 1). A callback index above m_AnimMaxIndex never fires.
                    if (m_SpriteIndex == m_CallBackIndex)
                    {
                        if (m_PlayTime == 1)
                        {
                            if (onAnimOver != null)
                            {
                                onAnimOver(m_CallBackState);
                            }
                        }
                    }
                }
                if (m_SpriteIndex >= m_AnimMaxIndex)
                {
                    // Each extra pass restarts at frame 00 and counts down. "BonusIcon" sets 2
                    // passes, so its callback fires at frame 14 of the second pass.
                    if (m_PlayTime > 1)
                    {
                        m_PlayTime--;
                        m_SpriteIndex = 0;
                        m_Sprite.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
                    }
                    else
                    {
                        SetAnimState(false, 999);
                    }
                }
                else
                {
                    m_SpriteIndex++;
                    if (m_CallBackState == "ExplodeEffect")
                    {
                        if (m_SpriteIndex == 14)
                        {
                            m_Sprite.spriteName = m_SpriteName + 14;
                        }
                        else
                        {
                            m_Sprite.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
                        }
                    }
                    else
                    {
                        m_Sprite.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
                    }
                }
            }
        }


        public void SetAnimState(bool _Active, int _IconIndex = 999, bool _isCallBack = false, string _Action = "Normal")
        {
            // Deactivating skips the setup below, so the prefix, pass count and callback index
            // keep their last values.
            m_isPlay = _Active;
            if (m_isPlay)
            {
                m_isCallBack = _isCallBack;
                m_Sprite.alpha = 1;
                m_SpriteIndex = 0;
                // Indices below 100 are symbols. Icon 7 with "Normal" plays from "symbol07_00" and
                // reports "StartExplode" at frame 10. An action not listed here keeps the previous
                // prefix, pass count and callback settings.
                m_IconIndex = _IconIndex;
                //設定ICon動畫
                //是一般Icon
                if (m_IconIndex < 100)
                {
                    //設定Bonus的動畫
                    if (_Action == "BonusIcon")
                    {
                        m_PlayTime = 2;
                        m_CallBackIndex = 14;
                        m_CallBackState = "BonusIcon";
                        m_SpriteName = "symbol" + m_IconIndex.ToString("00") + "_e_";
                    }
                    else if (_Action == "RainbowWild_Icon")
                    {
                        m_PlayTime = 1;
                        m_CallBackIndex = 9;
                        m_CallBackState = "RainbowWild_Icon";
                        m_SpriteName = "symbol" + m_IconIndex.ToString("00") + "_i_";
                    }
                    else if (_Action == "RainbowWild_Effect")
                    {
                        m_PlayTime = 1;
                        m_CallBackIndex = 8;
                        m_CallBackState = "RainbowWild_Effect";
                        m_SpriteName = "symbol" + m_IconIndex.ToString("00") + "_e_";
                    }
                    else if (_Action == "Normal")
                    {
                        m_PlayTime = 1;
                        m_CallBackIndex = 10;
                        m_CallBackState = "StartExplode";
                        m_SpriteName = "symbol" + m_IconIndex.ToString("00") + "_";
                    }
                }
                else
                {
                    // Indices of 100 and up are effects. 999 plays "erase_" frames and reports
                    // "ExplodeEffect". 888 plays "frame_" with an empty state. Any other value
                    // keeps the previous prefix.
                    m_PlayTime = 1;
                    m_CallBackIndex = 14;
                    m_CallBackState = string.Empty;
                    if (_IconIndex == 999)
                    {
                        m_SpriteName = "erase_";
                        m_CallBackState = "ExplodeEffect";
                    }
                    else if (_IconIndex == 888)
                    {
                        m_SpriteName = "frame_";
                    }
                }
                m_Sprite.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
                // Resizes the widget to the size of the first frame's sprite.
                m_Sprite.MakePixelPerfect();
            }
            else
            {
                m_isCallBack = false;
                m_Sprite.alpha = 0;
            }
        }
    }
}
