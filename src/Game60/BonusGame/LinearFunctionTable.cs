/*
 * A piecewise linear lookup table: each segment is stored as a slope and offset over a closed x
 * range, and Get evaluates the first segment, in insertion order, whose range contains x. Single
 * points are stored as flat zero-width segments, and the table tracks the overall x span of
 * everything added. Call ClearFunction before building a table so that the span starts from
 * sentinel values.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game60.BonusGame
{
    public class LinearFunctionTable
    {
        struct LinearFunction
        {
            float fRangeMin;
            float fRangeMax;
            float fSlope;
            float fOffset;

            public LinearFunction(float _fRangeMin, float _fRangeMax, float _fSlope, float _fOffset)
            {
                fRangeMin = _fRangeMin;
                fRangeMax = _fRangeMax;
                fSlope = _fSlope;
                fOffset = _fOffset;
            }

            public bool IsRange(float _fValue)
            {
                // Both ends are inclusive, so at an endpoint shared by adjacent segments the one
                // added first is used.
                return _fValue >= fRangeMin && _fValue <= fRangeMax;
            }

            public float Get(float _fValue)
            {
                return fSlope * _fValue + fOffset;
            }
        }

        private List<LinearFunction> m_listFuncMap;
        private float m_fMinRange;
        private float m_fMaxRange;

        public LinearFunctionTable()
        {
            m_listFuncMap = new List<LinearFunction>();
        }

        public void ClearFunction()
        {
            m_listFuncMap.Clear();
            // These are sentinels: the first segment added replaces both bounds.
            m_fMinRange = float.MaxValue;
            m_fMaxRange = float.MinValue;
        }

        public float GetMinRange()
        {
            return m_fMinRange;
        }

        public float GetMaxRange()
        {
            return m_fMaxRange;
        }

        public void AddLinear(float _fRangeMin, float _fRangeMax, float _fSlope, float _fOffset)
        {
            m_listFuncMap.Add(new LinearFunction(_fRangeMin, _fRangeMax, _fSlope, _fOffset));
            CheckRange(_fRangeMin, _fRangeMax);
        }

        public void AddPoint(float _x, float _y)
        {
            AddLinear(_x, _x, 0, _y);
        }

        public void AddLinearByValue(float _x1, float _y1, float _x2, float _y2)
        {
            if (_x2 - _x1 != 0)
            {
                // For points (0, 10) and (10, 30) the slope is 2 and the offset is 30 - 2 * 10 =
                // 10, so Get(5) returns 20.
                float fSlope = (_y2 - _y1) / (_x2 - _x1);
                float fOffset = _y2 - fSlope * _x2;

                AddLinear(_x1, _x2, fSlope, fOffset);
            }
            else
            {
                // Equal x values would divide by zero, so the pair collapses to a single point
                // that uses the first y.
                AddPoint(_x1, _y1);
            }
        }

        public float Get(float _x)
        {
            float fReturnResult = 0;

            for (int i = 0; i < m_listFuncMap.Count; ++i)
            {
                if (m_listFuncMap[i].IsRange(_x))
                {
                    fReturnResult = m_listFuncMap[i].Get(_x);
                    break;
                }
            }
            // An x outside every segment yields 0.
            return fReturnResult;
        }

        private void CheckRange(float _fMinValue, float _fMaxValue)
        {
            if (_fMinValue < m_fMinRange)
            {
                m_fMinRange = _fMinValue;
            }
            if (_fMaxValue > m_fMaxRange)
            {
                m_fMaxRange = _fMaxValue;
            }
        }
    }
}
