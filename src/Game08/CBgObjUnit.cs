/*
 * Scrolls a background sprite to the right by a fixed step per tick and reports two moments
 * through events. init stores the speed, border and handlers and hides the sprite. setPlay places
 * the sprite and shows it. tick moves it, raises the border event once when it passes the border
 * x, and raises the end event and hides it once it goes past x 1280. Awake caches the sprite and
 * transform, so it must run before init or setPlay.
 */
using System;
using UnityEngine;

namespace Game08
{
    public class CBgObjUnit : MonoBehaviour
    {
        public delegate void FUNDEF_onCallBack(CBgObjUnit objUnit);
        public delegate void FUNDEF_onCallEnd(CBgObjUnit objUnit);

        public event FUNDEF_onCallBack m_funCallBack;
        public event FUNDEF_onCallEnd m_funCallEnd;

        public float m_fOffset;
        private UISprite m_sprite;
        private Transform m_tm;
        private float m_fMove;
        private int m_iBorderOffset;
        private bool m_bBorder;


        public float _SizeX
        {
            get { return m_sprite.localSize.x; }
        }

        /// <summary>
        /// Assigning the events with "=" replaces any handlers added earlier.
        /// </summary>
        public void init(float fMove, int iBorderOffset, FUNDEF_onCallBack funBack, FUNDEF_onCallEnd funEnd)
        {
            m_fMove = fMove;
            m_iBorderOffset = iBorderOffset;
            m_bBorder = false;
            m_sprite.enabled = false;
            m_funCallBack = funBack;
            m_funCallEnd = funEnd;
        }

        public void setPlay(int iX)
        {
            Vector2 v2 = m_tm.localPosition;
            // Puts the sprite's right edge at iX and then pushes it right by a random amount up to
            // m_fOffset. For example, iX 0, width 200 and offset 50 give an x between -200 and
            // -150.
            v2.x = iX - m_sprite.localSize.x + UnityEngine.Random.Range(0f, m_fOffset);
            m_tm.localPosition = v2;
            m_bBorder = false;
            m_sprite.enabled = true;
        }

        public void tick()
        {
            if (!m_sprite.enabled)
                return;

            Vector2 v2 = m_tm.localPosition;
            v2.x += m_fMove;
            // Past 1280 the new x is not stored and the sprite is hidden. The early return at the
            // top then skips later ticks, so the end event fires once per play.
            if (v2.x > 1280)
            {
                m_sprite.enabled = false;

                if (m_funCallEnd != null)
                    m_funCallEnd(this);

                return;
            }

            m_tm.localPosition = v2;

            // m_bBorder keeps the border event to one call per play, and setPlay clears it again.
            if (!m_bBorder && v2.x > m_iBorderOffset)
            {
                m_bBorder = true;
                if (m_funCallBack != null)
                    m_funCallBack(this);
            }
        }

        private void Awake()
        {
            m_sprite = GetComponent<UISprite>();
            m_tm = transform;
        }
    }
}
