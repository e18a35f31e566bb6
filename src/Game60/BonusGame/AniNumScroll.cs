/*
 * Scrolls a displayed number from one integer toward another with exponential easing, passing the
 * truncated current value to the NumTable each frame and snapping to the target once close enough.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    /// <summary>
    /// 資料數字的滾動
    /// </summary>
    public class AniNumScroll : IAnimation
    {
        public static float STOP_VALUE;

        NumTable m_uiNum;
        bool m_bIsPlaying;

        int m_iFrom;
        int m_iTo;
        float m_fLerpValue;
        float m_fStopValue;
        float m_fNowValue;

        public AniNumScroll(NumTable _uiNum, float _fLerpValue = 0 ,int _iFrom = 0, int _iTo = 0)
        {
            m_uiNum = _uiNum;
            Set(_fLerpValue, _iFrom, _iTo);
        }

        public void Set(float _fLerpValue, int _iFrom, int _iTo)
        {
            m_fLerpValue = _fLerpValue;
            m_iFrom = _iFrom;
            m_iTo = _iTo;
            // The stop threshold is 1% of the span: from 0 to 1000 it is 10, so with a lerp value
            // of 0.1 the shown value goes 100, 190, 271 and so on, then snaps to 1000 once it is
            // within 10.
            m_fStopValue = (m_iTo - m_iFrom) * 0.01f;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_fNowValue = m_iFrom;
            m_uiNum.SetShowValue(m_iFrom);
            m_bIsPlaying = true;
        }
        public void Stop()
        {
            m_fNowValue = m_iTo;
            m_uiNum.SetShowValue(m_iTo);
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            m_fNowValue = Mathf.Lerp(m_fNowValue, m_iTo, m_fLerpValue);

            m_uiNum.SetShowValue((int)m_fNowValue);

            if (m_iTo - m_fNowValue <= m_fStopValue)
            {
                Stop();
            }
        }
    }
}
