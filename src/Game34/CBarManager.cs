/*
 * Lays out and feeds a set of reels whose layout and stop timing depend on a bar type. Type 0
 * places the reels from left to right and type 1 from right to left, and any nonzero type counts
 * as bonus. SetBarType needs to run before SetResult, because SetResult reads m_iType to copy a
 * flat result array into each reel's row and give each reel its auto-stop tick.
 */
using UnityEngine;

namespace Game34
{
	public class CBarManager : Public.CBarManager
	{
		public Game34Main m_Main;

		Vector2 m_V2BarPos;
		int m_iType;
		public bool _bBonus{
			get{
				if (m_iType == 0) {
					return false;
				} else {
					return true;
				}
			}
		}

		public void Play()
		{
			play(1, null);
		}

		public void SetResult(int[] aryIResult)
		{
			int iIndex = 0;

			// Type 0 gives reel i an auto-stop tick of 75 + 10i and type 1 gives 150 - 15i; any
			// other type copies nothing.
			if (0 == m_iType) {
				for (int i = 0; i < m_listLineTarget.Count; ++i) {
					for (int j = 0; j < m_listLineTarget [i].Length; ++j) {
						// Results are read row after row, so aryIResult must hold at least as many
						// values as all rows together.
						m_listLineTarget [i] [j] = aryIResult [iIndex];
						iIndex += 1;
					}

					m_listBarUnit [i].setRun (m_listLineTarget [i]);
					m_listBarUnit [i].m_iAutoStopTick = 75 + i * 10;
				}
			} else if (1 == m_iType) {
				for (int i = 0; i < m_listLineTarget.Count; ++i) {
					for (int j = 0; j < m_listLineTarget [i].Length; ++j) {
						m_listLineTarget [i] [j] = aryIResult [iIndex];
						iIndex += 1;
					}

					m_listBarUnit [i].setRun (m_listLineTarget [i]);
					m_listBarUnit [i].m_iAutoStopTick = 150 - i * 15;
				}
			}
		}

		public void ResetAssign(int[] aryITarget)
		{
			int iIndex = 0;
			for (int i = 0; i < m_listLineTarget.Count; ++i) {
				// Each row is filled from its last entry backward: for a row of 3, the first three
				// values go to positions 2, 1 and 0.
				for (int j = m_listLineTarget [i].Length - 1; j >= 0; --j) {
					m_listLineTarget [i] [j] = aryITarget [iIndex];
					iIndex += 1;
				}

				((CBarUnit)m_listBarUnit[i]).ResetAssign(m_listLineTarget[i]);
			}
		}

		public void SetBarType(int iType)
		{
			m_iType = iType;

			if (0 == m_iType) {
				// Each following reel sits 130 further right and 41 higher: (-260, 60), then
				// (-130, 101), then (0, 142).
				m_V2BarPos = new Vector2 (-260f, 60f);
				for (int i = 0; i < m_listBarUnit.Count; ++i) {
					m_listBarUnit [i].transform.localPosition = m_V2BarPos;

					m_V2BarPos.x += 130f;
					m_V2BarPos.y += 41;
				}
			} else if (1 == m_iType) {
				m_V2BarPos = new Vector2 (260f, 60f);
				for (int i = 0; i < m_listBarUnit.Count; ++i) {
					m_listBarUnit [i].transform.localPosition = m_V2BarPos;

					m_V2BarPos.x -= 130f;
					m_V2BarPos.y += 41;
				}
			}
		}

		public void SetSlotEnabled(bool bEnabled)
		{
			for (int i = 0; i < m_listBarUnit.Count; ++i) {
				for (int j = 0; j < m_listBarUnit [i].m_iUnitConut + 1; ++j) {
					((CBarUnit)m_listBarUnit [i]).SetVisible (j, bEnabled);
				}
			}
		}

		public void SetSlotEnabled(int index, bool bEnabled)
		{
			int id = 0;
			// Maps a flat index over reels of 2, 3, 4, 5, 6 and 7 slots to a reel and a slot; e.g.
			// 16 is past 13, so it becomes reel 4, slot 2.
			if(index > 26)
				return;
			if(index > 19)
            {
				id = 5;
				index = index - 20;
            }
			else if (index > 13)
			{
				id = 4;
				index = index - 14;
			}
			else if (index > 8)
			{
				id = 3;
				index = index - 9;
			}
			else if (index > 4)
			{
				id = 2;
				index = index - 5;
			}
			else if (index > 1)
			{
				id = 1;
				index = index - 2;
			}
			((CBarUnit)m_listBarUnit[id]).SetVisible(index, bEnabled);
		}

		public void SetBtnStopEnabled(bool b)
		{
			for (int i = 0; i < m_listBarUnit.Count; ++i) {
				((CBarUnit)m_listBarUnit [i]).SetBtnStopEnabled (b);
			}
		}
	}
}
