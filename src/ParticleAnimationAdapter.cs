using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Play, Pause, Stop and Clear specify Particle in UI Animation.
/// </summary>

public class ParticleAnimationAdapter : MonoBehaviour
{

    /// <summary>
    /// Fill the Particle which you want to play in this GameObject.
    /// </summary>
    [SerializeField]
    private ParticleSystem[] Particles;
    
    /// <summary>
    /// Store the Particle name and rule in Dictionary.
    /// </summary>
    private Dictionary<string, ParticleSystem> mParticles;

    private void Awake()
    {
        // Keyed by GameObject name; two particle systems with the same name make Add throw.
        mParticles = new Dictionary<string, ParticleSystem>(Particles.Length);
        for (int i = 0; i < Particles.Length; ++i)
        {
            mParticles.Add(Particles[i].name, Particles[i]);
        }
    }

    /// <summary>
    /// Play Particle with child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void PlayParticle(string name)
    {
        ParticleSystem particle = null;
        // An unknown name is ignored by every control method.
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Play(true);
        }
    }

    /// <summary>
    /// Play Particle without child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void PlalyParticleWithoutChild(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            // False affects only this system, not its child systems.
            particle.Play(false);
        }
    }
    
    /// <summary>
    /// Pause Particle with child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void PauseParticle(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Pause(true);
        }
    }

    /// <summary>
    /// Pause Particle without child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void PauseParticleWithoutChild(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Pause(false);
        }
    }
    
    /// <summary>
    /// stop Particle with child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void StopParticle(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Stop(true);
        }
    }

    /// <summary>
    /// Stop Particle without child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void StopParticleWithoutChild(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Stop(false);
        }
    }

    /// <summary>
    /// Clear Particle with child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void ClearParticle(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Clear(true);
        }
    }

    /// <summary>
    /// Clear Particle without child particle.
    /// </summary>
    /// <param name="name">Particle Effect name.</param>
    public void ClearParticleWithoutChild(string name)
    {
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            particle.Clear(false);
        }
    }

    /// <summary>
    /// Emit particle by emit count, only reach the count of Particle System can emit, otherwise lose the effect.
    /// </summary>
    /// <param name="name"></param>
    public void Emit(string name)
    {
        // The emit count depends on the system's own settings, as worked out by GetEmitCount.
        ParticleSystem particle = null;
        if (mParticles.TryGetValue(name, out particle))
        {
            int emitCount = GetEmitCount(particle);
            particle.Emit(emitCount);
        }
    }

    /// <summary>
    /// Get emit count.
    /// </summary>
    /// <param name="particle"></param>
    /// <returns></returns>
    private int GetEmitCount(ParticleSystem particle)
    {
        ParticleSystem.EmissionModule emission = particle.emission;
        // With bursts set, only the first burst's range is used.
        if (emission.burstCount > 0)
        {
            ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[emission.burstCount];
            int burstCount = emission.GetBursts(bursts);
           // The integer Random.Range excludes its maximum, so the burst's maxCount itself is
           // never chosen unless min and max are equal.
           return Random.Range((int)bursts[0].minCount, (int)bursts[0].maxCount); 
        }
        
        // Without bursts the constant rate-over-time range is used, and the float result is
        // truncated, so 3.9 gives 3.
        return (int)Random.Range(emission.rateOverTime.constantMin, emission.rateOverTime.constantMax);
    }
}
