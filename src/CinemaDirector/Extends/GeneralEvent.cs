/*
 * Sends the configured EventName to every GeneralEventHandler on the actor. Trigger calls
 * FireEvent and Reverse calls FireReverseEvent, and both pass args that carry the cutscene and the
 * name.
 */
namespace CinemaDirector.Extends
{
	using UnityEngine;
	using CinemaDirector;

	[CutsceneItem("Game Object", "General Event", CutsceneItemGenre.ActorItem)]
	public class GeneralEvent : CinemaActorEvent
	{
		public string EventName;

		public override void Trigger(GameObject Actor)
		{
			GeneralEventHandler[] components = Actor.GetComponents<GeneralEventHandler>();
			GeneralEventArgs args = new GeneralEventArgs(Cutscene, EventName);
			for(int i = 0; i < components.Length; ++i)
				if(components[i] != null)
					components[i].FireEvent(this, args);
		}

		public override void Reverse(GameObject Actor)
		{
			// Reverse builds the same args as Trigger, so a handler tells the two directions apart
			// only by which method is called.
			GeneralEventHandler[] components = Actor.GetComponents<GeneralEventHandler>();
			GeneralEventArgs args = new GeneralEventArgs(Cutscene, EventName);
			for(int i = 0; i < components.Length; ++i)
				if(components[i] != null)
					components[i].FireReverseEvent(this, args);
		}
	}
}
