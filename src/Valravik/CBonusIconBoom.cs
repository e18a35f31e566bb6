/*
 * Reports when an explosion particle effect has finished. Once onBoomEnd arms the flag, Update
 * waits until explos has no live particles, then clears the flag and raises m_FUNFinish once.
 */
namespace Valravik
{
    using UnityEngine;

    public class CBonusIconBoom : MonoBehaviour
    {
        private bool m_bPlay;
        public ParticleSystem explos;

        public event FUNDEF_Finish m_FUNFinish;

        public void setIconBoom(UIWidget widget)
        {
        }

        private void onBoomEnd()
        {
            this.m_bPlay = true;
        }

        private void Update()
        {
            if (this.m_bPlay && (this.explos.particleCount <= 0))
            {
                this.m_bPlay = false;
                if (this.m_FUNFinish != null)
                {
                    this.m_FUNFinish();
                }
            }
        }

        public delegate void FUNDEF_Finish();
    }
}
