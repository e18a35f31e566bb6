/*
 * Turns a list of points into a precomputed path along a Catmull-Rom spline and moves m_Trans
 * along it, one point per Update. Set fills m_Path and hides the object, and Play shows it and
 * starts the walk. Reaching the end clears the path, so each Play needs a fresh Set. Along the
 * way, trigger colliders whose object name parses as an integer report that number through
 * onCurveTarget.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game53
{
    public class BonusWildCurve : MonoBehaviour
    {
        public delegate void VoidDelegate(int target);
        public Transform m_Trans;
        public bool m_bIsPlay = false;

        int m_iTimer = 0;
        int i, j;

        public VoidDelegate onCurveTarget;
        int m_iTarget;
        List<Vector2> m_Path = new List<Vector2>();
        Vector2[] l_p = new Vector2[4];
        Vector2 A1 = Vector2.zero, A2 = Vector2.zero, A3 = Vector2.zero;
        Vector2 B1 = Vector2.zero, B2 = Vector2.zero;
        Vector2 C = Vector2.zero;
        float a, b, c, t;
        float t0, t1, t2, t3;
        float z;
        void OnTriggerEnter(Collider col)
        {
            if (int.TryParse(col.transform.name, out m_iTarget))
            {
                if (onCurveTarget != null)
                {
                    onCurveTarget(m_iTarget);
                }
            }

        }

        void Update()
        {
            if (m_bIsPlay)
            {
                // m_iTimer indexes the precomputed path, so the speed is one sample per frame.
                m_Trans.localPosition = m_Path[m_iTimer];
                m_iTimer++;

                if (m_iTimer >= m_Path.Count)
                {
                    m_Path.Clear();
                    m_bIsPlay = false;
                }
            }
        }

        /// <summary>
        /// Pads both ends with phantom points, one unit left of the first point and one unit right
        /// of the last, so the curve passes through both. With five points the segments cover
        /// p0→p1, p1→p2, p2→p3 and p3→p4. The final segment always reads p[2] to p[4], so fewer
        /// than five points throw. Each segment adds roughly tick samples, and the z of each point
        /// is dropped.
        /// </summary>
        public void Set(List<Vector3> p, int tick = 12)
        {
            // An empty list leaves the current path untouched.
            if (p.Count <= 0)
                return;

            m_Path.Clear();
            l_p[0] = p[0];
            l_p[0].x -= 1;

            for (i = 1; i < 4; i++)
            {
                l_p[i] = p[i - 1];
            }
            SetCurve(l_p, tick);

            for (i = 0; i < p.Count - 3; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    l_p[j] = p[i + j];
                }
                SetCurve(l_p, tick);
            }

            for (i = 0; i < 3; i++)
            {
                l_p[i] = p[i + 2];
            }
            l_p[3] = p[p.Count - 1];
            l_p[3].x += 1;
            SetCurve(l_p, tick);
            gameObject.SetActive(false);
        }

        public void Play()
        {
            if (m_Path.Count > 0)
            {
                m_bIsPlay = true;
                m_iTimer = 0;
                gameObject.SetActive(true);
            }
        }

        public void Stop()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Evaluates the segment between p[1] and p[2] with the Barry–Goldman pyramid of linear
        /// blends: A, then B, then C. Knots come from GetT, and t0 is never assigned, so it stays
        /// 0.
        /// </summary>
        void SetCurve(Vector2[] p, int count)
        {
            t1 = GetT(t0, p[0], p[1]);
            t2 = GetT(t1, p[1], p[2]);
            t3 = GetT(t2, p[2], p[3]);
            // Step that splits t1..t2 into count pieces. For example, t1 = 10, t2 = 22 and count =
            // 12 give a step of 1.
            z = (t2 - t1) / count;
            for (t = t1; t < t2; t += z)
            {
                A1 = (t1 - t) / (t1 - t0) * p[0] + (t - t0) / (t1 - t0) * p[1];
                A2 = (t2 - t) / (t2 - t1) * p[1] + (t - t1) / (t2 - t1) * p[2];
                A3 = (t3 - t) / (t3 - t2) * p[2] + (t - t2) / (t3 - t2) * p[3];
                B1 = (t2 - t) / (t2 - t0) * A1 + (t - t0) / (t2 - t0) * A2;
                B2 = (t3 - t) / (t3 - t1) * A2 + (t - t1) / (t3 - t1) * A3;
                C = (t2 - t) / (t2 - t1) * B1 + (t - t1) / (t2 - t1) * B2;
                m_Path.Add(C);
            }
        }

        /// <summary>
        /// Returns tt plus the square root of the distance between the points, rounded up. Example:
        /// points 100 units apart give sqrt(100) = 10, so from tt = 0 the knot is 10.
        /// </summary>
        float GetT(float tt, Vector2 p0, Vector2 p1)
        {
            a = Mathf.Pow(p1.x - p0.x, 2) + Mathf.Pow(p1.y - p0.y, 2);
            b = Mathf.Pow(a, 0.5f);
            c = Mathf.Pow(b, 0.5f);
            return Mathf.Ceil(c + tt);
        }
    }
}
