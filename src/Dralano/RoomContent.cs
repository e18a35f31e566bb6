/*
 * Displays one lobby room row and reports clicks back. Start hooks the button click and the row
 * press through UIEventListener. A press passes the row's game ID to onContentPress and then
 * lights the focus sprite. A button click passes the room name label's text to m_delBtnStateClick.
 */
using UnityEngine;

namespace Dralano
{
	public class RoomContent : MonoBehaviour
	{
		public UISprite m_sprBG;
		
		public UILabel m_lblRoomID;
		public UILabel m_lblRoomName;
		public UILabel m_lblGameName;
		public UILabel m_lblOpenTime;
		public UILabel m_lblPeopleNumber;
		public RoomBossHPBar m_HPBar;

		public UIButton m_btnState;
		public Delegate onContentPress;
		public UISprite m_PressFocus;

		private int m_iGameID;
		string sMaxHPtext = string.Empty;
		string sCurrentHPtext = string.Empty;
		string sHpPercentage = string.Empty;
		float fHpPercentage = 0f;

		void Start ()
		{
			UIEventListener.Get (m_btnState.gameObject).onClick = onBtnStateClick;

			UIEventListener.Get (gameObject).onPress = onPress;

			m_PressFocus.alpha = 0f;
		}

		void onPress (GameObject go, bool Press)
		{
			if (Press)
			{
				if (onContentPress != null)
					onContentPress (m_iGameID);

				m_PressFocus.alpha = 1f;
			}
		}

		public void SetGameID (int id)
		{
			m_iGameID = id;
		}
		
		public void SetGameName (string name)
		{
			m_lblGameName.text = name;
		}
		
		public void setRoomID (int id)
		{
			// Pads to two digits, so 5 shows as "05".
			m_lblRoomID.text = string.Format ("{0:D2}", id);
		}
		
		public void setRoomName (string name)
		{
			m_lblRoomName.text = name;
		}
		
		public void setPeopleNumber (int currentPeople, int maxPeople)
		{
			m_lblPeopleNumber.text = string.Format ("{0} / {1}", currentPeople, maxPeople);
		}
		
		public void setBossHP (int currentHP, int maxHP)
		{
			// A max HP of zero or less leaves the previous bar and text untouched.
			if (maxHP <= 0)			return;

			fHpPercentage = ((float)currentHP / (float)maxHP);

			m_HPBar.setHpBarFillAmount (fHpPercentage);

			// The percentage is floored but shown as at least 1 while any HP remains: 3 of 1000
			// gives 0.3, which floors to 0 and is then shown as 1 %.
			fHpPercentage = Mathf.Floor (fHpPercentage*100f);
			if (fHpPercentage <= 0 && currentHP > 0)
			{
				fHpPercentage = 1f;
			}

			sMaxHPtext = maxHP.ToString ("#,0");
			sCurrentHPtext = currentHP.ToString ("#,0");

			sHpPercentage = string.Format ("{0} %", fHpPercentage);

			m_HPBar.setHpValueText (sHpPercentage + " ( " + sCurrentHPtext + " / " +  sMaxHPtext + " ) ");
		}
				
		public void setButtonStateEnable (bool isEnable)
		{
			m_btnState.isEnabled= isEnable;
		}
		
		public void setBGSpriteName (string spriteName)
		{
			m_sprBG.spriteName = spriteName;
		}

		public StringDelegate m_delBtnStateClick;
		private void onBtnStateClick (GameObject go)
		{
			if (m_delBtnStateClick != null)
			{
				// Sends the label text as the room name, which Game52Room uses as its dictionary
				// key.
				m_delBtnStateClick (m_lblRoomName.text);
			}
		}

		public delegate void StringDelegate (string str);
		public delegate void Delegate(int boss);
	}
}
