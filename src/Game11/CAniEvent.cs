/*
 * Relays animation-end events to optional callbacks. The run-end handler deactivates its own
 * GameObject before invoking m_onRunEnd, while the stay-end handler only invokes m_onStayEnd.
 */
using UnityEngine;
using System;

namespace Game11 {
		public class CAniEvent : MonoBehaviour {
			public Action m_onRunEnd = null;
			public Action m_onStayEnd = null;

			public void	onAnimationEnd()
			{
				gameObject.SetActive( false );
        if (m_onRunEnd != null)
        {
          m_onRunEnd();
        }
			}
			
			public void	onAnimationStayEnd()
			{
        if (m_onStayEnd != null)
        {
          m_onStayEnd();
        }
			}
		}
}
