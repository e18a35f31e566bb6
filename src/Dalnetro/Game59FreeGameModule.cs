/*
 * FreeGameMission turns one free-game spin into a 15-cell board and applies a fire-ball mask that
 * overwrites chosen cells. It then asks Game59Main's current line judge to score the masked board.
 * It keeps the win, the winning lines and whether three or more tenFree icons appeared. Callers
 * read the before and after boards cell by cell. RunnerData sums per-position rates from
 * Game59Main between two position indices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetro
{
    public class FreeGameMission
    {
        public long m_iFreeGameWinMoney;
        public List<LineData> m_listLineData = new List<LineData>();
        public int[] m_aryFreeAllLineIndex;
        int[] m_aryFreeGameResultBefore = new int[15];
        int[] m_aryFreeGameResultAfter = new int[15];

        int m_ifreeCount;
        public int m_iFireBallAniIndex = -1;

        bool m_bAddFreeSpins;

        public int[] GetAllLineIndex()
        {
            // A new array is built from the current line list on each call; with no winning lines
            // it is empty.
            m_aryFreeAllLineIndex = new int[m_listLineData.Count];
            for (int i = 0; i < m_listLineData.Count; i++)
            {
                m_aryFreeAllLineIndex[i] = m_listLineData[i].m_iLineIndex;
            }
            return m_aryFreeAllLineIndex;
        }

        public int GetSingleLineIndex(int index)
        {
            return m_listLineData[index].m_iLineIndex;
        }

        public int GetSingleLineIconCount(int index)
        {
            return m_listLineData[index].m_listIconIndex.Count;
        }

        /// <summary>
        /// freeGameMainResultValue must hold at least 9 values, and fireBallAniIndex must be a
        /// valid index into Game59Main.instance.m_wildIndex.
        /// </summary>
        public long SetFreeGameResultData(int[] freeGameMainResultValue, int fireBallAniIndex)
        {
            m_iFireBallAniIndex = fireBallAniIndex;
            int freeGameMainResultValueCount = 0;
            for (int i = 0; i < m_aryFreeGameResultBefore.Length; i++)
            {
                // Only cells 3 to 11 take spin values, in order, so cell 3 gets input 0 and cell
                // 11 gets input 8. The other six cells are set to 11.
                if (i >= 3 && i < 12)
                {
                    m_aryFreeGameResultBefore[i] = freeGameMainResultValue[freeGameMainResultValueCount];
                    freeGameMainResultValueCount++;
                    if (m_aryFreeGameResultBefore[i] == (int)Game59Main.enumIconIndex.tenFree)
                    {
                        m_ifreeCount++;
                    }
                }
                else
                {
                    m_aryFreeGameResultBefore[i] = 11;
                }
            }
            // The after board starts as a copy, so masked cells can differ while the before board
            // keeps the spun icons.
            m_aryFreeGameResultBefore.CopyTo(m_aryFreeGameResultAfter, 0);
            SetFireBallIndex();
            SingleMission singleMission = new SingleMission();
            Game59Main.instance.m_currentJudgeLines.JudgeCommonLine(ref singleMission, m_aryFreeGameResultAfter, true);
            m_iFreeGameWinMoney = singleMission.m_iSingleMissionWinScore;
            m_listLineData = singleMission.m_listSingleMissionLineData;
            if (m_ifreeCount >= 3)
            {
                m_bAddFreeSpins = true;
            }
            return m_iFreeGameWinMoney;
        }

        public bool CheckIsAddFreeSpins()
        {
            return m_bAddFreeSpins;
        }

        void SetFireBallIndex()
        {
            for (int i = 0; i < Game59Main.instance.m_wildIndex[m_iFireBallAniIndex].Count; i++)
            {
                // tenFree cells are left untouched by the mask, so they stay on the after board.
                if (m_aryFreeGameResultBefore[Game59Main.instance.m_wildIndex[m_iFireBallAniIndex][i]] != (int)Game59Main.enumIconIndex.tenFree)
                {
                    m_aryFreeGameResultAfter[Game59Main.instance.m_wildIndex[m_iFireBallAniIndex][i]] = 11;
                }
            }
        }

        public int GetFireBallBeforeIconValue(int index)
        {
            return m_aryFreeGameResultBefore[index];
        }

        public int GetFireBallAfterIconValue(int index)
        {
            return m_aryFreeGameResultAfter[index];
        }

        public int[] GetFireBallAfterArray()
        {
            return m_aryFreeGameResultAfter;
        }
    }

    public class RunnerData
    {
        public int m_iStartPosIndex;
        public int m_iEndPosIndex;
        public float m_iScore;

        public float GetScore()
        {
            m_iScore = 0;
            // Adds the rates at indices start through end - 1: start 2 and end 5 sum rates 2, 3
            // and 4. An end at or below start yields 0.
            for (int i = m_iStartPosIndex + 1; i <= m_iEndPosIndex; i++)
            {
                m_iScore += Game59Main.instance.GetbasebagRate(i - 1);
            }
            return m_iScore;
        }
    }
}
