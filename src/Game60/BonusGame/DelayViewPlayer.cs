/*
 * Plays a ViewPlayer after a configured delay: each Play resets the view, calls StopAction, then
 * schedules the player's start with the saved end callback. Init must run first, since it creates
 * the DelayAction.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class DelayViewPlayer : MonoBehaviour
    {
        [SerializeField]
        private ViewPlayer m_viewPlayer;
        
        [SerializeField]
        private float m_fDelayTime;

        private DelayAction m_delayAction;

        /// <summary>
        /// Overwritten by each Play; PlayAction reads it when the delay fires.
        /// </summary>
        private ViewPlayer.DelOnPlayEnd m_nowCallBack;

        public void Init()
        {
            m_delayAction = new DelayAction();
            m_viewPlayer.Init();
        }

        public void ResetView()
        {
            m_viewPlayer.ResetView();
            m_delayAction.StopAction();
        }

        public void Play(ViewPlayer.DelOnPlayEnd _onPlayEnd = null)
        {
            m_nowCallBack = _onPlayEnd;

            ResetView();
            m_delayAction.PlayAction(m_fDelayTime, PlayAction);
        }

        private void PlayAction()
        {
            m_viewPlayer.Play(m_nowCallBack);
        }
    }
}
