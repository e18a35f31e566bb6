/*
 * Shows a string as a row of sprite children, one per character, each named spriteNameFront plus
 * that character. Children are instantiated from m_numPrefab only when the text is longer than any
 * before, and are reused afterwards. ShowText works out the first x position from the alignment,
 * then steps m_deltaX per character. In Center mode commas take a third of a slot and "$" can take
 * extra signSpacing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60
{
	public class NumberDisplayer : MonoBehaviour
	{
		private List<SingleNumber> m_listSingleNumber = new List<SingleNumber>();
		public enum eNumPicType
		{
			Center,
			Left,
			Right
		}
		private UIWidget m_widget;
		public eNumPicType m_eNumPicType = eNumPicType.Left;
		public float m_deltaX = 25.0f;
		public string spriteNameFront = "rate_";
		public GameObject m_numPrefab;
		private UISprite m_numSprite;

		//金錢特效功能，讓$可以吃掉逗號的寬度，往前一點
		public float m_fMoneySignSpacing = 0;

		public void Start()
		{
			m_widget = gameObject.GetComponent<UIWidget>();
			m_numSprite = m_numPrefab.GetComponent<UISprite>();
			// The prefab's pivot is set before any child is created, so children instantiated
			// later carry that pivot.
			switch (m_eNumPicType)
			{
				case eNumPicType.Center:
					m_widget.pivot = UIWidget.Pivot.Center;
					m_numSprite.pivot = UIWidget.Pivot.Center;
					break;
				case eNumPicType.Left:
					m_widget.pivot = UIWidget.Pivot.Left;
					m_numSprite.pivot = UIWidget.Pivot.Left;
					break;
				case eNumPicType.Right:
					m_widget.pivot = UIWidget.Pivot.Right;
					m_numSprite.pivot = UIWidget.Pivot.Right;
					break;
			}
		}
		public void SetMoney(int money,bool isMoneySign=false, float signSpacing = 0)
		{
			// "#,0" with invariant culture groups thousands by commas. For example, 1234567
			// becomes "1,234,567", and 0 stays "0".
			ShowText(money.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture),isMoneySign, signSpacing);
		}
		public void SetNum(int num)
		{
			ShowText(num.ToString());
		}
		public void SetRate(int rate)
		{
			ShowText("X" + rate.ToString());
		}
		public void ShowText(string txt, bool isMoneySign=false, float signSpacing=0)
		{
			string spriteName = string.Empty;
			float posx = 0.0f;
			for (int i = 0; i < m_listSingleNumber.Count; ++i)
			{
				// Every existing entry is reset, so entries left over from longer earlier text are
				// cleared. Only the first txt.Length entries are shown again.
				m_listSingleNumber[i].Reset();
			}
			if (isMoneySign)
			{
				txt = "$" + txt;
			}
			while (m_listSingleNumber.Count < txt.Length)
			{
				m_listSingleNumber.Add(new SingleNumber(NGUITools.AddChild(gameObject, m_numPrefab), m_numPrefab));
			}

			//計算首位座標
			switch (m_eNumPicType)
			{
				case eNumPicType.Center:
					// Centers the row, then shifts right a third of a slot per comma. For example,
					// "1,234" with deltaX 25 starts at -50 + 8.33 = -41.67. Placement then ends
					// with "4" at +41.67, which is symmetric.
					posx = -(txt.ToString().Length - 1.0f) / 2 * m_deltaX;
					for (int i = 0; i < txt.ToString().Length; ++i)
					{
						spriteName = txt.Substring(i, 1);
						if (spriteName == ",")
						{
							posx += 1.0f / 3.0f * m_deltaX;
						}
					}
					break;
				case eNumPicType.Left:
					posx = 0.0f;
					break;
				case eNumPicType.Right:
					// Right alignment places the last character at x 0.
					posx = -(txt.ToString().Length - 1.0f) * m_deltaX;
					break;
			}

			//放置其他數字座標
			for (int i = 0; i < txt.ToString().Length; ++i)
			{
				spriteName = spriteNameFront + txt.Substring(i, 1);
				if (m_eNumPicType == eNumPicType.Center)
				{
					if (spriteName == spriteNameFront + ",")
					{
						// A comma sits a third of a slot back and advances two thirds, for one
						// third of width in total.
						posx -= m_deltaX / 3;
					}
				}
				if (m_eNumPicType == eNumPicType.Center)
				{
					if (spriteName == spriteNameFront + "$" && signSpacing > 0)
					{
						posx -= signSpacing / 2;
					}
				}
				m_listSingleNumber[i].SetPosX(posx);
				switch (m_eNumPicType)
				{
					case eNumPicType.Center:
						if (spriteName == spriteNameFront + ",")
						{
							posx += m_deltaX / 3 * 2;
						}
                        else if (spriteName == spriteNameFront + "$" && signSpacing > 0)
                        {
							posx += m_deltaX + signSpacing;
						}
                        else
						{
							posx += m_deltaX;
						}

						break;
					case eNumPicType.Left:
						posx += m_deltaX;
						break;
					case eNumPicType.Right:
						posx += m_deltaX;
						break;
				}
				m_listSingleNumber[i].SetText(spriteName);
				m_listSingleNumber[i].Show();
			}
		}
		public void SetGreyColor()
		{
			for(int i = 0; i < m_listSingleNumber.Count; ++i)
			{
				// Passes 140 to every child's SetColor; Reset passes 255.
				m_listSingleNumber[i].SetColor(140);
			}
		}
		public void Reset()
		{
			for (int i = 0; i < m_listSingleNumber.Count; ++i)
			{
				m_listSingleNumber[i].Reset();
				m_listSingleNumber[i].SetAlpha(1);
				m_listSingleNumber[i].SetColor(255);
			}
		}
	}
}
