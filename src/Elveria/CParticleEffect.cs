/*
 * Plays a coin particle burst whose size and sound timing scale with a number, then pulls the
 * particles toward a target. m_iStatus holds the phase. At -1 nothing runs. At 0, set by
 * PlayParticle, Update counts frames to start, repeat and stop the ngGold1 music. At 1, set by
 * MoveToTarget, Update draws each dying particle toward m_tmTarget. Reset returns to -1,
 * deactivates m_Particle, puts the plane back and stops the music.
 */
using UnityEngine;

namespace Elveria
{
  public class CParticleEffect : MonoBehaviour
  {
    public ParticleSystem m_ParticleSys;
    private ParticleSystem.MainModule m_ParticleMain;
    public Transform m_tmTarget;
    /// <summary>
    /// Per-axis Lerp fraction applied on every frame of the pull; Lerp clamps it to 0..1.
    /// </summary>
    public Vector2 m_v2Vector;
    private ParticleSystem.Particle[] m_aryParticles;
    private int m_iMax;
    private Vector2 v2Pos;
    public GameObject m_Plane;
    private int Timer;
    private int i;
    /// <summary>
    /// Only particles with less remaining lifetime than this, in seconds, are pulled to the target.
    /// </summary>
    public float m_fTransTime = 1f;
    private int StartTick = 15;
    /// <summary>
    /// -1 never matches, because Timer is compared only after counting up from 1, so no second
    /// music call happens unless PlayParticle sets this.
    /// </summary>
    private int RepeatTick = -1;
    private int StopTick = 60;
    public GameObject m_Particle;
    public int m_iStatus = -1;

    private void Start()
    {
      // Sized from the current maxParticles; Update enlarges the buffer when PlayParticle raises
      // the limit.
      this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
      this.m_ParticleMain = this.m_ParticleSys.main;
      this.v2Pos.x = 0.0f;
      this.v2Pos.y = -290f;
      this.m_Plane.transform.localPosition = this.v2Pos;
    }

