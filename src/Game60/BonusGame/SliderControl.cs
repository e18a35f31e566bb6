/*
 * Sets a UISlider's value and tints its foreground sprite with the colour of the matching range
 * from a serialized table.
 */
using System;
using UnityEngine;

namespace Game60.BonusGame
{
    public class SliderControl : MonoBehaviour
    {
        [Serializable]
        private struct SliderColor
        {
            public float fRangeMin;
            public float fRangeMax;
            public Color color;
        }

        [SerializeField]
        private UISlider m_satietySlider;
        [SerializeField]
        private UISprite m_foreground;

        [SerializeField]
        private SliderColor[] m_arrColor;

        public void SetValue(float _fValue)
        {
            m_satietySlider.value = _fValue;
            UpdateColor(_fValue);
        }

        private void UpdateColor(float _fValue)
        {
            SliderColor sc;
            // Every range is checked with inclusive bounds, and the last one containing the value
            // wins. If none matches, the colour stays as it was.
            for(int index = 0; index < m_arrColor.Length; index++)
            {
                sc = m_arrColor[index];
                if(_fValue >= sc.fRangeMin && _fValue <= sc.fRangeMax)
                {
                    m_foreground.color = sc.color;
                }
            }
        }
    }
}
