/*
 * Wraps another IAnimation so that an action runs when it finishes: playing state and control
 * calls pass straight through to the wrapped animation, and after each forwarded Update the
 * callback fires if the inner animation is no longer playing.
 */
using UnityEngine;
using System;

namespace Game60.BonusGame
{
    public class AniCallBack : IAnimation
    {
        Action m_callback;
        IAnimation m_ani;

        public AniCallBack(IAnimation _ani = null, Action _callBack = null)
        {
            Set(_ani, _callBack);
        }

        public void Set(IAnimation _ani, Action _callBack)
        {
            m_ani = _ani;
            m_callback = _callBack;
        }

        public void SetCallBack(Action _callBack)
        {
            m_callback = _callBack;
        }

        public bool IsPlaying()
        {
            return m_ani.IsPlaying();
        }
        public void ReStart()
        {
            m_ani.ReStart();
        }
        public void Stop()
        {
            m_ani.Stop();
        }

        public void Update(float _fDeltaTime)
        {
            m_ani.Update(_fDeltaTime);
            // AnimationManager only updates animations that report playing, so under it this fires
            // once, in the update where the inner animation stops.
            if (!m_ani.IsPlaying())
            {
                if (m_callback != null)
                {
                    m_callback();
                }
            }
        }
    }
}
