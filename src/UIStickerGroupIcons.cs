/*
 * Fills the sticker icon list for whichever group is chosen, acting as the SliderPanel's data
 * source and turning clicks into chat input, chat submissions or custom sticker actions.
 * UpdateIcons is the entry point: it highlights the category, lets ResetIcons pick the row prefab
 * and layout, rebuilds the rows, and saves the group name in PlayerPrefs so initGroup can restore
 * it next time. Group c000 switches to custom sticker mode, whose rows hold UICustomStickerUnit
 * slots backed by CustomStickerMgr data; other groups draw sprites from a matching atlas in
 * atlases. m_bCustomSticker, m_CurIconsAtlas, m_CurGroupName and m_CurItemCount hold the state
 * that repaintAsk and the click handlers read.
 */
using UnityEngine;
using System.Collections.Generic;

// 裝即將被代替，要換成 wwwImage
[System.Obsolete("Deprecated")]
public class UIStickerGroupIcons : MonoBehaviour, ScrolledPanelDataCenter
{
	public SliderPanel m_List;
	public UIAtlas[] atlases;
	public GameObject m_ItemPrefabOld;
	public GameObject m_ItemPrefabNew;
	public GameObject m_ItemPrefabCustom;
	int m_CurItemCount = 0;
	UIAtlas m_CurIconsAtlas;
	string m_CurGroupName = string.Empty;
	float numberPerLine = 6;
	public UICustomStickerMgr m_UICustomStickerMgr;
	public bool m_bCustomSticker = false;
	bool m_bInitCustomSticker = false;

	void Awake()
	{
		m_List.m_DataCenter = this;
		m_List.m_OnInitialized = OnListInitialized;
		StickerMgr.Instance.m_UIStickerGroupIcons = this;
		CustomStickerMgr.Instance.m_UIStickerGroupIcons = this;
		
		ResetIcons("g000");	// 先用舊表情
		// The saved group loads a tenth of a second later through Invoke, which finds initGroup by
		// name; until then the g000 layout set just above is in place.
		Invoke("initGroup", 0.1f);		//延遲讀取表情項目
	}
	private void initGroup()
	{
		//讀取紀錄
		if (PlayerPrefs.HasKey("StickerGroupName") == false)
		{	// 如果沒有記錄過的話，第一個項目先選擇，G000
			PlayerPrefs.SetString("StickerGroupName", "g000");
			PlayerPrefs.Save();
		}
		string groupiconName = PlayerPrefs.GetString("StickerGroupName");
		UpdateIcons(groupiconName);
	}

	void OnDestroy()
	{
		StickerMgr.Instance.ClearGroupAtlas();
		StickerMgr.Instance.m_UIStickerGroupIcons = null;
		CustomStickerMgr.Instance.m_UIStickerGroupIcons = null;
	}

	void OnListInitialized()
	{
		Transform lcontainer = m_List.m_Container.transform;
		for (int i = 0; i < lcontainer.childCount; i++)
		{
			if (m_bCustomSticker)
			{
				UICustomStickerUnit[] lIcons = lcontainer.GetChild(i).gameObject.GetComponentsInChildren<UICustomStickerUnit>();
				for (int j = 0; j < lIcons.Length; j++)
				{
					UIEventListener.Get(lIcons[j].gameObject).onClick = OnBtnClickCustomSticker;
					UIEventListener.Get(lIcons[j].m_btnModify.gameObject).onClick = OnBtnClickCustomStickerModify;
				}
			}
			else
			{
				UISprite[] lIcons = lcontainer.GetChild(i).gameObject.GetComponentsInChildren<UISprite>();
				for (int j = 0; j < lIcons.Length; j++)
					UIEventListener.Get(lIcons[j].gameObject).onClick = OnBtnClick;
			}
		}
	}

	public void InitCustomStickerFailed()
	{
		m_bInitCustomSticker = false;
	}

	void OnBtnClickCustomSticker(GameObject Sender)
	{
		if (Lobby.BasicInfo.Level == 0)
		{
			UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(280));
			return;
		}

