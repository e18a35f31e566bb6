/*
 * Turns variable frame deltas into fixed-interval steps: while playing, elapsed time accumulates
 * and the delegate runs once for every whole update interval that has built up, with the remainder
 * carried into the next frame.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AniBaseTime : IAnimation
    {
        public delegate void DelOnUpdate(float _fDeltaTime);

        public static float DEFAULT_UPDATE;
        private DelOnUpdate m_onUpdate;
        private bool m_bIsPlaying;
        private float m_fNowTime;
        private float m_fUpdateTime;

        public AniBaseTime(DelOnUpdate _callBack = null, float _fUpdateTime = 0.02f)
        {
            Set(_callBack, _fUpdateTime);
        }

        public void Set(DelOnUpdate _callBack, float _fUpdateTime = 0.02f)
        {
            m_fUpdateTime = _fUpdateTime;
            m_onUpdate = _callBack;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_bIsPlaying = true;
            // Dropping the carried remainder makes each run's timing start fresh.
            m_fNowTime = 0;
        }
        public void Stop()
        {
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            if (m_bIsPlaying)
            {
                m_fNowTime += _fDeltaTime;
                // Catch-up loop: with the default 0.02 interval and a 0.05 delta the callback runs
                // twice and 0.01 carries over, while a 0.01 delta runs it zero times.
                while (m_fNowTime >= m_fUpdateTime)
                {
                    m_fNowTime -= m_fUpdateTime;
                    if (m_onUpdate != null)
                    {
                        m_onUpdate(_fDeltaTime);
                    }
                }
            }
        }
    }
}
