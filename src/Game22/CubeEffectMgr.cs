/*
 * Keeps 25 effect objects and 25 frame objects paired by index. The getters return an entry by
 * index, and an index outside 0 to 24 throws. ResetState deactivates all 50 objects, so every slot
 * must be assigned.
 */
using UnityEngine;

namespace Game22
{
	public class CubeEffectMgr : MonoBehaviour
	{
		public GameObject[] EffectObject = new GameObject[25];

		public GameObject[] FrameObject = new GameObject[25];

		private int SetIndexI;

		public GameObject GetIndexEffect(int _index)
		{
			return this.EffectObject[_index];
		}

		public GameObject GetIndexFrame(int _index)
		{
			return this.FrameObject[_index];
		}

		public void ResetState()
		{
			this.SetIndexI = 0;
			while (this.SetIndexI < 25)
			{
				this.EffectObject[this.SetIndexI].SetActive(false);
				this.FrameObject[this.SetIndexI].SetActive(false);
				this.SetIndexI++;
			}
		}
	}
}
