/*
 * Sets the actor's local position, rotation and scale together when triggered and restores all
 * three on Reverse. Trigger keeps the previous values in private fields, with rotation stored as
 * Euler angles, and then writes Position, Rotation and Scale. Reverse rebuilds the rotation from
 * the stored angles with Quaternion.Euler. CacheState adds three RevertInfo entries per non-null
 * actor, one each for localPosition, localRotation and localScale.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	[CutsceneItem("Transform", "Set Local Transform", CutsceneItemGenre.ActorItem, CutsceneItemGenre.TransformItem)]
	public class SetLocalTransformEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		public Vector3 Position;
		/// <summary>
		/// Euler angles in degrees.
		/// </summary>
		public Vector3 Rotation;
		/// <summary>
		/// Written as-is, so a zero vector collapses the actor to zero size.
		/// </summary>
		public Vector3 Scale;

		/// <summary>
		/// These three fields are set only by Trigger, so a Reverse without an earlier Trigger
		/// writes their default values.
		/// </summary>
		private Vector3 mPreviousPosition;
		private Vector3 mPreviousRotation;
		private Vector3 mPreviousScale;

        [SerializeField]
        private RevertMode editorRevertMode;
        [SerializeField]
        private RevertMode runtimeRevertMode;


		public CinemaDirector.Helpers.RevertInfo[] CacheState ()
		{
			List<Transform> actors = new List<Transform> (GetActors ());
			List<CinemaDirector.Helpers.RevertInfo> revertInfos = new List<CinemaDirector.Helpers.RevertInfo> ();
			// Example: two non-null actors give six entries, grouped per actor in the order
			// position, rotation, scale.
			for (int i = 0; i < actors.Count; i++)
			{
				Transform actor = actors [i];
				if (actor != null)
				{
					revertInfos.Add (new CinemaDirector.Helpers.RevertInfo (this, actor, "localPosition", actor.localPosition));
					revertInfos.Add (new CinemaDirector.Helpers.RevertInfo (this, actor, "localRotation", actor.localRotation));
					revertInfos.Add (new CinemaDirector.Helpers.RevertInfo (this, actor, "localScale", actor.localScale));
				}
			}
			return revertInfos.ToArray ();
		}

		#region CinemaActorEvent implemented

		public override void Trigger (GameObject actor)
		{
			if (actor == null)
			{
				return;
			}
			Transform transform = actor.transform;
			mPreviousPosition = transform.localPosition;
			// Kept as Euler angles; Reverse converts them back, giving the same orientation but
			// not necessarily the same quaternion components.
			mPreviousRotation = transform.localEulerAngles;
			mPreviousScale = transform.localScale;
			transform.localPosition = Position;
			// Rotation is converted from degrees on every Trigger.
			transform.localRotation = Quaternion.Euler (Rotation);
			transform.localScale = Scale;
		}

		public override void Reverse (GameObject actor)
		{
			if (actor == null)
			{
				return;
			}
			Transform transform = actor.transform;
			transform.localPosition = mPreviousPosition;
			transform.localRotation = Quaternion.Euler (mPreviousRotation);
			transform.localScale = mPreviousScale;
		}

		#endregion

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
