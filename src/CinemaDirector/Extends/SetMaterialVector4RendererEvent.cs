/*
 * Overrides named Vector4 shader properties on an actor's Renderer through a
 * MaterialPropertyBlock, in the same way as the texture event. Initialize creates propBlock and
 * the previous array and seeds the block with each listed vector from the shared material. Trigger
 * saves the block's current vector for each index and then writes prop.value. Reverse writes the
 * saved vectors back. Unlike textures, every listed property is written with no null check,
 * because a Vector4 cannot be null. CacheState builds a seeded block for each actor.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Renderer", "Set Material Vector4", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class SetMaterialVector4RendererEvent : CinemaActorEvent , CinemaDirector.Helpers.IRevertable
    {
        [System.Serializable]
        public struct VectorProperty
        {
            public string name;
            public Vector4 value;
        }
        public VectorProperty[] propertyValues;

        /// <summary>
        /// Allocated by Initialize, so every entry is (0,0,0,0) until a Trigger runs; a Reverse
        /// before any Trigger writes zero vectors to every listed property.
        /// </summary>
        Vector4[] previous;

        MaterialPropertyBlock propBlock;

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

        public override void Initialize(GameObject Actor)
        {
            propBlock = new MaterialPropertyBlock();
            previous = new Vector4[propertyValues.Length];
            Renderer renderer = Actor.GetComponent<Renderer>();
            if (renderer != null)
            {
                Material material = renderer.sharedMaterial;
                renderer.GetPropertyBlock(propBlock);

                for (int i = 0; i < propertyValues.Length; i++)
                {
                    VectorProperty prop = propertyValues[i];
                    Vector4 prevValue = material.GetVector(prop.name);
                    // After seeding, the block holds every listed property explicitly, so the
                    // GetVector in Trigger reads the material's value rather than a block default.
                    propBlock.SetVector(prop.name, prevValue);
                }
                renderer.SetPropertyBlock(propBlock);
            }
        }

        public override void Trigger(GameObject Actor)
        {
            Renderer renderer = Actor.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.GetPropertyBlock(propBlock);

                for (int i = 0; i < propertyValues.Length; i++)
                {
                    VectorProperty prop = propertyValues[i];
                    previous[i] = propBlock.GetVector(prop.name);
                    // Every listed property is overwritten on each Trigger, and all of them reach
                    // the renderer in the single SetPropertyBlock call after the loop.
                    propBlock.SetVector(prop.name, prop.value);
                }
                renderer.SetPropertyBlock(propBlock);
            }
        }

        public override void Reverse(GameObject Actor)
        {
            Renderer renderer = Actor.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.GetPropertyBlock(propBlock);

                for (int i = 0; i < propertyValues.Length; i++)
                {
                    // If Trigger ran several times, previous holds only the values from the latest
                    // run, so Reverse undoes just that one.
                    propBlock.SetVector(propertyValues[i].name, previous[i]);
                }
                renderer.SetPropertyBlock(propBlock);
            }
        }

        public CinemaDirector.Helpers.RevertInfo[] CacheState()
        {
            System.Collections.Generic.List<Transform> actors = new System.Collections.Generic.List<Transform>(this.GetActors());
            var revertInfoList = new System.Collections.Generic.List<CinemaDirector.Helpers.RevertInfo>();

            for (int i = 0; i < actors.Count; ++i)
            {
                Renderer renderer = actors[i].GetComponent<Renderer>();
                if (renderer != null)
                {
                    Material material = renderer.sharedMaterial;
                    MaterialPropertyBlock propBlock = new MaterialPropertyBlock();
                    // Starting from the renderer's existing block keeps its other overrides in the
                    // cached state.
                    renderer.GetPropertyBlock(propBlock);

                    for (int j = 0; j < propertyValues.Length; j++)
                    {
                        string name = propertyValues[j].name;
                        Vector4 prevValue = material.GetVector(name);
                        propBlock.SetVector(name, prevValue);
                    }

                    // For example, with two listed properties each RevertInfo block carries both
                    // material vectors plus any other overrides already on that renderer.
                    revertInfoList.Add(new CinemaDirector.Helpers.RevertInfo(this, renderer, "SetPropertyBlock", propBlock));
                }
            }
            return revertInfoList.ToArray();
        }
    }
}
