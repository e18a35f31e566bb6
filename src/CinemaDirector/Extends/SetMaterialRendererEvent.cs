/*
 * Swaps the whole material array on an actor's Renderer when the event fires, and puts the earlier
 * array back on Reverse. Trigger copies the renderer's sharedMaterials into previousMaterals
 * before assigning materals, so Reverse only has something to restore after a Trigger. CacheState
 * separately snapshots each actor's current sharedMaterials for the revert system.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{

    [CutsceneItem("Renderer", "Set Material", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class SetMaterialRendererEvent : CinemaActorEvent , CinemaDirector.Helpers.IRevertable
    {
        public Material[] materals;

        Material[] previousMaterals;

        [SerializeField] RevertMode editorRevertMode;
        [SerializeField] RevertMode runtimeReverMode;

        public RevertMode EditorRevertMode
        {
            get { return editorRevertMode; }
            set { editorRevertMode = value; }
        }

        public RevertMode RuntimeRevertMode
        {
            get { return runtimeReverMode; }
            set { runtimeReverMode = value; }
        }

        public override void Trigger(GameObject actor)
        {
            Renderer renderer = actor.GetComponent<Renderer>();
            // With an empty materals array the renderer is left as it is and previousMaterals
            // keeps its old value, so a later Reverse restores whatever an earlier Trigger saved,
            // or nothing.
            if (renderer != null && materals.Length > 0)
            {
                previousMaterals = renderer.sharedMaterials;
                renderer.sharedMaterials = materals;
            }
        }

        public override void Reverse(GameObject Actor)
        {
            Renderer renderer = Actor.GetComponent<Renderer>();
            if (renderer != null)
            {
                // Stays null until a Trigger has changed the materials, and in that case Reverse
                // leaves the renderer untouched.
                if (previousMaterals != null)
                {
                    renderer.sharedMaterials = previousMaterals;
                }
            }
        }

        public CinemaDirector.Helpers.RevertInfo[] CacheState()
        {
            System.Collections.Generic.List<Transform> actors = new System.Collections.Generic.List<Transform>(this.GetActors());
            var revertInfoList = new System.Collections.Generic.List<CinemaDirector.Helpers.RevertInfo>();

            for (int i = 0; i < actors.Count; ++i)
            {
                // Actors without a Renderer add no entry, so the returned array can be shorter
                // than the actor list, or empty.
                Renderer renderer = actors[i].GetComponent<Renderer>();
                if (renderer != null)
                {
                    revertInfoList.Add(new CinemaDirector.Helpers.RevertInfo(this, renderer, "sharedMaterials", renderer.sharedMaterials));
                }
            }
            return revertInfoList.ToArray();
        }
    }
}
