/*
 * A node in the win-line graph that lights the line pieces leaving it. Each node holds parallel
 * lists of neighbour node indices and the pieces leading to them: one pair for the suffix
 * direction and one for the predecessor direction. The manager's bonus flag picks which pair is
 * used. ShowLineBig and ShowLineBigPurple colour the piece toward a given neighbour, while
 * ShowLineSmall steps a cursor through the pieces one call at a time so the manager can walk on
 * from each neighbour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game34
{
    public class CLineNode : MonoBehaviour
    {
        public CLineManager m_LineMgr;
        public List<int> m_listSufNode;
        public List<CLineUnit> m_listSufLine;
        public List<int> m_listPreNode;
        public List<CLineUnit> m_listPreLine;
        /// <summary>
        /// Cursor for ShowLineSmall; -1 means no piece is lit yet.
        /// </summary>
        private int m_iNowLineIndex = -1;

        /// <summary>
        /// Rewinds the small-line cursor and hides every suffix piece.
        /// </summary>
        public void Reset()
        {
            m_iNowLineIndex = -1;
            for(int i = 0; i < m_listSufLine.Count; ++i)
            {
                m_listSufLine[i].setStep(CLineUnit.eLineType.NoShow);
            }
        }

        public void ShowLineBig(int index)
        {
            int iTemp;
            if(!m_LineMgr._bBonus)
            {
                // The position in the neighbour list doubles as the position in the parallel piece
                // list; an unknown neighbour lights nothing.
                iTemp = m_listSufNode.IndexOf(index);
                if (iTemp != -1)
                {
                    m_listSufLine[iTemp].setStep(CLineUnit.eLineType.BigGreen);
                }
            }
            else
            {
                iTemp = m_listPreNode.IndexOf(index);
                if (iTemp != -1)
                {
                    m_listPreLine[iTemp].setStep(CLineUnit.eLineType.BigGreen);
                }
            }
        }

        public void ShowLineBigPurple(int index)
        {
            int iTemp;
            if (!m_LineMgr._bBonus)
            {
                iTemp = m_listSufNode.IndexOf(index);
                if (iTemp != -1)
                {
                    m_listSufLine[iTemp].setStep(CLineUnit.eLineType.BigPurple);
                }
            }
            else
            {
                iTemp = m_listPreNode.IndexOf(index);
                if (iTemp != -1)
                {
                    m_listPreLine[iTemp].setStep(CLineUnit.eLineType.BigPurple);
                }
            }
        }
        
        /// <summary>
        /// Each call lights the next piece green, turns the previous one purple and returns that
        /// piece's neighbour index. One call past the last piece turns it purple, rewinds the
        /// cursor and returns -1, as does a node with no pieces; with two neighbours, calls return
        /// n0, n1, then -1.
        /// </summary>
        public int ShowLineSmall()
        {
            if(!m_LineMgr._bBonus)
            {
                if (m_listSufNode.Count == 0)
                {
                    return -1;
                }

                ++m_iNowLineIndex;
                if (m_iNowLineIndex < m_listSufNode.Count)
                {
                    m_listSufLine[m_iNowLineIndex].setStep(CLineUnit.eLineType.SmallGreen);
                    if(m_iNowLineIndex > 0)
                    {
                        m_listSufLine[m_iNowLineIndex - 1].setStep(CLineUnit.eLineType.SmallPurple);
                    }
                    return m_listSufNode[m_iNowLineIndex];
                }
                else if(m_iNowLineIndex == m_listSufNode.Count)
                {
                    m_listSufLine[m_iNowLineIndex - 1].setStep(CLineUnit.eLineType.SmallPurple);
                    m_iNowLineIndex = -1;
                }
            }
            else
            {
                if (m_listPreNode.Count == 0)
                {
                    return -1;
                }

                ++m_iNowLineIndex;
                if (m_iNowLineIndex < m_listPreNode.Count)
                {
                    m_listPreLine[m_iNowLineIndex].setStep(CLineUnit.eLineType.SmallGreen);
                    if (m_iNowLineIndex > 0)
                    {
                        m_listPreLine[m_iNowLineIndex - 1].setStep(CLineUnit.eLineType.SmallPurple);
                    }
                    return m_listPreNode[m_iNowLineIndex];
                }
                else if (m_iNowLineIndex == m_listPreNode.Count)
                {
                    m_listPreLine[m_iNowLineIndex - 1].setStep(CLineUnit.eLineType.SmallPurple);
                    m_iNowLineIndex = -1;
                }
            }
            return -1;
        }
    }
}
