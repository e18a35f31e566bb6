/*
 * Forwards each AniEnd call to the handler stored in onAniEnd, if one is set.
 */
using UnityEngine;
namespace Nordatec
{
    public class AniCallBack : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public VoidDelegate onAniEnd;

        public void AniEnd()
        {
            if (onAniEnd != null)
                onAniEnd();
        }
    }
}
