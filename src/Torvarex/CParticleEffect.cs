using UnityEngine;

namespace Torvarex
{
    /// <summary>
    /// Coins over a win: PlayParticle bursts them (more for a bigger win), MoveToTarget sends them
    /// to m_tmTarget over MOVE_TICKS calls of tick, Reset stops them and puts them back.
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        public const int MOVE_TICKS = 15;

        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        public int m_iMaxCount = 50;

        private Vector3 m_vOriginal;
        private int m_iMoveTick = -1;

        void Awake()
        {
            m_vOriginal = transform.localPosition;
        }

        public void PlayParticle(long score)
        {
            transform.localPosition = m_vOriginal;
            m_iMoveTick = -1;
            m_ParticleSys.Emit((int)System.Math.Min(System.Math.Max(score, 1L), m_iMaxCount));
            m_ParticleSys.Play();
        }

        public void MoveToTarget()
        {
            m_iMoveTick = 0;
        }

        public void Reset()
        {
            m_iMoveTick = -1;
            m_ParticleSys.Stop();
            m_ParticleSys.Clear();
            transform.localPosition = m_vOriginal;
        }

        public void tick()
        {
            if (m_iMoveTick < 0 || m_iMoveTick >= MOVE_TICKS)
                return;
            m_iMoveTick++;
            transform.position = Vector3.Lerp(transform.position, m_tmTarget.position, (float)m_iMoveTick / MOVE_TICKS);
        }
    }
}
