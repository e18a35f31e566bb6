/*
 * Shows one button per sticker category in a SliderPanelH, acting as the list's data source
 * through repaintAsk and passing clicks on to the group icon panel. Awake registers the data
 * source and callback. Once the list reports it is ready, OnListInitialized hooks the clicks,
 * fills the list in LoadAtlas, and restores the slider position that OnDestroy saved in
 * PlayerPrefs. repaintAsk names each item after its category, and that name is what OnBtnClick
 * sends to UpdateIcons and what OnSelectGroup compares against.
 */
using UnityEngine;

// 裝即將被代替，要換成 wwwImage
[System.Obsolete("Deprecated")]
public class UIStickerCategory : MonoBehaviour, ScrolledPanelDataCenter
{
	public SliderPanelH m_List;
	public UIAtlas Atlas;
	bool m_bInitialized = false;

	void Awake()
	{
		int number = StickerMgr.Instance.m_CategoryInfos.Count;
		// For example, eight categories give five items per page.
		m_List.m_ItemPerPage = number - 3; //超過五個才需要滾動條
		m_List.m_DataCenter = this;
		m_List.m_OnInitialized = OnListInitialized;
		StickerMgr.Instance.m_UIStickerCategory = this;
	}
	void OnDestroy()
	{
		if (m_List != null)
		{
			if (m_List.m_SliderBar != null)
			{
				PlayerPrefs.SetFloat("StickerGroupSilderValue", m_List.m_SliderBar.value);
				PlayerPrefs.Save();
			}
		}
		StickerMgr.Instance.m_UIStickerCategory = null;
	}

	void OnListInitialized()
	{
		Transform lcontainer = m_List.m_Container.transform;
		for (int i = 0; i < lcontainer.childCount; i++)
		{
			UIEventListener.Get(lcontainer.GetChild(i).gameObject).onClick = OnBtnClick;
		}
		LoadAtlas();

		if (m_List != null)
		{
			if (m_List.m_SliderBar != null)
			{
				// PlayerPrefs.GetFloat returns 0 when the key was never saved, so the first
				// opening sets the slider value to 0.
				m_List.m_SliderBar.value = PlayerPrefs.GetFloat("StickerGroupSilderValue");
			}
		}

	}
	void LoadAtlas()
	{
		// repaintAsk draws nothing until this flag is set, so items the list asks for before this
		// point stay blank.
		m_bInitialized = true;
		Transform lcontainer = m_List.m_Container.transform;
		for (int i = 0; i < lcontainer.childCount; i++)
		{
			lcontainer.GetChild(i).GetComponent<UISprite>().atlas = Atlas;
		}

		m_List.ClearItem();
		for (int i = 0; i < StickerMgr.Instance.m_CategoryInfos.Count; i++)
		{
			m_List.AddItem();
		}
		m_List.ResizeContainer();
	}

	void OnBtnClick(GameObject Sender)
	{
		// 按下按鈕
		StickerMgr.Instance.m_UIStickerGroupIcons.UpdateIcons(Sender.name);
	}

	public void OnSelectGroup(string groupName)
	{
		Transform lcontainer = m_List.m_Container.transform;
		for (int i = 0; i < lcontainer.childCount; i++)
		{
			// The first child of each item holds the background sprite that marks the selected
			// category.
			Transform lbgTr = lcontainer.GetChild(i).transform.GetChild(0);
			if (lbgTr == null) continue;
			if (lcontainer.GetChild(i).name.Equals(groupName))
			{
				lbgTr.GetComponent<UISprite>().spriteName = "sticker_bg_sel";
			}
			else
			{
				lbgTr.GetComponent<UISprite>().spriteName = "sticker_bg";
			}

		} //for i
	}

	#region ScrolledPanelDataCenter 成員

	public void repaintAsk(int Index, GameObject Sender)
	{
		// Index 在這可以自由假定為0 ~ 無限大
		// Sender為 Prefab生出來的物件：
		// 承上，拿到Index之後回推該要顯示的資料，就可以把Sender的
		// Button的3種狀態圖片換掉，同時描述字串換掉，再依希望反灰
		// 的狀態反灰，可以參考 UIPkgPostList.cs 以瞭解更多
		// 配合 UIScrolledPanelEx.cs ，沒更動過應沒什麼問題
		if (m_bInitialized && Index >= 0)
		{
			if (Index < StickerMgr.Instance.m_CategoryInfos.Count)
			{
				UIButton lButton = Sender.GetComponent<UIButton>();
				UISprite lSprite = Sender.GetComponent<UISprite>();
				if (lButton != null)
				{
					StickerMgr.CategoryInfo lInfo = StickerMgr.Instance.m_CategoryInfos[Index];
					Sender.name = lInfo.m_Name;
					lButton.normalSprite = lInfo.m_Normal;
					lButton.hoverSprite = lInfo.m_Hover;
					lButton.pressedSprite = lInfo.m_Pressed;
				}
				if (lSprite != null)
				{
					lSprite.MakePixelPerfect();
				}
			}
		}
	}
	#endregion
}
