/*
 * Shows winning paylines through one of two UILinesMgr instances and lights the matching number
 * markers. Markers for indices up to 19 appear at once, and higher ones appear when the active
 * line manager reports that it has finished. SetType must run first: it picks normal or bonus
 * mode, shows that line manager, caches its 40 number objects and hooks the finish callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game50
{
	public class LineMgr : MonoBehaviour 
	{
		public Public.UILinesMgr m_Lines;
        public Public.UILinesMgr m_BonusLines;

        public GameObject m_Nums;
        public GameObject m_BonusNums;

	    /// <summary>
	    /// SetType fills this from children named 1 to 40, so line index n maps to the child named
	    /// n+1.
	    /// </summary>
	    GameObject[] m_LineNums = new GameObject[40];
		
		int i;
        int l;
        int n;
		
		List<int> m_LineList = new List<int>();

        bool m_bIsBonus = false;
	
		public void PlayLines(List<int> index)
		{
			m_LineList.Clear();
            // The caller's list is kept by reference, and LinesFinish reads it later. The Clear
            // above empties whichever list the previous call passed in.
            m_LineList = index;

            if (m_bIsBonus)
            {
                m_BonusLines.SetLine(index);
            }
            else
            {
                m_Lines.SetLine(index);
            }

            // l is cached for LinesFinish, so LinesFinish uses the count from the latest PlayLines
            // call.
            l = m_LineList.Count;

            for (i = 0; i < l; i++)
            {
                n = m_LineList[i];
                // Indices above 19 are held back until LinesFinish runs.
                if (n <= 19)
                {
                    m_LineNums[n].SetActive(true);
                }
            }
		}
	
		public void StopLines()
		{
			if(m_bIsBonus)
			{
                m_BonusLines.ResetLines();
			}
			else
			{
                m_Lines.ResetLines();
			}

            for (i = 0; i < 40; i++)
            {
                m_LineNums[i].SetActive(false);
            }
		}
		
		/// <summary>
		/// Called back by the active line manager to show the markers that PlayLines held back.
		/// </summary>
		void LinesFinish()
		{
			for(i = 0; i < l; i++)
			{
                n = m_LineList[i];
                if (n > 19)
                {
                    m_LineNums[n].SetActive(true);
                }
			}
		}

        public void SetType(bool bonus)
        {
            m_bIsBonus = bonus;
            if (m_bIsBonus)
            {
                m_Lines.gameObject.SetActive(false);
                m_BonusLines.gameObject.SetActive(true);
                for (i = 0; i < 40; i++)
                {
                    m_LineNums[i] = m_BonusNums.transform.Find((i + 1).ToString()).gameObject;
                    m_LineNums[i].SetActive(false);
                }
                m_BonusLines.LinesFinish = LinesFinish;
            }
            else
            {
                m_BonusLines.gameObject.SetActive(false);
                m_Lines.gameObject.SetActive(true);
                for (i = 0; i < 40; i++)
                {
                    m_LineNums[i] = m_Nums.transform.Find((i + 1).ToString()).gameObject;
                    m_LineNums[i].SetActive(false);
                }
                m_Lines.LinesFinish = LinesFinish;
            }
        }
	}
}
