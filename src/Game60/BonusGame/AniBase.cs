/*
 * Runs a caller-supplied per-frame delegate while a playing flag is set, wrapping arbitrary code
 * as an IAnimation; it never stops on its own, so only Stop ends it.
 */
using UnityEngine;
namespace Game60.BonusGame
{
    public class AniBase : IAnimation
    {
        public delegate void DelOnUpdate(float _fDeltaTime);

        private DelOnUpdate m_onUpdate;
        private bool m_bIsPlaying;

        public AniBase(DelOnUpdate _callBack = null)
        {
            Set(_callBack);
        }

        public void Set(DelOnUpdate _callBack)
        {
            m_onUpdate = _callBack;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_bIsPlaying = true;
        }
        public void Stop()
        {
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            // Starts unplayed: until ReStart is called, Update does nothing even if a callback is
            // set.
            if (m_bIsPlaying)
            {
                if (m_onUpdate != null)
                {
                    m_onUpdate(_fDeltaTime);
                }
            }
        }
    }
}
