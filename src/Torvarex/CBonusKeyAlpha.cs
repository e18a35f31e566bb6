/*
 * Fades the UISprite on this object, as one step per Update eased with SmoothStep, with a default
 * of 15 steps. A completed fade-in leads straight into a fade-out, so one PlayFadeIn makes a
 * flash: alpha rises to 1 and falls back to 0, then the component goes idle.
 */
using UnityEngine;

namespace Torvarex
{
    public class CBonusKeyAlpha : MonoBehaviour
    {
        private UISprite m_Sprite;

        private int iAlphaState; // 輪盤圖面的Alpha 0無作用 1淡入 2淡出
        private bool IsbPlay;
        private float alphaTick;// 圖面淡入淡出時間計算
        private float alphaClamp; // 輪盤圖面的Alpha 透明度的最佳化數值
        public float alphaDuration = 15.0f;	// 淡入淡出時間(60為1秒)

        //初始化
        private void Awake()
        {
            m_Sprite = gameObject.GetComponent<UISprite>();
        }

        /// <summary>
        /// Sets alpha at once and replaces the step count used by the next fade.
        /// </summary>
        public void setAlphaPlayTime(float alpha, int time)
        {
            m_Sprite.alpha = alpha;
            alphaDuration = time;
        }

        public void PlayFadeIn(bool b = false)
        {
            // Alpha is forced to 0, so a key that is already lit restarts from dark instead of
            // continuing.
            alphaTick = 0;
            alphaClamp = 0;
            m_Sprite.alpha = 0;
            iAlphaState = 1;
            IsbPlay = true;
        }

        public void PlayFadeOut()
        {
            // Alpha is left as it is. The first step jumps onto the curve near 1, and if alpha is
            // already 0 the next frame ends the fade.
            alphaTick = 0;
            alphaClamp = 0;
            iAlphaState = 2;
            IsbPlay = true;
        }

        public void reset()
        {
            m_Sprite.alpha = 0f;
        }

        /// <summary>
        /// Only sets the value; a fade in progress overwrites it on the next frame.
        /// </summary>
        public void setAlpha1(){
            m_Sprite.alpha = 1f;
        }

        public float getSpriteAlpha()
        {
            return m_Sprite.alpha;
        }

        private void Update()
        {
            if (IsbPlay == true)
            {
                if (iAlphaState == 1)
                {
                    // With duration 15, tick 15 reaches alpha 1. The next frame calls PlayFadeOut,
                    // which resets the tick. Fifteen more frames bring alpha to 0, and one more
                    // frame goes idle.
                    if (m_Sprite.alpha == 1f)
                    {
                        PlayFadeOut();
                        return;
                    }
                    alphaTick++;
                    alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                    m_Sprite.alpha = Mathf.SmoothStep(0, 1, alphaClamp);
                }
                else if (iAlphaState == 2)
                {
                    if (m_Sprite.alpha == 0f)
                    {
                        IsbPlay = false;
                        iAlphaState = 0;
                        return;
                    }
                    alphaTick++;
                    alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                    m_Sprite.alpha = Mathf.SmoothStep(1, 0, alphaClamp);
                }
            }
        }
    }
}
