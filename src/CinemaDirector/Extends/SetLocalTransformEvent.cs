using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector.Extends
{
	/// <summary>
	/// Sets the actor's local position, rotation and scale together; Reverse restores all three.
	/// </summary>
	[CutsceneItem("Transform", "Set Local Transform", CutsceneItemGenre.ActorItem, CutsceneItemGenre.TransformItem)]
	public class SetLocalTransformEvent : CinemaActorEvent, CinemaDirector.Helpers.IRevertable
	{
		public Vector3 Position;
		public Vector3 Rotation;
		public Vector3 Scale;

		private Vector3 mPreviousPosition;
		private Vector3 mPreviousRotation;
		private Vector3 mPreviousScale;

        [SerializeField]
        private RevertMode editorRevertMode;
        [SerializeField]
        private RevertMode runtimeRevertMode;


		public CinemaDirector.Helpers.RevertInfo[] CacheState ()
		{
			List<Transform> list = new List<Transform> (GetActors ());
			List<CinemaDirector.Helpers.RevertInfo> list2 = new List<CinemaDirector.Helpers.RevertInfo> ();
			for (int i = 0; i < list.Count; i++)
			{
				Transform item = list [i];
				if (item != null)
				{
					// Each actor gets three revert entries, one each for position, rotation and
					// scale.
					list2.Add (new CinemaDirector.Helpers.RevertInfo (this, item, "localPosition", item.localPosition));
					list2.Add (new CinemaDirector.Helpers.RevertInfo (this, item, "localRotation", item.localRotation));
					list2.Add (new CinemaDirector.Helpers.RevertInfo (this, item, "localScale", item.localScale));
				}
			}
			return list2.ToArray ();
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
			// Rotation is stored as Euler angles and rebuilt in Reverse; the restored orientation
			// matches even if the angles read back differently.
			mPreviousRotation = transform.localEulerAngles;
			mPreviousScale = transform.localScale;
			transform.localPosition = Position;
			transform.localRotation = Quaternion.Euler (Rotation);
			// A zero Scale collapses the actor to nothing; it is applied as given.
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
