/*
 * Handler contract that fires an event, or its reverse, with a sender and GeneralEventArgs.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
	public interface GeneralEventHandler
	{
		void FireEvent(object sender, GeneralEventArgs args);
		void FireReverseEvent(object sender, GeneralEventArgs args);
	}
}
