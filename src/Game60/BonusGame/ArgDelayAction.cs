/*
 * Adds a single argument to DelayAction: PlayAction stores the argument and the action, then
 * schedules a parameterless hook that calls the action with the stored argument when the delay
 * ends, or at once if the time is not positive.
 */
using System;

namespace Game60.BonusGame
{
    public class ArgDelayAction<T>
    {
        private DelayAction m_delayAction;
        private T m_arg;
        private Action<T> m_action;

        public ArgDelayAction()
        {
            m_delayAction = new DelayAction();
        }

        public void PlayAction(float _fTime, T _arg, Action<T> _action)
        {
            m_arg = _arg;
            m_action = _action;
            m_delayAction.PlayAction(_fTime, OnDelayEnd);
        }

        public void StopAction()
        {
            m_delayAction.StopAction();
        }

        private void OnDelayEnd()
        {
            if (m_action != null)
            {
                m_action(m_arg);
            }
        }
    }
}
