/*
 * Shows one lobby table: its number drawn as digit sprites, its style sprite, a count of seated
 * people shown as icons, and an enter button. The enter button is enabled only while the table
 * holds fewer than 100 people and no enter request is pending. A click hands the table number to
 * the owning TablePanel.
 */
using UnityEngine;

namespace Game43
{
	public class Table : MonoBehaviour
	{
		public TablePanel monter;
		public UILabel labelNumber;
		public UISprite digitsInOne;
		public UISprite digitsInTen0;
		public UISprite digitsInTen1;
		public UIButton m_btnEnter;
		int tableNumber;
		bool _fixedTYpe;

		public UISprite[] m_sprPerson = new UISprite[16];

		bool mbIsSendEnterTable = false;
		bool mbIsNumberOver100 = false;

		void Start()
		{
			UIEventListener.Get(m_btnEnter.gameObject).onClick = onSelectTable;
		}

		#region Set and Get
		public int index
		{
			set
			{
				// The displayed table number is one more than the index.
				tableNumber = value + 1;
				if (tableNumber >= 10)
				{
					digitsInOne.enabled = false;
					digitsInTen0.enabled = true;
					digitsInTen1.enabled = true;
					// Each digit picks the sprite for digit+1, zero-padded to two places: table 12
					// uses "hn_03" for the ones and "hn_02" for the tens.
					digitsInTen0.spriteName = "hn_" + ((tableNumber % 10) + 1).ToString("D2");
					digitsInTen1.spriteName = "hn_" + ((tableNumber / 10) + 1).ToString("D2");
				}
				else
				{
					digitsInOne.enabled = true;
					digitsInTen0.enabled = false;
					digitsInTen1.enabled = false;
					digitsInOne.spriteName = "hn_" + (tableNumber + 1).ToString("D2");
				}
			}
		}

		public bool fixedType
		{
			get { return _fixedTYpe; }
			set
			{
				_fixedTYpe = value;
				string sprName = "hall_table1";
				if (value)
				{
					sprName = "hall_table1";
				}
				else
				{
					sprName = "hall_table2";
				}
				base.GetComponent<UISprite>().spriteName = sprName;
			}
		}

		public int number
		{
			get
			{
				// Reads the count back from the label, so any text that does not parse counts as
				// 0.
				if (int.TryParse(labelNumber.text, out int curNumber))
				{
					return curNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				// Values above 100 are dropped with no change. A value of exactly 100 is stored
				// and disables entering.
				if (value > 100)
				{
					return;
				}

				labelNumber.text = value.ToString();
				if (number >= 100)
				{
					IsNumberOver100 = true;
				}
				else
				{
					IsNumberOver100 = false;
				}

				updateUI();
			}
		}

		public bool IsSendEnterTable
		{
			get
			{
				return mbIsSendEnterTable;
			}
			set
			{
				mbIsSendEnterTable = value;
				CheckEnterBtnEnable();
			}
		}

		public bool IsNumberOver100
		{
			get
			{
				return mbIsNumberOver100;
			}
			set
			{
				mbIsNumberOver100 = value;
				CheckEnterBtnEnable();
			}
		}
		#endregion

		public void onSelectTable(GameObject go)
		{
			monter.onSelectTable(tableNumber);
		}

		public void SetEnterBtnEnable(bool isEnable)
		{
			m_btnEnter.isEnabled = isEnable;
		}

		/// <summary>
		/// Either flag disables the button, and the two setters both call this check, so the button
		/// follows whichever flag changed last.
		/// </summary>
		public void CheckEnterBtnEnable()
		{
			if (mbIsNumberOver100)
			{
				SetEnterBtnEnable(false);
			}
			else if (mbIsSendEnterTable)
			{
				SetEnterBtnEnable(false);
			}
			else
			{
				SetEnterBtnEnable(true);
			}
		}

		private void updateUI()
		{
			for (int i = 0; i < m_sprPerson.Length; i++)
			{
				if (number >= i + 1)
				{
					// Only icons that are currently hidden get a new random look; ones already
					// shown keep theirs. Range(0, 4) yields 0–3, so 2 and 3 both give "p3".
					if (m_sprPerson[i].alpha == 0)
					{
						int ran = Random.Range(0, 4);
						m_sprPerson[i].spriteName = ran == 0 ? "p1" : ran == 1 ? "p2" : "p3";
						m_sprPerson[i].alpha = 1f;
					}
				}
				else
				{
					m_sprPerson[i].alpha = 0;
				}
			}
		}

		public void hidePlayerIcon()
		{
			for (int i = 0; i < m_sprPerson.Length; i++)
			{
				m_sprPerson[i].alpha = 0;
			}
		}
	}
}
