/*
 * Keeps the baccarat road displays and result tallies in sync with a history sent as a byte array.
 * parseAllRoadData is the main entry: it clears the RoadRecord, the five road views and the
 * counters, then replays every byte into both the counters and the record. setAllRoadData then
 * copies the record's grid positions into each view, scrolling wide roads so the newest columns
 * stay visible, and finally refreshes the six ask-road hint sprites. init, resetAllRoadData and
 * the show/hide handlers toggle or clear this state from outside.
 */
using UnityEngine;

namespace Game43
{
	public class RoadPanel : MonoBehaviour
	{
		public UILabel remainCardNumber;
		[HideInInspector]
		public int tmpRemainCardNumber = 0;

		/// <summary>
		/// Built in Start from the five view references; setAllRoadData, setAskRoadData and
		/// resetAllRoadData use it with no null check, so they need Start to have run first.
		/// </summary>
		public RoadRecord m_RoadRecord;
		public UIBeadRoad m_uiBeadRoad;
		public UIBigRoad m_uiBigRoad;
		public UIBigEyeRoad m_uiBigEyeRoad;
		public UISmallRoad m_uiSmallRoad;
		public UICockroachRoad m_uiCockroachRoad;

		public GameObject m_Panel;
		/// <summary>
		/// Slot meaning, as filled by parseAllRoadData: 0 banker wins, 1 player wins, 2 ties, 3
		/// player pairs, 4 banker pairs. m_nCounts must be at least as long as m_txtCounts, because
		/// init and reset loop over the label array while writing both.
		/// </summary>
		public UILabel[] m_txtCounts = new UILabel[5];
		private int[] m_nCounts = new int[5];

		public UISprite[] m_sprAskRoads = new UISprite[6];

		/// <summary>
		/// Loop counters are fields shared by every method here, so a method looping on i or j must
		/// not call another one inside that loop; parseAllRoadData calls setAllRoadData only after
		/// its own loop has finished.
		/// </summary>
		private int i, j;

		// Use this for initialization
		void Start()
		{
			m_RoadRecord = new RoadRecord(m_uiBeadRoad, m_uiBigRoad, m_uiBigEyeRoad, m_uiSmallRoad, m_uiCockroachRoad);
		}

		/// <summary>
		/// Zeroes the tallies and hides the panel together with every road view.
		/// </summary>
		public void init()
		{
			for (i = 0; i < m_txtCounts.Length; i++)
			{
				m_nCounts[i] = 0;
				m_txtCounts[i].text = "0";
			}
			onHideRoadClick();
		}

		/// <summary>
		/// Clears only the tallies and their labels; the road record and views keep their contents.
		/// </summary>
		public void reset()
		{
			for (i = 0; i < m_txtCounts.Length; i++)
			{
				m_nCounts[i] = 0;
				m_txtCounts[i].text = "0";
			}
		}

		public void parseAllRoadData(byte[] roadData)
		{
			if (GameCenter.instance.m_bOfflineMode) return;
			if (XMain.isDestroy) return;

			// An empty array still passes, so every road is cleared and redrawn blank with all
			// counts at zero.
			if (roadData == null) return;

			int res, pair, appear;

			res = 0;
			pair = 0;
			appear = 0;

			if (m_RoadRecord != null)
			{
				m_RoadRecord.reset();
			}

			if (m_uiBeadRoad != null) m_uiBeadRoad.reset();
			if (m_uiBigEyeRoad != null) m_uiBigEyeRoad.reset();
			if (m_uiBigRoad != null) m_uiBigRoad.reset();
			if (m_uiSmallRoad != null) m_uiSmallRoad.reset();
			if (m_uiCockroachRoad != null) m_uiCockroachRoad.reset();
			reset();

			for (i = 0; i < roadData.Length; i++)
			{
				// Each byte packs three decimal digits: for 211, res is 2, pair is 1 and appear is
				// 1.
				res = roadData[i] / 100;
				pair = roadData[i] % 100 / 10;
				appear = roadData[i] % 10;

				switch (res)
				{
					case (int)eResultType.eBanker:
						m_nCounts[0]++;
						break;
					case (int)eResultType.ePlayer:
						m_nCounts[1]++;
						break;
					case (int)eResultType.eTie:
						m_nCounts[2]++;
						break;
				}

				switch (pair)
				{
					case (int)ePairType.ePlayerPair:
						m_nCounts[3]++;
						break;
					case (int)ePairType.eBankerPair:
						m_nCounts[4]++;
						break;
					// A hand with both pairs adds one to each pair column.
					case (int)ePairType.eBothPair:
						m_nCounts[3]++;
						m_nCounts[4]++;
						break;
				}

				if (m_RoadRecord != null)
				{
					// The raw digit values are cast and passed on even when res or pair matched no
					// case above.
					m_RoadRecord.add((eResultType)res, (ePairType)pair, appear);
				}
			}

			// Views are drawn only after the whole history is in the record; the labels are
			// written last.
			setAllRoadData();
			m_txtCounts[0].text = m_nCounts[0].ToString();
			m_txtCounts[1].text = m_nCounts[1].ToString();
			m_txtCounts[2].text = m_nCounts[2].ToString();
			m_txtCounts[3].text = m_nCounts[3].ToString();
			m_txtCounts[4].text = m_nCounts[4].ToString();
		}

