/*
 * Forwards an AniChange call to the onChange delegate, which BGMgr points at its wipe start.
 */
using UnityEngine;
namespace Game53
{
    public class BonusBGAni : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public VoidDelegate onChange;

        public void AniChange()
        {
            if (onChange != null)
            {
                onChange();
            }
        }
    }
}
