/*
 * Stays in the playing state for a given time and does nothing else, so pairing it with
 * AniCallBack delays an action.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AniWait : IAnimation
    {
        bool m_bIsPlaying;

        float m_fTime;
        float m_fPassTime;

        public AniWait(float _fTime = 0)
        {
            m_fTime = _fTime;
        }

        public void SetTime(float _fTime)
        {
            m_fTime = _fTime;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_fPassTime = 0;
            m_bIsPlaying = true;
        }
        public void Stop()
        {
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            // The check runs before the delta is added, so with a time of 1 and 0.5 deltas it
            // stops on the fourth update.
            if (m_fPassTime > m_fTime)
            {
                Stop();
            }
            else
            {
                m_fPassTime += _fDeltaTime;
            }
        }
    }
}
