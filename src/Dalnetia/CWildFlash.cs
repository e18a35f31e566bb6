/*
 * Slides a wild flash sprite vertically across a column. play arms it, and each tick moves it 70
 * units up for a left column or 40 units down for a right one. Once it passes the far edge it
 * stops and is parked back at its starting edge.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CWildFlash
    {
        private UISprite m_sprite;
        private Transform m_tm;
        private bool m_bRight;
        private bool m_bPlay;
        private Vector2 m_v2Pos;
        private float m_fBottomY;
        private float m_fTopY;

        public CWildFlash(GameObject obj)
        {
            m_tm = obj.transform;
            m_sprite = obj.GetComponent<UISprite>();
            m_v2Pos = Vector2.zero;
        }

        public void init(float x, float y, int iWidth, bool bRight)
        {
            m_bRight = bRight;
            m_sprite.width = iWidth;
            // The edges lie half a sprite height beyond ±360, shifted by the parent's y: a sprite
            // height of 100 and y of 0 give a top of 410 and a bottom of -410.
            m_fTopY = 360f + m_sprite.height * 0.5f - y;
            m_fBottomY = -360f - m_sprite.height * 0.5f - y;

            m_v2Pos.x = x;
            resetPos();
        }

        /// <summary>
        /// 重置至动画前的位置.
        /// </summary>
        public void resetPos()
        {
            if (!m_bRight)
            {
                m_v2Pos.y = m_fBottomY;
            }
            else
            {
                m_v2Pos.y = m_fTopY;
            }

            m_tm.localPosition = m_v2Pos;
        }

        public void play()
        {
            m_bPlay = true;
        }

        /// <summary>
        /// Does nothing until play is called; on reaching the far edge it stops and resets in the
        /// same tick, without ever drawing the overshoot position.
        /// </summary>
        public void tick()
        {
            if (!m_bPlay)
            {
                return;
            }

            if (!m_bRight)
            {
                m_v2Pos.y += 70;

                if (m_v2Pos.y >= m_fTopY)
                {
                    m_bPlay = false;
                    resetPos();
                    return;
                }
            }
            else
            {
                m_v2Pos.y -= 40;

                if (m_v2Pos.y <= m_fBottomY)
                {
                    m_bPlay = false;
                    resetPos();
                    return;
                }
            }

            m_tm.localPosition = m_v2Pos;
        }
    }
}
