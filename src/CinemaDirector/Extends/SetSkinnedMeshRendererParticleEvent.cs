/*
 * Points a ParticleSystem shape module's skinnedMeshRenderer at a chosen SkinnedMeshRenderer, and
 * restores the previous one on Reverse. Initialize caches the module of the actor or of the child
 * named by subParticleName. Trigger either registers the serialized renderer's object with
 * prefabActor or takes an object from prefabActor, then records the current renderer. The actual
 * assignments happen in coroutines that write null first and the target one frame later. Stop
 * frees the prefabActor object and clears the module.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Particle System", "SetSkinnedMeshRenderer", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class SetSkinnedMeshRendererParticleEvent : CinemaActorEvent
    {
        public SkinnedMeshRenderer skinnedMesh;
        public string subParticleName;

        SkinnedMeshRenderer previousMesh;
        protected ParticleSystem.ShapeModule shape;
        [SerializeField] PrefabActor prefabActor;

        public override void Initialize(GameObject actor)
        {
            // If no child matches subParticleName, the actor itself is searched for a
            // ParticleSystem.
            if (subParticleName.Length > 0)
            {
                Transform t = actor.transform.Find(subParticleName);
                actor = (t) ? t.gameObject : actor;
            }
            ParticleSystem particle = actor.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                shape = particle.shape;
            }
        }
        public override void Trigger(GameObject actor)
        {
            if (skinnedMesh != null)
            {
                // 一度無理矢理ActorListに新規のSkinnedMeshRenderを登録して
                // TimelineComboからオブジェクトプールから引っ張って来て使う
                prefabActor.RegisterActor(skinnedMesh.gameObject);
            }
            else if (prefabActor.isValid())
            {
                GameObject go = prefabActor.ObtainExistedActor();
                if (go != null)
                {
                    skinnedMesh = go.GetComponent<SkinnedMeshRenderer>();
                }
                else
                {
                    Debug.Log("Could not find the actor from pool.");
                }
            }
            // This is recorded in Trigger itself, before the coroutine's null assignment, so
            // previousMesh is the renderer in place when the event fired.
            previousMesh = shape.skinnedMeshRenderer;
            var coroutine = StartCoroutine(DoTrigger());
        }

        System.Collections.IEnumerator DoTrigger()
        {
            // 設定されているActorListのGameObjectと初期化用(補間データのnull)のinstanceIDが
            // 一緒だとshape.skinnedMeshRendererに設定されない
            // (「reverseというnullを設定するイベントがあるから上書きされて意味がない」ということかもしれない)
            // 違う値のnullを設定した後に本来設定したいものをnullじゃないのでセットすれば解決する
            shape.skinnedMeshRenderer = null;
            // The target is assigned on the following frame, so for one frame the module has no
            // skinned mesh renderer.
            yield return null;
            shape.skinnedMeshRenderer = skinnedMesh;
        }

        public override void Reverse(GameObject actor)
        {
            // Reverse uses the same null-then-assign sequence, so previousMesh is back in place
            // one frame after Reverse is called.
            StartCoroutine(DoReverse());
        }

        System.Collections.IEnumerator DoReverse()
        {
            shape.skinnedMeshRenderer = null;
            yield return null;
            shape.skinnedMeshRenderer = previousMesh;
        }

        public override void Stop()
        {
            // When prefabActor reports HasObtained, skinnedMesh is cleared, so the next Trigger
            // takes the else-if branch and fetches from prefabActor again instead of
            // re-registering the old object.
            if (prefabActor.HasObtained)
            {
                skinnedMesh = null;
            }
            prefabActor.FreeActor();
            shape.skinnedMeshRenderer = null;
            previousMesh = null;
        }
    }
}
