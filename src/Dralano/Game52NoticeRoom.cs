/*
 * Keeps the list of notice rooms and fills a scrolling list with them. recvNoticeRoomListData
 * parses a server byte packet into NoticeRoomData entries. checkViewCount then grows or shrinks
 * the list's item count to match the count in the packet. The list calls repaintAsk for each
 * visible item to copy one entry into its NoticeRoomContent, and Game52Room reads
 * m_listNoticRoomData to order its own rooms.
 */
using UnityEngine;
using System.Collections.Generic; // 給List用的

namespace Dralano
{
	public class Game52NoticeRoom : MonoBehaviour, ScrolledPanelDataCenter
	{
		public SliderPanel m_List;
		private int m_iRoomCount;
		private int m_iViewCount;
		private int m_iCount;
		public List<Game52NoticeRoom.NoticeRoomData> m_listNoticRoomData = new List<Game52NoticeRoom.NoticeRoomData>();
		public List<UILabel> m_listTxtTitle = new List<UILabel>();
		string bgSpriteName = string.Empty;

		void Awake ()
		{
			// Registers as the list's data source so the list calls repaintAsk. At least four
			// title labels are expected.
			m_List.m_DataCenter = this;
			m_List.m_OnInitialized = OnInListInitialized;

			m_listTxtTitle[0].text = Utility.RentetiaUtility.GetSystemMsg (520011);
			m_listTxtTitle[1].text = Utility.RentetiaUtility.GetSystemMsg (520012);
			m_listTxtTitle[2].text = Utility.RentetiaUtility.GetSystemMsg (520013);
			m_listTxtTitle[3].text = Utility.RentetiaUtility.GetSystemMsg (520014);
		}

		/// <summary>
		/// Clears the items and resets the view count so the next packet rebuilds all of them.
		/// </summary>
		void OnInListInitialized ()
		{
			m_List.ClearItem ();
			
			m_iViewCount = 0;
		}

		public bool recvNoticeRoomListData(ref byte[] data)
		{
			m_listNoticRoomData.Clear ();
			
			// Byte 0 is skipped; byte 1 holds the room count, so at most 255 rooms fit.
			int index = 1;
			m_iRoomCount = data[index];
			index++;
			
			// 讀取房間資訊
			int iBossNameByteCount = 0;		string sBossName = string.Empty;	
			int iOpenTimeByteCount = 0;		string sOpenTime = string.Empty;
			int iBossMaxHP = 0;	
			int iPeopleMaxNumber = 0;
			
			int length = data.Length;
			// Each record holds a ushort name length, the UTF-16 name, a ushort time length, the
			// time text, a 4-byte max HP and a ushort max player count. Records are read until the
			// buffer ends, regardless of the count byte.
			while(index < length)
			{
				iBossNameByteCount = A.NetUtil.ReadUShort (data, index);		index+=2;
				sBossName = Public.TextTool.safeGetUTF16String (data, index, iBossNameByteCount);	index+=iBossNameByteCount;
				
				iOpenTimeByteCount = A.NetUtil.ReadUShort (data, index);		index+=2;
				sOpenTime = Public.TextTool.safeGetUTF16String (data, index, iOpenTimeByteCount);	index+=iOpenTimeByteCount;
				
				iBossMaxHP = A.NetUtil.ToInt(data, index);				index+=4;
				iPeopleMaxNumber = A.NetUtil.ReadUShort (data, index);			index+=2;
				
				NoticeRoomData tmpData = new NoticeRoomData ();
				tmpData.m_nBossNameByteCount = iBossNameByteCount;
				tmpData.m_sBossName = sBossName;
				tmpData.m_nOpenTimeByteCount = iOpenTimeByteCount;
				tmpData.m_sOpenTime = sOpenTime;
				tmpData.m_nPeopleMaxNumber = iPeopleMaxNumber;
				tmpData.m_nBossMaxHP = iBossMaxHP;
				
				m_listNoticRoomData.Add(tmpData);
			}

			checkViewCount ();

			return true;
		}

		private void checkViewCount ()
		{
			// Items are added or removed one at a time to match m_iRoomCount; when the counts
			// already match, the existing items are only redrawn.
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

		public void repaintAsk (int Index, GameObject Item)
		{
			if (Index >= 0)
			{
				if (Index < m_listNoticRoomData.Count)
				{	
					NoticeRoomContent[] NoticeRoomItem = Item.GetComponentsInChildren <NoticeRoomContent>(true);
					if (NoticeRoomItem.Length > 0)
					{
						NoticeRoomItem[0].setBossName(m_listNoticRoomData[Index].m_sBossName);
						NoticeRoomItem[0].setBossMaxHP(m_listNoticRoomData[Index].m_nBossMaxHP);
						NoticeRoomItem[0].setOpenTime(m_listNoticRoomData[Index].m_sOpenTime);
						NoticeRoomItem[0].setMaxPeopleNumber(m_listNoticRoomData[Index].m_nPeopleMaxNumber);

						// Even rows use one background and odd rows the other, which stripes the
						// list.
						if((Index % 2) == 0)
							bgSpriteName = "upGroup02";
						else
							bgSpriteName = "upGroup03";
								
						NoticeRoomItem[0].setBGSpriteName(bgSpriteName);
					}
				}
			}
		}

		public class NoticeRoomData
		{
			public int m_nBossNameByteCount;
			public string m_sBossName;
			public int m_nOpenTimeByteCount;
			public string m_sOpenTime;
			public int m_nBossMaxHP;
			public int m_nPeopleMaxNumber;
		}
	}
}
