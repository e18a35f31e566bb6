/*
 * Overrides named texture properties on an actor's Renderer through a MaterialPropertyBlock, so
 * the material asset itself is not written. Initialize must run first: it creates propBlock and
 * the previous array, and seeds the block with the material's current textures. Trigger copies
 * each property's texture from the block into previous at the same index before overwriting it,
 * and Reverse writes those saved textures back. CacheState builds a separate seeded block for each
 * actor and pairs it with the name "SetPropertyBlock" in a RevertInfo.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Renderer", "Set Material Texture", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class SetMaterialTextureRendererEvent : CinemaActorEvent , CinemaDirector.Helpers.IRevertable
    {
        /// <summary>
        /// name is the shader property passed to GetTexture and SetTexture, and value is the
        /// texture that Trigger applies.
        /// </summary>
        [System.Serializable]
        public class TextureProperty
        {
            public string name;
            public Texture value;
        }
        public TextureProperty[] propertyValues;

        /// <summary>
        /// Index-aligned with propertyValues: previous[i] is the block's texture for
        /// propertyValues[i] just before the most recent Trigger.
        /// </summary>
        Texture[] previous;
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
            previous = new Texture[propertyValues.Length];
            Renderer renderer = Actor.GetComponent<Renderer>();
            if (renderer != null)
            {
                // Only the first material supplies the seed textures, even when the renderer has
                // several.
                Material material = renderer.sharedMaterial;

                // The existing block is read first so overrides already on the renderer survive,
                // because SetPropertyBlock replaces the whole block.
                renderer.GetPropertyBlock(propBlock);
                for (int i = 0; i < propertyValues.Length; i++)
                {
                    TextureProperty prop = propertyValues[i];
                    Texture prevTexture = material.GetTexture(prop.name);
                    // Properties with no texture on the material are not seeded, so Trigger can
                    // record null for them.
                    if (prevTexture != null)
                    {
                        propBlock.SetTexture(prop.name, prevTexture);
                    }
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
                    TextureProperty prop = propertyValues[i];
                    previous[i] = propBlock.GetTexture(prop.name);
                    // A null value is skipped, so that property keeps its current texture instead
                    // of being cleared.
                    if (prop.value)
                    {
                        propBlock.SetTexture(prop.name, prop.value);
                    }
                }

                renderer.SetPropertyBlock(propBlock);
            }
        }

        public override void Reverse(GameObject Actor)
        {
            Renderer renderer = Actor.GetComponent<Renderer>();
            if (renderer != null)
            {
                if (previous != null)
                {
                    renderer.GetPropertyBlock(propBlock);
                    for (int i = 0; i < propertyValues.Length; i++)
                    {
                        // Null entries are skipped, so a property that had no texture before
                        // Trigger keeps the one Trigger set.
                        if (previous[i] != null)
                        {
                            propBlock.SetTexture(propertyValues[i].name, previous[i]);
                        }
                    }

                    renderer.SetPropertyBlock(propBlock);
                }
            }
        }

        public CinemaDirector.Helpers.RevertInfo[] CacheState()
        {
            System.Collections.Generic.List<Transform> actors = new System.Collections.Generic.List<Transform>(this.GetActors());
            var revertInfoList = new System.Collections.Generic.List<CinemaDirector.Helpers.RevertInfo>();

            for (int i = 0; i < actors.Count; ++i)
            {
                // Unity's null comparison also skips destroyed actors here.
                if (actors[i] == null)
                {
                    continue;
                }
                Renderer renderer = actors[i].GetComponent<Renderer>();
                if (renderer != null)
                {
                    Material material = renderer.sharedMaterial;
                    MaterialPropertyBlock propBlock = new MaterialPropertyBlock();
                    renderer.GetPropertyBlock(propBlock);
                    for (int j = 0; j < propertyValues.Length; j++)
                    {
                        TextureProperty prop = propertyValues[j];
                        Texture prevTexture = material.GetTexture(prop.name);
                        if (prevTexture != null)
                        {
                            propBlock.SetTexture(prop.name, prevTexture);
                        }
                    }

                    revertInfoList.Add(new CinemaDirector.Helpers.RevertInfo(this, renderer, "SetPropertyBlock", propBlock));
                }
            }
            return revertInfoList.ToArray();
        }
    }
}
