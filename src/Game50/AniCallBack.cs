using UnityEngine;

namespace Game50
{
    /// <summary>
    /// Receives the animation events of a clip by name and hands them to whoever listens: the
    /// clip reaching its idle loop, its position reset and its end.
    /// </summary>
    public class AniCallBack : MonoBehaviour
    {
        public delegate void VoidDelegate();

        public VoidDelegate onAniIdle;
        public VoidDelegate onAniResetPos;
        public VoidDelegate onAniEnd;

        void AniIdle()
        {
            if (onAniIdle != null)
                onAniIdle();
        }

        void AniResetPos()
        {
            if (onAniResetPos != null)
                onAniResetPos();
        }

        void AniEnd()
        {
            if (onAniEnd != null)
                onAniEnd();
        }
    }
}
