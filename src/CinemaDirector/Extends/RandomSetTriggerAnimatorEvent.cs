/*
 * Fires one Animator trigger chosen at random from Names on the actor. With sameRandom set, the
 * first pick is kept for later Trigger calls until Stop clears it. Without an Animator or with an
 * empty Names array, Trigger does nothing.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Animator", "Radom Set Trigger", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class RandomSetTriggerAnimatorEvent : CinemaActorEvent, IValidableAnimationEvent
    {
        public string[] Names;

        public bool sameRandom = false;

        /// <summary>
        /// Empty means no pick has been made yet, which forces a new pick even when sameRandom is
        /// set.
        /// </summary>
        private string randResult = string.Empty;

        public override void Trigger(GameObject actor)
        {
            var component = actor.GetComponent<Animator>();
            if (component == null || Names.Length == 0) return;

            // Without sameRandom a new index is drawn on every Trigger, so the same name can come
            // up twice in a row.
            if (!sameRandom || string.Equals(randResult, string.Empty))
            {
                var idx = UnityEngine.Random.Range(0, Names.Length);
                randResult = Names[idx];
            }

            component.SetTrigger(randResult);
        }

        public override void Stop(GameObject Actor)
        {
            randResult = string.Empty;
        }

        #region IValidatableAnimationEvent impemented

        public bool IsValid()
        {
            return false;
        }

        public GameObject GetGameObject()
        {
            return this.gameObject;
        }

        #endregion
    }
}