		/// <summary>
		/// For a hypothetical next banker result (slots 0–2) and player result (slots 3–5), asks
		/// the record which mark each derived road would gain. A mark that is neither red nor blue
		/// leaves the sprite as it was, so only resetAskRoadData blanks it.
		/// </summary>
		public void setAskRoadData()
		{
			eSmallRoadMark smallRoadmark = m_RoadRecord.getAskBigEyeRoad(eResultType.eBanker);
			if (smallRoadmark == eSmallRoadMark.eRed)
			{
				m_sprAskRoads[0].spriteName = "s3";
			}
			else if (smallRoadmark == eSmallRoadMark.eBlue)
			{
				m_sprAskRoads[0].spriteName = "s4";
			}

			smallRoadmark = m_RoadRecord.getAskSmallRoad(eResultType.eBanker);
			if (smallRoadmark == eSmallRoadMark.eRed)
			{
				m_sprAskRoads[1].spriteName = "s1";
			}
			else if (smallRoadmark == eSmallRoadMark.eBlue)
			{
				m_sprAskRoads[1].spriteName = "s2";
			}

			smallRoadmark = m_RoadRecord.getAskCockroachRoad(eResultType.eBanker);
			if (smallRoadmark == eSmallRoadMark.eRed)
			{
				m_sprAskRoads[2].spriteName = "s5";
			}
			else if (smallRoadmark == eSmallRoadMark.eBlue)
			{
				m_sprAskRoads[2].spriteName = "s6";
			}

			smallRoadmark = m_RoadRecord.getAskBigEyeRoad(eResultType.ePlayer);
			if (smallRoadmark == eSmallRoadMark.eRed)
			{
				m_sprAskRoads[3].spriteName = "s3";
			}
			else if (smallRoadmark == eSmallRoadMark.eBlue)
			{
				m_sprAskRoads[3].spriteName = "s4";
			}

			smallRoadmark = m_RoadRecord.getAskSmallRoad(eResultType.ePlayer);
			if (smallRoadmark == eSmallRoadMark.eRed)
			{
				m_sprAskRoads[4].spriteName = "s1";
			}
			else if (smallRoadmark == eSmallRoadMark.eBlue)
			{
				m_sprAskRoads[4].spriteName = "s2";
			}

			smallRoadmark = m_RoadRecord.getAskCockroachRoad(eResultType.ePlayer);
			if (smallRoadmark == eSmallRoadMark.eRed)
			{
				m_sprAskRoads[5].spriteName = "s5";
			}
			else if (smallRoadmark == eSmallRoadMark.eBlue)
			{
				m_sprAskRoads[5].spriteName = "s6";
			}
		}

		public void resetAskRoadData()
		{
			m_sprAskRoads[0].spriteName = string.Empty;
			m_sprAskRoads[1].spriteName = string.Empty;
			m_sprAskRoads[2].spriteName = string.Empty;
			m_sprAskRoads[3].spriteName = string.Empty;
			m_sprAskRoads[4].spriteName = string.Empty;
			m_sprAskRoads[5].spriteName = string.Empty;
		}

