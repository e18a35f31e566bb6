/*
 * Counts frames where DelayAction counts seconds: an AniWaitTick paired with an AniCallBack delays
 * the action by AnimationManager Update ticks, and each PlayAction replaces any pending task.
 */
using UnityEngine;
using System;

namespace Game60.BonusGame
{
    public class DelayTickAction
    {
        private bool m_bHasTask;
        private AniWaitTick m_aniDelay;
        private AniCallBack m_aniCallBack;
        private Action m_action;

        public DelayTickAction()
        {
            m_bHasTask = false;
            m_aniDelay = new AniWaitTick();
            m_aniCallBack = new AniCallBack(m_aniDelay, OnDelayEnd);
        }

        public void PlayAction(int _iTick, Action _action)
        {
            if (m_bHasTask)
            {
                StopAction();
            }

            m_action = _action;
            // Given AniWaitTick's counting, a positive tick count N fires the action after N + 2
            // manager updates, while zero or less runs it right away.
            if (_iTick > 0)
            {
                m_bHasTask = true;
                m_aniDelay.SetTick(_iTick);
                AnimationManager._instance.Play(m_aniCallBack);
            }
            else
            {
                OnDelayEnd();
            }
        }

        public void StopAction()
        {
            if (m_bHasTask)
            {
                AnimationManager._instance.Stop(m_aniCallBack);
                m_bHasTask = false;
            }
        }

        private void OnDelayEnd()
        {
            // Cleared first, as in DelayAction, so a delay started inside the action is not marked
            // finished.
            m_bHasTask = false;
            if (m_action != null)
            {
                m_action();
            }
        }
    }
}
