/*
 * Moves this object's local position in a straight line over a given number of frames, one equal
 * step per Update, and snaps to the exact target at the end. m_trans is set in Start, so SetPos
 * and Play need Start to have run first.
 */
using UnityEngine;

namespace Elveria {
    public class MoveEffect : MonoBehaviour {


        Transform m_trans;

        Vector3 m_vPos = Vector3.zero;

        #region PVT member
        public Vector3 m_vFrom;
        public Vector3 m_vTo;

        public int m_nTargetTick;

        bool m_bPlay;
        int m_nTick;

        Vector3 m_vDelta;
        #endregion

        #region public function
        /// <summary>
        /// Also cancels any move in progress.
        /// </summary>
        public void SetPos(Vector3 pos)
        {
            m_bPlay = false;
            m_vPos = pos;
            m_trans.localPosition = m_vPos;
        }

        public void Play(int tick, Vector3 from, Vector3 to)
        {
            if (tick <= 0)
                tick = 1;

            // The step is stored as from − to and subtracted each frame. For example, 20 frames
            // from y 0 to y −80 stores 4, and y falls by 4 per frame.
            m_vDelta = (from - to) / tick;

            m_vFrom = from;
            m_vTo = to;
            m_vPos = from;
            m_trans.localPosition = m_vPos;

            m_nTargetTick = tick;
            m_nTick = 0;
            m_bPlay = true;
        }

        public void Stop()
        {
            m_nTick = 0;
            m_bPlay = false;
        }
        #endregion


        #region MonoBehaviour
        void Start()
        {
            m_trans = GetComponent<Transform>();
        }

        void Update()
        {
            if (m_bPlay)
            {
                m_vPos -= m_vDelta;

                // Stepping happens while m_nTick runs 0 to tick − 1, so the target is reached
                // after tick Updates. One further Update then writes m_vTo exactly and stops.
                if (m_nTick == m_nTargetTick)
                {
                    m_trans.localPosition = m_vTo;
                    m_bPlay = false;
                }
                else
                {
                    m_trans.localPosition = m_vPos;
                    m_nTick ++;
                }
            }
        }
        #endregion
    }
}
