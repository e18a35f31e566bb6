/*
 * Displays one notice room row: boss name, max HP, open time, player limit and background sprite.
 * Game52NoticeRoom.repaintAsk sets each one through its own setter.
 */
using UnityEngine;

namespace Dralano
{
	public class NoticeRoomContent : MonoBehaviour
	{
		public UISprite m_sprBG;
		public UILabel m_lblBossName;
		public UILabel m_lblMaxHp;
		public UILabel m_lblOpenTime;
		public UILabel m_lblMaxPeopleNumber;
		
		public void setBossName (string name)
		{
			m_lblBossName.text = name;
		}

		public void setBossMaxHP (int maxHP)
		{
			// The "#,0" format groups thousands, for example 1234567 as 1,234,567.
			m_lblMaxHp.text = maxHP.ToString ("#,0");
		}

		public void setOpenTime (string openTime)
		{
			m_lblOpenTime.text = openTime;
		}

		public void setMaxPeopleNumber (int maxPeopleNumber)
		{
			m_lblMaxPeopleNumber.text = maxPeopleNumber.ToString ();
		}
		
		public void setBGSpriteName (string spriteName)
		{
			m_sprBG.spriteName = spriteName;
		}
	}
}
