/*
 * Overrides shader color properties on the actor's Renderer through a MaterialPropertyBlock and
 * leaves the shared material asset unchanged. Initialize allocates the block and the previous
 * array and seeds the block with the shared material's colors, so it must run before Trigger or
 * Reverse. Trigger reads the block's current colors into previous before writing the configured
 * ones, and Reverse writes the saved colors back. CacheState captures each actor's renderer with a
 * fresh block holding the material's colors for the revert system.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	[CutsceneItem("Renderer", "Set Material Color", CutsceneItemGenre.ActorItem, CutsceneItemGenre.MecanimItem)]
	public class SetMaterialColorRendererEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		[System.Serializable]
		public struct ColorProperty
		{
			/// <summary>
			/// Shader color property that receives value.
			/// </summary>
			public string name;
			public Color value;
		}

		public ColorProperty[] propertyValues;

		/// <summary>
		/// Parallel to propertyValues by index; each entry is the default Color until Trigger fills
		/// it.
		/// </summary>
		private Color[] previous;
		private MaterialPropertyBlock propBlock;

        [SerializeField]
        private RevertMode editorRevertMode;
        [SerializeField]
        private RevertMode runtimeReverMode;

		public override void Initialize (GameObject Actor)
		{
			propBlock = new MaterialPropertyBlock ();
			previous = new Color[propertyValues.Length];
			Renderer renderer = Actor.GetComponent<Renderer> ();
			if (renderer != null)
			{
				Material sharedMaterial = renderer.sharedMaterial;
				// Starting from the renderer's existing block keeps properties not listed here.
				renderer.GetPropertyBlock (propBlock);
				for (int i = 0; i < propertyValues.Length; i++)
				{
					ColorProperty colorProperty = propertyValues [i];
					// Seeding with the material's own color gives Trigger a real previous value to
					// read back.
					propBlock.SetColor (colorProperty.name, sharedMaterial.GetColor (colorProperty.name));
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
					ColorProperty colorProperty = propertyValues [i];
					// Colors in the block are read as Vector4 and converted to Color, with r, g,
					// b, a taken from x, y, z, w.
					previous [i] = propBlock.GetVector (colorProperty.name);
					propBlock.SetColor (colorProperty.name, colorProperty.value);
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
					// Relies on Trigger having run; otherwise every property is set to the default
					// Color.
					propBlock.SetColor (propertyValues [i].name, previous [i]);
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
						// Captures the material's own color rather than any color already in the
						// block, so a revert goes back to the material's value.
						materialPropertyBlock.SetColor (name, sharedMaterial.GetColor (name));
					}

					// One entry for each actor that has a Renderer; actors without one add
					// nothing.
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
