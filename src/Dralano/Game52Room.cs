/*
 * Holds the room lobby: it parses the server's room list packet, keeps the rooms in a dictionary
 * keyed by name alongside an ordered name list, and feeds a scrolling list through repaintAsk.
 * Rooms are ordered by the notice room list, so rooms whose names start with a listed boss name
 * come first. Each drawn RoomContent is wired back here. Pressing a row switches the boss icon
 * page and clears highlights, and its button calls BtnStateClick, which asks Game52Root to enter
 * the room by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Dralano
{
	public class Game52Room : MonoBehaviour, ScrolledPanelDataCenter
	{
		public class RoomData
		{
			public int m_nRoomID;
			public int m_nRoomNameByteCount;
			public string m_sRoomName;
			public int m_nGameID;
			public string m_sGameName;
			public int m_nBossMaxHP;
			public int m_nBossCurrentHP;
			public int m_nPeopleMaxNumber;
			public int m_nPeopleCurrentNumber;
		}

		public SliderPanel m_List;
		public Game52NoticeRoom m_NoticeRoom;
		public UILabel m_txtLogo;
		public BossIconView m_BossIconView;
		public Game52Root m_Mother;
		/// <summary>
		/// Looked up by names taken from m_RoomName, which sets the display order. Both are changed
		/// together under a lock on this dictionary.
		/// </summary>
		private Dictionary<string, RoomData> m_dicRoomData = new Dictionary<string, RoomData>();
		private List<string> m_RoomName = new List<string>();
		public List<UILabel> m_listTxtTitle = new List<UILabel>(); // Lobby 上的Title
		private int m_iRoomCount;
		private int m_iViewCount;
		private int m_iCount;
		string bgSpriteName = string.Empty;

		void Awake ()
		{
			m_List.m_DataCenter = this;
			m_List.m_OnInitialized = OnInListInitialized;
			// 顯示國際語系 start
			// Lobby Title
			m_listTxtTitle[0].text = Utility.RentetiaUtility.GetSystemMsg (520001);
			m_listTxtTitle[1].text = Utility.RentetiaUtility.GetSystemMsg (520002);
			m_listTxtTitle[2].text = Utility.RentetiaUtility.GetSystemMsg (520018);
			m_listTxtTitle[3].text = Utility.RentetiaUtility.GetSystemMsg (520003);
			m_listTxtTitle[4].text = Utility.RentetiaUtility.GetSystemMsg (520004);
			m_listTxtTitle[5].text = Utility.RentetiaUtility.GetSystemMsg (520005);
			
			m_txtLogo.text = Utility.RentetiaUtility.GetSystemMsg (520015);
			// 顯示國際語系 end
			
			
			m_BossIconView.onClickTab = OnClickBossPageTab;
		}

		void OnInListInitialized ()
		{
			m_List.ClearItem ();
			
			m_iViewCount = 0;
		}

		/// <summary>
		/// Empties the list, the room data and the boss icon view, and clears every row highlight.
		/// </summary>
		public void reset ()
		{
			m_List.ClearItem ();
			
			m_iViewCount = 0;
			
			lock (m_dicRoomData)
			{
				m_dicRoomData.Clear ();
				m_RoomName.Clear ();
			}
			m_BossIconView.reset ();
			hideAllPressFocus ();
		}

		public bool recvRoomListData(ref byte[] data)
		{
			// Packets are ignored outside the WELCOME state, but the method still returns true.
			if(m_Mother != null)
				if(m_Mother.m_GameState != Game52Root.enumGAMESTATE.WELCOME)
					return true;
			
			lock (m_dicRoomData)
			{
				m_dicRoomData.Clear ();
				m_RoomName.Clear ();

				int index = 1;
				// Byte 0 is skipped, and a ushort at byte 1 gives the room count used to size the
				// list.
				m_iRoomCount = A.NetUtil.ReadUShort(data, index);	index+=2;
				
				// 讀取房間資訊
				int iRoomNameByteCount = 0; string sRoomName = string.Empty;
				int iGameID = 0;
				
				int iBossMaxHP = 0; 	int iBossCurrentHP = 0;
				
				int iPeopleMaxNumber = 0;			int iPeopleCurrentNumber = 0;

				int id = 0;
				
				int length = data.Length;
				// Each record holds a ushort name length, the UTF-16 name, a 1-byte game ID, a
				// 4-byte max HP, a 4-byte current HP, a ushort max player count and a ushort
				// current player count. Records are read until the buffer ends, and id numbers
				// them 1, 2, 3 in packet order.
				while(index < length)
				{
					id++;
					iRoomNameByteCount = A.NetUtil.ReadUShort (data, index);		index+=2;
					sRoomName = Public.TextTool.safeGetUTF16String (data, index, iRoomNameByteCount);	index+=iRoomNameByteCount;
					iGameID = data[index];							index+=1;
					iBossMaxHP = A.NetUtil.ToInt(data, index);						index+=4;
					iBossCurrentHP = A.NetUtil.ToInt(data, index);					index+=4;
					iPeopleMaxNumber = A.NetUtil.ReadUShort (data, index);			index+=2;
					iPeopleCurrentNumber = A.NetUtil.ReadUShort (data, index);		index+=2;

					addRoomData (id, iRoomNameByteCount, sRoomName, iGameID, iBossMaxHP, iBossCurrentHP, iPeopleMaxNumber, iPeopleCurrentNumber);
				}
			}
			
			checkViewCount ();
			
			return true;
		}

		private void addRoomData (int id, int roomNameByteCount, string roomName, int gameID, int bossMaxHP, int bossCurrentHP, int peopleMaxNumber, int peopleCurrentNumber)
		{
			RoomData tmp = new RoomData ();
			tmp.m_nRoomID = id;
			tmp.m_nRoomNameByteCount = roomNameByteCount;
			tmp.m_sRoomName = roomName;
			tmp.m_nGameID = gameID;
			tmp.m_sGameName = Utility.RentetiaUtility.GetGameName (gameID);
			tmp.m_nBossMaxHP = bossMaxHP;
			tmp.m_nBossCurrentHP = bossCurrentHP;
			tmp.m_nPeopleMaxNumber = peopleMaxNumber;
			tmp.m_nPeopleCurrentNumber = peopleCurrentNumber;
			
			// A repeated name keeps the first record and drops the later one, so fewer entries can
			// be stored than the header count.
			if (!m_dicRoomData.ContainsKey (roomName))
			{
				m_RoomName.Add (roomName);
				m_dicRoomData.Add (roomName, tmp);
			}
		}

		private void checkViewCount ()
		{
			// Sorting runs before the item count changes, so redrawn rows read the new order.
			SortRoomList ();
			
			if (m_iViewCount < m_iRoomCount)
			{
				m_iCount = (m_iRoomCount - m_iViewCount);
				for (int i = 0; i < m_iCount; ++i)
				{
					m_List.AddItem (false);
					m_iViewCount++;
				}
				m_List.ResizeContainer ();
			}
			else if (m_iViewCount > m_iRoomCount)
			{
				m_iCount = (m_iViewCount - m_iRoomCount);
				for (int i = 0; i < m_iCount; ++i)
				{
					m_List.RemoveItem (true);
					m_iViewCount--;
					
				}
				m_List.ResizeContainer ();
			}
			else if (m_iViewCount == m_iRoomCount)
			{
				m_List.UpdateItem ();
			}
		}

		/// <summary>
		/// Copies the names, then, for each notice room in order, moves every name that starts with
		/// its boss name into the list. Unmatched names follow in their previous order. With bosses
		/// A and B and rooms B1, A1, C1, the result is A1, B1, C1.
		/// </summary>
		private void SortRoomList ()
		{
			List<string> RoomListTemp = new List<string> ();
			for (int i = 0; i < m_RoomName.Count; ++i)
			{
				RoomListTemp.Add (m_RoomName[i]);
			}

			m_RoomName.Clear ();
			for (int count = 0; count < m_NoticeRoom.m_listNoticRoomData.Count; ++count)
			{
				for (int i = 0; i < RoomListTemp.Count; ++i)
				{
					if (RoomListTemp[i].IndexOf (m_NoticeRoom.m_listNoticRoomData[count].m_sBossName) == 0)
					{
						m_RoomName.Add (RoomListTemp[i]);
						RoomListTemp.Remove (RoomListTemp[i]);
						// Steps back because Remove shifted the next name into slot i.
						--i;
					}
				}
			}

			if (RoomListTemp.Count > 0)
			{
				for (int i = 0; i < RoomListTemp.Count; ++i)
				{
					m_RoomName.Add (RoomListTemp[i]);
				}
			}
		}

		public void repaintAsk (int Index, GameObject Item)
		{
			if (Index >= 0)
			{
				// Checked against the dictionary size, so rows past the stored rooms are left
				// unchanged.
				if (Index < m_dicRoomData.Count)
				{	
					RoomContent[] MemberRoomItem = Item.GetComponentsInChildren <RoomContent>(true);
					
					if (MemberRoomItem.Length > 0)
					{
						// Shows the row position plus one, not m_nRoomID.
						MemberRoomItem[0].setRoomID (Index + 1);
						
						MemberRoomItem[0].setRoomName (m_dicRoomData[m_RoomName[Index]].m_sRoomName);
						
						MemberRoomItem[0].setPeopleNumber (m_dicRoomData[m_RoomName[Index]].m_nPeopleCurrentNumber, m_dicRoomData[m_RoomName[Index]].m_nPeopleMaxNumber);
						
						MemberRoomItem[0].setBossHP (m_dicRoomData[m_RoomName[Index]].m_nBossCurrentHP, m_dicRoomData[m_RoomName[Index]].m_nBossMaxHP);
						
						MemberRoomItem[0].SetGameID (m_dicRoomData[m_RoomName[Index]].m_nGameID);
						
						MemberRoomItem[0].SetGameName (m_dicRoomData[m_RoomName[Index]].m_sGameName);
						
						MemberRoomItem[0].m_delBtnStateClick = BtnStateClick;
						MemberRoomItem[0].onContentPress = ContentPress;
								
						if((Index % 2) == 0)
							bgSpriteName = "Frame01";
						else
							bgSpriteName = "Frame02";
								
						MemberRoomItem[0].setBGSpriteName(bgSpriteName);

						// The join button is disabled when the room is full or its boss has no HP
						// left.
						if (m_dicRoomData[m_RoomName[Index]].m_nPeopleCurrentNumber >= m_dicRoomData[m_RoomName[Index]].m_nPeopleMaxNumber
							|| m_dicRoomData[m_RoomName[Index]].m_nBossCurrentHP <= 0)
						{
							MemberRoomItem[0].setButtonStateEnable (false);
						}
						else
						{
							MemberRoomItem[0].setButtonStateEnable (true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Game IDs other than the two listed leave the page unchanged. All highlights are cleared
		/// here, and RoomContent then highlights the pressed row after this returns.
		/// </summary>
		private void ContentPress (int gameID)
		{
			if (gameID == (int)msg.Game.Ugood)
				m_BossIconView.SetPage (0);
			else if (gameID == (int)msg.Game.Bccall)
				m_BossIconView.SetPage (1);

			hideAllPressFocus ();
		}


		/// <summary>
		/// roomName comes from the row's name label, so it must match a dictionary key exactly; an
		/// unknown name does nothing.
		/// </summary>
		public void BtnStateClick(string roomName)
		{
			if (m_dicRoomData.ContainsKey (roomName))
			{
				m_Mother.SetEnterRoom(m_dicRoomData[roomName].m_nRoomNameByteCount, m_dicRoomData[roomName].m_sRoomName, m_dicRoomData[roomName].m_nGameID);
			}
		}

		private void OnClickBossPageTab ()
		{
			hideAllPressFocus ();
		}

		public void hideAllPressFocus ()
		{
			// Includes inactive rows so no hidden row keeps a highlight.
			RoomContent[] MemberRoomItem = m_List.GetComponentsInChildren<RoomContent>(true);
			for (int i = 0; i < MemberRoomItem.Length; ++i)
			{
				MemberRoomItem[i].m_PressFocus.alpha = 0f;
			}
		}
	}
}
