/*
 * Bundles a result type, a pair type and a win point, set once by the constructor and read back
 * through getter-only properties.
 */
using UniRx;
using UnityEngine;

namespace Game43
{
    public class BendRoadMark
    {
        /// <summary>
        /// Protected, so derived classes can still change these values after construction.
        /// </summary>
        protected eResultType m_ResultType;
        protected ePairType m_PairType;
        protected int m_WinPoint;

        public BendRoadMark(eResultType resultType, ePairType pairType, int winPoint)
        {
            m_ResultType = resultType;
            m_PairType = pairType;
            m_WinPoint = winPoint;
        }
        public eResultType ResultType { get { return m_ResultType; } }
        public ePairType PairType { get { return m_PairType; } }
        public int WinPoint { get { return m_WinPoint; } }
    }
}
