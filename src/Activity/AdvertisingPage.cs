/*
 * Base for ad pages: Close raises OnClosingEvent and then destroys the page's game object, and
 * DoAction raises OnActingEvent; both pass the page itself as the sender.
 */
using System;
using UnityEngine;

namespace Activity
{
	public abstract class AdvertisingPage : MonoBehaviour
	{
		public event Action<object> OnClosingEvent;

		public event Action<object> OnActingEvent;

		public virtual void Close()
		{
			if (this.OnClosingEvent != null)
			{
				this.OnClosingEvent(this);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public virtual void DoAction()
		{
			if (this.OnActingEvent != null)
			{
				this.OnActingEvent(this);
			}
		}
	}
}