		public void setAllRoadData()
		{
			for (i = 0; i < m_uiBeadRoad.m_nWidth; i++)
			{
				for (j = 0; j < m_uiBeadRoad.m_nHeight; j++)
				{
					BendRoadMark beadMark = m_RoadRecord.getBendRoadRecord(m_uiBeadRoad.m_nHeight, i, j);
					if (beadMark != null)
					{
						m_uiBeadRoad.draw(i, j, beadMark.ResultType, beadMark.PairType, beadMark.WinPoint);
					}
				}
			}
			int startIndex = 0;
			// The big road shows at most width−1 columns. With width 20 and 25 recorded columns,
			// startIndex is 6, so columns 6–24 fill view columns 0–18. The view is reset only when
			// it scrolls, which clears marks left at their older positions.
			if (m_RoadRecord.getBigRoadPosRecordTotalRowCount() > m_uiBigRoad.m_nWidth - 1)
			{
				startIndex = m_RoadRecord.getBigRoadPosRecordTotalRowCount() - m_uiBigRoad.m_nWidth + 1;
				m_uiBigRoad.reset();
			}
			for (i = 0; i < m_uiBigRoad.m_nWidth - 1; i++)
			{
				for (j = 0; j < m_uiBigRoad.m_nHeight; j++)
				{
					BigRoadMark bigRoadPos = m_RoadRecord.getBigRoadPosRecord(startIndex + i, j);
					if (bigRoadPos != null)
					{
						m_uiBigRoad.draw(i, j, bigRoadPos.ResultType, bigRoadPos.PairType, bigRoadPos.WinPoint);
					}
				}
			}

			// The three derived roads show their last width columns over the full view width and
			// are not reset before drawing.
			if (m_RoadRecord.getBigEyeRoadTotalRowCount() > m_uiBigEyeRoad.m_nWidth)
			{
				startIndex = m_RoadRecord.getBigEyeRoadTotalRowCount() - m_uiBigEyeRoad.m_nWidth;
			}
			else
			{
				startIndex = 0;
			}
			for (i = 0; i < m_uiBigEyeRoad.m_nWidth; i++)
			{
				for (j = 0; j < m_uiBigEyeRoad.m_nHeight; j++)
				{
					m_uiBigEyeRoad.draw(i, j, m_RoadRecord.getBigEyeRoadRecord(startIndex + i, j));
				}
			}

			if (m_RoadRecord.getSmallRoadRowCount() > m_uiSmallRoad.m_nWidth)
			{
				startIndex = m_RoadRecord.getSmallRoadRowCount() - m_uiSmallRoad.m_nWidth;
			}
			else
			{
				startIndex = 0;
			}
			for (i = 0; i < m_uiSmallRoad.m_nWidth; i++)
			{
				for (j = 0; j < m_uiSmallRoad.m_nHeight; j++)
				{
					m_uiSmallRoad.draw(i, j, m_RoadRecord.getSmallRoadRecord(startIndex + i, j));
				}
			}

			if (m_RoadRecord.getCockroachRoadRowCount() > m_uiCockroachRoad.m_nWidth)
			{
				startIndex = m_RoadRecord.getCockroachRoadRowCount() - m_uiCockroachRoad.m_nWidth;

			}
			else
			{
				startIndex = 0;
			}
			for (i = 0; i < m_uiCockroachRoad.m_nWidth; i++)
			{
				for (j = 0; j < m_uiCockroachRoad.m_nHeight; j++)
				{
					m_uiCockroachRoad.draw(i, j, m_RoadRecord.getCockroachRoadRecord(startIndex + i, j));
				}
			}

			setAskRoadData();
		}


		/// <summary>
		/// Unlike parseAllRoadData, this clears the ask-road sprites as well.
		/// </summary>
		public void resetAllRoadData()
		{
			m_nCounts[0] = 0;
			m_nCounts[1] = 0;
			m_nCounts[2] = 0;
			m_nCounts[3] = 0;
			m_nCounts[4] = 0;
			m_txtCounts[0].text = m_nCounts[0].ToString();
			m_txtCounts[1].text = m_nCounts[1].ToString();
			m_txtCounts[2].text = m_nCounts[2].ToString();
			m_txtCounts[3].text = m_nCounts[3].ToString();
			m_txtCounts[4].text = m_nCounts[4].ToString();

			m_RoadRecord.reset();
			m_uiBeadRoad.reset();
			m_uiBigEyeRoad.reset();
			m_uiBigRoad.reset();
			m_uiSmallRoad.reset();
			m_uiCockroachRoad.reset();
			resetAskRoadData();
		}

		#region ---------- OnUI ----------
		public void onShowRoadClick()
		{
			m_Panel.SetActive(true);
			m_uiBeadRoad.show();
			m_uiBigRoad.show();
			m_uiBigEyeRoad.show();
			m_uiSmallRoad.show();
			m_uiCockroachRoad.show();
		}

		public void onHideRoadClick()
		{
			m_Panel.SetActive(false);
			m_uiBeadRoad.hide();
			m_uiBigRoad.hide();
			m_uiBigEyeRoad.hide();
			m_uiSmallRoad.hide();
			m_uiCockroachRoad.hide();
		}
		#endregion
	} //End of Class
} //End of namespace
