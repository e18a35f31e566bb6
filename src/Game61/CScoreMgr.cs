/*
 * Pops up a score number with a coin effect and runs a frame-counted sequence. PlayNumber scales
 * the widget up and starts the coins. Update settles the scale at frame 10, and at frame 60 it
 * shrinks the widget, sends the coins to their target and raises OnFinish. m_iStep is 1 only while
 * the sequence runs.
 */
using UnityEngine;

namespace Game61
{
    public class CScoreMgr : MonoBehaviour
    {
        public CSpriteNumber m_SpNum = null;
        public CCoinEffect m_CoinEffect = null;

        public delegate void VoidDelegate();
        public event VoidDelegate OnFinish;

        UIWidget m_Widget = null;
        int m_iTick = 0;
        int m_iStep = 0;
        public void PlayNumber(int iScore)
        {
            m_iTick = 0;
            // Scales from 0 to 1.3 over 10 units, matching the tick at which Update starts the
            // settle to 1.
            CWidgetTween.PlayScale(m_Widget, 0, 1.3f, 10);
            m_SpNum.SetNumber(iScore);
            m_CoinEffect.PlayParticle(iScore);
            m_iStep = 1;
        }
        public void Reset()
        {
            m_CoinEffect.Reset();
        }
        void Awake()
        {
            if (m_Widget == null)
            {
                m_Widget = GetComponent<UIWidget>();
            }
        }
        void Update()
        {
            // The tick stops advancing once frame 60 is handled, so OnFinish fires once for each
            // PlayNumber.
            if (m_iStep == 1)
            {
                if (m_iTick == 10)
                {
                    CWidgetTween.PlayScale(m_Widget, 1.3f, 1f, 3);
                }
                else if (m_iTick == 60)
                {
                    m_iStep = 0;
                    CWidgetTween.PlayScale(m_Widget, 1f, 0, 5);
                    m_CoinEffect.MoveToTarget();
                    if (OnFinish != null)
                    {
                        OnFinish();
                    }
                    return;
                }
                m_iTick++;
            }
        }
    }
}
