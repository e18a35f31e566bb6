/*
 * Switches shader float properties that act as on/off flags on the actor's Renderer. Values go
 * into a MaterialPropertyBlock, so the shared material asset is not modified. Initialize allocates
 * the block and the previous array and seeds the block from the shared material, so it must run
 * before Trigger or Reverse. Trigger saves the block's current values into previous and writes the
 * configured ones, and Reverse writes the saved values back. CacheState builds a separate block
 * per actor from the shared material for the revert system.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	[CutsceneItem("Renderer", "Set Material Bool", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
	public class SetMaterialBoolRendererEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		/// <summary>
		/// name is a shader float property; value true is written as 1 and false as 0.
		/// </summary>
		[System.Serializable]
		public struct BoolProperty
		{
			public string name;
			public bool value;
		}

		public BoolProperty[] propertyValues;

		/// <summary>
		/// Parallel to propertyValues by index; every entry is false until Trigger fills it.
		/// </summary>
		private bool[] previous;
		/// <summary>
		/// Reused by Initialize, Trigger and Reverse; each call first reloads it from the renderer.
		/// </summary>
		private MaterialPropertyBlock propBlock;

        [SerializeField]
        private RevertMode editorRevertMode;
        [SerializeField]
        private RevertMode runtimeReverMode;

		public override void Initialize (GameObject Actor)
		{
			propBlock = new MaterialPropertyBlock ();
			previous = new bool[propertyValues.Length];
			Renderer renderer = Actor.GetComponent<Renderer> ();
			if (renderer != null)
			{
				Material material = renderer.sharedMaterial;
				// Loading the existing block first keeps any other properties in it when the block
				// is set back.
				renderer.GetPropertyBlock (propBlock);
				for (int i = 0; i < propertyValues.Length; i++)
				{
					BoolProperty boolProperty = propertyValues [i];
                    // Any value above 0 counts as on, e.g. 0.5 becomes 1, while 0 and negative
                    // values become 0.
                    bool isOn = material.GetFloat(boolProperty.name) > 0f;
					
					propBlock.SetFloat (boolProperty.name, isOn ? 1 : 0);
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
					BoolProperty boolProperty = propertyValues [i];
					// Read from the block, which Initialize seeded, rather than from the material,
					// so the values saved here reflect earlier events too.
					previous [i] = propBlock.GetFloat (boolProperty.name) > 0f;
					propBlock.SetFloat (boolProperty.name, boolProperty.value ? 1 : 0);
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
					// Before any Trigger, previous is all false, so Reverse would write 0 to every
					// property.
					propBlock.SetFloat (propertyValues [i].name, previous [i] ? 1 : 0);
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
						// Copies the material's raw float without turning it into 0 or 1, unlike
						// Initialize.
						materialPropertyBlock.SetFloat (name, sharedMaterial.GetFloat (name));
					}
					
					// Stores the renderer, the name SetPropertyBlock and the captured block, where
					// the transform events store a property name and its value.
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
