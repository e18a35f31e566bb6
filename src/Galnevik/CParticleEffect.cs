/*
 * Runs a coin-burst particle effect in three phases tracked by m_iStatus. PlayParticle picks a
 * tier from the amount, writes lifetime, speed, particle cap and emission rate into the particle
 * system, sets the frame ticks for the coin sound, activates m_Particle and enters status 0. In
 * status 0, Update counts frames and starts, restarts or stops the sound on the matching tick.
 * MoveToTarget moves m_Plane away and enters status 1, where Update pulls dying particles toward
 * m_tmTarget. Reset hides the effect and puts m_Plane back at the position recorded by
 * setPanelInitPos, so that call should come first; otherwise the plane goes to the zero vector.
 */
using UnityEngine;
using Utility;

namespace Galnevik
{
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// Filled in Start. Unity module structs write through to their particle system, so
        /// PlayParticle's assignments here change the live settings; PlayParticle therefore depends
        /// on Start having run.
        /// </summary>
        ParticleSystem.MainModule m_ParticleMain;

        public Transform m_tmTarget;
        public UnityEngine.Vector2 m_v2Vector;
        /// <summary>
        /// Reused read/write buffer for GetParticles and SetParticles. m_iMax holds how many
        /// entries in it are valid in the current frame.
        /// </summary>
        ParticleSystem.Particle[] m_aryParticles;
        int m_iMax;
        Vector2 v2Pos;
        public GameObject m_Plane;
        public float m_fTransTime = 1f;  //飛行時間
        public int m_iStatus = -1; //-1:重置 0:金幣雨 1:飛行中
        /// <summary>
        /// Frame counter for status 0, zeroed by PlayParticle; it keeps growing after StopTick with
        /// no further effect.
        /// </summary>
        int Timer;
        int StartTick = 15;  //金幣雨開始時間
        int RepeatTick = -1; //金幣雨開始循環時間 (-1:無循環)
        int StopTick = 60;  //金幣雨結束時間
        int i;
        public GameObject m_Particle;
        //--特效初始位置
        Vector3 m_PanelInitPos;

        void Start()
        {
            // Buffer sized from the inspector value; PlayParticle later sets maxParticles at most
            // 200, and tick grows the buffer to match.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
            m_ParticleMain = m_ParticleSys.main;
        }

        void Update()
        {
            if (m_iStatus == 0)//時間相關
            {
                // The increment comes before the checks, so the first compared value is 1; a
                // RepeatTick of -1 can therefore never match, and a StartTick of 1 fires on the
                // first frame.
                Timer++;
                //--金幣雨開始
                if (Timer == StartTick)
                {
                    SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngCoin, 3, false);
                }
                else if (Timer == RepeatTick)
                {
                    SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngCoin, 4, false);

                }
                else if (Timer == StopTick)
                {
                    // Both sound ids are stopped at StopTick even when only the start sound was
                    // played.
                    stopNGCoinSound();
                }

            }
            else if (m_iStatus == 1)  //飛行
            {
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                // Returns the number of live particles copied, which can be below the buffer
                // length; only that many are edited and written back.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < m_iMax; i++)
                {
                    // Only particles within their last m_fTransTime seconds of life are frozen and
                    // steered, so each one flies to the target just before it expires.
                    if (m_aryParticles[i].remainingLifetime < m_fTransTime)
                    {
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0;
                        v2Pos = m_aryParticles[i].position;
                        // Each frame moves a fixed fraction of the remaining gap (Lerp clamps t to
                        // 0..1): with x = 0, target 10 and m_v2Vector.x = 0.1 the particle goes to
                        // 1, then 1.9, then 2.71. The pull therefore depends on frame rate.
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
                        // v2Pos is a Vector2, so the Vector3 position loses z on read and gets z =
                        // 0 on write.
                        m_aryParticles[i].position = v2Pos;
                    }
                }
                // Writes back only the m_iMax particles read this frame.
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        public void PlayParticle(long number)
        {
            // Tiers are tested from smallest upward. For example, 3000 falls in the below-5000
            // tier: 25 particles, speed 2.5 to 3, sound from tick 3 to 50, no repeat.
            if (number < 10)
            {

                StartTick = 5;
                StopTick = 25;
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = 2f;
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10);//每秒發射數量
                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(30);//每秒發射數量
                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30);//每秒發射數量
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50);//每秒發射數量
                // The repeat tick lands halfway to the stop tick, here 25 for a StopTick of 50.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100);//每秒發射數量
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 50;
                m_ParticleMain.startLifetime = 2f;
                m_ParticleMain.startSpeed = Random.Range(3.5f, 4f);
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200);//每秒發射數量
                RepeatTick = StopTick / 2;
            }

            m_Particle.SetActive (true);
            // Status and timer are reset last so Update's next frame starts counting from the new
            // tiers' ticks.
            m_iStatus = 0;
            Timer = 0;

        }

        //-----設定特效原始位置
        public void setPanelInitPos(Vector3 vec)
        {
            m_PanelInitPos = vec;
        }

        public void MoveToTarget()
        {
            // Moves the panel to a fixed far local offset instead of deactivating it; Reset
            // restores it.
            m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;
            stopNGCoinSound();
        }

        public void Reset()
        {
            m_Particle.SetActive(false);
            m_Plane.transform.localPosition = m_PanelInitPos;
            m_iStatus = -1;
            stopNGCoinSound();
        }

        void stopNGCoinSound()
        {
            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.ngCoin, 3, true);
            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.ngCoin, 4, true);
        }
    }
}
