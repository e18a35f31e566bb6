// Stands in for Cinema Director's "Play Animator State" actor event: at its fire time the actor's
// Animator plays the named state.
using UnityEngine;

namespace CinemaDirector
{
    [CutsceneItem("Animator", "Play Mecanim Animation", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class PlayAnimatorEvent : CinemaActorEvent
    {
        public string StateName;
        public int Layer = -1;

        public override void Trigger(GameObject actor)
        {
            Animator animator = actor.GetComponent<Animator>();
            if (animator != null)
                animator.Play(StateName, Layer);
        }
    }
}
