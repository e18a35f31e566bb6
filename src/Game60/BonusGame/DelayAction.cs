/*
 * Runs an action once after a delay in seconds by pairing an AniWait with an AniCallBack and
 * playing the pair on AnimationManager; a new PlayAction replaces any pending one, and a time that
 * is not positive runs the action immediately and synchronously.
 */
using UnityEngine;
using System;

namespace Game60.BonusGame
{
    public class DelayAction
    {
        private bool m_bHasTask;
        private AniWait m_aniDelay;
        private AniCallBack m_aniCallBack;
        private Action m_action;

        public DelayAction()
        {
            m_bHasTask = false;
            m_aniDelay = new AniWait();
            m_aniCallBack = new AniCallBack(m_aniDelay, OnDelayEnd);
        }

        public void PlayAction(float _fTime, Action _action)
        {
            if (m_bHasTask)
            {
                StopAction();
            }

            m_action = _action;
            if (_fTime > 0)
            {
                m_bHasTask = true;
                m_aniDelay.SetTime(_fTime);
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
            // The flag is cleared before the action runs, so a new delay started from inside the
            // action keeps its own flag.
            m_bHasTask = false;
            if (m_action != null)
            {
                m_action();
            }
        }
    }
}
