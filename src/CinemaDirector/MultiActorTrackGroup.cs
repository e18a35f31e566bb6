namespace CinemaDirector
{
    using System.Collections.Generic;
    using UnityEngine;
    using CinemaDirector.Extends;

    /// <summary>
    /// A track group whose items act on several actors; PrefabActors[i] supplies Actors[i] from
    /// CinemaActorPool while the cutscene plays when no Transform is set there.
    /// </summary>
    public class MultiActorTrackGroup : TrackGroup
    {
        [SerializeField]
        private List<Transform> actors = new List<Transform>();
        [SerializeField]
        private PrefabActor[] prefabActors = new PrefabActor[0];

        public List<Transform> Actors
        {
            get { return actors; }
        }

        public PrefabActor[] PrefabActors
        {
            get { return prefabActors; }
        }

        public override List<Transform> GetActors()
        {
            return new List<Transform>(actors);
        }

        public override void ObtainActors()
        {
            for (int i = 0; i < prefabActors.Length; ++i)
            {
                while (actors.Count <= i)
                    actors.Add(null);
                if (actors[i] == null && prefabActors[i].isValid())
                {
                    GameObject obtained = prefabActors[i].ObtainActor();
                    if (obtained != null)
                        actors[i] = obtained.transform;
                }
            }
        }

        public override void FreeActors()
        {
            for (int i = 0; i < prefabActors.Length; ++i)
            {
                if (prefabActors[i].HasObtained)
                {
                    prefabActors[i].FreeActor();
                    actors[i] = null;
                }
            }
        }
    }
}
