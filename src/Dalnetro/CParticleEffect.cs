/*
 * Plays a particle burst whose size and sound timing depend on a numeric value. PlayParticle picks
 * a tier, configures the particle system, activates m_Particle and starts a frame counter. Then
 * tick must be called once per step from outside; while m_iStatus is 0 it fires sound cues at
 * StartTick, RepeatTick and StopTick. MoveToTarget switches to status 1, after which tick pulls
 * each particle near the end of its life toward m_tmTarget. Reset stops the looping sounds, hides
 * the effect and returns to the idle status -1.
 */
using UnityEngine;

namespace Dalnetro
{
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// Cached in Start. Setting its properties changes the live particle system, so
        /// PlayParticle relies on Start having run first.
        /// </summary>
        private ParticleSystem.MainModule m_ParticleMain;

        /// <summary>
        /// Remaining lifetime, in seconds, below which a particle loses its own motion and is
        /// pulled toward the target during status 1.
        /// </summary>
        public float m_fTransTime = 1f;

        public Transform m_tmTarget;
        /// <summary>
        /// Per-axis Lerp factors applied on every tick. Mathf.Lerp clamps them to 0..1, so 0.1
        /// closes a tenth of the remaining gap per tick and 1 snaps to the target.
        /// </summary>
        public Vector2 m_v2Vector;

        /// <summary>
        /// Sized in Start from the initial maxParticles and grown in tick when PlayParticle
        /// raises maxParticles (up to 200), so GetParticles can return every live particle.
        /// </summary>
        private ParticleSystem.Particle[] m_aryParticles = null;
        private int m_iMax;

        private Vector2 v2Pos;
        public GameObject m_Plane;

        private bool m_bPlay = false;
        /// <summary>
        /// Tick counts at which tick plays or stops sounds, all overwritten by PlayParticle.
        /// RepeatTick -1 never matches, because Timer is at least 1 when it is compared.
        /// </summary>
        private int StartTick = 15;
        private int RepeatTick = -1;
        private int StopTick = 60;
        private int Timer = 0;
        private int i;

        /// <summary>
        /// -1 idle, 0 counting sound cues, 1 homing particles; only PlayParticle, MoveToTarget and
        /// Reset change it.
        /// </summary>
        public int m_iStatus = -1;
        public GameObject m_Particle;

        void Start ()
        {
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
            m_ParticleMain = m_ParticleSys.main;
        }
        public void tick()
        {
            if (m_bPlay)
            {
                if (m_iStatus == 0)
                {
                    // Example: number 12000 gives StartTick 3, RepeatTick 25 and StopTick 50, so
                    // loops start at ticks 3 and 25 and both stop at 50. Timer keeps counting
                    // afterwards, but no cue matches again.
                    Timer++;

                    if (Timer == StartTick)
                    {
                        SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(39), 3);
                    }
                    else if (Timer == RepeatTick)
                    {
                        SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(39), 4);
                    }
                    else if (Timer == StopTick)
                    {
                        SoundManager.GetInstance.StopLoop(3);
                        SoundManager.GetInstance.StopLoop(4);

                        SoundManager.GetInstance.PlayOnce(40);
                    }
                }
                else if (m_iStatus == 1)
                {
                    if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                        m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                    // GetParticles returns how many live particles were copied, and only that many
                    // entries are edited and written back.
                    m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                    for (i = 0; i < m_iMax; i++)
                    {
                        if (m_aryParticles[i].remainingLifetime < m_fTransTime)
                        {
                            m_aryParticles[i].velocity = Vector3.zero;
                            m_aryParticles[i].angularVelocity = 0;

                            // Going through a Vector2 drops the particle's z, so the position
                            // written back has z = 0.
                            v2Pos = m_aryParticles[i].position;
                            v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                            v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);

                            m_aryParticles[i].position = v2Pos;
                        }
                    }
                    m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
                }
            }
        }
        public void PlayParticle(long number)
        {
            // Tiers are tested in ascending order, so each branch covers values from the previous
            // bound up to its own, and negative values land in the first branch.
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;

                m_ParticleMain.startLifetime = 2.4f;
                m_ParticleMain.startSpeed = 2f;
                m_ParticleMain.maxParticles = 2;

                var emission = m_ParticleSys.emission;
                emission.rateOverTime = 10f;

                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;

                m_ParticleMain.startLifetime = 2.4f;
                m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;

                var emission = m_ParticleSys.emission;
                emission.rateOverTime = 30f;

                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleMain.startLifetime = 2.4f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;

                var emission = m_ParticleSys.emission;
                emission.rateOverTime = 30f;

                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleMain.startLifetime = 2.4f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;

                var emission = m_ParticleSys.emission;
                emission.rateOverTime = 50f;

                // The three highest tiers add a second loop at the halfway tick; StopTick 70 gives
                // RepeatTick 35.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleMain.startLifetime = 2.4f;
                m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);
                m_ParticleMain.maxParticles = 100;

                var emission = m_ParticleSys.emission;
                emission.rateOverTime = 100f;

                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleMain.startLifetime = 2.4f;
                m_ParticleMain.startSpeed = Random.Range(3.5f, 4f);
                m_ParticleMain.maxParticles = 200;

                var emission = m_ParticleSys.emission;
                emission.rateOverTime = 200f;

                RepeatTick = StopTick / 2;
            }

            m_Particle.SetActive(true);
            // Resetting status and Timer here restarts the cue sequence even if an earlier burst
            // is still running.
            m_iStatus = 0;
            Timer = 0;
            m_bPlay = true;

            AudioSource bt = SoundManager.GetInstance.PlayOnce(38);
        }
        public void MoveToTarget()
        {
            m_Plane.transform.localPosition = new Vector3(0f, -1000f, 0f);

            m_iStatus = 1;
        }
        public void Reset()
        {
            SoundManager.GetInstance.StopLoop(3);
            SoundManager.GetInstance.StopLoop(4);

            m_Particle.SetActive(false);
            m_Plane.transform.localPosition = new Vector3(0f, -277f, 0f);

            m_iStatus = -1;
            m_bPlay = false;
        }
    }
}
