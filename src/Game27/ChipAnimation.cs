/*
 * Moves one pooled chip sprite from a start point to a target with SmoothDamp, then hands it back
 * to ChipAnimationMag through recovery. playFly picks the sprite by matching the chip value
 * against the value table reached through m_Mother.m_Mother.m_Mother, and sets the path and an
 * optional landing callback. Update then eases the chip each frame and decides when it has
 * arrived.
 */
using UnityEngine;

namespace Game27
{
    public class ChipAnimation : MonoBehaviour
    {
        ChipAnimationMag m_Mother;
        UISprite m_Sprite;
        Transform m_transChip;

        /// <summary>
        /// Smoothing time for SmoothDamp; playFly sets 0.3 for win flights and 0.1 otherwise.
        /// </summary>
        private float m_fSmoothTime = 0.1f;
        private Vector3 m_velovity = Vector3.zero;
        private Vector3 m_posTarget;
        private bool m_bPlayFly = false;
        private ChipAnimationMag.voidFlyFinished m_voidFlyFinished;
        private int m_nBetAreaIndex;
        private int m_nSelectChipValue;
        private bool m_bFlyToWin = false;

        public void init(ChipAnimationMag mother)
        {
            m_Mother = mother;

            m_transChip = transform;
            m_Sprite = m_transChip.GetComponent<UISprite>();
            m_Sprite.alpha = 0.0f;
        }

        void Update()
        {
            if (m_bPlayFly)
            {
                if (m_bFlyToWin)
                {
                    // Win flights start fading once within 0.2 of the target, losing 0.1 alpha per
                    // frame (about 10 frames) while still moving.
                    if (Vector3.Distance(m_transChip.position, m_posTarget) < 0.2f)
                    {
                        m_Sprite.alpha -= 0.1f;
                        if (m_Sprite.alpha <= 0.0f)
                            finished();
                    }
                }
                else
                {
                    // Other flights end as soon as they are within 0.05 of the target.
                    if (Vector3.Distance(m_transChip.position, m_posTarget) < 0.05f)
                    {
                        finished();
                    }
                }
                m_transChip.position = Vector3.SmoothDamp(m_transChip.position, m_posTarget, ref m_velovity, m_fSmoothTime);
            }
        }

        public void playFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, ChipAnimationMag.voidFlyFinished flyFinished = null)
        {
            m_nBetAreaIndex = betAreaIndex;
            m_nSelectChipValue = chipValue;
            // A value matching no table entry keeps the sprite name from the previous flight.
            if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[(int)(Game27Main.ChipStyle.Chip100)])
            {
                m_Sprite.spriteName = "c1";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[(int)(Game27Main.ChipStyle.Chip500)])
            {
                m_Sprite.spriteName = "c2";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[(int)(Game27Main.ChipStyle.Chip1000)])
            {
                m_Sprite.spriteName = "c3";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[(int)(Game27Main.ChipStyle.Chip5000)])
            {
                m_Sprite.spriteName = "c4";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[(int)(Game27Main.ChipStyle.Chip10000)])
            {
                m_Sprite.spriteName = "c5";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[(int)(Game27Main.ChipStyle.Chip50000)])
            {
                m_Sprite.spriteName = "c6";
            }

            m_transChip.position = init;
            m_posTarget = target;
            m_Sprite.alpha = 1.0f;
            m_fSmoothTime = flyToWin ? 0.3f : 0.1f;
            m_bFlyToWin = flyToWin;
            m_bPlayFly = true;

            // The callback is optional; flyChip passes one only for the first chip of a type-0
            // flight.
            m_voidFlyFinished = flyFinished;
        }

        void finished()
        {
            m_Sprite.alpha = 0.0f;
            m_bPlayFly = false;
            // The callback fires once and is cleared before the object goes back to the pool, so a
            // reused chip cannot fire it again.
            if (m_voidFlyFinished != null)
            {
                m_voidFlyFinished(m_nBetAreaIndex, m_nSelectChipValue);
                m_voidFlyFinished = null;
            }
            m_Mother.recovery(gameObject);
        }
    }
}
