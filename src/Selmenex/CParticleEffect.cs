using UnityEngine;

namespace Selmenex
{
    /// <summary>
    /// Coins over a win: PlayParticle bursts them (more for a bigger win), MoveToTarget sends them
    /// to m_tmTarget over MOVE_FRAMES frames, Reset stops them and puts them back.
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        public const int MOVE_FRAMES = 15;

        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        public int m_iMaxCount = 50;

        private Vector3 m_vOriginal;
        private int m_iMoveFrame = -1;

        void Awake()
        {
            m_vOriginal = transform.localPosition;
        }

        /// <summary>
        /// bBurst plays the burst at once; otherwise the coins only start flowing.
        /// </summary>
        public void PlayParticle(int score, bool bBurst)
        {
            transform.localPosition = m_vOriginal;
            m_iMoveFrame = -1;
            if (bBurst)
                m_ParticleSys.Emit(Mathf.Clamp(score, 1, m_iMaxCount));
            m_ParticleSys.Play();
        }

        public void MoveToTarget()
        {
            m_iMoveFrame = 0;
        }

        public void Reset()
        {
            m_iMoveFrame = -1;
            m_ParticleSys.Stop();
            m_ParticleSys.Clear();
            transform.localPosition = m_vOriginal;
        }

        void Update()
        {
            if (m_iMoveFrame < 0 || m_iMoveFrame >= MOVE_FRAMES)
                return;
            m_iMoveFrame++;
            transform.position = Vector3.Lerp(transform.position, m_tmTarget.position, (float)m_iMoveFrame / MOVE_FRAMES);
        }
    }
}
