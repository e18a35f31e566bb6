/*
 * Sets up a particle burst whose size and speed grow with a number, then pulls the live particles
 * toward a target transform. PlayParticle picks a tier, activates the effect and sets status 0.
 * MoveToTarget moves the plane and sets status 1, after which Update rewrites every particle's
 * position each frame. Reset deactivates the effect and returns to status -1.
 */
using UnityEngine;
using Utility;

namespace Lanririo
{
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// Copy of the main module taken in Start. Writes through it change the particle system, so
        /// PlayParticle depends on Start having run first.
        /// </summary>
        private ParticleSystem.MainModule m_ParticleMain;
        public Transform m_tmTarget;
        public Vector2 m_v2Vector;

        private Vector3 SetVec = Vector3.zero;
        private int StartTick = 15;
        private int RepeatTick = -1;
        private int StopTick = 60;

        public GameObject m_Particle;
        public GameObject m_Plane;
        public Transform m_Particle_Trans;

        private ParticleSystem.Particle[] m_aryParticles;
        private int m_iMax;
        private Vector2 v2Pos;
        public float m_fTransTime = 1f;

        private int Timer = 0;

        /// <summary>
        /// -1 means idle, 0 means playing after PlayParticle, and 1 means homing toward m_tmTarget
        /// after MoveToTarget.
        /// </summary>
        public int m_iStatus = -1;

        private int i;

        void Start()
        {
            m_ParticleMain = m_ParticleSys.main;
            // The buffer is sized from maxParticles at Start and grown in tick when PlayParticle
            // sets maxParticles above that, so every live particle is returned.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleMain.maxParticles];
        }

        void Update()
        {
            if (m_iStatus == 0)
            {
                Timer++;
                if (Timer == StartTick)
                {
                }
                else if (Timer == RepeatTick)
                {
                }
            }
            else if (m_iStatus == 1)
            {
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);
                for (i = 0; i < m_iMax; i++)
                {
                    // Velocity is zeroed so the system's own motion no longer works against the
                    // position pull.
                    m_aryParticles[i].velocity = Vector3.zero;
                    m_aryParticles[i].angularVelocity = 0;
                    // Going through a Vector2 drops z, so each particle is written back with z =
                    // 0.
                    v2Pos = m_aryParticles[i].position;
                    // Each frame closes the fraction m_v2Vector of the remaining gap. With 0.1, a
                    // particle at x 0 and a target at x 10, x becomes 1, then 1.9, then 2.71,
                    // approaching the target without passing it.
                    v2Pos.x = Mathf.Lerp(v2Pos.x, (m_tmTarget.position.x), m_v2Vector.x);
                    v2Pos.y = Mathf.Lerp(v2Pos.y, (m_tmTarget.position.y), m_v2Vector.y);
                    m_aryParticles[i].position = v2Pos;
                }
                // Only the first m_iMax entries are written back, so the particle count stays the
                // same.
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        public void PlayParticle(long number, bool _isSlotGame)
        {
            // Picks a tier by number. For 750 the third branch applies: 25 particles, emission 30,
            // and a start speed drawn once between 2.5 and 3. That speed becomes a constant curve,
            // so every particle of the burst gets the same value.
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;
                m_ParticleMain.startSpeed = (ParticleSystem.MinMaxCurve)(2f);
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10);
                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;
                m_ParticleMain.startSpeed = (ParticleSystem.MinMaxCurve)(UnityEngine.Random.Range(2, 2.5f));
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(10);
                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startSpeed = (ParticleSystem.MinMaxCurve)(UnityEngine.Random.Range(2.5f, 3));
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30);
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startSpeed = (ParticleSystem.MinMaxCurve)(UnityEngine.Random.Range(2.5f, 3));
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50);
                // The larger tiers set RepeatTick to half of StopTick: 25 here, and 35 in the top
                // two tiers.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startSpeed = (ParticleSystem.MinMaxCurve)(UnityEngine.Random.Range(3f, 3.5f));
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100);
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startSpeed = (ParticleSystem.MinMaxCurve)(UnityEngine.Random.Range(3.5f, 4f));
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200);
                RepeatTick = StopTick / 2;
            }
            m_Particle.SetActive(true);
            SetVec.y = -280;
            m_Plane.transform.localPosition = SetVec;
            // SetVec is shared and only its y is set, so x and z stay 0 for both the plane and the
            // particle root.
            if (_isSlotGame)
            {
                SetVec.y = -70;
                m_Particle_Trans.localPosition = SetVec;
            }
            else
            {
                SetVec.y = 65;
                m_Particle_Trans.localPosition = SetVec;
            }
            m_iStatus = 0;
            Timer = 0;
            GameMain.GetInstance.m_SoundMgr.PlaySound(20);
        }

        public void MoveToTarget()
        {
            SetVec.y = -1000;
            m_Plane.transform.localPosition = SetVec;
            m_iStatus = 1;
        }

        public void Reset()
        {
            // Status -1 makes Update skip all particle work.
            m_Particle.SetActive(false);
            m_iStatus = -1;
        }
    }
}
