namespace CinemaDirector
{
    using System.Collections.Generic;
    using UnityEngine;
    using CinemaDirector.Extends;

    /// <summary>
    /// A track group whose items act on one actor: the Transform set here, or else the one borrowed
    /// from CinemaActorPool through PrefabActor while the cutscene plays.
    /// </summary>
    public class ActorTrackGroup : TrackGroup
    {
        [SerializeField]
        private Transform actor;
        [SerializeField]
        private PrefabActor prefabActor = new PrefabActor();

        public Transform Actor
        {
            get { return actor; }
            set { actor = value; }
        }

        public PrefabActor PrefabActor
        {
            get { return prefabActor; }
        }

        public override List<Transform> GetActors()
        {
            List<Transform> actors = new List<Transform>();
            if (actor != null)
                actors.Add(actor);
            return actors;
        }

        public override void ObtainActors()
        {
            if (actor == null && prefabActor.isValid())
            {
                GameObject obtained = prefabActor.ObtainActor();
                if (obtained != null)
                    actor = obtained.transform;
            }
        }

        public override void FreeActors()
        {
            if (prefabActor.HasObtained)
            {
                prefabActor.FreeActor();
                actor = null;
            }
        }
    }
}
