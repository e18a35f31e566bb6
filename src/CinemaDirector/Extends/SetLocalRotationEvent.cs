/*
 * Sets the actor's local rotation from the Euler angles in Rotation when triggered and restores it
 * on Reverse. Trigger keeps the previous localRotation as a quaternion, and Reverse writes it
 * back. CacheState records each actor's current localRotation as RevertInfo, and the revert modes
 * are serialized and exposed through IRevertable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	[CutsceneItem("Transform", "Set Local Rotation", CutsceneItemGenre.ActorItem)]
	public class SetLocalRotationEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		/// <summary>
		/// Euler angles in degrees, converted with Quaternion.Euler on each Trigger.
		/// </summary>
		public Vector3 Rotation;
		/// <summary>
		/// Not serialized and only set by Trigger, so a Reverse before any Trigger writes the
		/// field's default value.
		/// </summary>
		private Quaternion InitialRotation;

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
			// Stored as the exact quaternion, so Reverse restores the orientation without a round
			// trip through Euler angles.
			InitialRotation = actor.transform.localRotation;
			actor.transform.localRotation = Quaternion.Euler (Rotation);
		}

		public override void Reverse (GameObject actor)
		{
			if (actor == null)
			{
				return;
			}
			actor.transform.localRotation = InitialRotation;
		}

		public CinemaDirector.Helpers.RevertInfo[] CacheState ()
		{
			List<Transform> actors = new List<Transform> (GetActors ());
			List<CinemaDirector.Helpers.RevertInfo> revertInfos = new List<CinemaDirector.Helpers.RevertInfo> ();
			// Null actors are skipped; each remaining actor adds one entry holding its rotation at
			// the time of the call.
			for (int i = 0; i < actors.Count; i++)
			{
				Transform actor = actors [i];
				if (actor != null)
				{
					revertInfos.Add (new CinemaDirector.Helpers.RevertInfo (this, actor, "localRotation", actor.localRotation));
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
