/*
 * Fades a UIWidget's alpha linearly between two values over a set time, in the same way as
 * AniRotate: ReStart sets the start alpha, Update adds the delta-weighted share of the difference,
 * and Stop forces the end alpha.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AniUIWidgetAlpha : IAnimation
    {
        UIWidget m_widget;
        bool m_bIsPlaying;

        float m_fFrom;
        float m_fTo;
        float m_fGap;
        float m_fTime;
        float m_fPassTime;

        public AniUIWidgetAlpha(UIWidget _widget, float _fTime = 0, float _fFrom = 0, float _fTo = 0)
        {
            m_widget = _widget;
            Set(_fTime, _fFrom, _fTo);
        }

        public void Set( float _fTime, float _fFrom, float _fTo)
        {
            m_fFrom = _fFrom;
            m_fTo = _fTo;
            m_fGap = _fTo - _fFrom;
            m_fTime = _fTime;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_fPassTime = 0;
            m_widget.alpha =  m_fFrom;
            m_bIsPlaying = true;
        }
        public void Stop()
        {
            m_widget.alpha = m_fTo;
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            // Fading from 0 to 1 over 0.5 seconds with 0.1 deltas adds 0.2 per frame; Stop then
            // sets exactly 1 once more than 0.5 seconds have passed.
            float fNowAlpha = m_fGap * _fDeltaTime / m_fTime;

            m_widget.alpha += fNowAlpha;

            m_fPassTime += _fDeltaTime;
            if (m_fPassTime > m_fTime)
            {
                Stop();
            }
        }
    }
}
