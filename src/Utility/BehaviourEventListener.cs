/*
 * Forwards a GameObject's enable and disable callbacks to delegates, passing the GameObject along.
 */
namespace Utility
{
	using UnityEngine;


	// Notifies listeners when the GameObject is enabled or disabled.
	public class BehaviourEventListener : MonoBehaviour
	{
		public delegate void VoidDelegate(GameObject go);
		public VoidDelegate onEnable;
		public VoidDelegate onDisable;

		void OnEnable()
		{
			if (onEnable != null) onEnable(gameObject);
		}

		void OnDisable()
		{
			if (onDisable != null) onDisable(gameObject);
		}

		/// <summary>
		/// Returns the existing listener or adds one, so repeated calls share a single component
		/// and its delegates.
		/// </summary>
		static public BehaviourEventListener Get(GameObject go)
		{
			BehaviourEventListener listener = go.GetComponent<BehaviourEventListener>();
			if (listener == null) listener = go.AddComponent<BehaviourEventListener>();
			return listener;
		}
	}
}
