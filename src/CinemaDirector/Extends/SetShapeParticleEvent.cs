/*
 * Reconfigures a ParticleSystem's shape module from a serialized ShapeSettings, and restores the
 * previous configuration on Reverse. Initialize resolves the target (the actor, or a child found
 * through subParticle), caches its shape module and creates previousSettings, so Trigger and
 * Reverse depend on it having run. Trigger can take the emitter's mesh renderers from an actor
 * obtained through meshPrefab, records the module into previousSettings, then applies settings.
 * Stop frees the meshPrefab actor and clears renderer references from settings, previousSettings
 * and the module.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Particle System", "SetShape", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
    public class SetShapeParticleEvent : CinemaActorEvent
    {
        [SerializeField] public string subParticle;
        ParticleSystem particle;
        /// <summary>
        /// ShapeModule is a struct, but its setters write through to the particle system it came
        /// from, so setting properties on this cached copy changes the live emitter.
        /// </summary>
        ParticleSystem.ShapeModule shape;
        public ShapeSettings settings;
        public PrefabActor meshPrefab;
        ShapeSettings previousSettings;

        /// <summary>
        /// Serializable snapshot of the shape fields this event touches; it holds both the authored
        /// target state and the state captured just before Trigger.
        /// </summary>
        [System.Serializable]
        public class ShapeSettings
        {
            public ParticleSystemShapeType shapeType;
            public bool useMeshColors;
            public bool useMeshMaterialIndex;
            public bool randomDirection;
            public int meshMaterialIndex;

            public float angle;
            public float radius;
            public float length;
            public float arc;
            public float normalOffset;
            public Vector3 scale;
            public Mesh mesh;
            public MeshRenderer meshRenderer;
            public SkinnedMeshRenderer skinnedMeshRenderer;

            public ParticleSystemMeshShapeType meshShapeType;

            public void CopyFrom(ShapeSettings source)
            {
                shapeType = source.shapeType;
                useMeshColors = source.useMeshColors;
                useMeshMaterialIndex = source.useMeshMaterialIndex;
                meshMaterialIndex = source.meshMaterialIndex;
                angle = source.angle;
                radius = source.radius;
                length = source.length;
                arc = source.arc;
                normalOffset = source.normalOffset;
                randomDirection = source.randomDirection;
                scale = source.scale;
                mesh = source.mesh;
                meshRenderer = source.meshRenderer;
                skinnedMeshRenderer = source.skinnedMeshRenderer;
            }

            public void ApplyTo(ParticleSystem.ShapeModule shape)
            {
                // The module is always enabled here, so applying previousSettings on Reverse also
                // leaves it enabled.
                shape.enabled = true;
                shape.shapeType = shapeType;
                shape.useMeshColors = useMeshColors;
                shape.useMeshMaterialIndex = useMeshMaterialIndex;
                shape.meshMaterialIndex = meshMaterialIndex;
                shape.angle = angle;
                shape.radius = radius;
                shape.arc = arc;
                shape.normalOffset = normalOffset;
                // The bool maps to randomDirectionAmount as 1 or 0, while Trigger reads any amount
                // above 0 back as true, so an amount of 0.5 comes back as 1 after Reverse.
                shape.randomDirectionAmount = randomDirection ? 1 : 0;
                shape.scale = scale;
                shape.mesh = mesh;
                shape.meshRenderer = meshRenderer;
                shape.skinnedMeshRenderer = skinnedMeshRenderer;
            }
        }

        public override void Initialize(GameObject Actor)
        {
            // subParticle is a path for Transform.Find; if no child matches, the actor itself is
            // used.
            if (subParticle.Length > 0)
            {
                Transform t = Actor.transform.Find(subParticle);
                Actor = (t) ? t.gameObject : Actor;
            }
            particle = Actor.GetComponent<ParticleSystem>();
            if (particle)
            {
                shape = particle.shape;
            }
            previousSettings = new ShapeSettings();
        }
        public override void Trigger(GameObject actor)
        {
            // Renderers assigned in settings take priority; meshPrefab is asked only when both are
            // null.
            if (settings.meshRenderer == null && settings.skinnedMeshRenderer == null)
            {
                if (meshPrefab.isValid())
                {
                    GameObject go = meshPrefab.ObtainExistedActor();

                    if (go)
                    {
                        // Both lookups run, so an object that carries only one renderer type
                        // leaves the other field null.
                        settings.skinnedMeshRenderer = go.GetComponent<SkinnedMeshRenderer>();
                        settings.meshRenderer = go.GetComponent<MeshRenderer>();
                    }
                    else
                    {
                        Debug.LogWarning("Cant find MeshRenderer or SkinnedMeshRenderer.");
                    }
                }
            }
            // Captures the module's state before applying, so Reverse restores it.
            previousSettings.shapeType = shape.shapeType;
            previousSettings.useMeshColors = shape.useMeshColors;
            previousSettings.useMeshMaterialIndex = shape.useMeshMaterialIndex;
            previousSettings.meshMaterialIndex = shape.meshMaterialIndex;
            previousSettings.angle = shape.angle;
            previousSettings.radius = shape.radius;
            previousSettings.arc = shape.arc;
            previousSettings.normalOffset = shape.normalOffset;
            previousSettings.randomDirection = shape.randomDirectionAmount > 0;
            previousSettings.scale = shape.scale;
            previousSettings.mesh = shape.mesh;
            previousSettings.meshRenderer = shape.meshRenderer;
            previousSettings.skinnedMeshRenderer = shape.skinnedMeshRenderer;
            // The snapshot must come before ApplyTo, because ApplyTo overwrites the same module
            // fields.
            settings.ApplyTo(shape);
        }

        public override void Reverse(GameObject actor)
        {
            previousSettings.ApplyTo(shape);
        }

        public override void Stop()
        {
            // When meshPrefab reports HasObtained, the renderers in settings are cleared, so the
            // next Trigger takes the meshPrefab branch again instead of reusing the freed object.
            if (meshPrefab.HasObtained)
            {
                settings.skinnedMeshRenderer = null;
                settings.meshRenderer = null;
            }
            meshPrefab.FreeActor();

            if (previousSettings != null)
            {
                previousSettings.skinnedMeshRenderer = null;
                previousSettings.meshRenderer = null;
            }
            // The live module drops its mesh renderer references whatever settings held.
            shape.skinnedMeshRenderer = null;
            shape.meshRenderer = null;
        }
    }

}
