/*
 * Character part that is parked hidden at z -100 from Awake on. play moves it to m_v3PlayPos,
 * shows it and queues the clip named m_sName plus "Idle" behind whatever is playing, and close
 * parks it again.
 */
using UnityEngine;

namespace Game08
{
    public class CAniUnit : CAniEventListener
    {
        public Animation m_Animation = null;
        public string m_sName;
        public Vector3 m_v3PlayPos;

        private Transform m_tm;

        public CAniUnit()
        {
        }

        public void play()
        {
            m_tm.localPosition = m_v3PlayPos;
            m_Animation.gameObject.SetActive(true);
            AnimationState state = m_Animation.CrossFadeQueued(m_sName + "Idle");
        }

        public void close()
        {
            m_tm.localPosition = new Vector3(0, 0, -100);
            m_Animation.gameObject.SetActive(false);
        }

        void Awake()
        {
            m_tm = transform;
            close();
        }
    }
}
