/*
 * Emits a single batch of particles at the event's fire time, from the actor's ParticleSystem or,
 * with IncludeChildren set, from it and every ParticleSystem below it. Each system's particle
 * count comes from its first burst if it has any, and otherwise from its emission rate's constant
 * range.
 */
namespace CinemaDirector.Extends
{
    using UnityEngine;

    [CutsceneItem("Particle System", "Emit Once", CutsceneItemGenre.ActorItem)]
    public class EmitParticleSystemEvent : CinemaActorEvent
    {
        public bool IncludeChildren = false;

        public override void Trigger(GameObject actor)
        {
            if (actor != null)
            {
                ParticleSystem[] ps;
                if (IncludeChildren)
                {
                    ps = actor.GetComponentsInChildren<ParticleSystem>();
                }
                else
                {
                    ps = new ParticleSystem[]{actor.GetComponent<ParticleSystem>()};
                }
                // A lone null entry means IncludeChildren is off and the actor has no
                // ParticleSystem, and returning here keeps p.emission from being read on null.
                if(ps.Length == 1)
                {
                    if(ps[0] == null)
                    {
                        return;
                    }
                }

                for(int i = 0;i < ps.Length;i++)
                {
                    ParticleSystem p = ps[i];
                    ParticleSystem.EmissionModule eModule = p.emission;
                    int number = 0;
                    if (eModule.burstCount > 0)
                    {
                        ParticleSystem.Burst[] bursts = new ParticleSystem.Burst[eModule.burstCount];
                        eModule.GetBursts(bursts);
                        // Integer Random.Range excludes its maximum, so a burst with min 5 and max
                        // 10 emits 5 to 9 particles, and only the first burst is read.
                        number = Random.Range((int)bursts[0].minCount, (int)bursts[0].maxCount);
                    }
                    else
                    {
                        // Float Random.Range includes its maximum and the cast truncates, so a
                        // rate range of 2 to 4 gives 2 or 3, and 4 only when exactly 4.0 is drawn.
                        number = (int)Random.Range(eModule.rate.constantMin, eModule.rate.constantMax);
                    }
                    p.Emit(number); 
                }
            }
        }
    }
}