    private void Update()
    {
      if (this.m_iStatus == 0)
      {
        // Timer counts Update calls, not seconds, and keeps counting past StopTick without further
        // effect.
        ++this.Timer;
        if (this.Timer == this.StartTick)
          SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1, 3, false);
        else if (this.Timer == this.RepeatTick)
          SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1, 4, false);
        else if (this.Timer == this.StopTick)
        {
          SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 3, false);
          SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 4, false);
          SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGold2);
        }
      }
      else
      {
        if (this.m_iStatus != 1)
          return;
        // PlayParticle can raise maxParticles to as much as 200 after Start sized the buffer, so
        // the buffer is regrown before GetParticles fills it.
        if (this.m_aryParticles.Length < this.m_ParticleSys.main.maxParticles)
            this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
        this.m_iMax = this.m_ParticleSys.GetParticles(this.m_aryParticles);
        this.i = 0;
        while (this.i < this.m_iMax)
        {
          if (this.m_aryParticles[this.i].remainingLifetime < this.m_fTransTime)
          {
            // With velocity zeroed, the simulation stops moving the particle while its position is
            // eased by hand.
            this.m_aryParticles[this.i].velocity = Vector3.zero;
            this.m_aryParticles[this.i].angularVelocity = 0.0f;
            // Passing through a Vector2 drops z, so the position written back has z = 0. Example:
            // x = 0, target x = 100 and fraction 0.1 give 10, then 19, then 27.1 on later frames.
            this.v2Pos = this.m_aryParticles[this.i].position;
            this.v2Pos.x = Mathf.Lerp(this.v2Pos.x, this.m_tmTarget.position.x, this.m_v2Vector.x);
            this.v2Pos.y = Mathf.Lerp(this.v2Pos.y, this.m_tmTarget.position.y, this.m_v2Vector.y);
            this.m_aryParticles[this.i].position = this.v2Pos;
          }
          ++this.i;
        }
        this.m_ParticleSys.SetParticles(this.m_aryParticles, this.m_iMax);
      }
    }

    public void PlayParticle(int number)
    {
      // Picks a tier by the number: under 10, 500, 5000, 20000 or 100000, or above that. Larger
      // numbers give more and faster particles, and from 5000 up a second music call at RepeatTick
      // = StopTick / 2. Example: 12000 gives 50 particles at rate 50, with music at tick 3, again
      // at 25, and stopped at 50.
      if (number < 10)
      {
        this.StartTick = 5;
        this.StopTick = 25;
        this.m_ParticleMain.startLifetime = 2f;
        this.m_ParticleMain.startSpeed = 2f;
        this.m_ParticleMain.maxParticles = 2;
        ParticleSystem.EmissionModule emission = this.m_ParticleSys.emission;
        emission.rateOverTime = 10f;
        this.RepeatTick = -1;
      }
      else if (number < 500)
      {
        this.StartTick = 3;
        this.StopTick = 25;
        this.m_ParticleMain.startLifetime = 2f;
        this.m_ParticleMain.startSpeed = Random.Range(2f, 2.5f);
        this.m_ParticleMain.maxParticles = 10;
        ParticleSystem.EmissionModule emission = this.m_ParticleSys.emission;
        emission.rateOverTime = 10f;
        this.RepeatTick = -1;
      }
      else if (number < 5000)
      {
        this.StartTick = 3;
        this.StopTick = 50;
        this.m_ParticleMain.startLifetime = 2f;
        this.m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
        this.m_ParticleMain.maxParticles = 25;
        ParticleSystem.EmissionModule emission = this.m_ParticleSys.emission;
        emission.rateOverTime = 30f;
        this.RepeatTick = -1;
      }
      else if (number < 20000)
      {
        this.StartTick = 3;
        this.StopTick = 50;
        this.m_ParticleMain.startLifetime = 2f;
        this.m_ParticleMain.startSpeed = Random.Range(2.5f, 3f);
        this.m_ParticleMain.maxParticles = 50;
        ParticleSystem.EmissionModule emission = this.m_ParticleSys.emission;
        emission.rateOverTime = 50f;
        this.RepeatTick = this.StopTick / 2;
      }
      else if (number < 100000)
      {
        this.StartTick = 1;
        this.StopTick = 50;
        this.m_ParticleMain.startLifetime = 2f;
        this.m_ParticleMain.startSpeed = Random.Range(3f, 3.5f);
        this.m_ParticleMain.maxParticles = 100;
        ParticleSystem.EmissionModule emission = this.m_ParticleSys.emission;
        emission.rateOverTime = 100f;
        this.RepeatTick = this.StopTick / 2;
      }
      else
      {
        this.StartTick = 1;
        this.StopTick = 70;
        this.m_ParticleMain.startLifetime = 2f;
        this.m_ParticleMain.startSpeed = Random.Range(3.5f, 4f);
        this.m_ParticleMain.maxParticles = 200;
        ParticleSystem.EmissionModule emission = this.m_ParticleSys.emission;
        emission.rateOverTime = 200f;
        this.RepeatTick = this.StopTick / 2;
      }
      // Timer restarts at 0 with status 0, so the first sound plays StartTick frames from now.
      this.m_Particle.SetActive(true);
      this.m_iStatus = 0;
      this.Timer = 0;
      SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGet);
    }

    public void MoveToTarget()
    {
      // Status 1 switches Update from sound timing to pulling, so StopTick no longer fires; music
      // still playing is stopped by Reset.
      this.m_Plane.transform.localPosition = new Vector3(0.0f, -1000f, 0.0f);
      this.m_iStatus = 1;
    }

    public void Reset()
    {
      this.m_Particle.SetActive(false);
      this.v2Pos.x = 0.0f;
      this.v2Pos.y = -290f;
      this.m_Plane.transform.localPosition = this.v2Pos;
      this.m_iStatus = -1;
      this.stopNGCoinSound();
    }

    private void stopNGCoinSound()
    {
      SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 3, false);
      SoundMgr.m_Instance.StopMusic(SoundMgr.m_Instance.ngGold1, 4, false);
    }
  }
}
