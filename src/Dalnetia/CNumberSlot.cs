/*
 * A slot cell whose icon is a number: setIcon stores the value and shows it as the UILabel text.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CNumberSlot : Public.CSlotUnit {
		UILabel m_label;
		
		void Awake()
		{
			_Trans = transform;
			m_label = GetComponent<UILabel>();
		}
		public override void setIcon(int index)
		{
			m_iIconIndex = index;
			
			m_label.text = m_iIconIndex.ToString();
			
		}
	}
}
