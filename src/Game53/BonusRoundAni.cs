/*
 * Forwards AniEnd and AniChange calls to the onAniEnd and onAniChange delegates; either call does
 * nothing while its delegate is unset.
 */
using UnityEngine;
namespace Game53
{
    public class BonusRoundAni : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public VoidDelegate onAniEnd;
        public VoidDelegate onAniChange;

        public void AniEnd()
        {
            if (onAniEnd != null)
            {
                onAniEnd();
            }
        }

        public void AniChange()
        {
            if (onAniChange != null)
            {
                onAniChange();
            }
        }
    }
}
