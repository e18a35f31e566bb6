/*
 * Overrides shader float properties on the actor's Renderer through a MaterialPropertyBlock, so
 * the shared material asset keeps its values. Initialize allocates the block and the previous
 * array and copies each listed property from the shared material into the block, so it must run
 * first. Trigger saves the block's values into previous and writes the configured ones, and
 * Reverse writes the saved ones back. Example: a material value of 0.3 and a configured 1 make
 * Trigger store 0.3 and set 1, and Reverse then sets 0.3.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	[CutsceneItem("Renderer", "Set Material Float", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
	public class SetMaterialFloatRendererEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		[System.Serializable]
		public struct FloatProperty
		{
			/// <summary>
			/// Shader float property that receives value.
			/// </summary>
			public string name;
			public float value;
		}

		public FloatProperty[] propertyValues;

		/// <summary>
		/// Parallel to propertyValues by index; entries stay 0 until Trigger fills them.
		/// </summary>
		private float[] previous;
		private MaterialPropertyBlock propBlock;

        [SerializeField]
        private RevertMode editorRevertMode;
        [SerializeField]
        private RevertMode runtimeReverMode;

		public override void Initialize (GameObject Actor)
		{
			propBlock = new MaterialPropertyBlock ();
			previous = new float[propertyValues.Length];
			Renderer renderer = Actor.GetComponent<Renderer> ();
			if (renderer != null)
			{
				Material sharedMaterial = renderer.sharedMaterial;
				// Existing block contents are loaded first, so properties not listed here survive
				// the SetPropertyBlock below.
				renderer.GetPropertyBlock (propBlock);
				for (int i = 0; i < propertyValues.Length; i++)
				{
					FloatProperty floatProperty = propertyValues [i];
					// Seeding from the material means Trigger's first read returns the material
					// value rather than an empty block entry.
					propBlock.SetFloat (floatProperty.name, sharedMaterial.GetFloat (floatProperty.name));
				}
				
				renderer.SetPropertyBlock (propBlock);
			}
		}

		public override void Trigger (GameObject Actor)
		{
			Renderer renderer = Actor.GetComponent<Renderer> ();
			if (renderer != null)
			{
				renderer.GetPropertyBlock (propBlock);
				for (int i = 0; i < propertyValues.Length; i++)
				{
					FloatProperty floatProperty = propertyValues [i];
					// Saved from the block before it is overwritten, so Reverse undoes exactly
					// this Trigger.
					previous [i] = propBlock.GetFloat (floatProperty.name);
					propBlock.SetFloat (floatProperty.name, floatProperty.value);
				}
				
				renderer.SetPropertyBlock (propBlock);
			}
		}

		public override void Reverse (GameObject Actor)
		{
			Renderer renderer = Actor.GetComponent<Renderer> ();
			if (renderer != null)
			{
				renderer.GetPropertyBlock (propBlock);
				for (int i = 0; i < propertyValues.Length; i++)
				{
					// Before any Trigger this writes 0 to every listed property.
					propBlock.SetFloat (propertyValues [i].name, previous [i]);
				}
				
				renderer.SetPropertyBlock (propBlock);
			}
		}

		public CinemaDirector.Helpers.RevertInfo[] CacheState ()
		{
			List<Transform> actors = new List<Transform> (GetActors ());
			List<CinemaDirector.Helpers.RevertInfo> revertInfos = new List<CinemaDirector.Helpers.RevertInfo> ();
			for (int i = 0; i < actors.Count; i++)
			{
				Renderer renderer = actors[i].GetComponent<Renderer> ();
				if (renderer != null)
				{
					Material sharedMaterial = renderer.sharedMaterial;
					MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock ();
					renderer.GetPropertyBlock (materialPropertyBlock);
					for (int j = 0; j < propertyValues.Length; j++)
					{
						string name = propertyValues [j].name;
						// The material's current float is captured per property, so a revert
						// restores the material's value rather than the event's.
						materialPropertyBlock.SetFloat (name, sharedMaterial.GetFloat (name));
					}
					
					// The renderer and its captured block are recorded once per actor that has a
					// Renderer.
					revertInfos.Add (new CinemaDirector.Helpers.RevertInfo (this, renderer, "SetPropertyBlock", materialPropertyBlock));
				}
			}
			return revertInfos.ToArray ();
		}


        #region IRevertable implemented

        public RevertMode EditorRevertMode
        {
            get
            {
                return editorRevertMode;
            }
            set
            {
                editorRevertMode = value;
            }
        }

        public RevertMode RuntimeRevertMode
        {
            get
            {
                return runtimeReverMode;
            }
            set
            {
                runtimeReverMode = value;
            }
        }

        #endregion
	}
}
