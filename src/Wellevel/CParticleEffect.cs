/*
 * Plays a particle burst sized by an amount and then pulls the particles toward a target. CoinInit
 * caches the main module, PlayParticle picks a tier of speed, count and emission rate and sets
 * status 0, MoveToTarget switches to status 1, and Reset returns to -1. The owner must call tick
 * once per frame. In status 0 it counts frames to play timed sounds; in status 1 it rewrites every
 * live particle's position.
 */
using Talvitix;
using Utility;
using System;
using UnityEngine;

namespace Wellevel
{
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        private ParticleSystem.MainModule m_ParticleSys_Main;
        public Transform m_tmTarget;
        public Vector2 m_v2Vector;
        public GameObject m_Plane;
        public float PlanePosY;
        /// <summary>
        /// Reused for the plane's local position; only y is ever set, so x and z stay 0.
        /// </summary>
        private Vector3 SetVec = Vector3.zero;
        private ParticleSystem.Particle[] m_aryParticles;
        private int m_iMax;
        private Vector2 v2Pos;
        private int Timer;
        private int i;

        /// <summary>
        /// Frame numbers compared against Timer in tick. A RepeatTick of -1 never matches because
        /// Timer counts up from 1, so that sound is skipped.
        /// </summary>
        private int StartTick = 15;
        private int RepeatTick = -1;
        private int StopTick = 60;

        public GameObject m_Particle;
        /// <summary>
        /// -1 idle, 0 emitting after PlayParticle, 1 homing after MoveToTarget; tick ignores any
        /// other value.
        /// </summary>
        public int m_iStatus = -1;

        /// <summary>
        /// Must run before PlayParticle, which writes into the cached main module; the buffer is
        /// sized from the inspector maxParticles, which PlayParticle can raise to 200, and tick
        /// grows it to match, so GetParticles returns every live particle.
        /// </summary>
        public void CoinInit()
        {
            this.m_ParticleSys_Main = this.m_ParticleSys.main;
            this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys_Main.maxParticles];
        }

        public void tick()
        {
            if (this.m_iStatus == 0)
            {
                this.Timer++;
                if (this.Timer == this.StartTick)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(6);
                }
                else if (this.Timer == this.RepeatTick)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(7);
                }
            }
            else if (this.m_iStatus == 1)
            {
                if (this.m_aryParticles.Length < this.m_ParticleSys.main.maxParticles)
                    this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
                this.m_iMax = this.m_ParticleSys.GetParticles(this.m_aryParticles);
                this.i = 0;
                while (this.i < this.m_iMax)
                {
                    // Zeroing velocity each tick cancels the system's own motion, so only the lerp
                    // below moves the particle.
                    this.m_aryParticles[this.i].velocity = Vector3.zero;
                    this.m_aryParticles[this.i].angularVelocity = 0f;
                    // Casting to Vector2 drops z, and the cast back sets z to 0, flattening
                    // particles onto that plane.
                    this.v2Pos = (Vector2) this.m_aryParticles[this.i].position;
                    // m_v2Vector holds the per-axis fraction of the remaining distance closed each
                    // tick. With 0.1, a particle 100 units away moves to 90, then 81, approaching
                    // the target with no fixed arrival time.
                    this.v2Pos.x = Mathf.Lerp(this.v2Pos.x, this.m_tmTarget.position.x, this.m_v2Vector.x);
                    this.v2Pos.y = Mathf.Lerp(this.v2Pos.y, this.m_tmTarget.position.y, this.m_v2Vector.y);
                    this.m_aryParticles[this.i].position = (Vector3) this.v2Pos;
                    this.i++;
                }
                this.m_ParticleSys.SetParticles(this.m_aryParticles, this.m_iMax);
            }
        }

        /// <summary>
        /// Tiers by number: below 10, 500, 5000, 20000, 100000, and the rest; negative values fall
        /// into the first. For example, 12000 gives StartTick 3, maxParticles 50, emission 50 and
        /// RepeatTick 50 / 2 = 25. tick then plays one sound on frame 3 and another on frame 25.
        /// </summary>
        public void PlayParticle(int number)
        {
            if (number < 10)
            {
                this.StartTick = 5;
                this.StopTick = 25;
                this.m_ParticleSys_Main.startSpeed = 2f;
                this.m_ParticleSys_Main.maxParticles = 2;
                this.m_ParticleSys.SetEmissionRate(10f);
                this.RepeatTick = -1;
            }
            else if (number < 500)
            {
                this.StartTick = 3;
                this.StopTick = 25;
                this.m_ParticleSys_Main.startSpeed = UnityEngine.Random.Range(2f, 2.5f);
                this.m_ParticleSys_Main.maxParticles = 10;
                this.m_ParticleSys.SetEmissionRate(10f);
                this.RepeatTick = -1;
            }
            else if (number < 5000)
            {
                this.StartTick = 3;
                this.StopTick = 50;
                this.m_ParticleSys_Main.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
                this.m_ParticleSys_Main.maxParticles = 25;
                this.m_ParticleSys.SetEmissionRate(30f);
                this.RepeatTick = -1;
            }
            else if (number < 20000)
            {
                this.StartTick = 3;
                this.StopTick = 50;
                this.m_ParticleSys_Main.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
                this.m_ParticleSys_Main.maxParticles = 50;
                this.m_ParticleSys.SetEmissionRate(50f);
                this.RepeatTick = this.StopTick / 2;
            }
            else if (number < 100000)
            {
                this.StartTick = 1;
                this.StopTick = 70;
                this.m_ParticleSys_Main.startSpeed = UnityEngine.Random.Range(3f, 3.5f);
                this.m_ParticleSys_Main.maxParticles = 100;
                this.m_ParticleSys.SetEmissionRate(100f);
                this.RepeatTick = this.StopTick / 2;
            }
            else
            {
                this.StartTick = 1;
                this.StopTick = 70;
                this.m_ParticleSys_Main.startSpeed = UnityEngine.Random.Range(3.5f, 4f);
                this.m_ParticleSys_Main.maxParticles = 200;
                this.m_ParticleSys.SetEmissionRate(200f);
                this.RepeatTick = this.StopTick / 2;
            }
            // Timer restarts here, so the tick sounds count from this call.
            this.m_Particle.SetActive(true);
            this.SetVec.y = this.PlanePosY;
            this.m_Plane.transform.localPosition = this.SetVec;
            this.m_iStatus = 0;
            this.Timer = 0;
            GameMain.GetInstance.m_SoundMgr.PlaySound(5);
        }

        public void MoveToTarget()
        {
            this.SetVec.y = -1000f;
            this.m_Plane.transform.localPosition = this.SetVec;
            this.m_iStatus = 1;
            GameMain.GetInstance.m_SoundMgr.PlaySound(7);
        }

        /// <summary>
        /// Status -1 makes tick do nothing; Timer is left alone because PlayParticle resets it.
        /// </summary>
        public void Reset()
        {
            this.m_Particle.SetActive(false);
            this.m_iStatus = -1;
        }
    }
}