		// The Sender's name is the slot index written by repaintAsk, for example 5 for the third
		// unit in the second row.
		int lnIndex = int.Parse(Sender.name);
		CustomStickerMgr.SelfCustomStickers.CustomStickerData lData = CustomStickerMgr.Instance.m_SelfCustomSticker.GetData(lnIndex);
		// There are three cases: a loaded texture is sent to chat and the emoticon page closes,
		// data without a texture asks the server for that one sticker, and an empty slot opens the
		// custom sticker page at that index.
		if (lData != null)
		{
			if (lData.m_tex != null)
			{
				XMain.instance.lobby.m_ChatController.m_ChatTextMgr.customStickerSubmit(lData.m_sFileName, lData.m_sURL);//客戶端要送的東西
				XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_EmoticonPage.gameObject.SetActive(false);
			}
			else
			{
				CustomStickerMgr.Instance.m_SelfCustomSticker.SendToServerAskOneSticker(lData.m_nIndex, lData.m_sFileName);
			}
		}
		else
		{
			m_UICustomStickerMgr.SetIndex(lnIndex);
			m_UICustomStickerMgr.SetPageActive(true);
		}
    }

	void OnBtnClickCustomStickerModify(GameObject Sender)
	{
		int lnIndex = int.Parse(Sender.name);
		CustomStickerMgr.SelfCustomStickers.CustomStickerData lData = CustomStickerMgr.Instance.m_SelfCustomSticker.GetData(lnIndex);
		if (lData != null)
		{
			m_UICustomStickerMgr.SetIndex(lnIndex);
			m_UICustomStickerMgr.SetPageActive(true);
		}
	}

	void OnBtnClick(GameObject Sender)
	{
		if (m_CurIconsAtlas !=null)
		{
			UISprite lSpriteTemp = Sender.GetComponent<UISprite>();
			if (lSpriteTemp == null) return;
			if (lSpriteTemp.atlas == null)
				return;
			UIInput chatInput = XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_ChatInput;
			if (m_CurIconsAtlas.name.Equals("G000"))
			{
				// The sprite name, prefixed with character code 27, is appended only when
				// characterLimit is 0 or the remaining room is at least the name's length.
				if (chatInput.characterLimit == 0 || chatInput.characterLimit - chatInput.value.Length >= Sender.name.Length)
				{
					chatInput.value += (System.Convert.ToChar(27).ToString() + Sender.name);
				}
			}
			else
			{
				// int.TryParse writes straight into stickerNumber, leaving it 0 when the name is
				// not a number, and the chat is submitted only when parsing succeeds.
				if (int.TryParse(Sender.name, out XMain.instance.lobby.m_ChatController.m_ChatTextMgr.stickerNumber))
				{
					XMain.instance.lobby.m_ChatController.m_ChatTextMgr.OnChatSubmit ();
				    XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_EmoticonPage.gameObject.SetActive(false);
				}
			}
		}
    }

	#region ScrolledPanelDataCenter 成員
	public void repaintAsk(int Index, GameObject Sender)
	{
		if (m_bCustomSticker)
		{
			// Index 在這可以自由假定為0 ~ 無限大
			// Sender為 Prefab生出來的物件：
			// 承上，拿到Index之後回推該要顯示的資料，就可以把Sender的
			// Button的3種狀態圖片換掉，同時描述字串換掉，再依希望反灰
			// 的狀態反灰，可以參考 UIPkgPostList.cs 以瞭解更多
			// 配合 UIScrolledPanelEx.cs ，沒更動過應沒什麼問題
			if (Index >= 0)
			{
				UICustomStickerUnit[] lArrUnits = Sender.GetComponentsInChildren<UICustomStickerUnit>(true);
				for (int i = 0; i < lArrUnits.Length; i++)
				{
					// Slot indexes are fixed at three per row, so the first three units of row 2
					// get 6, 7 and 8.
					int lIndex = i + (Index * 3);//因為可能有移除的影響，所以先固定3個
					lArrUnits[i].gameObject.name = "" + lIndex;
					lArrUnits[i].m_btnModify.gameObject.name = "" + lIndex;
					CustomStickerMgr.SelfCustomStickers.CustomStickerData lData = CustomStickerMgr.Instance.m_SelfCustomSticker.GetData(lIndex);
					// A slot with data but no texture yet shows the chat controller's default
					// picture, and a slot without data is cleared.
					if (lData != null)
					{
						if (lData.m_tex != null)
						{
							lArrUnits[i].SetTexture(lData.m_tex);
						}
						else
						{
							lArrUnits[i].SetTexture(XMain.instance.lobby.m_ChatController.m_TexDefaultCustomSticker);
						}
					}
					else
					{
						lArrUnits[i].SetTexture(null);
					}

                }

			}
		}
		else
		{

			if (m_CurIconsAtlas != null)
			{
				if (Index >= 0 && Index < m_CurItemCount)
				{
					UISprite[] lIcons = Sender.GetComponentsInChildren<UISprite>(true);
					List<string> spriteNames = StickerMgr.Instance.GetGroupIconsName(m_CurGroupName);
					// Each row shows as many sprites as it has UISprite children, starting at
					// Index times that count: with three icons, row 2 shows list entries 6 to 8,
					// and slots past the end of the list are hidden.
					int line = Index * lIcons.Length;
					for (int i = 0; i < lIcons.Length; i++)
					{
						if (line < spriteNames.Count)
						{
							lIcons[i].atlas = m_CurIconsAtlas;
							string lName = spriteNames[line];
							lIcons[i].spriteName = lName;
							// The GameObject takes the sprite name, which OnBtnClick later inserts
							// into the chat input or parses.
							lIcons[i].name = lName;
							lIcons[i].gameObject.SetActive(true);
						}
						else
						{
							lIcons[i].atlas = null;
							lIcons[i].spriteName = string.Empty;
							lIcons[i].gameObject.SetActive(false);
						}
						line++;
					}
				}
			}
		}
	}
	#endregion

	#region Utility
	UIAtlas GetGroupIconsAtlas(string GroupName)
	{
		for (int i = 0; i < atlases.Length; i++)
		{
			string lName = atlases[i].name;
			if (lName.ToLower().Equals(GroupName.ToLower()))
				return atlases[i];
		}
		return null;
	}
	void ResetIcons(string GroupName)
	{
		//為自訂表情需要另外設定條件，因為條件/寬高設定 有自動寫死，及表情寬度不同
		m_bCustomSticker = false;

		// Each layout sets the row prefab, the row height in m_ItemSize, the rows per page and the
		// icons per row; numberPerLine must match the prefab so UpdateIcons computes the right row
		// count.
		if (GroupName.Equals("g000"))
		{
			m_List.m_ItemPrefab = m_ItemPrefabOld;
			m_List.m_ItemSize = 95;
			m_List.m_ItemPerPage = 5;
			numberPerLine = 5;
		}
		else if (GroupName.Equals("c000"))
		{
			m_bCustomSticker = true;
			m_List.m_ItemPrefab = m_ItemPrefabCustom;
			//注意m_ItemSize要跟Prefab的高和"間距"吻合才會滾的平順
			m_List.m_ItemSize = CustomStickerMgr.Instance.picHeight + 45;//依圖片決定//原始尺寸是188x143
			m_List.m_ItemPerPage = 2;
			numberPerLine = 3;
		}
		else
		{
			m_List.m_ItemPrefab = m_ItemPrefabNew;
			m_List.m_ItemSize = 188;
			m_List.m_ItemPerPage = 2;
			numberPerLine = 3;
		}
		m_List.Reset();
	}
	public void UpdateIcons(string GroupName)
	{
		if (StickerMgr.Instance.m_UIStickerCategory != null)
		{
			StickerMgr.Instance.m_UIStickerCategory.OnSelectGroup(GroupName);
		}
		ResetIcons(GroupName); // 叫起Prefab 是依Index自動生成
							   //依不同的categories 取得不同group 下的圖片

		if (UICustomStickerMgr.Instance != null)
		{
			UICustomStickerMgr.Instance.m_goMask.SetActive(false);
		}
		m_List.ClearItem();
		m_CurItemCount = 0;
		m_CurIconsAtlas = null;
		m_CurGroupName = GroupName;

		if (string.IsNullOrEmpty(GroupName)) return;




		if (GroupName.Equals("c000"))
		{//自訂表情
			for (int i = 0; i < 2; i++)
			{
				m_List.AddItem();
			}
			m_List.ResizeContainer();

			// The full sticker list is requested from the server only once, until
			// InitCustomStickerFailed clears this flag.
			if (m_bInitCustomSticker == false)
			{
				m_bInitCustomSticker = true;
				CustomStickerMgr.Instance.m_SelfCustomSticker.SendToServerAskAllSticker();
			}

			PlayerPrefs.SetString("StickerGroupName", GroupName);
			PlayerPrefs.Save();
		}
		else
		{

			int lnIndex = StickerMgr.Instance.m_GroupIconsInfos.FindIndex(x => x.m_GroupName.Equals(GroupName));
			if (lnIndex != -1)
			{
				StickerMgr.GroupIconsInfo lInfo = StickerMgr.Instance.m_GroupIconsInfos[lnIndex];
				// On first use the atlas is found by case-insensitive name and stored back in
				// m_GroupIconsInfos, so later calls skip the search.
				if (lInfo.m_Atlas == null)
				{
					lInfo.m_Atlas = GetGroupIconsAtlas(lInfo.m_GroupName);
					StickerMgr.Instance.m_GroupIconsInfos[lnIndex] = lInfo;
				}

				m_CurIconsAtlas = lInfo.m_Atlas;
				if (m_CurIconsAtlas != null)
				{
					// numberPerLine is a float, so this rounds the sprites per row up: 13 sprites
					// at 6 per line give floor(12/6)+1 = 3 rows, and an empty atlas gives
					// floor(-1/6)+1 = 0.
					m_CurItemCount = Mathf.FloorToInt((m_CurIconsAtlas.spriteList.Count - 1) / numberPerLine) + 1;
					for (int i = 0; i < m_CurItemCount; i++)
					{
						m_List.AddItem();
					}
				}
				m_List.ResizeContainer();

				PlayerPrefs.SetString("StickerGroupName", GroupName);
				PlayerPrefs.Save();
			}
		}
	}
	#endregion
}
