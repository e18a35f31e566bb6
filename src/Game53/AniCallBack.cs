/*
 * Relays AniStart and AniEnd calls to the onAniStart and onAniEnd delegates; a call does nothing
 * while its delegate is unset.
 */
using UnityEngine;
namespace Game53
{
    public class AniCallBack : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public VoidDelegate onAniEnd;
        public VoidDelegate onAniStart;

        public void AniStart()
        {
            if (onAniStart != null)
            {
                onAniStart();
            }
        }

        public void AniEnd()
        {
            if (onAniEnd != null)
            {
                onAniEnd();
            }
        }
    }
}
