/*
 * Drives a coin particle burst for a score payout in phases held in m_iStatus. PlayParticle sizes
 * speed, particle cap, emission rate and sound timing to the amount, shows the effect and enters
 * phase 0, where Update counts frames and plays a sound at StartTick and, for larger amounts,
 * again at RepeatTick. MoveToTarget enters phase 1, where Update pulls every live particle toward
 * m_tmTarget each frame. Reset hides the effect and returns to -1, where Update does nothing.
 */
using UnityEngine;
using Utility;

namespace Game54 {

    public class CParticleEffect : MonoBehaviour {

        public ParticleSystem m_ParticleSys;

        private ParticleSystem.MainModule m_ParticleMain;

        public Transform m_tmTarget;

        public Vector2 m_v2Vector;

        public GameObject m_Plane;

        public float PlanePosY;

        private ParticleSystem.Particle[] m_aryParticles;

        private int m_iMax;

        //單一個的路徑
        private Vector2 v2Pos;

        private Vector3 SetVec = Vector3.zero;

        /// <summary>
        /// -1 is idle, 0 counts sound ticks after PlayParticle, and 1 flies the particles to the
        /// target after MoveToTarget.
        /// </summary>
        public int m_iStatus = -1;

        private int Timer;

        private int StartTick = 15;

        /// <summary>
        /// A value of -1 never matches Timer, which starts at 0 and only increases, so tiers that
        /// leave it at -1 play no second sound.
        /// </summary>
        private int RepeatTick = -1;

        private int StopTick = 60;

        private int i;

        public GameObject m_Particle;
        public Transform m_Particle_Trans;

        void Start() {
            // Buffer sized from the asset's max at Start; tick grows it when PlayParticle sets a
            // larger maxParticles, so GetParticles returns every live particle.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
            m_ParticleMain = m_ParticleSys.main;
        }

        void Update() {
            if (m_iStatus == 0) {
                Timer++;
                if (Timer == StartTick) {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(11);
                } else if (Timer == RepeatTick) {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(11);
                }
            } else if (m_iStatus == 1) {
                if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
                //從粒子系統得到所有的粒子，傳回給對應的陣列
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);
                // Velocity and spin are cleared every frame so the system's own motion does not
                // add to the lerp step.
                for (i = 0; i < m_iMax; i++) {
                    // 粒子向前的速度
                    m_aryParticles[i].velocity = Vector3.zero;
                    // 粒子旋轉的速度
                    m_aryParticles[i].angularVelocity = 0f;
                    // 透過Lerp來插入值，慢慢使位置位移到終點
                    v2Pos = m_aryParticles[i].position;
                    // m_v2Vector is the fraction of the remaining gap closed per frame: with 0.1,
                    // a particle at x 0 heading for x 10 moves to 1, then 1.9, then 2.71, nearing
                    // the target without exactly reaching it.
                    v2Pos.x = Mathf.Lerp(v2Pos.x, (float)m_tmTarget.position.x, m_v2Vector.x);
                    v2Pos.y = Mathf.Lerp(v2Pos.y, (float)m_tmTarget.position.y, m_v2Vector.y);
                    // v2Pos is a Vector2, so this write also sets the particle's z to 0.
                    m_aryParticles[i].position = v2Pos;
                }
                // Only the m_iMax live particles are written back; the rest of the buffer is
                // ignored.
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        /// <summary>
        /// Tiers by amount are below 10, 500, 5000, 20000 and 100000, then above. Higher tiers play
        /// the first sound no later and allow more and faster particles, and the top three repeat
        /// the sound at half of StopTick. For example, 12000 falls in the fourth tier: sound at
        /// frame 3 and again at 50 / 2 = 25, with up to 50 particles at 50 per second. Negative
        /// amounts take the first tier.
        /// </summary>
        public void PlayParticle(int number, bool _isSlotGame) {
            if (number < 10) {
                StartTick = 5;
                StopTick = 25;
                m_ParticleMain.startSpeed = 2f;
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10f);
                RepeatTick = -1;
            } else if (number < 500) {
                StartTick = 3;
                StopTick = 25;
                m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(10f);
                RepeatTick = -1;
            } else if (number < 5000) {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30f);
                RepeatTick = -1;
            } else if (number < 20000) {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50f);
                RepeatTick = (int)(StopTick / 2);
            } else if (number < 100000) {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100f);
                RepeatTick = (int)(StopTick / 2);
            } else {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startSpeed = Random.Range(3.5f, 4f);
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200f);
                RepeatTick = (int)(StopTick / 2);
            }

            m_Particle.SetActive(true);
            // SetVec keeps x and z at 0, so only the y of the plane and of the particle root
            // change.
            SetVec.y = PlanePosY;
            m_Plane.transform.localPosition = SetVec;

            // Non-slot scenes lift the emitter to y 36, the same height TransSceneAnimMgr gives
            // the score digits there.
            if (_isSlotGame) {
                SetVec.y = 0;
                m_Particle_Trans.localPosition = SetVec;
            } else {
                SetVec.y = 36;
                m_Particle_Trans.localPosition = SetVec;
            }

            m_iStatus = 0;

            // Restarts the frame count that the StartTick and RepeatTick checks in Update compare
            // against.
            Timer = 0;
            GameMain.GetInstance.m_SoundMgr.PlaySound(10);
        }

        public void MoveToTarget() {
            // Sends the plane to local y -1000 before phase 1 starts pulling the particles.
            SetVec.y = -1000;
            m_Plane.transform.localPosition = SetVec;

            m_iStatus = 1;
            GameMain.GetInstance.m_SoundMgr.PlaySound(12);
        }

        /// <summary>
        /// Hides the effect; the next PlayParticle reactivates it.
        /// </summary>
        public void Reset() {
            m_Particle.SetActive(false);
            m_iStatus = -1;
        }
    }
}//namespace Game54
