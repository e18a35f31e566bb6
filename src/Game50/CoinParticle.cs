/*
 * Plays a coin burst scaled by a win amount, then pulls the coins toward a target. PlayParticle
 * picks lifetime, speed, particle cap and emission from tiers of the amount. MoveToTarget moves
 * m_Plane down and turns on the per-frame pull in Update, and Reset hides the effect and puts the
 * plane back. The pull rewrites particles near the end of their life through GetParticles and
 * SetParticles.
 */
using System;
using UnityEngine;
using Public;
using Utility;

namespace Game50
{
    public class CoinParticle : MonoBehaviour
    {
        /// <summary>
        /// 噴泉
        /// </summary>
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// Main module set in Start; PlayParticle writes its settings through it.
        /// </summary>
        private ParticleSystem.MainModule m_ParticleMain;

        public Transform m_tmTarget;

        /// <summary>
        /// Per-axis fraction of the remaining gap to the target closed on each frame.
        /// </summary>
        public Vector2 m_v2Vector;

        private ParticleSystem.Particle[] m_aryParticles;
        private int m_iMax;
        private Vector2 v2Pos;

        public GameObject m_Plane;

        int i;

        private static int m_iInitPosY = 0;

        public GameObject m_Particle;

        public bool m_bIsMoveToTarget = false; 

        public float m_fTransTime = 1;//飞到size的时间

        void Start()
        {
            // Buffer is sized from the max at Start. PlayParticle later sets maxParticles to at
            // most 200, and tick grows the buffer to match, so GetParticles returns every live
            // particle.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
            v2Pos.x = 0;
            v2Pos.y = -260;
            m_Plane.transform.localPosition = v2Pos;

            m_ParticleMain = m_ParticleSys.main;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_bIsMoveToTarget)
            {
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                // Count of live particles copied into the buffer; only that many are written back.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < m_iMax; ++i)
                {
                    // Only particles with less than m_fTransTime of life left are pulled. Each
                    // frame their velocity is zeroed and they move that fraction of the way to the
                    // target: with x = 0.2 and a gap of 100, the gap is 80 after one frame and 64
                    // after two.
                    if (m_aryParticles[i].remainingLifetime < m_fTransTime)
                    {
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0;

                        v2Pos = m_aryParticles[i].position;

                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);

                        // v2Pos is a Vector2, so the written position has z = 0.
                        m_aryParticles[i].position = v2Pos;
                    }
                }

                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        public void PlayParticle(long number)
        {
            // Tiers: below 10 gives 2 particles, below 500 gives 10, below 5000 gives 25, below
            // 20000 gives 50, below 100000 gives 100, otherwise 200. For example, 1234 lands in
            // the 25-particle tier with speed 2.5-3 and emission 30.
            if (number < 10)
            {
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = 2f;
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10);
            }
            else if (number < 500)
            {
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(30);
            }
            else if (number < 5000)
            {
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30);
            }
            else if (number < 20000)
            {
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50);
            }
            else if (number < 100000)
            {
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(3f, 3.5f);
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100);
            }
            else
            {
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(3.5f, 4f);
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200);
            }

            m_Particle.SetActive(true);

            // The pull stays off until MoveToTarget, so the burst first plays freely.
            m_bIsMoveToTarget = false;
        }

        public void MoveToTarget()
        {
            m_Plane.transform.localPosition = new Vector3(0, -1000f, 0);
            m_bIsMoveToTarget = true;
        }

        /// <summary>
        /// Restores the plane position (0, -260) that Start set and stops the pull.
        /// </summary>
        public void Reset()
        {
            m_Particle.SetActive(false);
            v2Pos.x = 0;
            v2Pos.y = -260;
            m_Plane.transform.localPosition = v2Pos;

            m_bIsMoveToTarget = false;
        }
    }
}
