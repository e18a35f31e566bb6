/*
 * Draws an integer as a row of digit sprites centred on this object. Awake creates m_iNumberDigit
 * units spaced by the prefab width plus m_iOffset. Show hides all of them, then recentres and
 * lights one unit per character of the number, naming each sprite prefix plus character. Awake
 * must have run, and the number's string must not be longer than m_iNumberDigit.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryPokerNumber : MonoBehaviour {
	#region Public Member
	public GameObject m_NumberPrefab;
	public int m_iNumberDigit;
	public string m_sPrefix;
	public int m_iOffset;
	#endregion

	#region Private Member
	private int m_iNumberWidth;
	private List<NumberUnit> m_NumberList = new List<NumberUnit>();
	private string m_sNum = string.Empty;
	private string m_sTemp = string.Empty;
	#endregion

	#region Function
	public void Awake()
	{
		// The step is taken from the prefab sprite once, in Awake; a 30-wide sprite with offset 2
		// gives 32.
		m_iNumberWidth = m_NumberPrefab.GetComponent<UISprite>().width + m_iOffset;
		for (int i = 0; i < m_iNumberDigit; i++)
		{
			GameObject obj = Instantiate(m_NumberPrefab);
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			m_NumberList.Add(new NumberUnit(obj));
			// Centres the full row. With 4 digits and step 32, (3 × 32) / 2 = 48, so the units sit
			// at -48, -16, 16 and 48.
			m_NumberList[i].SetPos((i * m_iNumberWidth)- (((m_iNumberDigit - 1) * m_iNumberWidth) / 2), 0);
		}
	}

	public void Show(int e_iNum)
	{
        m_sNum = e_iNum.ToString();
		// Hides every unit, so digits left over from a longer earlier number disappear.
		Reset();
        for (int i = 0; i < m_sNum.Length; i++)
        {
            m_sTemp = m_sNum.Substring(i, 1);
			// Recentres on the actual length: 2 digits at step 32 sit at -16 and 16.
			m_NumberList[i].SetPos((i * m_iNumberWidth) - (((m_sNum.Length - 1) * m_iNumberWidth) / 2), 0);
			// A negative number's "-" character also becomes part of a sprite name.
			m_NumberList[i].SetNum(m_sPrefix, m_sTemp);
			m_NumberList[i].SetAlpha(1f);
        }
	}

	public void Reset()
	{
		for (int i = 0; i < m_iNumberDigit; i++)
		{
			m_NumberList[i].SetAlpha(0f);
		}
	}
	#endregion

	#region Class
	public class NumberUnit
	{
		#region Private Member
		private GameObject m_Number;
		private Transform m_Transform;
		private UISprite m_Sprite;
		private Vector2 m_Pos = new Vector2();
		#endregion

		#region Function
		public NumberUnit(GameObject obj)
		{
			m_Number = obj;
			m_Transform = obj.transform;
			m_Sprite = m_Number.GetComponent<UISprite>();
			m_Sprite.alpha = 0;
		}

		public void SetPos(int e_iPosX, int e_iPosY)
		{
			// Keeps the current z and replaces only x and y.
			m_Pos = m_Transform.localPosition;
			m_Pos.x = e_iPosX;
			m_Pos.y = e_iPosY;
			m_Transform.localPosition = m_Pos;
		}

		public void SetNum(string e_sPrefix, string e_sNum)
		{
			m_Sprite.spriteName = e_sPrefix + e_sNum;
		}

		public void SetAlpha(float e_fA)
		{
			m_Sprite.alpha = e_fA;
		}
		#endregion
	}
	#endregion
}
