/*
 * Drives a coin-flying particle effect in phases held in m_iStatus. PlayParticle tunes the system
 * by the size of a number, shows the effect and enters phase 0, where Update counts frames to time
 * a sound. MoveToTarget then moves the plane away and enters phase 1, where Update pulls every
 * live particle toward m_tmTarget each frame. Reset hides the effect and returns to idle status
 * -1. PlayParticle needs Start to have cached the main module first.
 */
using UnityEngine;
using Utility;

namespace Peldetix
{
	public class CParticleEffect : MonoBehaviour 
	{

		public ParticleSystem m_ParticleSys;
		ParticleSystem.MainModule m_ParticleMain;
		public Transform m_tmTarget;
		public Vector2 m_v2Vector;
		public GameObject m_Plane;
		public float PlanePosY;

		/// <summary>
		/// Only y is ever written, so x and z stay zero; this vector is reused for both the plane
		/// and particle local positions.
		/// </summary>
		Vector3 SetVec = Vector3.zero;

		ParticleSystem.Particle[] m_aryParticles;
		int m_iMax ;

		Vector2 v2Pos;

		int StartTick = 15;
		/// <summary>
		/// -1 never equals Timer, which counts up from 1, so a second sound plays only when
		/// PlayParticle sets this to half of StopTick, for example 35 in the largest branch.
		/// </summary>
		int RepeatTick = -1;
		int StopTick = 60;

		int Timer;
		int i;

		public int m_iStatus = -1;

		public GameObject m_Particle;
		public Transform m_Particle_Trans;

		// Use this for initialization
		void Start () 
		{
			// Buffer is sized from maxParticles at Start; PlayParticle can raise maxParticles to
			// 200, and tick then grows it, since GetParticles fills no more than this length.
			m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
			m_ParticleMain = m_ParticleSys.main;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(m_iStatus==0)
			{
				// Counts frames, not seconds, so the sound timing depends on frame rate.
				Timer++;
				if(Timer == StartTick)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(39);//播放飛金幣音效1
				}
				else if(Timer==RepeatTick)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(39);
				}

			}
			else if(m_iStatus == 1)
			{
				if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
					m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
				m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

				for(i=0;i<m_iMax;++i)
				{
					// Zeroing velocity stops the system's own motion, so the lerp below alone
					// moves the particle.
					m_aryParticles[i].velocity = Vector3.zero;
					m_aryParticles[i].angularVelocity = 0;
					v2Pos = m_aryParticles[i].position;
					// Each frame covers a fixed fraction of the remaining distance: with
					// m_v2Vector.x at 0.1 and x going from 0 toward 10, x becomes 1, then 1.9,
					// easing in without ever quite arriving.
					v2Pos.x = Mathf.Lerp(v2Pos.x,m_tmTarget.position.x,m_v2Vector.x);
					v2Pos.y = Mathf.Lerp(v2Pos.y,m_tmTarget.position.y,m_v2Vector.y);
					// Assigning the Vector2 back sets the particle's z to 0.
					m_aryParticles[i].position = v2Pos;
				}
				m_ParticleSys.SetParticles(m_aryParticles,m_iMax);
			}
		}

		public void PlayParticle(int number,bool _isSlotGame)
		{
			// Branches pick particle count, speed, emission and sound ticks by magnitude; for
			// example, 3000 gets 25 particles, speed 2.5 to 3 and one sound at frame 3.
			if(number<10)
			{
				StartTick = 5;
				StopTick = 25;
				m_ParticleMain.startSpeed = 2f;
				m_ParticleMain.maxParticles = 2;
				m_ParticleSys.SetEmissionRate(10);
				RepeatTick = -1;
			}
			else if(number<500)//小於500當1個大小看
			{
				StartTick = 3;
				StopTick = 25;
				m_ParticleMain.startSpeed = Random.Range(2f,2.5f);
				m_ParticleMain.maxParticles = 10;	
				m_ParticleSys.SetEmissionRate(10);
				RepeatTick = -1;
			}
			else if(number<5000)//小於5000當2個儲角畫面看
			{
				StartTick = 3;
				StopTick = 50;
				m_ParticleMain.startSpeed = Random.Range(2.5f,3f);
				m_ParticleMain.maxParticles = 25;	
				m_ParticleSys.SetEmissionRate(30);
				RepeatTick = -1;
			}
			else if(number<20000)//小於20000當4個儲角畫面看
			{
				StartTick = 3; 
				StopTick = 50; 
				m_ParticleMain.startSpeed = Random.Range(2.5f,3f);
				m_ParticleMain.maxParticles = 50;	
				m_ParticleSys.SetEmissionRate(50);
				RepeatTick = StopTick/2;
			}
			else if(number<100000)//小於100000當10個儲角畫面看
			{
				StartTick = 1;
				StopTick = 70;
				m_ParticleMain.startSpeed = Random.Range(3f,3.5f);
				m_ParticleMain.maxParticles = 100;	
				m_ParticleSys.SetEmissionRate(100);
				RepeatTick = StopTick/2;
			}
			else//大於等於100000當20個儲角畫面看
			{
				StartTick = 1;
				StopTick = 70;
				m_ParticleMain.startSpeed = Random.Range(3.5f,4f);
				m_ParticleMain.maxParticles = 200;	
				m_ParticleSys.SetEmissionRate(200);
				RepeatTick = StopTick/2;
			}
			m_Particle.SetActive (true);
			SetVec.y = PlanePosY;
			m_Plane.transform.localPosition = SetVec;
			// Slot games keep the particles at local y 0; other callers raise them to 36.
			if(_isSlotGame)
			{
				SetVec.y = 0;
				m_Particle_Trans.localPosition = SetVec;
			}
			else
			{
				SetVec.y = 36f;
				m_Particle_Trans.localPosition = SetVec;
			}
			m_iStatus=0;
			// Restarting Timer with status 0 replays the sound schedule from frame 1.
			Timer = 0;
			GameMain.GetInstance.m_SoundMgr.PlaySound(38);//播放女童跑出來音效
		}
		public void MoveToTarget()
		{
			// Moves the plane far below its shown position while the particles fly.
			SetVec.y = -1000;
			m_Plane.transform.localPosition = SetVec;
			m_iStatus = 1;
			GameMain.GetInstance.m_SoundMgr.PlaySound(40);//播飛金幣音效2
		}
		public void Reset()
		{
			m_Particle.SetActive (false);
			// Status -1 makes Update do nothing until PlayParticle runs again.
			m_iStatus = -1;
		}

	}
}
