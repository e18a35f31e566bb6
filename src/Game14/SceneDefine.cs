/*
 * Structs for line data (indexes, icon type, score) and for a scene GameObject with its Animator
 * list; a default instance holds null lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game14
{
	public struct SLineData
	{
		public List<int> listIndex;
		public int iconType;
		public int iScore;
	}

	public struct SceneObj
	{
		public GameObject goScene;
		public List<Animator> listAnimator;
	}
} // namespace Game14
