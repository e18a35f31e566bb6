/*
 * Lazily creates one host object named CoroutineMgr under the Game24 object for starting
 * coroutines; destroying it clears the cached instance so the next access recreates it.
 */
using UnityEngine;

namespace Game24
{
	public class CoroutineMgr : MonoBehaviour
	{
		private static CoroutineMgr _instance = null;

		public static CoroutineMgr GetInstance
		{
			get
			{
				if (_instance == null)
				{
					GameObject gameObject = new GameObject();
					_instance = gameObject.AddComponent<CoroutineMgr>();
					_instance.name = "CoroutineMgr";
					gameObject.transform.parent = GameObject.Find("Game24").gameObject.transform;
				}
				return _instance;
			}
		}

		private void OnDestroy()
		{
			_instance = null;
		}
	}
}
