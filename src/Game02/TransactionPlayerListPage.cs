/*
 * Builds a scrollable list of friends to pick a trade partner from and sends the chosen name in a
 * trade request. Start titles the page by the trade type in m_TransMgr, registers this object as
 * m_SliderPanel's data source and asks the panel to build its rows. OnInitialized caches the
 * widgets of each pooled row in m_TradeListObject, and repaintAsk fills a given row from
 * m_TradeList by index. AddPlayer and RemovePlayersData keep m_TradeList and the panel's item
 * count in step. Clicking a row copies its name into the search box, and OnSureTradeClick sends
 * that name.
 */
using UnityEngine;
using Utility;
using System.Collections.Generic;
using System.Text;
using System;

namespace Game02
{
	#region 替換好友名單
	
	/// <summary>
	/// m_Game02 and m_TransMgr are hidden from the Inspector, yet Start reads m_TransMgr and
	/// repaintAsk needs m_Game02, so both must be assigned before this component starts.
	/// </summary>
	public class TransactionPlayerListPage : MonoBehaviour,ScrolledPanelDataCenter
	{
		[HideInInspector]
		public Game02					m_Game02;
		[HideInInspector]
		public TransactionMgr			m_TransMgr;
		
		public UILabel					m_Title;

		/// <summary>
		/// Player entries in display order, with online friends ahead of offline ones; the Index
		/// given to repaintAsk points into this list.
		/// </summary>
		List<PlayerData>			m_TradeList = new List<PlayerData>();
		/// <summary>
		/// Maps each row GameObject owned by the panel to its cached widgets, so a repaint can
		/// reach them without searching the row's children again.
		/// </summary>
		Dictionary<GameObject,PlayerGameObject>		m_TradeListObject = new Dictionary<GameObject, PlayerGameObject>();
		
		public SliderPanel				m_SliderPanel;
				
		void Start()
		{
			
			m_Title.text = (m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade) ? RentetiaUtility.GetSystemMsg(102052) : RentetiaUtility.GetSystemMsg(102053);
			
			m_SliderPanel.m_DataCenter = this;
			// The search box takes clicks only in safe trade; in normal trade a name can still
			// reach it, because OnPlayerItemClick writes its value directly.
			transform.Find("SerachEditBox").GetComponent<BoxCollider>().enabled = (m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.SafeTrade);
			// The callback is hooked before UpdateItem, so it is already in place if the panel
			// reports initialization during that call.
			m_SliderPanel.m_OnInitialized = OnInitialized;
			
			m_SliderPanel.UpdateItem();
		}
		
		void OnDestroy()
		{
			m_TradeList.Clear();
			m_TradeListObject.Clear();
		}
		
		void OnInitialized()
		{
			if(m_SliderPanel == null)
				return;
			if(m_SliderPanel.m_Container == null)
				return;
			Transform container = m_SliderPanel.m_Container.transform;
			if(container == null)
				return;

			for(int i = 0;i < container.childCount ; ++ i)
			{
				GameObject obj = container.GetChild(i).gameObject;
				if(obj == null)
					continue;
				// Each row shares one click handler, which reads the player name that repaintAsk
				// stored in the row's GameObject name.
				UIEventListener.Get(obj).onClick = OnPlayerItemClick;
				Transform sender_ = obj.transform;
				if(sender_ != null)
				{
					PlayerGameObject playGo;
					playGo = new PlayerGameObject();
					Transform val;
					// Any child or component that is missing leaves the matching PlayerGameObject
					// field null.
					val = sender_.transform.Find("Name");
					if (val != null)
						playGo.Name = val.GetComponent<UILabel>();
					val = sender_.Find("Tip");
					if (val != null)
					{
						UISprite spr = val.GetComponent<UISprite>();
						if(spr != null)
							playGo.Tip = spr.gameObject;
					}
					val = sender_.Find("Exchange");
					if (val != null)
					{
						UISprite spr = val.GetComponent<UISprite>();
						if(spr != null)
							playGo.Exchange = spr.gameObject;
					}
					playGo.Color = sender_.GetComponent<UIWidget>();
					UITexture photo = null;
					val = sender_.Find("GenderFB");
					if (val != null)
						photo = val.GetComponent<UITexture>();
					
					UISprite Gender = null;
					val = sender_.Find("Gender");
					
					if (val != null)
						Gender = val.GetComponent<UISprite>();

					if (Gender != null)
					{
						if(!XMain.isDestroy)
						if(XMain.instance.lobby != null)
							Gender.atlas = XMain.instance.lobby.m_LobbyGenericV2;
						// The gender sprite starts blank and disabled. Nothing in this page turns
						// it back on.
						Gender.spriteName = string.Empty;
						Gender.enabled = false;
					}
					if (photo != null)
					{
						// Reuses an existing photo component on the texture and adds one only when
						// none is present.
						playGo.uPhoto = photo.GetComponent<Public.UITextureWithUserPhoto>();
						if (playGo.uPhoto == null)
						{
							playGo.uPhoto = photo.gameObject.AddComponent<Public.UITextureWithUserPhoto>();
						}
						// Clears any old texture and fixes the photo at 76 by 76 until
						// LoadPhotoWithCache supplies a picture.
						photo.mainTexture = null;
						photo.width = 76;
						photo.height = 76;
						
					}

					// Dictionary.Add throws if the same row is registered twice, so this setup
					// expects to run once per set of rows.
					m_TradeListObject.Add(obj,playGo);
				}
			}
		}
		
