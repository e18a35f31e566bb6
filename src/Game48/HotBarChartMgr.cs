/*
 * Drives a percentage meter held in m_NowChillyValue (0 to 100), which the slider shows as 0 to 1.
 * StartBarChartAnim maps an input count to a step, clamps the new total and starts a 15-tick
 * animation. tick plays that animation, blinks m_HotLight while it runs, and snaps the slider to
 * the exact value at the end. Reaching a full bar turns the fire effect on, and dropping to zero
 * turns it off. The owner must call tick once per frame.
 */
using UnityEngine;

namespace Game48
{
    public class HotBarChartMgr : MonoBehaviour
    {

        public SoundMgr m_SoundMgr;
        public UISlider m_ChillyBarChart;

        public UISprite m_HotLight;

        public UnitAnim m_FireEffect;

        /// <summary>
        /// Logical meter value in percent, clamped to 0..100 by StartBarChartAnim; the slider shows
        /// it times 0.01.
        /// </summary>
        private float m_NowChillyValue;

        private float m_BarChartAnimSpeed;

        /// <summary>
        /// Animation length in ticks: the slider steps on ticks 1 to 14 and is snapped to its final
        /// value on tick 15.
        /// </summary>
        private int m_BarChartAnimTime = 15;

        private float m_BarChartChangeValue;

        private bool m_isPlayBarAnim;

        private int m_iTimer;

        public void tick()
        {

            m_FireEffect.tick();

            

            if (!m_isPlayBarAnim)
                return;

            m_iTimer++;

            if(m_iTimer< m_BarChartAnimTime)
            {
                m_ChillyBarChart.value += m_BarChartAnimSpeed;

                // Four-tick blink: the light is hidden on ticks 4, 8 and 12 and shown on ticks 2,
                // 6, 10 and 14.
                if (m_iTimer % 4 == 0)
                {
                    m_HotLight.alpha = 0f;
                }
                else if( m_iTimer % 4 == 2)
                {
                    m_HotLight.alpha = 1f;

                }
            }
            else
            {
                // Only 14 of the 15 planned steps were added, so this snap supplies the rest and
                // removes float drift. Example: a change of 0.5 adds 14 × 0.0333 ≈ 0.467, then the
                // snap sets the full value.
                m_ChillyBarChart.value = m_NowChillyValue * 0.01f;

                m_HotLight.alpha = 0f;

                if (m_ChillyBarChart.value >= 1f)
                {
                    SetFireEffect(true);
                }

                m_iTimer = 0;

                m_isPlayBarAnim = false;

            }
        }

        public void StartBarChartAnim(int _ChillyNum)
        {
            // Example: at 50 with input 7 (step 50), the sum reaches 100, so the change is 1 − 0.5
            // = 0.5 and the value clamps to 100. At 33 with input 3, the sum of 66 takes the last
            // branch with a change of 0.33.
            if(m_NowChillyValue + GetChillyValue(_ChillyNum) >= 100)
            {
                m_BarChartChangeValue = 1f - m_NowChillyValue * 0.01f;
                m_NowChillyValue = 100f;

                m_SoundMgr.PlaySound(17);
            }
            else if(m_NowChillyValue + GetChillyValue(_ChillyNum) <= 0)
            {
                m_BarChartChangeValue = -m_NowChillyValue * 0.01f;
                m_NowChillyValue = 0f;

                m_SoundMgr.PlaySound(18);

                SetFireEffect(false);
            }
            else
            {
                m_BarChartChangeValue = GetChillyValue(_ChillyNum) * 0.01f;
                m_NowChillyValue += GetChillyValue(_ChillyNum);

                m_SoundMgr.PlaySound(17);

            }

            // m_iTimer is not reset here, so a call during a running animation continues from the
            // current tick count; the final snap still lands on m_NowChillyValue.
            m_BarChartAnimSpeed = m_BarChartChangeValue / m_BarChartAnimTime;
            
            m_isPlayBarAnim = true;

        }

        public void SetFireEffect(bool _isActive)
        {
            m_FireEffect.isPlayAnim(_isActive,true);
        }

        public void BarChartReset()
        {
            m_NowChillyValue = 0f;

            m_ChillyBarChart.value = m_NowChillyValue * 0.01f;
            m_HotLight.alpha = 0f;

            SetFireEffect(false);

            m_BarChartAnimSpeed = 0f;
            m_BarChartChangeValue = 0f;

            m_iTimer = 0;

            m_isPlayBarAnim = false;
        }

        public float GetNowChillyValue()
        {
            return m_NowChillyValue;
        }

        /// <summary>
        /// Maps an input count to a percentage step: 1–5 gives 33, 6–10 gives 50, 11–15 gives 67,
        /// and 16 or more gives 100. 0 gives −100, which empties the bar. Negative inputs fall
        /// through and are returned unchanged.
        /// </summary>
        private int GetChillyValue(int _Num)
        {
            if(_Num >= 1 && _Num <6)
            {
                return 33;
            }
            else if(_Num >= 6 && _Num < 11)
            {
                return 50;
            }
            else if(_Num >= 11 && _Num < 16)
            {
                return 67;
            }
            else if(_Num == 0)
            {
                return -100;
            }
            else if(_Num >= 16)
            {
                return 100;
            }

            return _Num;
        }


    }
}
