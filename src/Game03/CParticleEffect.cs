/*
 * Plays a particle burst whose size and sound timing grow with a number, then draws the particles
 * toward a target. PlayParticle configures the system through m_ParticleMain, shows m_Particle and
 * sets m_iStatus to 0. While m_iStatus is 0, Update counts frames and starts, repeats and stops
 * the ngGold1 sound at StartTick, RepeatTick and StopTick. MoveToTarget moves m_Plane away and
 * sets m_iStatus to 1, where Update pulls particles near the end of their life toward m_tmTarget.
 * Start must run before PlayParticle so that m_ParticleMain is set.
 */
using UnityEngine;
using Utility;

namespace Game03
{
    public class CParticleEffect : MonoBehaviour
    {
        /// <summary>
        /// Particles with less remaining lifetime than this many seconds are frozen and pulled
        /// toward m_tmTarget. With the 2 s lifetime that PlayParticle sets and the default of 1,
        /// that is the second half of each particle's life.
        /// </summary>
        public float m_fTransTime = 1f;
        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        /// <summary>
        /// Per-axis Lerp factors applied every frame. An x of 0.1 moves a particle 10% of its
        /// remaining x distance each frame, so the pull slows as the particle closes in.
        /// </summary>
        public Vector2 m_v2Vector;
        /// <summary>
        /// Frame numbers compared with Timer in Update. A RepeatTick of -1 never matches, because
        /// Timer counts up from 1, so no repeat sound plays.
        /// </summary>
        int StartTick = 15;
        int RepeatTick = -1;
        int StopTick = 60;
        ParticleSystem.MainModule m_ParticleMain;
        ParticleSystem.Particle[] m_aryParticles;
        int m_iMax;
        Vector2 v2Pos;
        public GameObject m_Plane;

        /// <summary>
        /// -1 is idle, 0 runs the sound schedule after PlayParticle, and 1 attracts particles after
        /// MoveToTarget.
        /// </summary>
        public int m_iStatus = -1;
        int Timer;
        int i;
        public GameObject m_Particle;

        // Use this for initialization
        void Start()
        {
            // Sized from the inspector maxParticles; PlayParticle later sets at most 200, and tick
            // grows this buffer to match, so GetParticles returns every particle that is
            // alive.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];

            // MainModule is a handle onto the system, so the property writes in PlayParticle
            // through this copy change the live particle system.
            m_ParticleMain = m_ParticleSys.main;


            v2Pos.x = 0;
            v2Pos.y = -290;
            m_Plane.transform.localPosition = v2Pos;

        }

        // Update is called once per frame
        void Update()
        {
            if (m_iStatus == 0)
            {
                Timer++;
                // The else-if chain allows only one event per frame. With StartTick 3, RepeatTick
                // 25 and StopTick 50, the first loop starts at frame 3 with argument 3 and a
                // second at frame 25 with argument 4. Both stop at frame 50, when ngGold2 plays
                // once, and later frames match nothing.
                if (Timer == StartTick)
                {

                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1, 3, false);
                    
                }
                else if (Timer == RepeatTick)
                {
                    //sound repeat
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1, 4, false);
                }
                else if (Timer == StopTick)
                {
                    SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 3, false);
                    SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 4, false);
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGold2);
                }
            }

            else if (m_iStatus == 1)
            {
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                // GetParticles copies the live particles into the buffer and returns how many, so
                // only the first m_iMax entries are valid this frame.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);
                for (i = 0; i < m_iMax; i++)
                {
                    if (m_aryParticles[i].remainingLifetime < m_fTransTime)
                    {
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0;
                        // particle position lerp
                        v2Pos = m_aryParticles[i].position;
                        // Going through the Vector2 v2Pos drops z, so a pulled particle is written
                        // back with z set to 0.
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
                        m_aryParticles[i].position = v2Pos;
                    }
                }

                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        public void PlayParticle(int number)
        {
            // Tiers by number give 2, 10, 25, 50, 100 or 200 particles, with rising emission rate
            // and start speed. For 3000: 25 particles at rate 30, speed 2.5 to 3, sound at frame
            // 3, stop at frame 50 and no repeat.
            if (number < 10)
            {

                StartTick = 5;
                StopTick = 25;

                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = 2f;
                m_ParticleMain.maxParticles = 2;

                m_ParticleSys.SetEmissionRate(10);

                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;

                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;

                m_ParticleSys.SetEmissionRate(10);

                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;

                m_ParticleSys.SetEmissionRate(30);
                
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;

                m_ParticleSys.SetEmissionRate(50);

                // The three largest tiers replay the loop halfway through: 50 / 2 gives frame 25,
                // and 70 / 2 gives frame 35.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 50;

                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);
                m_ParticleMain.maxParticles = 100;

                m_ParticleSys.SetEmissionRate(100);
                
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(3.5f, 4f);
                m_ParticleMain.maxParticles = 200;

                m_ParticleSys.SetEmissionRate(200);

                RepeatTick = StopTick / 2;
            }

            // Timer restarts at 0, so the tick schedule runs again from the start on every call,
            // and ngGet plays at once.
            m_Particle.SetActive(true);
            m_iStatus = 0;
            Timer = 0;
			SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGet);
        }

        public void MoveToTarget()
        {
            // Status 1 ends the tick schedule. If this comes before StopTick, the ngGold1 loops
            // keep playing until Reset calls stopNGCoinSound.
            m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;
        }

        public void Reset()
        {
            m_Particle.SetActive(false);
            v2Pos.x = 0;
            v2Pos.y = -290;
            m_Plane.transform.localPosition = v2Pos;
            m_iStatus = -1;
            stopNGCoinSound();
        }

        void stopNGCoinSound()
        {
            SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 3, false);
            SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 4, false);
        }
    }
}
