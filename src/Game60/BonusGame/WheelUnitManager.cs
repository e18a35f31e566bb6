/*
 * Builds and fills the wheel board and chooses where it stops. Init clones m_iUnitCount slots
 * spaced evenly around the circle. SetWheel paints them with the board layout for a rank, and
 * GetTargetDegree picks one slot of that layout holding the winning unit at random and returns its
 * angle. Board index i is both the layout entry and the slot placed at i times the step angle,
 * which makes the returned angle land on the painted unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelUnitManager : MonoBehaviour
    {
        [Serializable]
        private struct BoardInfo
        {
            public BonusData.EWheelUnit[] board;
        }

        [Serializable]
        private class WheelUnitInfo : UnityDictionary.DictionaryUnit<BonusData.EWheelUnit, WheelUnit.SpriteInfo> { }

        private static int SPIN_DEGREE;
        [SerializeField] private WheelUnit m_prefab;
        [SerializeField] private BoardInfo[] m_boardInfo;
        [SerializeField] private WheelUnitInfo[] m_wheelUnitInfo;
        [SerializeField] private int m_iUnitCount;

        private System.Random m_random;
        private WheelUnit[] m_uiArrBoard;
        private Dictionary<BonusData.EWheelUnit, WheelUnit.SpriteInfo> m_wheelUnitTable;

        /// <summary>
        /// Angle between neighbouring slots, set in CreateWheelBoard; for example, 12 units give 30
        /// degrees.
        /// </summary>
        private float m_fBaseDegree;

        public void Init()
        {
            // Seeded from the hash of a fresh GUID, so each Init gets a different sequence.
            m_random = new System.Random(Guid.NewGuid().GetHashCode());
            m_uiArrBoard = CreateWheelBoard();
            // The prefab is hidden only after cloning, so the clones keep the active state the
            // prefab had.
            m_prefab.gameObject.SetActive(false);

            m_wheelUnitTable = UnityDictionary.GetDictionary<BonusData.EWheelUnit, WheelUnit.SpriteInfo>(m_wheelUnitInfo);
        }

        private WheelUnit[] CreateWheelBoard()
        {
            WheelUnit[] arrResult = new WheelUnit[m_iUnitCount];
            m_fBaseDegree = 360f / m_iUnitCount;

            for (int i = 0; i < arrResult.Length; i++)
            {
                arrResult[i] = CreateObject();
                arrResult[i].SetDegree(m_fBaseDegree * i);
            }

            return arrResult;
        }

        private WheelUnit CreateObject()
        {
            WheelUnit result = Instantiate(m_prefab);
            // Passing false keeps the clone's local position, rotation and scale as in the prefab,
            // under the same parent.
            result.transform.SetParent(m_prefab.transform.parent, false);

            return result;
        }

        public float GetTargetDegree(int _iRank, BonusData.EWheelUnit _eWheelWin)
        {
            float fResult = 0;
            // A rank outside m_boardInfo returns 0.
            if (_iRank >= 0 && _iRank < m_boardInfo.Length)
            {
                List<int> vCompareIndex = GetCompareIndex(m_boardInfo[_iRank].board, _eWheelWin);
                // Example: with a 30-degree step and the winning unit at indices 2 and 7, the
                // result is 60 or 210.
                int iRandomIndex = m_random.Next(0, vCompareIndex.Count);

                fResult = vCompareIndex[iRandomIndex] * m_fBaseDegree;

                TestDebug.Log("tartgetDegree: " + fResult + " index " + vCompareIndex[iRandomIndex]);
            }

            return fResult;
        }

        private List<int> GetCompareIndex(BonusData.EWheelUnit[] board, BonusData.EWheelUnit eWheelWin)
        {
            List<int> vResult = new List<int>();

            for (int i = 0; i < board.Length; i++)
            {
                if(board[i] == eWheelWin)
                {
                    vResult.Add(i);
                }
            }

            return vResult;
        }

        public void SetWheel(int _iRank)
        {
            if (_iRank >= 0 && _iRank < m_boardInfo.Length)
            {
                SetWheel(m_boardInfo[_iRank].board);
            }
        }

        private void SetWheel(BonusData.EWheelUnit[] eWheelUnit)
        {
            // Slots are painted only when the layout length matches the slot count; units missing
            // from the table keep their previous sprite.
            if (m_uiArrBoard.Length == eWheelUnit.Length)
            {
                for (int i = 0; i < m_uiArrBoard.Length; i++)
                {
                    BonusData.EWheelUnit eUnitType = eWheelUnit[i];

                    if (m_wheelUnitTable.ContainsKey(eUnitType))
                    {
                        m_uiArrBoard[i].SetSprite(m_wheelUnitTable[eUnitType]);
                    }
                }
            }
        }
    }

}
