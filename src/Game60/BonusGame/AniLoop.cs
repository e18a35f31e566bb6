/*
 * Replays a base animation repeatedly: whenever the base stops during Update it is restarted,
 * unless StopInNextTime was called, in which case the loop itself ends after the current cycle.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AniLoop : IAnimation
    {
        private IAnimation m_aniLoopBase;
        private bool m_bIsPlaying;
        private bool m_bPreStop;

        public AniLoop(IAnimation _aniLoopBase)
        {
            m_aniLoopBase = _aniLoopBase;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }

        public void ReStart()
        {
            // Stopping first resets the base before the new run, and any pending stop request is
            // also dropped.
            Stop();
            m_bIsPlaying = true;
            m_bPreStop = false;
            m_aniLoopBase.ReStart();
        }

        public void Stop()
        {
            m_bIsPlaying = false;
            m_aniLoopBase.Stop();
        }

        public void StopInNextTime()
        {
            m_bPreStop = true;
        }

        public void Update(float _fDeltaTime)
        {
            m_aniLoopBase.Update(_fDeltaTime);
            if (!m_aniLoopBase.IsPlaying())
            {
                if (m_bPreStop)
                {
                    m_bPreStop = false;
                    Stop();
                }
                else
                {
                    m_aniLoopBase.ReStart();
                }
            }
        }
    }
}
