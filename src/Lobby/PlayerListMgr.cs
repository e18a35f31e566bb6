/*
 * Keeps the lobby player list and acts as the data source for a SliderPanel, which asks it to
 * paint rows by index. Additions go into a queue drained one entry per 0.05 s by a repeating
 * invoke, so a burst of joins grows the list gradually. Removals check that queue first. Rows show
 * the player name and a cached photo, and clicking a row opens that player's info.
 */
using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Lobby
{
	public class PlayerListMgr : MonoBehaviour, ScrolledPanelDataCenter
	{
		public struct PlayerInfo
		{
			public string m_PlayerName;

			public int m_Gender;

			public int m_RankLv;
		}

		public UISprite m_DirBtn;

		public SliderPanel m_List;

		public GameObject m_PlayerListPage;

		public List<PlayerInfo> m_PlayerListData = new List<PlayerInfo>();

		/// <summary>
		/// Players waiting to be added; they are not yet in m_PlayerListData, so name lookups there
		/// miss them.
		/// </summary>
		private List<PlayerInfo> addQueue = new List<PlayerInfo>();

		private void Start()
		{
			m_List.m_DataCenter = this;
			NGUITools.SetActive(m_PlayerListPage, state: false);
		}

		/// <summary>
		/// Hooks OnItemClick to every row currently under the container, then rebuilds the list.
		/// </summary>
		public void OnNameListInitialized()
		{
			Transform container = m_List.m_Container.transform;
			int childCount = container.childCount;
			for (int i = 0; i < childCount; i++)
			{
				UIEventListener.Get(container.GetChild(i).gameObject).onClick = new UIEventListener.VoidDelegate(OnItemClick);
			}
			RefreshAllPlayer();
		}

		/// <summary>
		/// Fills the row Sender with the player at Index. It returns quietly on an out-of-range
		/// index, an empty name or a missing node. The photo is set only when both the GenderFB
		/// texture and the Gender sprite exist.
		/// </summary>
		public void repaintAsk(int Index, GameObject Sender)
		{
			if (XMain.isDestroy)
			{
				return;
			}
			if (XMain.instance.lobby == null)
			{
				return;
			}
			if (Sender == null)
			{
				return;
			}
			if (Index < 0)
			{
				return;
			}
			if (Index >= m_PlayerListData.Count)
			{
				return;
			}
			PlayerInfo playerInfo = m_PlayerListData[Index];
			if (string.IsNullOrEmpty(playerInfo.m_PlayerName))
			{
				return;
			}
			Transform row = Sender.transform;
			if (row == null)
			{
				return;
			}
			Transform nameNode = row.Find("Name");
			if (nameNode == null)
			{
				return;
			}
			UILabel nameLabel = nameNode.GetComponent<UILabel>();
			if (nameLabel == null)
			{
				return;
			}
			nameLabel.text = playerInfo.m_PlayerName;
			Transform photoNode = row.Find("GenderFB");
			if (photoNode != null)
			{
				UITexture photoTexture = photoNode.GetComponent<UITexture>();
				if (photoTexture != null)
				{
					Transform genderNode = row.Find("Gender");
					if (genderNode != null)
					{
						UISprite genderSprite = genderNode.GetComponent<UISprite>();
						if (genderSprite != null)
						{
							// The photo takes the place of the gender icon, which is hidden.
							genderSprite.enabled = false;
							UITextureWithUserPhoto userPhoto = photoTexture.GetComponent<UITextureWithUserPhoto>();
							if (userPhoto == null)
							{
								userPhoto = photoTexture.gameObject.AddComponent<UITextureWithUserPhoto>();
							}
							if (userPhoto != null)
							{
								userPhoto.LoadPhotoWithCache(playerInfo.m_PlayerName);
							}
						}
					}
				}
			}
		}

		public void OnPlayerListClick()
		{
			SetVisibile(!m_PlayerListPage.activeSelf);
		}

		/// <summary>
		/// Reads the name back from the row's label, so it depends on repaintAsk having filled that
		/// row.
		/// </summary>
		private void OnItemClick(GameObject Sender)
		{
			string playerName = Sender.transform.Find("Name").GetComponent<UILabel>().text;
			XMain.instance.lobby.OpenPlayerInfo(playerName, 0, TriggerSource.Unknow);
		}

		/// <summary>
		/// Moves one queued player into the list per call. For example, 10 queued entries take ten
		/// ticks, about 0.5 s, and the next call finds the queue empty and stops the repeat. The
		/// name check here drops duplicates that AddPlayer let into the queue.
		/// </summary>
		private void handleQueue()
		{
			if (addQueue.Count <= 0)
			{
				CancelInvoke("handleQueue");
				return;
			}
			PlayerInfo item = addQueue[0];
			addQueue.RemoveAt(0);
			if (GetPlayerInfoIndexByName(item.m_PlayerName) != -1)
			{
				return;
			}
			m_PlayerListData.Add(item);
			m_List.AddItem();
			// Repaints only after the last queued add, and only while the page is shown.
			if (addQueue.Count <= 0 && m_PlayerListPage.activeSelf)
			{
				m_List.UpdateItem();
			}
		}

		private bool removeFromQueue(string PlayerName)
		{
			return addQueue.RemoveAll((PlayerInfo p) => p.m_PlayerName.Equals(PlayerName)) > 0;
		}

		/// <summary>
		/// Checks only the list, not the queue, so the same name can be queued twice. Starts the
		/// draining repeat at once if it is not already running.
		/// </summary>
		public void AddPlayer(string PlayerName, int Gender, int RankLv)
		{
			if (GetPlayerInfoIndexByName(PlayerName) != -1)
			{
				return;
			}
			addQueue.Add(new PlayerInfo
			{
				m_PlayerName = PlayerName,
				m_Gender = Gender,
				m_RankLv = RankLv
			});
			if (!IsInvoking("handleQueue"))
			{
				InvokeRepeating("handleQueue", 0f, 0.05f);
			}
		}

		public void RemovePlayer(string PlayerName)
		{
			// A player still in the queue loses every queued entry of that name and never reaches
			// the list.
			if (removeFromQueue(PlayerName))
			{
				return;
			}
			int playerInfoIndexByName = GetPlayerInfoIndexByName(PlayerName);
			if (playerInfoIndexByName != -1)
			{
				m_PlayerListData.RemoveAt(playerInfoIndexByName);
				m_List.RemoveItem();
				if (m_PlayerListPage.activeSelf)
				{
					m_List.UpdateItem();
				}
			}
		}

		public void ClearPlayer()
		{
			addQueue.Clear();
			m_PlayerListData.Clear();
			m_List.ClearItem();
		}

		private int GetPlayerInfoIndexByName(string PlayerName)
		{
			for (int i = 0; i < m_PlayerListData.Count; i++)
			{
				if (m_PlayerListData[i].m_PlayerName.Equals(PlayerName))
				{
					return i;
				}
			}
			return -1;
		}

		public void SetVisibile(bool bShow)
		{
			updateSelfPhoto();
			NGUITools.SetActive(m_PlayerListPage, bShow);
			RefreshAllPlayer();
			m_DirBtn.flip = ((!bShow) ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing);
		}

		/// <summary>
		/// Finds the first photo, inactive ones included, whose parent holds a label with the local
		/// player's name, reloads it from cache, and stops.
		/// </summary>
		public void updateSelfPhoto()
		{
			if (m_PlayerListPage == null)
			{
				return;
			}
			UITextureWithUserPhoto[] photos = m_PlayerListPage.GetComponentsInChildren<UITextureWithUserPhoto>(includeInactive: true);
			for (int i = 0; i < photos.Length; i++)
			{
				UILabel[] labels = photos[i].transform.parent.GetComponentsInChildren<UILabel>(includeInactive: true);
				for (int j = 0; j < labels.Length; j++)
				{
					if (!string.IsNullOrEmpty(labels[j].text) && labels[j].text.Equals(BasicInfo.playerName))
					{
						photos[i].LoadPhotoWithCache(BasicInfo.playerName);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gives the panel one item per data entry without per-item wrapping, sizes the container
		/// once, and moves the scrollbar to its start. Setting 0.01 first makes the assignment of 0
		/// a real change.
		/// </summary>
		public void RefreshAllPlayer()
		{
			int count = m_PlayerListData.Count;
			m_List.ClearItem();
			for (int i = 0; i < count; i++)
			{
				m_List.AddItem(doWrapItems: false);
			}
			m_List.ResizeContainer();
			if (m_List.m_SliderBar != null)
			{
				m_List.m_SliderBar.value = 0.01f;
				m_List.m_SliderBar.value = 0f;
				m_List.m_ScrollView.UpdateScrollbars();
			}
		}
	}
}
