/*
 * Fades the UISprite on this object in or out over a set number of Update calls, eased with
 * SmoothStep. PlayFadeIn or PlayFadeOut resets the counters and arms a state. Update then moves
 * the alpha one step per frame until the sprite is at the target, and goes back to idle.
 */
using UnityEngine;

namespace Torvarex
{
    public class CAlphaFrame : MonoBehaviour
    {
        private UISprite m_Sprite;

        private int iAlphaState;	// 輪盤圖面的Alpha 0無作用 1淡入 2淡出
        /// <summary>
        /// Gates Update; while it is false, iAlphaState and the counters are not read.
        /// </summary>
        private bool IsbPlay;
        private float alphaTick;	// 圖面淡入淡出時間計算
        private float alphaClamp;	// 輪盤圖面的Alpha 透明度的最佳化數值
        public float alphaDuration = 30.0f;	// 淡入淡出時間(60為1秒)

        //初始化
        private void Awake()
        {
            m_Sprite = gameObject.GetComponent<UISprite>();
        }

        /// <summary>
        /// Sets the alpha at once and replaces the divisor used by Update. A time of 0 makes
        /// alphaTick/alphaDuration infinite, which Clamp01 turns into 1, so the next step jumps
        /// straight to the end.
        /// </summary>
        public void setAlphaPlayTime(float alpha, int time)
        {
            m_Sprite.alpha = alpha;
            alphaDuration = time;
        }

        public void PlayFadeIn()
        {
            SoundManager.GetInstance.PlayFxSound(22);
            // With duration 30, tick 15 gives a clamp of 0.5 and SmoothStep gives alpha 0.5; tick
            // 30 gives 1. The frame after that sees alpha 1 and ends the fade.
            alphaTick = 0;
            alphaClamp = 0;
            m_Sprite.alpha = 0;
            iAlphaState = 1;
            IsbPlay = true;
        }

        public void PlayFadeOut()
        {
            // Alpha is not set to 1 here. The first step is SmoothStep(1,0,1/duration), which is
            // close to 1, so a sprite that is partly faded jumps up before it eases down. If alpha
            // is already 0, the next frame ends the fade.
            alphaTick = 0;
            alphaClamp = 0;
            iAlphaState = 2;
            IsbPlay = true;
        }

        public void reset()
        {
            m_Sprite.alpha = 0f;
        }

        public float getSpriteAlpha()
        {
            return m_Sprite.alpha;
        }

        //Update每Frame會運算一次
        private void Update()
        {
            if (IsbPlay == true)
            {
                if (iAlphaState == 1)
                {
                    while (true)
                    {
                        // Reaching 1 sends the state to idle, but this frame still runs the step
                        // below; the tick is already past the duration, so Clamp01 keeps alpha at
                        // 1.
                        if (m_Sprite.alpha == 1f)
                        {
                            IsbPlay = false;
                            iAlphaState = 0;
                        }
                        alphaTick++;
                        alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                        m_Sprite.alpha = Mathf.SmoothStep(0, 1, alphaClamp);
                        break;
                    }
                }
                else if (iAlphaState == 2)
                {
                    if (m_Sprite.alpha == 0)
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
