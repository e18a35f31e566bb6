using UnityEngine;

namespace Game46
{
    /// <summary>
    /// The free-game clock: its hand turns while it plays and goes back to twelve on Reset.
    /// </summary>
    public class CClock : MonoBehaviour
    {
        public Transform m_Hand;
        public float m_fDegreePerSecond = 360f;

        private bool m_bPlay;

        public void Play()
        {
            m_bPlay = true;
        }

        public void Stop()
        {
            m_bPlay = false;
        }

        public void Reset()
        {
            m_bPlay = false;
            m_Hand.localEulerAngles = Vector3.zero;
        }

        void Update()
        {
            if (m_bPlay)
                m_Hand.localEulerAngles = new Vector3(0f, 0f, m_Hand.localEulerAngles.z - m_fDegreePerSecond * Time.deltaTime);
        }
    }
}
