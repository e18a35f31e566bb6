/*
 * Shows the latest draws as a fan of up to 15 card sprites that the player can expand or collapse.
 * Awake builds the fixed slots. SetData fills them newest-first and sizes the background.
 * OpenHistory changes slot spacing, the visibility of slots past the fifth, the button sprites and
 * the width. SetAlpha fades only the slots that are currently visible. m_bOpen and m_iCount carry
 * state between these calls, so SetData applies whatever open state OpenHistory last set.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryPokerHistory : MonoBehaviour {
	#region Public Member
	public UISprite m_BG;

	public GameObject m_Root;
	public GameObject m_CardUnitPfb;
	public GameObject m_CardRoot;

	public UIButton m_ClickBtn;
	#endregion

	#region Private Member
	private bool m_bOpen;
	private int m_iCount;
	private int m_iShowCount;
	private List<HistoryCardUnit> m_HistoryCards = new List<HistoryCardUnit>();
	#endregion

	#region Function
	void Awake()
	{
		// Exactly 15 slots are created here, and SetData and OpenHistory index slots 0 to 14, so
		// Awake must run before either of them.
		for (int i = 0; i < 15; i++)
		{
			GameObject gobj = NGUITools.AddChild(m_CardRoot, m_CardUnitPfb);
			m_HistoryCards.Add(new HistoryCardUnit(gobj, i));
		}
	}

	public void SetData(List<int> e_Data)
	{
		for (int i = 0; i < 15; i++)
		{
			// The slot is reset first, and SetCard also forces its alpha to 1; the real card then
			// overwrites it when data exists.
			m_HistoryCards[i].SetCard(-1);
			if (i < e_Data.Count)
			{
				// Reads e_Data from the end, so for [a, b, c] slot 0 gets c, slot 1 gets b and
				// slot 2 gets a. Past 15 entries, only the last 15 are placed.
				m_HistoryCards[i].SetCard(e_Data[e_Data.Count - i - 1]);
			}
			// Must come after SetCard, which forced alpha to 1; slots 5 to 14 are hidden again
			// while collapsed.
			if (i > 4)
			{
				m_HistoryCards[i].SetAlpha(m_bOpen ? 1 : 0);
			}
		}
		m_iCount = e_Data.Count;
		CheckWidth(m_bOpen);
	}

	public void SetAlpha(float e_fAlpha)
	{
		if (m_bOpen)
		{
			m_iShowCount = m_iCount;
		}
		else if (m_iCount > 4)
		{
			// When closed, at most 5 cards fade, matching slots 0-4 that stay shown when closed.
			m_iShowCount = 5;
		}
		else
		{
			m_iShowCount = m_iCount;
		}
		for (int i = 0; i < m_iShowCount; i++)
		{
			m_HistoryCards[i].SetAlpha(e_fAlpha);
		}
	}

	public void OnClick()
	{
		LotteryPokerSound.m_Instance.PlaySound(10);
		OpenHistory(!m_bOpen, true);
	}

	private void CheckWidth(bool e_bOpen)
	{
		if (e_bOpen)
		{
			// Grows by the 16-unit open spacing per card beyond two: 2 cards gives 467, and 5
			// cards gives 467 + 3 × 16 = 515.
			m_BG.width = m_iCount < 3 ? 467 : 467 + ((m_iCount - 2) * 16);
		}
		else
		{
			m_BG.width = 467;
		}
	}

	public void OpenHistory(bool e_bOpen, bool e_bResetHover = false)
	{
		for (int i = 0; i < 15; i++)
		{
			m_HistoryCards[i].Show(e_bOpen);
			if (i > 4)
			{
				m_HistoryCards[i].SetAlpha(e_bOpen ? 1 : 0);
			}
		}
		m_bOpen = e_bOpen;
		m_ClickBtn.normalSprite = m_bOpen ? "Btn_CloseMore1" : "Btn_More1";
		m_ClickBtn.hoverSprite = m_bOpen ? "Btn_CloseMore2" : "Btn_More2";
		m_ClickBtn.pressedSprite = m_bOpen ? "Btn_CloseMore3" : "Btn_More3";
		m_ClickBtn.disabledSprite = m_bOpen ? "Btn_CloseMore4" : "Btn_More4";
		// A click leaves the pointer over the button, so the sprite is switched to the new hover
		// sprite at once instead of showing the old one.
		if (e_bResetHover)
			m_ClickBtn.GetComponent<UISprite>().spriteName = m_ClickBtn.hoverSprite;
		CheckWidth(m_bOpen);
	}

	public void SetRightSide(bool e_bRight, Vector3 e_vPos)
	{
		// Collapses first, so the width falls back to 467 before the anchor changes.
		OpenHistory(false);
		if (e_bRight)
		{
			m_Root.transform.localPosition = e_vPos;
			// With a TopRight pivot the right edge stays fixed and width changes extend the
			// background leftward; TopLeft does the opposite.
			m_BG.pivot = UIWidget.Pivot.TopRight;
		}
		else
		{
			m_Root.transform.localPosition = e_vPos;
			m_BG.pivot = UIWidget.Pivot.TopLeft;
		}
	}
	#endregion

	#region Class
	public class HistoryCardUnit
	{
		private UISprite m_Card;
		private Transform m_Transform;
		private int m_iIndex;
		private Vector2 m_vPos = Vector2.zero;

		public HistoryCardUnit(GameObject e_Obj, int e_iIndex)
		{
			m_Card = e_Obj.GetComponent<UISprite>();
			m_Transform = e_Obj.transform;
			m_iIndex = e_iIndex;
			// Slot 0 is drawn on top at depth 75 and slot 14 lowest at 61, so newer cards cover
			// older ones.
			m_Card.depth = 75 - m_iIndex;
			// Starts at 2 units per slot until Show sets 16 when open or 4 when closed; for
			// example, slot 3 sits at -48 open and -12 closed.
			m_vPos.x = -m_iIndex * 2;
			m_Transform.localPosition = m_vPos;
			m_Card.alpha = 0f;
		}

		public void SetCard(int e_iCard)
		{
			m_Card.alpha = 1;
			m_Card.spriteName = e_iCard.ToString();
		}

		public void Show(bool e_bShow)
		{
			m_vPos.x = -m_iIndex * (e_bShow ? 16 : 4);
			m_Transform.localPosition = m_vPos;
		}

		public void SetAlpha(float a)
		{
			m_Card.alpha = a;
		}
	}
	#endregion
}
