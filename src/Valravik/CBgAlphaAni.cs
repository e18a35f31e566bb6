/*
 * Cross-fades between the normal background sprite and the bonus background sprite. playIn or
 * playOut snaps both alphas to the starting values and raises one direction flag. The owner must
 * then call tick once per frame, which moves each alpha by 0.05 until the target is reached, pins
 * the exact end values and clears the flag.
 */
using UnityEngine;

/// <summary>
/// 背景轉換類
/// </summary>
namespace Valravik {
    public class CBgAlphaAni : MonoBehaviour
    {
        public UISprite m_bg_hole;//hole背景
        public UISprite m_bg;//normal背景
        public UISprite m_bgBonus;//Bonus背景
        /// <summary>
        /// playIn and playOut each set one of these flags and clear the other, so starting the
        /// opposite fade mid-way restarts it from full values.
        /// </summary>
        private bool m_bInBonus;//進bonus
        private bool m_bOutBonus;//出bonus

        public void playIn()//開始元到Bonus
        {
            m_bg.alpha = 1;
            m_bgBonus.alpha = 0;
            m_bInBonus = true;
            m_bOutBonus = false;
        }

        public void playOut()//Bonus到原狀
        {
            m_bg.alpha = 0;
            m_bgBonus.alpha = 1.0f;
            m_bInBonus = false;
            m_bOutBonus = true;
        }

        public void tick()
        {
            if (m_bInBonus)
            {
                m_bgBonus.alpha += 0.05f;//調整bgBonus透明度
                m_bg.alpha -= 0.05f;//調整bg透明度
                // Both alphas must reach their ends before the fade stops. At 0.05 per tick this
                // takes roughly 20 ticks from 1 to 0, and the end values are then pinned to absorb
                // float drift.
                if (m_bg.alpha <= 0)//normal透明度到零
                {
                    if (m_bgBonus.alpha >= 1.0f)//Bonus bg透明度到一
                    {
                        m_bInBonus = false;
                        m_bgBonus.alpha = 1.0f;
                        m_bg.alpha = 0;
                    }
                }

            }
            if (m_bOutBonus)
            {
                m_bg.alpha += 0.05f;//調整bg透明度
                m_bgBonus.alpha -= 0.05f;//調整bgBonus透明度
                if (m_bg.alpha >= 1.0f && m_bgBonus.alpha <= 0)//原狀bg透明度到一，bonus bg透明度到零
                {
                    m_bOutBonus = false;
                    m_bgBonus.alpha = 0;
                    m_bg.alpha = 1.0f;
                }
            }
        }
    }
}
