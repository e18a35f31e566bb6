/*
 * Works like AniWait but counts Update calls instead of seconds, ignoring the delta entirely.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AniWaitTick : IAnimation
    {
        bool m_bIsPlaying;

        int m_iTick;
        int m_iPassTick;

        public AniWaitTick(int _iTick = 0)
        {
            SetTick(_iTick);
        }

        public void SetTick(int _iTick = 0)
        {
            m_iTick = _iTick;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_iPassTick = 0;
            m_bIsPlaying = true;
        }
        public void Stop()
        {
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            // The count is checked before it is incremented and must exceed the tick value, so a
            // tick of 2 stops on the fourth update after ReStart: N + 2 updates in all.
            if (m_iPassTick > m_iTick)
            {
                Stop();
            }
            else
            {
                m_iPassTick++;
            }
        }
    }
}
