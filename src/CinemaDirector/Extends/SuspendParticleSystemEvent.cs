/*
 * Timeline actor event that, when triggered, stops the actor's ParticleSystem and clears the
 * particles already emitted, and restarts it when played in reverse. Null actors and actors
 * without the component are ignored.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Particle System", "Suspend", CutsceneItemGenre.ActorItem)]
    public class SuspendParticleSystemEvent : CinemaActorEvent {

        public	SuspendParticleSystemEvent(){}

        // Called when the timeline hits the trigger time.
        public override void Trigger(GameObject actor)
        {
             if (actor != null)
            {
                ParticleSystem particle = actor.GetComponent<ParticleSystem>();
                if (particle != null)
                {
                    particle.Stop();
                    // Clearing removes live particles so the effect vanishes at once instead of
                    // fading out.
                    particle.Clear();
                }
            }
        }

        // Called when the timeline hits the reverse time.
        public override void Reverse(GameObject actor)
        {
            if (actor != null)
            {
                ParticleSystem particle = actor.GetComponent<ParticleSystem>();
                if (particle != null)
                {
                    // Reversing restarts emission; the cleared particles are not brought back.
                    particle.Play();

                }
            }
        }
    }
}
