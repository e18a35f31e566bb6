/*
 * Drives a coin particle burst and its sounds, scaled by a win amount. PlayParticle picks
 * lifetime, speed, particle cap, emission rate and sound ticks from the amount, then enters status
 * 0. In status 0, Update counts frames, starts looping music on channel 1 and sometimes channel 2,
 * and at StopTick stops both and plays a closing sound. MoveToTarget enters status 1, where Update
 * pulls particles near expiry toward m_tmTarget. Reset hides everything and sets status -1, in
 * which Update does nothing. init must supply SoundMgr before PlayParticle.
 */
using System;
using UnityEngine;
using Utility;

namespace Game70
{
	public class CParticleEffect : MonoBehaviour
	{
		public void init(SoundMgr SoundMgr)
		{
			this.SoundMgr = SoundMgr;
		}

		private void Start()
		{
			// The buffer is sized from maxParticles as read at Start; PlayParticle may raise that
			// limit later, and tick then grows the buffer so GetParticles returns every particle.
			this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
			// Unity's module structs act as handles, so PlayParticle's later assignments to
			// m_ParticleMain change the live particle system.
			this.m_ParticleMain = this.m_ParticleSys.main;
			this.v2Pos.x = 0f;
			// The plane starts at local y -270, the same spot Reset returns it to.
			this.v2Pos.y = -270f;
			this.m_Plane.transform.localPosition = this.v2Pos;
		}

		private void Update()
		{
			if (this.m_iStatus == 0)
			{
				this.Timer++;
				// Ticks count Update frames, not seconds. For an amount of 50000: channel 1 starts
				// at frame 1, channel 2 at 35 and both stop at 70. RepeatTick -1 never matches,
				// because Timer is at least 1 here.
				if (this.Timer == this.StartTick)
				{
					this.SoundMgr.PlayMusic(SoundMgr.SoundType.GOLD1, 1, true);
				}
				else if (this.Timer == this.RepeatTick)
				{
					this.SoundMgr.PlayMusic(SoundMgr.SoundType.GOLD1, 2, true);
				}
				else if (this.Timer == this.StopTick)
				{
					this.closeMusicAndPlayGOLDSound();
				}
			}
			else if (this.m_iStatus == 1)
			{
				if (this.m_aryParticles.Length < this.m_ParticleSys.main.maxParticles)
					this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
				this.m_iMax = this.m_ParticleSys.GetParticles(this.m_aryParticles);
				for (this.i = 0; this.i < this.m_iMax; this.i++)
				{
					// Only particles with less than m_fTransTime left are frozen and eased. Each
					// frame moves them a fraction m_v2Vector of the remaining distance per axis.
					// For example, x 0 toward 100 with 0.1 goes to 10, then 19.
					if (this.m_aryParticles[this.i].remainingLifetime < this.m_fTransTime)
					{
						this.m_aryParticles[this.i].velocity = Vector3.zero;
						this.m_aryParticles[this.i].angularVelocity = 0f;
						this.v2Pos = this.m_aryParticles[this.i].position;
						this.v2Pos.x = Mathf.Lerp(this.v2Pos.x, this.m_tmTarget.position.x, this.m_v2Vector.x);
						this.v2Pos.y = Mathf.Lerp(this.v2Pos.y, this.m_tmTarget.position.y, this.m_v2Vector.y);
						this.m_aryParticles[this.i].position = this.v2Pos;
					}
				}
				// Writes back only the m_iMax particles read this frame.
				this.m_ParticleSys.SetParticles(this.m_aryParticles, this.m_iMax);
			}
		}

		private void closeMusicAndPlayGOLDSound()
		{
			this.SoundMgr.StopMusic(1, true);
			this.SoundMgr.StopMusic(2, true);
			this.SoundMgr.PlaySound(SoundMgr.SoundType.GOLD2);
		}

		public void PlayParticle(long number)
		{
			// Tiers are below 10, 500, 5000, 20000 and 100000, then everything above, and larger
			// amounts get more particles and faster start speeds. Only tiers from 5000 upward set
			// RepeatTick to StopTick / 2, so a second music channel joins halfway.
			if (number < 10L)
			{
				this.StartTick = 5;
				this.StopTick = 25;
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = 2f;
				this.m_ParticleMain.maxParticles = 2;
				this.m_ParticleSys.SetEmissionRate(10f);
				this.RepeatTick = -1;
			}
			else if (number < 500L)
			{
				this.StartTick = 3;
				this.StopTick = 25;
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(2f, 2.5f);
				this.m_ParticleMain.maxParticles = 10;
				this.m_ParticleSys.SetEmissionRate(30f);
				this.RepeatTick = -1;
			}
			else if (number < 5000L)
			{
				this.StartTick = 3;
				this.StopTick = 50;
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
				this.m_ParticleMain.maxParticles = 25;
				this.m_ParticleSys.SetEmissionRate(30f);
				this.RepeatTick = -1;
			}
			else if (number < 20000L)
			{
				this.StartTick = 3;
				this.StopTick = 50;
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
				this.m_ParticleMain.maxParticles = 50;
				this.m_ParticleSys.SetEmissionRate(50f);
				this.RepeatTick = this.StopTick / 2;
			}
			else if (number < 100000L)
			{
				this.StartTick = 1;
				this.StopTick = 70;
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(3f, 3.5f);
				this.m_ParticleMain.maxParticles = 100;
				this.m_ParticleSys.SetEmissionRate(100f);
				this.RepeatTick = this.StopTick / 2;
			}
			else
			{
				this.StartTick = 1;
				this.StopTick = 70;
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(3.5f, 4f);
				this.m_ParticleMain.maxParticles = 200;
				this.m_ParticleSys.SetEmissionRate(200f);
				this.RepeatTick = this.StopTick / 2;
			}
			this.m_Particle.SetActive(true);
			// Resetting Timer makes the sound ticks count from this call.
			this.m_iStatus = 0;
			this.Timer = 0;
			this.SoundMgr.PlaySound(SoundMgr.SoundType.GET_GOLD);
		}

		public void MoveToTarget()
		{
			this.m_Plane.transform.localPosition = new Vector3(0f, -1000f, 0f);
			this.m_iStatus = 1;
			// Status 1 freezes Timer, so a StopTick that has not yet been reached never fires
			// afterwards.
			this.closeMusicAndPlayGOLDSound();
		}

		public void Reset()
		{
			this.m_Particle.SetActive(false);
			this.v2Pos.x = 0f;
			this.v2Pos.y = -270f;
			this.m_Plane.transform.localPosition = this.v2Pos;
			this.m_iStatus = -1;
		}

		public ParticleSystem m_ParticleSys;

		private ParticleSystem.MainModule m_ParticleMain;

		public Transform m_tmTarget;

		public Vector2 m_v2Vector;

		private ParticleSystem.Particle[] m_aryParticles;

		private int m_iMax;

		private Vector2 v2Pos;

		public GameObject m_Plane;

		public float m_fTransTime = 1f;

		private int Timer;

		private int StartTick = 15;

		private int RepeatTick = -1;

		private int StopTick = 60;

		/// <summary>
		/// -1 idle, 0 sound countdown, 1 pulling particles toward the target.
		/// </summary>
		public int m_iStatus = -1;

		private int i;

		private SoundMgr SoundMgr;

		public GameObject m_Particle;
	}
}
