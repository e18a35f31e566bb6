using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// Coins over a win: PlayParticle bursts them (more for a bigger win), MoveToTarget sends them
    /// to m_tmTarget over MOVE_TICKS calls of tick, Reset stops them. m_Plane is the strip they
    /// fall onto, placed by the caller with the score.
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        public const int MOVE_TICKS = 15;

        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        public GameObject m_Plane;
        public int m_iMaxCount = 50;

        private Vector3 m_vStart;
        private int m_iMoveTick = -1;

        public void PlayParticle(int score)
        {
            m_iMoveTick = -1;
            m_vStart = transform.position;
            m_ParticleSys.Emit(Mathf.Clamp(score, 1, m_iMaxCount));
            m_ParticleSys.Play();
        }

        public void MoveToTarget()
        {
            m_vStart = transform.position;
            m_iMoveTick = 0;
        }

        public void Reset()
        {
            if (m_iMoveTick >= 0)
                transform.position = m_vStart;
            m_iMoveTick = -1;
            m_ParticleSys.Stop();
            m_ParticleSys.Clear();
        }

        public void tick()
        {
            if (m_iMoveTick < 0 || m_iMoveTick >= MOVE_TICKS)
                return;
            m_iMoveTick++;
            transform.position = Vector3.Lerp(m_vStart, m_tmTarget.position, (float)m_iMoveTick / MOVE_TICKS);
        }
    }
}
