/*
 * Moves the actor to a fixed local position when triggered and restores it on Reverse. Trigger
 * stores the old value in InitialPosition before writing Position, and Reverse writes that value
 * back. CacheState records each actor's current localPosition as RevertInfo for the revert system,
 * and the two revert modes are serialized and exposed through IRevertable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	[CutsceneItem("Transform", "Set Local Position", CutsceneItemGenre.ActorItem)]
	public class SetLocalPositionEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		public Vector3 Position;
		/// <summary>
		/// Overwritten on each Trigger; a Reverse with no earlier Trigger writes whatever value is
		/// serialized here.
		/// </summary>
		public Vector3 InitialPosition;

        [SerializeField]
        private RevertMode editorRevertMode;
        [SerializeField]
        private RevertMode runtimeRevertMode;

		public override void Trigger (GameObject actor)
		{
			if (actor == null)
			{
				return;
			}
			// Captured before the write below, so Reverse returns to the position the actor had
			// just before this event.
			InitialPosition = actor.transform.localPosition;
			actor.transform.localPosition = Position;
		}

		public override void Reverse (GameObject actor)
		{
			if (actor == null)
			{
				return;
			}
			actor.transform.localPosition = InitialPosition;
		}

		public CinemaDirector.Helpers.RevertInfo[] CacheState ()
		{
			// Null entries are skipped, so the result can be shorter than the actor list.
			List<Transform> actors = new List<Transform> (GetActors ());
			List<CinemaDirector.Helpers.RevertInfo> revertInfos = new List<CinemaDirector.Helpers.RevertInfo> ();
			for (int i = 0; i < actors.Count; i++)
			{
				Transform actor = actors [i];
				if (actor != null)
				{
					revertInfos.Add (new CinemaDirector.Helpers.RevertInfo (this, actor, "localPosition", actor.localPosition));
				}
			}
			return revertInfos.ToArray ();
		}

        #region IRevertable implemented

        public RevertMode EditorRevertMode
        {
            get
            {
                return editorRevertMode;
            }
            set
            {
                editorRevertMode = value;
            }
        }

        public RevertMode RuntimeRevertMode
        {
            get
            {
                return runtimeRevertMode;
            }
            set
            {
                runtimeRevertMode = value;
            }
        }

        #endregion

	}
}
