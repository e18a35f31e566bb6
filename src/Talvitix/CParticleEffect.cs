/*
 * Drives a gold coin particle burst through three states in m_iStatus: -1 idle, 0 emitting with
 * frame-counted sounds, and 1 pulling every live particle toward m_tmTarget. PlayParticle scales
 * particle count, speed, emission and sound timing by the win amount, places the floor plane and
 * emitter, and enters state 0. MoveToTarget moves the plane away and enters state 1, and Reset
 * hides the effect and returns to -1. Start caches the main module and sizes the particle buffer,
 * which Update grows when maxParticles rises.
 */
using UnityEngine;
using Utility;

namespace Talvitix
{
    /// <summary>
    /// 【特效】新金色硬幣 控制
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        /// <summary>
        /// 粒子系統
        /// </summary>
        public ParticleSystem m_ParticleSys;

        /// <summary>
        /// 粒子系統模块
        /// </summary>
        private ParticleSystem.MainModule m_ParticleMain;

        /// <summary>
        /// 移動目標位置
        /// </summary>
        public Transform m_tmTarget;

        /// <summary>
        /// 移動的X、Y種類
        /// </summary>
        public Vector2 m_v2Vector;

        /// <summary>
        /// 特效飄浮地板。
        /// </summary>
        public GameObject m_Plane;

        /// <summary>
        /// 特效飄浮在地板上的最大高度.
        /// </summary>
        public float PlanePosY;

        /// <summary>
        /// 粒子陣列
        /// </summary>
        ParticleSystem.Particle[] m_aryParticles;

        /// <summary>
        /// 最大的粒子數量
        /// </summary>
        int m_iMax;

        /// <summary>
        /// 每個粒子的位置
        /// </summary>
        Vector2 v2Pos;
        /// <summary>
        /// Frames since PlayParticle, counted only in state 0.
        /// </summary>
        int Timer;

        int i = 0;

        private Vector3 SetVec = Vector3.zero;
        //產生持續特效開始的Time
        private int StartTick = 15;
        //粒子持續產生、停止的時間
        private int RepeatTick = -1;
        //停止產生粒子的Time
        private int StopTick = 60;
        public int m_iStatus = -1;          //-1停止，0先噴出特效，1移動至目標，
        public GameObject m_Particle;
        public Transform m_Particle_Trans;


        // Start .
        void Start()
        {            
            // 取粒子系统数据
            this.m_ParticleMain = this.m_ParticleSys.main;
            // 初始化粒子数组
            this.m_aryParticles = new ParticleSystem.Particle[m_ParticleMain.maxParticles];            
        }
        

        /// <summary>
        /// Update .
        /// </summary>
        void Update()
        {
            // StartTick and RepeatTick are frame counts. For number 10000 the sound plays at frame
            // 3 and again at frame 25 (StopTick 50 / 2). A RepeatTick of -1 never matches, because
            // Timer starts at 0 and only rises.
            if (m_iStatus == 0)
            {
                Timer++;
                if (Timer == StartTick)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGGold1);
                }
                else if (Timer == RepeatTick)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGGold1);
                }
            }
            else if (m_iStatus == 1)
            {
                // PlayParticle can raise maxParticles after Start, so the buffer is regrown to let
                // GetParticles return every live particle.
                if (m_aryParticles.Length < this.m_ParticleSys.main.maxParticles)
                    m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
                // 得到所有现存的粒子
                this.m_iMax = this.m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < this.m_iMax; i++)
                {
                        // 停止粒子移动
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0;

                        // 取坐标
                        v2Pos = this.m_aryParticles[i].position;
                        // 向目标移动
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);

                        // 设置坐标
                        m_aryParticles[i].position = v2Pos;                   
                
                }
                // 重新设定粒子
                this.m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        /// <summary>
        /// 播放金币粒子特效.
        /// </summary>
        /// <param name="number">中獎分數依單局線注決定金幣數量</param> 
        /// <param name="_isSlotGame">如果為免費遊戲時應設置為TRUE，用來移動FreeGame的粒子特效位置，其原來的缺陷是在Inspector編輯器中的設置無效</param>
        public void PlayParticle(int number, bool _isSlotGame)
        {
            // Win bands are under 10, under 500, under 5000, under 20000, under 100000 and above,
            // each with more particles and a higher emission rate. Only the bands from 5000 up
            // replay the sound halfway through StopTick.
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;
                m_ParticleMain.startSpeed = 2;
                m_ParticleMain.maxParticles = 2;
                m_ParticleSys.SetEmissionRate(10);
                RepeatTick = -1;
            }
            //數字越大，效果越明顯
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(2f, 2.5f);
                m_ParticleMain.maxParticles = 10;
                m_ParticleSys.SetEmissionRate(10);
                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 25;
                m_ParticleSys.SetEmissionRate(30);
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
                m_ParticleMain.maxParticles = 50;
                m_ParticleSys.SetEmissionRate(50);
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(3f, 3.5f);
                m_ParticleMain.maxParticles = 100;
                m_ParticleSys.SetEmissionRate(100);
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleMain.startSpeed = UnityEngine.Random.Range(3.5f, 4f);
                m_ParticleMain.maxParticles = 200;
                m_ParticleSys.SetEmissionRate(200);
                RepeatTick = StopTick / 2;
            }

            m_Particle.SetActive(true);
            // The plane is raised to PlanePosY for the burst, and MoveToTarget later moves it to
            // -1000. SetVec keeps x and z at 0 for both the plane and the emitter.
            SetVec.y = PlanePosY;
            m_Plane.transform.localPosition = SetVec;
            // The slot-game flag puts the emitter at local y 0; otherwise it sits at local y 36.
            if (_isSlotGame)
            {
                SetVec.y = 0;
                m_Particle_Trans.localPosition = SetVec;
            }
            else
            {
                SetVec.y = 36;
                m_Particle_Trans.localPosition = SetVec;
            }
            // Restarting resets Timer so the sound schedule begins again from frame 0.
            m_iStatus = 0;
            Timer = 0;
            GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGGet);
        }

        /// <summary>
        /// 粒子特效，移动金币去目标
        /// </summary>
        public void MoveToTarget()
        {
            SetVec.y = -1000;
            m_Plane.transform.localPosition = SetVec;
            // In state 1 Update skips the sound timing and starts pulling particles every frame.
            this.m_iStatus = 1;
            GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGGold2);
        }

        /// <summary>
        /// 控制台GameObject设置为false
        /// </summary>
        public void Reset()
        {
            // Deactivating m_Particle hides the effect, and status -1 makes Update do nothing.
            m_Particle.SetActive(false);
            this.m_iStatus = -1;
        }
    }
}
