/*
 * Draws a non-negative number as centred digit sprites taken from a pool of ten created in Awake.
 * Each sprite name is m_sNumberName followed by the digit character.
 */
using UnityEngine;

namespace Game64
{
	public class NumberDisplayer : MonoBehaviour 
	{
		public GameObject m_prefabNum;
		public UnityEngine.Transform m_transParent;
		public int m_nSpaceX = 88;
		public string m_sNumberName = string.Empty;
		
		private int i = 0;
		private string sNumString = string.Empty;
		private string sSpriteName = string.Empty;
		private int nDigit = 0;
		private int nLeastDigitPosX = 0;
		private int i2 = 0;

		
		private UISprite[] m_sprNum = new UISprite[10];

		void Awake()
		{
			GameObject prefab = null;
			for(i=0;i<m_sprNum.Length;i++)
			{
				// Each sprite starts at the parent's origin, one depth above the parent's widget,
				// and is hidden by Reset.
				prefab = (GameObject)Instantiate(m_prefabNum);
				prefab.transform.parent = m_transParent;

				prefab.transform.localPosition = new Vector3(0, 0, 0);
				prefab.transform.localScale = new Vector3(1, 1, 1);

				m_sprNum[i] = prefab.GetComponent<UISprite>();
				m_sprNum[i].depth = m_transParent.GetComponent<UIWidget>().depth + 1;
			}

			Reset();
		}

		public void SetNumber(long number)
		{
			if(number < 0)
			{
				nDigit = 0;
			}
			else 
			{
				sNumString = number.ToString();
				nDigit = sNumString.Length;
			}

			sSpriteName = string.Empty;
			
			// Digits are placed starting from the rightmost. Sprites past nDigit keep their
			// earlier state, so Reset is what hides digits left over from a longer number.
			for(i2 = 0; i2 < nDigit; i2++)
			{
				sSpriteName = sNumString.Substring(nDigit-i2-1, 1);
				m_sprNum[i2].spriteName = m_sNumberName+sSpriteName;
				m_sprNum[i2].alpha = 1;

				if(i2 == 0)
				{
					// Centres the row. For 345 with spacing 88, the last digit sits at 88/2*2 =
					// 88, and the others at 0 and -88. Integer division halves the spacing first.
					nLeastDigitPosX = m_nSpaceX/2*(nDigit-1);
				}
				m_sprNum[i2].transform.localPosition = new Vector2(nLeastDigitPosX - m_nSpaceX*i2
				                                                   , 0);
			}
		}

		public void Reset()
		{
			for(i=0;i<m_sprNum.Length;i++)
			{
				m_sprNum[i].alpha = 0;
			}
		}
	}
}
