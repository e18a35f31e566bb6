/*
 * Moves an object between its starting position, taken in Start, and m_v2To, one step per frame,
 * alternating direction on each move call. In the forward run (m_iKind 0) it steps in iTick equal
 * increments. It then scales the step by m_fSlowDown and keeps adding step × cos of an angle that
 * grows by m_fShackPower. This overshoots and swings back until the angle reaches π, and then it
 * snaps to m_v2To. The next move runs backward (m_iKind 1), subtracting the same step each frame,
 * then snaps to the base and resets the kind. For example, base (0,0), target (100,0) and iTick 10
 * give 10 per frame.
 */
using UnityEngine;

namespace Game08
{
    public class CEffectTween : MonoBehaviour
    {
        public Vector2 m_v2To;
        public float m_fSlowDown;
        public float m_fShackPower;

        Vector2 m_v2Base;
        Transform m_tm;
        int m_iMoveTick;
        int m_iTickTime;
        int m_iKind;
        bool m_bPlaying;
        float m_fOffsetX;
        float m_fOffsetY;
        Vector2 m_v2Current;
        float m_fStopDegree;

        void Start()
        {
            m_tm = transform;
            m_v2Base = m_tm.localPosition;
        }

        void Update()
        {
            if (!m_bPlaying)
                return;

            if (m_iKind == 0)
            {
                if (m_iTickTime < m_iMoveTick)
                {
                    m_v2Current.x += m_fOffsetX;
                    m_v2Current.y += m_fOffsetY;
                    // Assigning a Vector2 to localPosition sets z to 0.
                    m_tm.localPosition = m_v2Current;
                }
                else
                {
                    // The slowdown applies once, on the first frame after the linear phase, and
                    // the cosine phase reuses the scaled step.
                    if (m_iTickTime == m_iMoveTick)
                    {
                        m_fOffsetX *= m_fSlowDown;
                        m_fOffsetY *= m_fSlowDown;
                    }

                    // While the angle is below π/2 the cosine is positive and the object passes
                    // the target. After that it is negative and the object comes back.
                    if (m_fStopDegree >= Mathf.PI)
                    {
                        m_tm.localPosition = m_v2To;
                        m_bPlaying = false;
                        m_iKind = 1;
                        return;
                    }

                    m_v2Current.x += m_fOffsetX * Mathf.Cos(m_fStopDegree);
                    m_v2Current.y += m_fOffsetY * Mathf.Cos(m_fStopDegree);

                    m_fStopDegree += m_fShackPower;

                    m_tm.localPosition = m_v2Current;
                }
            }
            else
            {
                // With "<=" this phase subtracts iTick + 1 steps before the snap to m_v2Base.
                if (m_iTickTime <= m_iMoveTick)
                {
                    m_v2Current.x -= m_fOffsetX;
                    m_v2Current.y -= m_fOffsetY;
                    m_tm.localPosition = m_v2Current;
                }
                else
                {
                    m_tm.localPosition = m_v2Base;
                    m_bPlaying = false;
                    m_iKind = 0;
                    return;
                }
            }

            m_iTickTime++;
        }

        public void move(int iTick)
        {
            gameObject.SetActive(true);
            // move can run before Start has run on an inactive object, so it calls Start to cache
            // the transform and base position.
            if (m_tm == null)
                Start();
            m_iMoveTick = iTick;
            m_bPlaying = true;
            m_iTickTime = 0;
            m_fStopDegree = 0;

            // Motion starts from wherever the object is now, while the step size is always based
            // on the base position and the target.
            m_v2Current = m_tm.localPosition;
            m_fOffsetX = (m_v2To.x - m_v2Base.x) / m_iMoveTick;
            m_fOffsetY = (m_v2To.y - m_v2Base.y) / m_iMoveTick;
        }

        public void close()
        {
            gameObject.SetActive(false);
        }
    }
}
