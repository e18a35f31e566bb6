/*
 * Drives a coin-burst effect through three states held in m_iStatus: -1 is idle, 0 counts frames
 * to time the sound cues, and 1 pulls particles toward m_tmTarget. PlayParticle picks emission
 * settings and cue timings from the amount. MoveToTarget hides the plane and starts the pull, and
 * Reset deactivates the effect and restores the plane. Start must run first, because it caches the
 * main module that PlayParticle writes to and sizes the buffer that Update fills.
 */
using UnityEngine;
using Utility;

namespace Game10
{
    /// <summary>
    /// 粒子效果
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        /// <summary>
        /// 目標
        /// </summary>
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// MainModule is a handle, so settings written through this cached copy apply to
        /// m_ParticleSys itself.
        /// </summary>
        ParticleSystem.MainModule m_ParticleMain;
        /// <summary>
        /// 目標
        /// </summary>
        public Transform m_tmTarget;
        /// <summary>
        /// 目標到達時間
        /// </summary>
        public float m_fTransTime = 1.0f;
        /// <summary>
        /// 飄移
        /// </summary>
        public Vector2 m_v2Vector;
        /// <summary>
        /// 粒子陣列
        /// </summary>
        ParticleSystem.Particle[] m_aryParticles;
        /// <summary>
        /// 最大粒子數
        /// </summary>
        int m_iMax;

        /// <summary>
        /// Scratch vector reused for the plane's position and for each particle's position;
        /// assigning it to a particle's Vector3 position sets z to 0.
        /// </summary>
        Vector2 v2Pos = new Vector2();
        public GameObject m_Plane;

        /// <summary>
        /// 初始化
        /// </summary>
        void Start()
        {

            //最大粒子數
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
            m_ParticleMain = m_ParticleSys.main;

            v2Pos.x = 0;
            v2Pos.y = -270;
            m_Plane.transform.localPosition = v2Pos;

        }


        /// <summary>
        /// Frames since PlayParticle while m_iStatus is 0. It is incremented before the tick
        /// checks, so a tick of -1 or 0 never fires.
        /// </summary>
        int Timer;
        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            if (m_iStatus == -1)
            {
                return;
            }

            if (m_iStatus == 0)
            {
                Timer++;
                if (Timer == StartTick)
                {
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1, 2);
                }
                else if (Timer == RepeatTick)
                {
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1, 3);
                }
                else if (Timer == StopTick)
                {
                    // StopTick is the last cue; Timer keeps counting after it, but no later frame
                    // matches any tick.
                    SoundMgr.m_Instance.StopMusic(2);
                    SoundMgr.m_Instance.StopMusic(3);
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGold2);
                }
            }
            else if (m_iStatus == 1)
            {
                // PlayParticle can raise maxParticles after Start sized the buffer, so the buffer
                // is regrown here before GetParticles copies the live particles into it.
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                // GetParticles returns how many live particles it copied; only that many are
                // steered and written back.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (int i = 0; i < m_iMax; ++i)
                {
                    // Only particles in their last m_fTransTime seconds of life are steered;
                    // younger ones keep their own motion.
                    if (m_aryParticles[i].remainingLifetime < m_fTransTime)
                    {
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0;

                        v2Pos = m_aryParticles[i].position;
                        // Lerp moves each axis a fixed fraction of the remaining gap every frame,
                        // so the approach slows near the target. With m_v2Vector.x at 0.1 and a
                        // target at 0, x goes 100, 90, 81. Lerp clamps the fraction to 0..1.
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);

                        m_aryParticles[i].position = v2Pos;
                    }
                }
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        int StartTick = 15;
        /// <summary>
        /// -1 means no second cue; the top three tiers of PlayParticle set it to half of StopTick.
        /// </summary>
        int RepeatTick = -1;
        int StopTick = 60;
        public GameObject m_Particle;
        public int m_iStatus = -1;

        /// <summary>
        /// 開始播放
        /// </summary>
        public void PlayParticle(long number)
        {
            // Larger amounts get earlier first cues, longer runs, faster starts and more
            // particles. Negative amounts fall in the first tier.
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;
                m_ParticleMain.startLifetime = 2;//滯留時間
                m_ParticleMain.startSpeed = 2;//初始速度
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10);//數量
                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;
                m_ParticleMain.startLifetime = 2;//滯留時間
                m_ParticleMain.startSpeed = Random.Range(2, 2.5f);//初始速度
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(30);//數量
                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2;//滯留時間
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);//初始速度
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30);//數量
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2;//滯留時間
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);//初始速度
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50);//數量
                // Integer half of StopTick: 50 / 2 = 25, so the second cue starts midway.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startLifetime = 2;//滯留時間
                m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);//初始速度
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100);//數量
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startLifetime = 2;//滯留時間
                m_ParticleMain.startSpeed = Random.Range(3.5f, 4);//初始速度
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200);//數量
                RepeatTick = StopTick / 2;
            }
            m_Particle.SetActive(true);
            // Status 0 only schedules sound; particles move freely until MoveToTarget switches to
            // status 1.
            m_iStatus = 0;
            Timer = 0;
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGet);
        }

        /// <summary>
        /// 回到目標
        /// </summary>
        public void MoveToTarget()
        {
            // Moves the plane far below instead of deactivating it.
            m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;
        }

        /// <summary>
        /// Returns to status -1, where Update does nothing, and puts the plane back at the (0,
        /// -270) spot Start used.
        /// </summary>
        public void Reset()
        {
            m_Particle.SetActive(false);
            v2Pos.x = 0;
            v2Pos.y = -270;
            m_Plane.transform.localPosition = v2Pos;
            m_iStatus = -1;
        }

    }

}
