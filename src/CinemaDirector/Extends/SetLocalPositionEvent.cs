using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	/// <summary>
	/// Sets the actor's local position and remembers the old value, so Reverse can put it back.
	/// </summary>
	[CutsceneItem("Transform", "Set Local Position", CutsceneItemGenre.ActorItem)]
	public class SetLocalPositionEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		public Vector3 Position;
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
			// Captured on every Trigger, so Reverse restores the position held just before the
			// most recent trigger.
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
			List<Transform> list = new List<Transform> (GetActors ());
			List<CinemaDirector.Helpers.RevertInfo> list2 = new List<CinemaDirector.Helpers.RevertInfo> ();
			for (int i = 0; i < list.Count; i++)
			{
				Transform item = list [i];
				if (item != null)
				{
					// One revert entry per non-null actor, restoring localPosition to its value
					// when cached.
					list2.Add (new CinemaDirector.Helpers.RevertInfo (this, item, "localPosition", item.localPosition));
				}
			}
			return list2.ToArray ();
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
