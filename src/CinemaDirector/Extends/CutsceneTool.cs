/*
 * Collects the GameObjects under a cutscene, inactive ones included, whose IRevertable components
 * ask to be reverted at runtime.
 */
namespace CinemaDirector.Extends
{
	using UnityEngine;
	using System.Collections.Generic;
	using CinemaDirector.Helpers;

	public class CutsceneTool
	{
		public static GameObject[] GetRevertableItems(Cutscene cutscene)
		{
			List<GameObject> gameObjects = new List<GameObject>();
			foreach(IRevertable revertable in cutscene.transform.GetComponentsInChildren<IRevertable>(true))
			{
				if(revertable.RuntimeRevertMode == RevertMode.Revert)
				{
					MonoBehaviour mBehaviour = revertable as MonoBehaviour;
					// An IRevertable that isn't a MonoBehaviour has no GameObject and is left out,
					// and a GameObject is added once for each matching component it holds.
					if(mBehaviour != null)
					{
						gameObjects.Add(mBehaviour.gameObject);
					}
				}
			}

			return gameObjects.ToArray();
		}
	}
}
