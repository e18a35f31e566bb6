using UnityEngine;

namespace Game22
{
    /// <summary>
    /// One side (a 4x4 block) of the cube: state 1 flies it up by the given height, state 3 flies it
    /// back down, each over the given seconds.
    /// </summary>
    public class CubeSideAnim : MonoBehaviour
    {
        private float m_fFromY;
        private float m_fToY;
        private float m_fTime;
        private float m_fTimer;
        private bool m_bMove;

        public void StartRotateState01(float height, float time)
        {
            Move(transform.localPosition.y + height, time);
        }

        public void StartRotateState03(float height, float time)
        {
            Move(transform.localPosition.y - height, time);
        }

        private void Move(float toY, float time)
        {
            m_fFromY = transform.localPosition.y;
            m_fToY = toY;
            m_fTime = time;
            m_fTimer = 0f;
            m_bMove = true;
        }

        void Update()
        {
            if (!m_bMove)
                return;
            m_fTimer += Time.deltaTime;
            float t = m_fTime > 0f ? Mathf.Clamp01(m_fTimer / m_fTime) : 1f;
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, Mathf.Lerp(m_fFromY, m_fToY, t), pos.z);
            if (t >= 1f)
                m_bMove = false;
        }
    }
}
