/*
 * Shows a coin burst sized to a won score, then pulls the coins toward a target. PlayParticle
 * picks a tier of settings from the score and enters status 0, where Update counts frames to start
 * looping gold music on channels 1 and 2. MoveToTarget switches to status 1, stops that music and
 * each frame drags nearly expired particles toward m_tmTarget. Reset hides the effect and returns
 * to status -1, where Update does nothing. init must supply the SoundMgr first.
 */
using UnityEngine;
using Utility;

namespace Game72
{
	public class CParticleEffect : MonoBehaviour
	{	
		public ParticleSystem m_ParticleSys;
		private ParticleSystem.MainModule m_ParticleMain;
		public Transform m_tmTarget;
		public Vector2 	 m_v2Vector;
		public GameObject m_Particle;
		private ParticleSystem.Particle[] m_aryParticles;
		
		public float 	 m_fTransTime = 1.0f;
		private int 	 m_iMax;
		
		public int 		 m_iStatus = -1;
		
		private Vector2  v2Pos;
		public GameObject m_Plane;
		
		private int StartTick = 15;
		private int RepeatTick = -1;
		private int StopTick = 60;

		private int Timer = 0;

		private int i;

		private SoundMgr SoundMgr;
		
		public void init(SoundMgr SoundMgr)
		{
			this.SoundMgr = SoundMgr;
		}
		
		// Use this for initialization
		void Start ()
		{
			// The buffer is sized from maxParticles as configured when Start runs; m_ParticleMain
			// is cached here and is what PlayParticle changes.
			m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
			m_ParticleMain = m_ParticleSys.main;
			v2Pos.x = 0.0f;
			v2Pos.y = -224;
			m_Plane.transform.localPosition = v2Pos;
		}
		
		void Update ( )
		{
			if( m_iStatus == 0 )
			{
				Timer++;
				
				if( Timer == StartTick )
				{
					this.SoundMgr.PlayMusic( Game72.SoundMgr.SoundType.GOLD1 , 1, true );
				}
				else if( Timer == RepeatTick )
				{
					this.SoundMgr.PlayMusic( Game72.SoundMgr.SoundType.GOLD1, 2, true );
				}
			}
			else if( m_iStatus == 1 )
			{
				m_iMax = m_ParticleSys.GetParticles(m_aryParticles);
				
				for(i = 0; i < m_iMax; i++)
				{
					// Only particles with under m_fTransTime seconds left move; each frame they
					// lose their own motion and cover the fraction m_v2Vector of the remaining
					// distance per axis, e.g. 0.1 takes 100 units away to 90, then 81.
					if(m_aryParticles[i].remainingLifetime < m_fTransTime)
					{
						m_aryParticles[i].velocity = Vector3.zero;
						m_aryParticles[i].angularVelocity = 0;
						v2Pos = m_aryParticles[i].position;
						v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
						v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
						m_aryParticles[i].position = v2Pos;
					}
				}
				m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
			}
		}

		private void closeMusicAndPlayGOLDSound()
		{
			this.SoundMgr.StopMusic (1, false);
			this.SoundMgr.StopMusic (2, false);
			this.SoundMgr.PlaySound(SoundMgr.SoundType.GOLD2);
		}
		
		public void PlayParticle( long number )
		{
			// Tiers split at 10, 500, 5000, 20000 and 100000; higher tiers start sooner and emit
			// more, faster particles. For 12000 the fourth tier gives StartTick 3, up to 50
			// particles at rate 50, and RepeatTick 50 / 2 = 25. Negative scores take the first
			// tier.
			if( number < 10 )
			{
				StartTick = 5;
				StopTick = 25;
				m_ParticleMain.startLifetime		= 2.0f ;
				m_ParticleMain.startSpeed			= 2.0f ;	 
				m_ParticleMain.maxParticles			= 2 ;
				m_ParticleSys.SetEmissionRate(10);
				RepeatTick = -1;
			}
			else if( number < 500 ) 
			{
				StartTick = 3;
				StopTick = 25;
				m_ParticleMain.startLifetime		= 2.0f ;
				m_ParticleMain.startSpeed			= Random.Range( 2.0f, 2.5f ) ;	
				m_ParticleMain.maxParticles			= 10 ;
				m_ParticleSys.SetEmissionRate(30);
				RepeatTick = -1;
			}
			else if( number < 5000 )
			{
				StartTick = 3;
				StopTick = 50;
				m_ParticleMain.startLifetime		= 2.0f ;
				m_ParticleMain.startSpeed			= Random.Range( 2.5f, 3.0f ) ;	
				m_ParticleMain.maxParticles			= 25 ;
				m_ParticleSys.SetEmissionRate(30);
				RepeatTick = -1;
			}
			else if( number < 20000 )
			{
				StartTick = 3;
				StopTick = 50;
				m_ParticleMain.startLifetime		= 2.0f ;
				m_ParticleMain.startSpeed			= Random.Range( 2.5f, 3.0f ) ;	
				m_ParticleMain.maxParticles			= 50 ;
				m_ParticleSys.SetEmissionRate(50);
				RepeatTick = StopTick/2;
			}
			else if( number < 100000 )
			{
				StartTick = 1;
				StopTick = 70;
				m_ParticleMain.startLifetime		= 2.0f ;
				m_ParticleMain.startSpeed			= Random.Range( 3.0f, 3.5f ) ;	
				m_ParticleMain.maxParticles			= 100 ;
				m_ParticleSys.SetEmissionRate(100);
				RepeatTick = StopTick/2;
			}
			else
			{
				StartTick = 1;
				StopTick = 70;
				m_ParticleMain.startLifetime		= 2.0f ;
				m_ParticleMain.startSpeed			= Random.Range( 3.5f, 4.0f ) ;	
				m_ParticleMain.maxParticles			= 200 ;
				m_ParticleSys.SetEmissionRate(200);
				RepeatTick = StopTick/2;
			}
			
			m_Particle.SetActive( true );
			m_iStatus = 0;
			Timer = 0;
			this.SoundMgr.PlaySound( SoundMgr.SoundType.GET_GOLD );
		}
		
		public void MoveToTarget()
		{
			// Start and Reset place the plane at y -224; this moves it to -1000.
			m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
			m_iStatus = 1;

			closeMusicAndPlayGOLDSound();
		}
		
		public void Reset()
		{
			m_Particle.SetActive( false );
			
			v2Pos.x = 0.0f;
			v2Pos.y = -224;
			m_Plane.transform.localPosition = v2Pos;
			m_iStatus = -1;
		}
	}
}
