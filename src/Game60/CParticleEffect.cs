/*
 * Drives a coin particle burst in two phases, advanced by an outside caller that calls tick once
 * per step. PlayParticle picks timing, lifetime, speed, particle cap and emission rate from the
 * size of the amount. It then activates the particle object and enters phase 0, where tick counts
 * steps to start and stop the looping coin sounds. MoveToTarget moves the plane away and switches
 * to phase 1, where tick pulls each particle in its last m_fTransTime seconds of life toward
 * m_tmTarget. Reset puts the plane back and stops the component from reacting to tick.
 */
using UnityEngine;
using Utility;

namespace Game60
{
	public class CParticleEffect : MonoBehaviour
	{
		public ParticleSystem m_ParticleSys;
		/// <summary>
		/// Unity's module structs write through to their particle system, so the assignments
		/// PlayParticle makes on this copy apply to m_ParticleSys.
		/// </summary>
		ParticleSystem.MainModule m_ParticleMain;
		public Transform m_tmTarget;
		public Vector2 m_v2Vector;
		private ParticleSystem.Particle[] m_aryParticles;
		private int m_iMax = 0;
		private Vector2 v2Pos;
		private Vector2 m_v2ResetPos;
		public GameObject m_Plane;
		//0:開場 1:移動到獎金
		public int m_iStatus = -1;
		private bool m_bPlay = false;
		/// <summary>
		/// Counts tick calls since PlayParticle. The events are matched by equality, so each one
		/// fires at most once per play.
		/// </summary>
		private int Timer = 0;
		public float m_fTransTime = 1.0f;
		private int StartTick = 15;
		/// <summary>
		/// A value of -1 never matches, because Timer is incremented before it is compared, so the
		/// first value checked is 1.
		/// </summary>
		private int RepeatTick = -1;
		private int StopTick = 60;
		private int i;
		public GameObject m_Particle;

		void Start()
		{
			// GetParticles fills at most this array's length, so tick grows it when PlayParticle
			// raises maxParticles above its value at Start.
			m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
			m_ParticleMain = m_ParticleSys.main;
			// MoveToTarget overwrites the plane's position, so the value is kept here for Reset.
			m_v2ResetPos = m_Plane.transform.localPosition;
		}

