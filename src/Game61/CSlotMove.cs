/*
 * Slides an object down in step with a reel. The reel calls fixPositioning each frame with its
 * speed; once the object is six reel heights below zero, it stops moving and notifies the bar
 * machine through OnSlotMove.
 */
using UnityEngine;

namespace Game61
{
    public class CSlotMove : MonoBehaviour
    {
        public CBarMachine m_Mother;

        private Transform m_tm;
        private Vector2 m_v2Pos;
        private float m_fBaseY;
        private bool m_bMove;
		
        public void Play(bool bResetPos = true)
        {
            if (bResetPos)
                ResetPos();
            m_bMove = true;
        }

        public void ResetPos()
        {
            m_v2Pos.y = m_fBaseY;
            m_tm.localPosition = m_v2Pos;
        }

		public void fixPositioning(float fSpeed, int iHeight)
        {
            if (!m_bMove)
                return;

            m_v2Pos.y -= fSpeed;
            m_tm.localPosition = m_v2Pos;
            // The limit is absolute, not measured from the base position: with iHeight 100 it
            // stops once y reaches -600 or lower.
            if (m_v2Pos.y <= -iHeight * 6)
            {
                m_bMove = false;
                m_Mother.OnSlotMove();
            }
        }

        /// <summary>
        /// Caches the starting height that ResetPos returns to.
        /// </summary>
        void Awake()
        {
            m_tm = transform;
            m_v2Pos = m_tm.localPosition;
            m_fBaseY = m_v2Pos.y;
        }
    }
}
