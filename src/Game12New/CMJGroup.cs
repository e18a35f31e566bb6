/*
 * Lays out one group of small tiles from a string of two-character codes, with the codes and
 * positions chosen by state, and reports the width each state occupies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
	public class CMJGroup : MonoBehaviour
	{
		public List<CMahjong> m_listMJ;
		private int m_iState;

		public int iGroupW
		{
			get
			{
				if (m_iState == 0)
				{
					return 0;
				}
				if (m_iState <= 2)
				{
					return Game12Main.INT_MJ_WIDTH * 2 + 14;
				}
				if (m_iState <= 4)
				{
					return Game12Main.INT_MJ_WIDTH * 3;
				}
				return 0;
			}
		}

		public void SetDepth(int iDepth)
		{
			// Tile 0 is raised to INT_MJ_HEIGHT in every layout, so it draws 3 above the others.
			m_listMJ[0].SetDepth(iDepth + 3);
			for (int i = 1; i < m_listMJ.Count; i++)
			{
				m_listMJ[i].SetDepth(iDepth);
			}
		}

		public void SetGroup(int iState, string sMJNums)
		{
			gameObject.SetActive(value: true);
			m_iState = iState;
			switch (m_iState)
			{
			case 1:
			case 2:
				// Only state 1 checks the length, since it needs three codes or six characters; on
				// failure it logs and returns with the object already active.
				if (m_iState == 1 && sMJNums.Length < 6)
				{
					Debug.Log("[CMJGroup] error: Eat sMJNums.Length = " + sMJNums.Length);
					return;
				}
				// Codes map in order to tiles 1, 2 and 0. For "010203", tile 1 shows 01, tile 2
				// shows 02, and tile 0 shows 03 raised at x = (W + 14) / 2.
				m_listMJ[0].SetMahjong(sMJNums.Substring(4, 2), isLarge: false);
				m_listMJ[1].SetMahjong(sMJNums.Substring(0, 2), isLarge: false);
				m_listMJ[2].SetMahjong(sMJNums.Substring(2, 2), isLarge: false);
				m_listMJ[3].gameObject.SetActive(value: false);
				m_listMJ[0].SetPos((Game12Main.INT_MJ_WIDTH + 14) / 2f, Game12Main.INT_MJ_HEIGHT);
				m_listMJ[2].SetPos(Game12Main.INT_MJ_WIDTH + 14, 0f);
				break;
			case 3:
			{
				string text = sMJNums.Substring(0, 2);
				m_listMJ[0].SetMahjong(text, isLarge: false);
				m_listMJ[1].SetMahjong(text, isLarge: false);
				m_listMJ[2].SetMahjong(text, isLarge: false);
				m_listMJ[3].SetMahjong(text, isLarge: false);
				m_listMJ[0].SetPos(Game12Main.INT_MJ_WIDTH, Game12Main.INT_MJ_HEIGHT);
				m_listMJ[2].SetPos(Game12Main.INT_MJ_WIDTH, 0f);
				m_listMJ[3].SetPos(Game12Main.INT_MJ_WIDTH * 2, 0f);
				break;
			}
			case 4:
				m_listMJ[0].SetMahjong(sMJNums.Substring(0, 2), isLarge: false);
				// Only the first code shows; the other three use "00", the code CLastDrawMgr
				// writes to unrevealed slots.
				m_listMJ[1].SetMahjong("00", isLarge: false);
				m_listMJ[2].SetMahjong("00", isLarge: false);
				m_listMJ[3].SetMahjong("00", isLarge: false);
				m_listMJ[0].SetPos(Game12Main.INT_MJ_WIDTH, Game12Main.INT_MJ_HEIGHT);
				m_listMJ[2].SetPos(Game12Main.INT_MJ_WIDTH, 0f);
				m_listMJ[3].SetPos(Game12Main.INT_MJ_WIDTH * 2, 0f);
				break;
			}
		}

		public void SetPos(float x, float y)
		{
			base.transform.localPosition = new Vector2(x, y);
		}

		public void SetDora(bool bDoraA, bool bDoraB, bool bDoraC)
		{
			// The flags follow the code order of states 1 and 2: A marks the first code's tile, B
			// the second and C the third.
			m_listMJ[1].SetDora(bDoraA);
			m_listMJ[2].SetDora(bDoraB);
			m_listMJ[0].SetDora(bDoraC);
		}
	}
}
