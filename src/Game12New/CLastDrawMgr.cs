/*
 * Runs a timed reveal over ten tile slots. Play blanks the slots and starts a cursor frame that
 * Update moves to the next unopened slot. OnBtnDrawClick reveals the next draw-list value under
 * the cursor, and CheckNext then ends with a win, resumes, or flips the rest. m_iStep selects the
 * phase and m_iTickTime counts frames within it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
	public class CLastDrawMgr : MonoBehaviour
	{
		public Game12Main m_Main;
		public List<CMahjong> m_listMJ = new List<CMahjong>();
		public UISprite m_picFrame;
		private Transform m_tmFrame;
		private Vector2 m_v2Pos = new Vector2(-350f, 118f);
		/// <summary>
		/// Phase values: 0 idle, 1 cursor moving, 2 pause after a reveal, 3 win blink, 4 pause
		/// before the no-goal step.
		/// </summary>
		private int m_iStep;
		private int m_iTickTime;
		private int m_iSelect;
		private int m_iOpen;
		private List<int> m_listdraw = new List<int>();
		private List<int> m_listOpened = new List<int>();

		public void Init(List<int> listDraw)
		{
			m_listdraw = listDraw;
		}

		public void Play()
		{
			gameObject.SetActive(true);
			for (int i = 0; i < m_listMJ.Count; i++)
			{
				SetMJ(i);
			}
			m_listOpened.Clear();
			m_picFrame.spriteName = "ocean0";
			SetFramePos(0);
			m_iSelect = 0;
			m_iOpen = 0;
			m_iTickTime = 0;
			m_iStep = 1;
		}

		public void OnBtnDrawClick()
		{
			m_Main.PlaySound(21);
			SetMJ(m_iSelect, m_listdraw[m_iOpen]);
			m_listOpened.Add(m_iSelect);
			m_iOpen++;
			m_iTickTime = 0;
			m_iStep = 2;
		}

		private void Update()
		{
			if (m_iStep == 1)
			{
				// The count runs 0 to 30 before firing, so the cursor hops once every 31 frames.
				if (m_iTickTime == 30)
				{
					MoveFrame();
					m_iTickTime = 0;
				}
				else
				{
					m_iTickTime++;
				}
				return;
			}
			if (m_iStep == 2)
			{
				if (m_iTickTime == 30)
				{
					CheckNext();
				}
				else
				{
					m_iTickTime++;
				}
				return;
			}
			if (m_iStep == 3)
			{
				// Counting from 0, the sprite swaps every 10 frames: ocean0 at 0, 20 and 40, and
				// ocean1 at 10 and 30, until frame 100 ends the blink.
				if (m_iTickTime % 10 == 0)
				{
					if (m_iTickTime % 20 == 0)
					{
						m_picFrame.spriteName = "ocean0";
					}
					else
					{
						m_picFrame.spriteName = "ocean1";
					}
				}
				if (m_iTickTime == 100)
				{
					m_iStep = 0;
					m_Main.m_DataMgr.m_PlayerData.SetDrawMJ(m_listdraw[m_iOpen - 1]);
					gameObject.SetActive(value: false);
					m_Main.m_GamePanel.SetStep(CGamePanel.enuStep.GoalSelf);
				}
				else
				{
					m_iTickTime++;
				}
				return;
			}
			if (m_iStep == 4)
			{
				if (m_iTickTime == 45)
				{
					m_iTickTime = 0;
					m_iStep = 0;
					gameObject.SetActive(value: false);
					m_Main.m_GamePanel.SetStep(CGamePanel.enuStep.NoGoal);
				}
				else
				{
					m_iTickTime++;
				}
			}
		}

		private void CheckNext()
		{
			m_iTickTime = 0;
			// m_iOpen has already moved past the revealed tile, so this tests the following entry,
			// and a zero there means a win; the list must hold that index.
			if (m_listdraw[m_iOpen] == 0)
			{
				m_Main.PlaySound(44);
				m_iStep = 3;
				return;
			}
			// After three reveals with no zero following, the seven unopened slots receive entries
			// 3 to 9, so the list then needs ten entries.
			if (m_iOpen >= 3)
			{
				for (int i = 0; i < 10; i++)
				{
					if (!m_listOpened.Contains(i))
					{
						SetMJ(i, m_listdraw[m_iOpen]);
						m_iOpen++;
					}
				}
				m_iStep = 4;
				return;
			}
			MoveFrame();
			m_Main.m_GamePanel.m_btnDraw.isEnabled = true;
			m_iStep = 1;
		}

		private void MoveFrame()
		{
			do
			{
				m_iSelect++;
				if (m_iSelect >= 10)
				{
					m_iSelect = 0;
				}
			}
			while (m_listOpened.Contains(m_iSelect));
			SetFramePos(m_iSelect);
		}

		private void SetFramePos(int index)
		{
			if (m_tmFrame == null)
			{
				m_tmFrame = m_picFrame.transform;
			}
			// Slots are 70 apart starting at -350, so index 9 lands at 280.
			m_v2Pos.x = -350 + index * 70;
			m_tmFrame.localPosition = m_v2Pos;
			m_Main.PlaySound(38);
		}

		private void SetMJ(int index, int iNum = 0)
		{
			m_listMJ[index].SetMahjong(iNum.ToString("D2"), isLarge: true);
		}
	}
}
