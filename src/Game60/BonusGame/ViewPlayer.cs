/*
 * Shows one GameObject for a fixed time using a DelayAction, then hides it and fires an optional
 * callback. Init must run first. Calling Play while already playing resets the view and restarts
 * the timer. The callback is replaced before that reset, so only the newest caller is notified.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class ViewPlayer : MonoBehaviour
    {
        public delegate void DelOnPlayEnd();

        [SerializeField] private GameObject m_gameObject;
        [SerializeField] private float m_fPlayTime;

        private DelayAction m_aniDelay;
        private ViewPlayer.DelOnPlayEnd m_onPlayEnd;

        private bool m_bIsPlaying;

        public void Init()
        {
            m_aniDelay = new DelayAction();
            m_gameObject.SetActive(false);
            m_bIsPlaying = false;
        }

        public void ResetView ()
        {
            m_bIsPlaying = false;
            m_aniDelay.StopAction();
            m_gameObject.SetActive(false);
        }

        public void Play(ViewPlayer.DelOnPlayEnd _onPlayEnd = null)
        {
            m_onPlayEnd = _onPlayEnd;
            if (m_bIsPlaying) { ResetView(); }

            m_bIsPlaying = true;
            m_gameObject.SetActive(true);
            m_aniDelay.PlayAction(m_fPlayTime, OnPlayEnd);
        }

        private void OnPlayEnd()
        {
            // The view is reset before the callback, so a callback that calls Play again starts
            // from a non-playing state.
            ResetView();
            if (m_onPlayEnd != null){ m_onPlayEnd(); }
        }
    }
}