		/// <summary>
		/// Sender must be a row registered in OnInitialized, or the dictionary lookups throw. Index
		/// must be below m_TradeList.Count. Negative indexes and a missing lobby or m_Game02 leave
		/// the row untouched.
		/// </summary>
		public void repaintAsk(int Index,GameObject Sender)
		{
			if(!XMain.isDestroy)
			if(XMain.instance.lobby != null)
			if(Index >= 0)
			if(m_Game02 != null)
			{
				PlayerData playData = m_TradeList[Index];
				
				bool isFriend = XMain.instance.lobby.IsFriendPlayer(playData.Name);
				// Renaming the row to the player's name lets OnPlayerItemClick find out who was
				// clicked.
				Sender.name = playData.Name;
				m_TradeListObject[Sender].Name.text = playData.Name;
				m_TradeListObject[Sender].Tip.SetActive(isFriend);
				m_TradeListObject[Sender].Exchange.SetActive(isFriend);
				// Online players are drawn white and offline players gray.
				m_TradeListObject[Sender].Color.color = XMain.instance.lobby.IsOnlinePlayer(playData.Name) ? Color.white : Color.gray;
				Public.UITextureWithUserPhoto.UpdateGender(playData.Name,playData.Gender);
				m_TradeListObject[Sender].uPhoto.LoadPhotoWithCache(playData.Name);
			}
		}
		
		/// <summary>
		/// Ignores rows that are unnamed, which happens before repaintAsk has given them a player
		/// name.
		/// </summary>
		void OnPlayerItemClick(GameObject Sender)
		{
			if(!XMain.isDestroy)
			if(Sender != null)
			if( !string.IsNullOrEmpty(Sender.name) )
			{
				Transform tf  = transform.Find("SerachEditBox");
				if( tf != null ) 
				{
					UIInput uiInput = tf.GetComponent<UIInput>();
					if( uiInput != null ) uiInput.value = Sender.name;
				}
			}
		}
		
		public void OnSureTradeClick()
		{
			Transform tf = transform.Find("SerachEditBox");
			if( tf == null ) return;
			
			UIInput input = tf.GetComponent<UIInput>();
			if( input == null ) return;
			
			if(!string.IsNullOrEmpty(input.value))
			{
				// A name typed or picked must still be a friend. Otherwise a formatted message
				// containing the name is shown and nothing is sent.
				if(XMain.instance.lobby.IsFriendPlayer(input.value) == false)
				{
					UIMsgBox.Show(string.Format(RentetiaUtility.GetSystemMsg(102176),input.value));
					return;
				}
				// The name is sent as UTF-16 bytes, under a packet number chosen by the trade
				// type. Any other trade type sends nothing.
				if(m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade)
					m_Game02.SendPacket((byte)eCrossUINo.eTradingAskGetInPacket, Encoding.Unicode.GetBytes(input.value),2);
				else if(m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.SafeTrade)
					m_Game02.SendPacket((byte)eCrossUINo.eSafeTradingAskGetInPacket, Encoding.Unicode.GetBytes(input.value),2);
			}
			else
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102044));
		}
		
		public void OnExitTradeClick()
		{
			m_TransMgr.OnBackToPrePageClick();
		}
		
		/// <summary>
		/// Ignores non-friends and names already listed. Online friends go to the front and offline
		/// ones to the end: with [A offline], adding B online gives [B, A], and adding C offline
		/// then gives [B, A, C].
		/// </summary>
		public void AddPlayer(int Gender,string PlayerName,string FBID,bool RefreshUI = false)
		{
			if(!XMain.isDestroy)
			if(XMain.instance.lobby != null)
			if(XMain.instance.lobby.IsFriendPlayer(PlayerName))
			{
				int index = m_TradeList.FindIndex(a => a.Name.Equals(PlayerName));
				if(index == -1)
				{
					PlayerData _data = new PlayerData();
					_data.Gender = Gender;
					_data.Name = PlayerName;
					_data.FB_ID = FBID;
					if(XMain.instance.lobby.IsFriendPlayer(PlayerName))
					{
						if(XMain.instance.lobby.IsOnlinePlayer(PlayerName))
							m_TradeList.Insert(0,_data);
						else m_TradeList.Add(_data);
					}
					else m_TradeList.Add(_data);
					m_SliderPanel.AddItem(RefreshUI);
						
				}
			}
		}
		
		//送到這裡來的可能已經不是自己的好友了，所以不去判斷是否為自己的好友
		public void RemovePlayersData(string NickName)
		{
			// Only the first entry with a matching name is removed. An unknown name changes
			// neither the list nor the panel.
			int index = m_TradeList.FindIndex(a => a.Name.Equals(NickName));
			if(index != -1)
			{
				m_TradeList.RemoveAt(index);
				m_SliderPanel.RemoveItem(true);
			}
		}
		
		public void UpdateFriendStatus(string PlayerName,string Gender,int eType)
		{
            switch (eType)
            {
                case (int)eUpdateFriendStatus.eYourInviteUpdate:

					break;
                case (int)eUpdateFriendStatus.eYourBeInviteUpdate:

					break;
                case (int)eUpdateFriendStatus.eYourDeleteUpdate:

                    break;
                case (int)eUpdateFriendStatus.eYourDeleteByOtherUpdate:

                    break;
				
			}
		}

		/// <summary>
		/// A struct, so a copy read from m_TradeList is a separate value from the one stored in the
		/// list.
		/// </summary>
		struct PlayerData
		{
			public int Gender;
			public string Name;
			public string FB_ID;
		}
		
		/// <summary>
		/// Widgets of one row, resolved once in OnInitialized and reused on every repaint of that
		/// row.
		/// </summary>
		struct PlayerGameObject
		{
			public UILabel Name;
			public GameObject Tip;
			public GameObject Exchange;
			public UIWidget Color;
			public Public.UITextureWithUserPhoto uPhoto;
		}

	}

	#endregion
}
