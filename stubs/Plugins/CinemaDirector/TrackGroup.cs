// Stands in for Cinema Director's track group: the node under a Cutscene that gives the items below it
// their actors. The project's actor groups (src/CinemaDirector) say which actors and where they come from.
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public class TrackGroup : MonoBehaviour
    {
        public virtual List<Transform> GetActors()
        {
            return new List<Transform>();
        }

        /// <summary>Called when the cutscene starts, before ActorObtained.</summary>
        public virtual void ObtainActors()
        {
        }

        /// <summary>Called when the cutscene stops.</summary>
        public virtual void FreeActors()
        {
        }
    }
}
