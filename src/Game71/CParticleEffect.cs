/*
 * Runs a coin-burst effect through three states held in m_iStatus. In −1 Update does nothing; in 0
 * it counts frames to start, overlap and end looping gold sounds; in 1 it pulls dying particles
 * toward m_tmTarget. PlayParticle scales emission and sound timing to the amount and enters state
 * 0. MoveToTarget parks the plane off-screen, stops the sounds and enters state 1, and Reset hides
 * the particles and returns to −1. init must supply the SoundMgr before PlayParticle runs.
 */
using UnityEngine;
using Utility;

namespace Game71
{
 public class CParticleEffect : MonoBehaviour {
   public float m_fTransTime = 1.0f;
   public int m_iStatus = -1;
   public ParticleSystem m_ParticleSys;
   ParticleSystem.MainModule m_ParticleMain;
   public Transform m_tmTarget;
   public Vector2 m_v2Vector;
   ParticleSystem.Particle[] m_aryParticles;
   int m_iMax;
   Vector2 v2Pos;
   public GameObject m_Plane;
   /// <summary>
   /// Frame counts for state 0; a RepeatTick of −1 never matches, because Timer is at least 1 when
   /// compared, so no second loop starts.
   /// </summary>
   int StartTick = 15, RepeatTick = -1, StopTick = 60;
   int Timer;
   int i;
   SoundMgr SoundMgr;
   public GameObject m_Particle;

   public void init(SoundMgr SoundMgr)
   {
       this.SoundMgr = SoundMgr;
   }

  void Start () {
   //---m_aryParticles 必須在 Start() 或 Awake() 做初始化.
   m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
   // MainModule setters act on the particle system itself, and PlayParticle relies on this being
   // assigned here first.
   m_ParticleMain = m_ParticleSys.main;
   v2Pos.x = 0;
   v2Pos.y = -270;
   m_Plane.transform.localPosition = v2Pos;
  }

  void Update()
  {
   if (m_iStatus == 0)
   {
       Timer++;
       // For an amount of 12000, GOLD1 loops on channel 1 at frame 3 and a second GOLD1 loop
       // starts on channel 2 at frame 25. At frame 50 both stop and GOLD2 plays.
       if (Timer == StartTick)
       {
           SoundMgr.PlayMusic(SoundMgr.SoundType.GOLD1, 1, true);
       }
       else if (Timer == RepeatTick)
       {
           SoundMgr.PlayMusic(SoundMgr.SoundType.GOLD1, 2, true);
       }
       else if (Timer == StopTick)
       {
           closeMusicAndPlayGOLDSound();
       }
   }
   else if (m_iStatus == 1)
   {
       // PlayParticle may raise maxParticles after Start, so the buffer is regrown to hold every
       // live particle.
       if (m_aryParticles.Length < m_ParticleSys.main.maxParticles)
           m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.main.maxParticles];
       m_iMax = m_ParticleSys.GetParticles(m_aryParticles);
       for (i = 0; i < m_iMax; i++) {
           // Only particles in their last m_fTransTime seconds are steered: they are frozen and
           // moved the fraction m_v2Vector of the remaining distance each frame, so 0.1 closes a
           // tenth of the gap per frame.
           if (m_aryParticles[i].remainingLifetime < m_fTransTime)
           {
               m_aryParticles[i].velocity = Vector3.zero;
               m_aryParticles[i].angularVelocity = 0.0f;
               v2Pos.x = m_aryParticles[i].position.x;
               v2Pos.y = m_aryParticles[i].position.y;
               v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
               v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
               // Assigning the Vector2 sets z to 0.
               m_aryParticles[i].position = v2Pos;
           }
       }
       // Writes back only the m_iMax particles read this frame.
       m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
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
     // Six tiers: larger amounts get more particles, higher emission and faster start speed, and
     // amounts of 5000 or more also get a second overlapping loop at half of StopTick.
     if (number < 10)
     {
       StartTick = 5;
       StopTick = 25;
       m_ParticleMain.startLifetime = 2.0f;
       m_ParticleMain.startSpeed = 2.0f;
       m_ParticleMain.maxParticles = 2;
       m_ParticleSys.SetEmissionRate(10.0f);
       RepeatTick = -1;
     }
     else if(number < 500)
     {
       StartTick = 3;
       StopTick = 25;
       m_ParticleMain.startLifetime = 2.0f;
       m_ParticleMain.startSpeed =  Random.Range(2.0f, 2.5f);
       m_ParticleMain.maxParticles = 10;
       m_ParticleSys.SetEmissionRate(30.0f);
       RepeatTick = -1;
     }
     else if (number < 5000)
     {
       StartTick = 3;
       StopTick = 50;
       m_ParticleMain.startLifetime = 2.0f;
       m_ParticleMain.startSpeed = Random.Range(2.5f, 3.0f);
       m_ParticleMain.maxParticles = 25;
       m_ParticleSys.SetEmissionRate(30.0f);
       RepeatTick = -1;
      }
      else if (number < 20000)
      {
       StartTick = 3;
       StopTick = 50;
       m_ParticleMain.startLifetime = 2.0f;
       m_ParticleMain.startSpeed = Random.Range(2.5f, 3.0f);
       m_ParticleMain.maxParticles = 50;
       m_ParticleSys.SetEmissionRate(50.0f);
       RepeatTick = StopTick / 2;
       }
       else if (number < 100000)
       {      
       StartTick = 1;
       StopTick = 70;
       m_ParticleMain.startLifetime = 2.0f;
       m_ParticleMain.startSpeed = Random.Range(3.0f, 3.5f);
       m_ParticleMain.maxParticles = 100;
       m_ParticleSys.SetEmissionRate(100.0f);
       RepeatTick = StopTick / 2;
      }
      else
      {
       StartTick = 1;
       StopTick = 70;
       m_ParticleMain.startLifetime = 2.0f;
       m_ParticleMain.startSpeed = Random.Range(3.5f, 4.0f);
       m_ParticleMain.maxParticles = 200;
       m_ParticleSys.SetEmissionRate(200.0f);        
       RepeatTick = StopTick / 2;
      }
       m_Particle.SetActive(true);
       m_iStatus = 0;
       // Timer restarts so the tick schedule counts from this call.
       Timer = 0;
       SoundMgr.PlaySound(SoundMgr.SoundType.GET_GOLD);
   }

  public void MoveToTarget()
  {
      // The plane stays out of view at y −1000 while particles fly to the target; Reset brings it
      // back to y −270.
      m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
      m_iStatus = 1;
      // Ends the looping sounds early if the move begins before StopTick.
      closeMusicAndPlayGOLDSound();
  }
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
