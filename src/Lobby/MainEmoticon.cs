/*
 * Raises onDisable with its own GameObject each time the component is disabled, if anyone
 * subscribed.
 */
using System;
using UnityEngine;

namespace Lobby
{
	public class MainEmoticon : MonoBehaviour
	{
		public Transform m_EmotcionRootTrans;

		public event Action<GameObject> onDisable;

		private void OnDisable()
		{
			if (this.onDisable != null)
			{
				this.onDisable(base.gameObject);
			}
		}
	}
}
