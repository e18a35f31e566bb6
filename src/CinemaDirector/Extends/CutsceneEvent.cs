/*
 * Forwards two cutscene lifecycle moments to every GeneralEventHandler on the actor, but only
 * while the application is playing. Initialize sends INITIALIZED_EVENT when InitialzeEvent is set,
 * and Stop sends STOP_EVENT when StopEvent is set. Trigger and Reverse do nothing, so reaching or
 * crossing the event's fire time sends nothing.
 */
namespace CinemaDirector.Extends
{
	using UnityEngine;

	[CutsceneItem("Game Object", "Cutscene Event", CutsceneItemGenre.ActorItem)]
	public class CutsceneEvent : CinemaActorEvent
	{
		public static readonly string INITIALIZED_EVENT   = "Initialzed";
		public static readonly string STOP_EVENT = "Stoped";
		public bool InitialzeEvent = false;
		public bool StopEvent = false;

		public override void Initialize (GameObject Actor)
		{
			if(InitialzeEvent)
			{
				// Edit-mode previews return here, so handlers receive the event only at runtime.
				if (!Application.isPlaying)
					return;

				GeneralEventHandler[] components = Actor.GetComponents<GeneralEventHandler>();
				// Every handler receives this same args object, which carries the cutscene and the
				// event name.
				GeneralEventArgs args = new GeneralEventArgs(Cutscene, INITIALIZED_EVENT);
				for (int i = 0; i < components.Length; ++i)
					if (components[i] != null)
						components[i].FireEvent(this, args);
			}
		}
        public override void Stop(GameObject Actor)
        {
            if (!StopEvent)
                return ;
            if (!Application.isPlaying)
                return;

            // Stop uses the same handler lookup and loop as Initialize, with STOP_EVENT as the
            // name.
            GeneralEventHandler[] components = Actor.GetComponents<GeneralEventHandler>();
            GeneralEventArgs args = new GeneralEventArgs(Cutscene, STOP_EVENT);
            for (int i = 0; i < components.Length; ++i)
                if (components[i] != null)
                    components[i].FireEvent(this, args);

        }
		public override void Trigger(GameObject Actor)
		{
		}

		public override void Reverse(GameObject Actor)
		{
		}
	}
}
