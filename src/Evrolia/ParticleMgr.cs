/*
 * Plays a bonus coin effect in two phases selected by m_iStatus. PlayParticle picks the coin
 * count, speed, emission rate and sound timings from the payout size, then enters the Start phase.
 * In that phase Update counts frames and fires the bonus music and the payout sound at set ticks.
 * MoveToTarget stops the music, moves the plane out of view and enters Start2, where Update pulls
 * each particle near the end of its life toward m_tmTarget. Reset stops the music, hides the
 * effect, puts the plane back and leaves Update idle. Start must run before PlayParticle, because
 * it caches the main module that PlayParticle writes to.
 */
using UnityEngine;
using Utility;

namespace Evrolia
{
    public class ParticleMgr : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// Cached main module; setting its properties changes m_ParticleSys, which is how
        /// PlayParticle configures the system.
        /// </summary>
        private ParticleSystem.MainModule m_ParticleMain;
        public Transform m_tmTarget;
        public Vector2 m_v2Vector;
        private ParticleSystem.Particle[] m_aryParticles;
        private int m_iMax; //取得最大顆數量
        private Vector2 v2Pos;
        public GameObject m_Plane;
        public float m_fTransTime = 1;
        public GameObject m_Particle;
        /// <summary>
        /// Frames counted in the Start phase since PlayParticle set it to zero; compared against
        /// StartTick, RepeatTick and StopTick.
        /// </summary>
        private int Timer;
        private int StartTick = 15;
        /// <summary>
        /// -1 never matches, since Timer is at least 1 when compared, so the second cue is skipped
        /// unless PlayParticle sets a real tick.
        /// </summary>
        private int RepeatTick = -1;
        private int StopTick = 60;
        /// <summary>
        /// -1 means idle: Update does nothing until PlayParticle or MoveToTarget sets a BonusStatus
        /// value.
        /// </summary>
        public int m_iStatus = -1;
        private int i;

        private void Start()
        {
            // The buffer is sized from the inspector's maxParticles here and grown in Update when
            // PlayParticle sets maxParticles above it, so GetParticles returns all the live
            // coins.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
            v2Pos.x = 0.0f;
            v2Pos.y = -260.0f;
            m_Plane.transform.localPosition = v2Pos;
            m_ParticleMain = m_ParticleSys.main;
        }

        private void Update()
        {
            if (m_iStatus == (int)BonusStatus.Start)
            {
                Timer++;

                // Each cue fires on one exact frame; after StopTick the counter keeps rising with
                // no further effect.
                if(Timer == StartTick)
                {
                    SoundMgr.m_Instance.PlayMusic(5, (int)Musicid.e_BGM_Bonus_Ping);
                }
                else if(Timer == RepeatTick)
                {
                    SoundMgr.m_Instance.PlayMusic(5, (int)Musicid.e_BGM_Bonus_Ping3);
                }
                else if(Timer == StopTick)
                {
                    SoundMgr.m_Instance.StopMusic((int)Musicid.e_BGM_Bonus_Ping);
                    SoundMgr.m_Instance.StopMusic((int)Musicid.e_BGM_Bonus_Ping3);
                    SoundMgr.m_Instance.PlaySound((int)Soundid.e_ScatterBonus_TotalPayout);
                }
            }
            else if (m_iStatus == (int)BonusStatus.Start2)
            {
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                // Returns the number of live particles; only the first m_iMax entries are valid,
                // and only those are written back by SetParticles below.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < m_iMax; i++)
                {
                    //剩餘生命週期小於t時啟動
                    if (m_aryParticles[i].remainingLifetime < m_fTransTime)
                    {
                        // Zeroing velocity stops the system's own motion from working against the
                        // pull. Each frame the particle moves by the fraction m_v2Vector of the
                        // remaining gap: with an x fraction of 0.1, a position of 0 and a target
                        // of 100, x becomes 10, then 19, then 27.1.
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0f;
                        v2Pos = m_aryParticles[i].position;
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
                        m_aryParticles[i].position = v2Pos;
                    }
                }
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        public void PlayParticle(long number)
        {
            // Tiers by payout amount: larger amounts get more coins, faster emission and longer
            // cues. Zero and negative amounts fall into this first tier.
            if (number<10)
            {
                StartTick = 5;
                StopTick = 25;
                m_ParticleMain.startLifetime = 2.0f;
                m_ParticleMain.startSpeed = 2.0f;
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10.0f);
                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;
                m_ParticleMain.startLifetime = 2.0f;
                m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(30.0f);
                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2.0f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30.0f);
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2.0f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50.0f);
                // From this tier up the second cue plays halfway through, here at frame 25 of 50.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startLifetime = 2.0f;
                m_ParticleMain.startSpeed = Random.Range(3f,3.5f);
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100.0f);
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startLifetime = 2.0f;
                m_ParticleMain.startSpeed = Random.Range(3.5f,4f);
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200.0f);
                RepeatTick = StopTick / 2;
            }
            m_Particle.SetActive(true);
            // Timer restarts so the cue ticks count from this call.
            m_iStatus = (int)BonusStatus.Start;
            Timer = 0;
        }

        public void MoveToTarget()
        {
            SoundMgr.m_Instance.StopMusic((int)Musicid.e_BGM_Bonus_Ping);
            SoundMgr.m_Instance.StopMusic((int)Musicid.e_BGM_Bonus_Ping3);
            // Moves the plane far below view, away from its resting spot at y -260.
            m_Plane.transform.localPosition = new Vector3(0, -1000f, 0);
            m_iStatus = (int)BonusStatus.Start2;
        }

        public void Reset()
        {
            SoundMgr.m_Instance.StopMusic((int)Musicid.e_BGM_Bonus_Ping);
            SoundMgr.m_Instance.StopMusic((int)Musicid.e_BGM_Bonus_Ping3);
            m_Particle.SetActive(false);
            v2Pos.x = 0.0f;
            v2Pos.y = -260.0f;
            m_Plane.transform.localPosition = v2Pos;
            // Returns Update to idle; Timer is left as it is and restarts on the next
            // PlayParticle.
            m_iStatus = -1;
        }
    }  
}
