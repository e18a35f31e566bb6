/*
 * Shows a number as sprites: a fixed leading sprite plus one or two digit sprites picked by name,
 * with hidden digits set to alpha 0, while SetBeiluNum_Scale resizes the holding transform.
 */
using UnityEngine;

namespace Lanririo
{
	public class BeiluNum : MonoBehaviour
	{
		public Transform m_Num_Trans;
		public UISprite[] m_Num_Sprite = new UISprite[3];
		private int m_Target_Num;
		public void SetBeiluNum(int _Num)
		{
			m_Target_Num = _Num;

			m_Num_Sprite[0].spriteName = "bg_b_11_x";
			if (m_Target_Num < 10)
			{
				m_Num_Sprite[1].alpha = 1f;
				m_Num_Sprite[2].alpha = 0f;
				m_Num_Sprite[1].spriteName = "bg_b_11_" + m_Target_Num.ToString();
				return;
			}
			// Two digits are split into tens and ones. For example, 47 gives sprite names ending
			// "_4" and "_7", both shown.
			if (m_Target_Num >= 10)
			{
				m_Num_Sprite[1].alpha = 1f;
				m_Num_Sprite[2].alpha = 1f;
				m_Num_Sprite[1].spriteName = "bg_b_11_" + (m_Target_Num / 10).ToString();
				m_Num_Sprite[2].spriteName = "bg_b_11_" + (m_Target_Num % 10).ToString();
            }
		}

        public void SetBeiluNum_Scale(Vector3 _SetScale)
        {
			m_Num_Trans.localScale = _SetScale;
        }
	}
}
