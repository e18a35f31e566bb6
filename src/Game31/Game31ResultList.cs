/*
 * Keeps the latest m_nMaxCount round results and mirrors them into a fixed set of result units.
 * init builds the units once under the scroll view's Grid child, and add and refresh index those
 * units directly, so init must come first. add appends a result, dropping the oldest when full,
 * then refresh redraws the units newest first. removeAll empties the data and returns each unit to
 * its numbered, blank state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game31
{
	public class Game31ResultList : MonoBehaviour
	{
		public GameObject m_goResultList;
		public GameObject m_prefabResultUnit;
		public int m_nMaxCount = 20;
		public int m_nHeightGap = 50;
		public int m_nWidthGap = 380;

		public UIScrollView m_ScrollViewl;
		public UIScrollBar m_SpeUIScrollBar;

		private List<Game31ResultUnit> m_listUIResult = new List<Game31ResultUnit>();
		private List<HistoryResult> m_listDataResult = new List<HistoryResult>();
		private int i;

		public class HistoryResult
		{
			public int dealerPoint = 0;
			public int Player = 0;

			public HistoryResult(int dealerPoint, int Player)
			{
				this.dealerPoint = dealerPoint;
				this.Player = Player;
			}
		}

		public void init()
		{
			GameObject goResultUnitPre = null;
			Game31ResultUnit resultUnitPre = null;


			float x;
			float y;

			for(i=0;i<m_nMaxCount;i++)
			{
				goResultUnitPre = Instantiate(m_prefabResultUnit) as GameObject;
				resultUnitPre = goResultUnitPre.GetComponent<Game31ResultUnit>();
				
				resultUnitPre.transform.parent = m_ScrollViewl.transform.Find("Grid");
				
				resultUnitPre.transform.localScale=new Vector3(1.0f,1.0f,1.0f);

				if(i%2==0)
				{
					x=0.0f;
				}
				else
				{
					x=m_nWidthGap;
				}

				// Units fill two columns row by row; with the defaults, i = 5 lands at x = 380, y
				// = -(5/2)*50 = -100.
				y = (i/2)*(-m_nHeightGap);

				resultUnitPre.transform.localPosition = new Vector2(x,y);

				// Round i+1 with dealer point 0 and player -1 shows only the row number.
				resultUnitPre.setUI(i+1,0,-1);

				m_listUIResult.Add(resultUnitPre);
			}
		}

		public void show()
		{
			m_goResultList.SetActive (true);
			m_SpeUIScrollBar.value = 0.0f;
			m_ScrollViewl.ResetPosition ();
		}
		public void hide()
		{
			m_goResultList.SetActive (false);
		}


		
		public void add(int dealerPoint, int Player)
		{
			HistoryResult historyResult = new HistoryResult(dealerPoint, Player);
			
			if (m_listDataResult.Count < m_nMaxCount)
			{
				m_listDataResult.Add(historyResult);
			}
			else
			{
				m_listDataResult.RemoveAt(0);
				m_listDataResult.Add(historyResult);
			}
			
			refresh();
		}
		public void refresh()
		{
			// Reverses the order so the newest entry lands on unit 0: with three entries, entry 2
			// goes to unit 0 and entry 0 to unit 2. The two-argument setUI leaves each unit's
			// round label as it was.
			for (i=(m_listDataResult.Count-1); i>=0; i--)
			{
				HistoryResult historyPre = m_listDataResult[i];
				m_listUIResult[m_listDataResult.Count-1-i].setUI(historyPre.dealerPoint, historyPre.Player);
			}
		}

		/// <summary>
		/// Clears the data and returns every unit to its initial empty state.
		/// </summary>
		public void removeAll()
		{
			m_listDataResult.Clear();
			for (int n = 0; n < m_listUIResult.Count; n++)
			{
				m_listUIResult[n].setUI(n+1,0,-1);
			}
		}

    }
}