		public void tick()
		{
			if (!m_bPlay)
				return;

			if (m_iStatus == 0)     //開場
			{
				Timer++;
				if (Timer == StartTick)
				{
					SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound((int)eSoundName.CoinOuta_Loop), 2);
				}
				else if (Timer == RepeatTick)
				{
					SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound((int)eSoundName.CoinOuta_Loop), 3);
				}
				else if (Timer == StopTick)
				{
					StopSound();
				}
			}
			else if (m_iStatus == 1)	//移動到獎金
			{
				if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
					m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
				m_iMax = m_ParticleSys.GetParticles(m_aryParticles);
				for (i = 0; i < m_iMax; i++)
				{
					// Only particles near death are steered. With a lifetime of 2.4 and
					// m_fTransTime 1.0, that is each particle's last second.
					if (m_aryParticles[i].remainingLifetime < m_fTransTime)
					{
						//清掉所有速度，讓軌跡變直線
						m_aryParticles[i].velocity = Vector3.zero;
						m_aryParticles[i].angularVelocity = 0;
						v2Pos = m_aryParticles[i].position;
						// Each tick moves a fixed fraction of the remaining gap, clamped to 0..1.
						// With x 0, target 10 and factor 0.2, x goes 2, then 3.6, closing in
						// geometrically. Writing the Vector2 back into the Vector3 position zeroes
						// z.
						v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
						v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
						m_aryParticles[i].position = v2Pos;
					}
				}
				// Only the m_iMax particles actually read are written back.
				m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
			}

		}

		public int GetPlayTick()
		{
			// Returns the StopTick chosen by the most recent PlayParticle call.
			return StopTick;
		}

		public void PlayParticle(long number)
		{
			// Bigger amounts get more, faster particles and longer sound. For example, 750 falls
			// in the third tier: sound starts at tick 3 and stops at tick 50, with 25 particles at
			// 30 per second and no repeat. Zero and negative amounts take this first tier.
			if (number < 10)  //  1~10
			{
				StartTick = 5;
				StopTick = 25;
				//顆粒壽命
				m_ParticleMain.startLifetime = 2.4f;
				// 移動速度
				m_ParticleMain.startSpeed = 2;
				//最大顆粒數
				m_ParticleMain.maxParticles = 2;
				//每秒產生數量
				m_ParticleSys.SetEmissionRate(10);
				//重複其實時間
				RepeatTick=-1;
			}
			else if (number < 500)  //10~500
			{
				StartTick = 3;
				StopTick = 25;
				//顆粒壽命
				m_ParticleMain.startLifetime = 2.4f;
				// 移動速度
				m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
				//最大顆粒數
				m_ParticleMain.maxParticles = 10;
				//每秒產生數量
				m_ParticleSys.SetEmissionRate(30);
				//重複其實時間
				RepeatTick=-1;
			}
			else if (number < 5000)  //500~5000
			{
				StartTick = 3;
				StopTick = 50;
				//顆粒壽命
				m_ParticleMain.startLifetime = 2.4f;
				// 移動速度
				m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
				//最大顆粒數
				m_ParticleMain.maxParticles = 25;
				//每秒產生數量
				m_ParticleSys.SetEmissionRate(30);
				//重複其實時間
				RepeatTick=-1;
			}
			else if (number < 20000)  //5000~20000
			{
				StartTick = 3;
				StopTick = 50;
				//顆粒壽命
				m_ParticleMain.startLifetime = 2.4f;
				// 移動速度
				m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
				//最大顆粒數
				m_ParticleMain.maxParticles = 50;
				//每秒產生數量
				m_ParticleSys.SetEmissionRate(50);
				//重複其實時間
				RepeatTick=StopTick/2;
			}
			else if (number < 100000)  //20000~100000
			{
				StartTick = 1;
				StopTick = 70;
				//顆粒壽命
				m_ParticleMain.startLifetime = 2.4f;
				// 移動速度
				m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);
				//最大顆粒數
				m_ParticleMain.maxParticles = 100;
				//每秒產生數量
				m_ParticleSys.SetEmissionRate(100);
				//重複其實時間
				RepeatTick=StopTick/2;
			}
			else  //100000~
			{
				StartTick = 1;
				StopTick = 70;
				//顆粒壽命
				m_ParticleMain.startLifetime = 2.4f;
				// 移動速度
				m_ParticleMain.startSpeed = Random.Range(3.5f, 4);
				//最大顆粒數
				m_ParticleMain.maxParticles = 200;
				//每秒產生數量
				m_ParticleSys.SetEmissionRate(200);
				//重複其實時間
				RepeatTick=StopTick/2;
			}

			m_Particle.SetActive(true);
			// Also leaves phase 1 if a new play starts mid-move, and restarts the tick count.
			m_iStatus = 0;
			Timer = 0;
            m_bPlay = true;
			AudioSource audioSouce = SoundManager.GetInstance.PlayOnce((int)eSoundName.Coin_fly);
        }

		public void MoveToTarget()
		{
			// Moves the plane far out of view; Reset restores it from m_v2ResetPos.
			m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;

        }

		public void StopSound()
		{
			// Stops both loop indexes, since either one may be playing depending on the tier.
			SoundManager.GetInstance.StopLoop(2);
			SoundManager.GetInstance.StopLoop(3);

			AudioSource audioSouce = SoundManager.GetInstance.PlayOnce((int)eSoundName.line3);
			SoundManager.GetInstance.PlayOnce((int)eSoundName.line3);
        }

		public void Reset()
		{
			m_Particle.SetActive(false);
            m_Plane.transform.localPosition = m_v2ResetPos;
            m_iStatus = -1;
            m_bPlay = false;
        }
    }
}
