/*
 * Draws a virtualized vertical list driven by a slider. m_ItemPos holds one logical position per
 * data row, while a fixed pool of m_ItemPerPage + 4 instances is repositioned and repainted
 * through m_DataCenter for the rows inside the current window. AddItem, RemoveItem and ClearItem
 * change the row list and call ResizeContainer, which sizes the container, derives the scroll
 * distance and runs UpdateItem. Internal slider or scroll-view changes are wrapped in the
 * mCallBySelf counter, so nested UpdateItem calls return at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderPanel : MonoBehaviour
{
	//委派與物件
	public delegate void voidCallbackFunc();

	public voidCallbackFunc m_OnInitialized;
	public voidCallbackFunc m_BeforeUpdateItem;
	public voidCallbackFunc m_UpdateItemFinished;
	public ScrolledPanelDataCenter m_DataCenter;
	public UIPanel m_Panel;
	public UISlider m_SliderBar;
	public UIScrollView m_ScrollView;
	public UIButton m_UpBtn;
	public UIButton m_DownBtn;
    public UIWidget m_Container;
	public GameObject m_ItemPrefab;
    public bool alwayShowScrollBar = false;
    public bool alwayShowScrollBarAndThumbHide = false;
    //參數
    public int m_ItemSize = 60;
	public int m_ItemPerPage = 3;

	/// <summary>
	/// Logical row positions: row i sits at y = -m_ItemSize * i, so the list grows downward.
	/// </summary>
	List<Vector3> m_ItemPos = new List<Vector3>();
	GameObject[] m_Items;
    int m_ContainerHeight;


    /// <summary>
    /// sliderbar是否被按下
    /// </summary>
	bool m_bSliderPress = false;


    bool m_bSkipStart = false;

	/// <summary>
	/// 用來判斷是否為本身呼叫產生的事件
	/// value_change不需要被觸發而產生作用
	/// </summary>
	int mCallBySelf = 0;

	/// <summary>
	/// 本趟顯示範圍上限Ｙ
	/// </summary>
	float m_Max;

	/// <summary>
	/// 本趟顯示範圍下限Ｙ
	/// </summary>
	float m_Min;

	/// <summary>
	/// 本趟需要位移高度
	/// </summary>
	float m_Delta;

	/// <summary>
	/// 容器目前位置
	/// </summary>
	float m_CurrentPos;

	float m_HalfItemHeight;
    float m_HalfContainerHeight;

    void Start()
	{
        if(m_bSkipStart == true)
        {
            return;
        }

        //建立固定數量的物件實體,數量比較顯示數量多4
        m_Items = new GameObject[m_ItemPerPage + 4];
		for (int iCreateCount = 0; iCreateCount < m_Items.Length; iCreateCount++)
		{
			if (m_ItemPrefab == null)
				continue;
			GameObject go = Instantiate(m_ItemPrefab) as GameObject;
			if (go == null)
				continue;
			go.transform.parent = m_Container.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = m_ItemPrefab.transform.localScale;
			m_Items[iCreateCount] = go;
		}
		m_SliderBar.value = 0f;

		// Integer division, so an odd size such as 61 yields 30.
		m_HalfItemHeight = m_ItemSize / 2;

		// set thumb color
		if (m_SliderBar.thumb != null)
		{
			UIButton button = m_SliderBar.thumb.GetComponent<UIButton>();
			if (button != null)
			{
				button.defaultColor = Color.white;
			}
		}

		//sliderbar事件
		UIEventListener.Get(m_SliderBar.backgroundWidget.gameObject).onPress += OnSliderbarPress;
		UIEventListener.Get(m_SliderBar.thumb.gameObject).onPress += OnSliderbarPress;

		//上下按鈕
		if (m_UpBtn != null)
			UIEventListener.Get(m_UpBtn.gameObject).onClick = OnUpDownBtnClick;
		if (m_DownBtn != null)
			UIEventListener.Get(m_DownBtn.gameObject).onClick = OnUpDownBtnClick;

		if (m_OnInitialized != null)
			m_OnInitialized();
	}

	void OnDestroy()
	{
		if(m_SliderBar != null)
        {
            if(m_SliderBar.backgroundWidget != null)
            {
                if(m_SliderBar.backgroundWidget.gameObject != null)
                {
                    UIEventListener.Get(m_SliderBar.backgroundWidget.gameObject).onPress -= OnSliderbarPress;
                }
            }

            if (m_SliderBar.thumb != null)
            {
                if (m_SliderBar.thumb.gameObject != null)
                {
                    UIEventListener.Get(m_SliderBar.thumb.gameObject).onPress -= OnSliderbarPress;
                }
            }
        }
	}

    void OnEnable()
    {
        Invoke("CheckScrollbarEnabled", 0.1f);
    }

    BoxCollider[] scrollbarColliders = null;
    
    void CheckScrollbarEnabled()
    {
        // Colliders are active only when there are more rows than fit on one page. The collider
        // array, inactive children included, is fetched once and cached.
        bool enabled = m_ItemPos.Count > m_ItemPerPage;

        if (m_SliderBar != null && scrollbarColliders == null)
        {
            scrollbarColliders = m_SliderBar.GetComponentsInChildren<BoxCollider>(true);
        }

        if (scrollbarColliders != null)
        {
            for (int i = 0; i < scrollbarColliders.Length; i++)
            {
                scrollbarColliders[i].enabled = enabled;
            }
        }
		if (alwayShowScrollBarAndThumbHide) {
			UISprite thumbSprite = m_SliderBar.thumb.GetComponent<UISprite> ();
			if (thumbSprite != null) {
				thumbSprite.enabled = enabled;
			}
		}
    }

    /// <summary>
    /// 依目前item數量重算modelpanel尺寸
    /// 並做位置置中處理
    /// </summary>
    public void ResizeContainer()
	{
		if (m_Container == null || m_Panel == null)
			return;
		int itemCount = m_ItemPos.Count;

		Vector3 localPosition = m_Container.transform.localPosition;
		// Centers the container. With 10 rows of 60, y = -300 + 30 = -270; both divisions are on
		// integers.
		localPosition.y = (-1) * itemCount * m_ItemSize / 2 + m_ItemSize / 2;
		m_Container.transform.localPosition = localPosition;

		m_ContainerHeight = itemCount * m_ItemSize;
		m_HalfContainerHeight = m_ContainerHeight / 2;

		m_Container.SetDimensions(Mathf.RoundToInt(m_Panel.width), m_ContainerHeight);

		// Scroll distance is 600 - 3 * 60 = 420 in the example; it is zero or negative when every
		// row fits.
		m_Delta = m_ContainerHeight - m_ItemPerPage * m_ItemSize;

		UpdateItem();

		// ResetPosition or UpdatePosition can update the slider; the counter makes any UpdateItem
		// reached that way return early.
		mCallBySelf++;
		if (m_ScrollView != null)
		{
			if (itemCount <= m_ItemPerPage)
			{
				m_ScrollView.ResetPosition();
			}
			else
			{
				m_ScrollView.UpdatePosition();
			}
		}
		mCallBySelf--;
	}

	/// <summary>
	/// 更新位置概念Item的排序
	/// </summary>
	public void UpdateItem()
	{
		// Returns while an internal change is in progress; callers that suppressed it call
		// UpdateItem themselves afterwards, as ClearItem does.
		if (mCallBySelf > 0)
			return;

		if (m_DataCenter == null)
			return;

        // Builds the pool lazily when UpdateItem runs before Start; the flag set afterwards makes
        // the later Start return instead of creating a second pool.
        if ((null == m_Items)
            || (m_Items.Length == 0))
        {
            Start();
            m_bSkipStart = true;
        }

		if (m_BeforeUpdateItem != null)
			m_BeforeUpdateItem();

		// With 10 rows, 60 per row, 3 per page and the slider at 0.5, current is -210, max -90 and
		// min -450, so rows 2 to 7 (y -120 to -420) are shown. The window spans m_ItemSize *
		// (m_ItemPerPage + 3), which holds at most m_ItemPerPage + 4 rows, the pool size.
		m_CurrentPos = -m_Delta * m_SliderBar.value;
        m_Max =  m_CurrentPos + m_ItemSize * 2;
        m_Min = m_CurrentPos - m_ItemSize * (m_ItemPerPage + 1);

		int ItemsCount = 0;
		bool enabled = m_ItemPos.Count > m_ItemPerPage;
		Vector3 ItemPosition = Vector3.zero;
        int itemPosCount = m_ItemPos.Count;

        for (int iItemPosIndex = 0; iItemPosIndex < itemPosCount; iItemPosIndex++)
        {
            ItemPosition = m_ItemPos[iItemPosIndex];
            if (ItemPosition.y <= m_Max && ItemPosition.y >= m_Min)
            {
                // Converts list coordinates to container-local ones: row 0 gets 0 + 300 - 30 =
                // 270, which with the container at -270 lands at panel y 0.
                ItemPosition.y = ItemPosition.y + m_HalfContainerHeight - m_HalfItemHeight;
                m_Items[ItemsCount].transform.localPosition = ItemPosition;
                m_DataCenter.repaintAsk(iItemPosIndex, m_Items[ItemsCount]);
                NGUITools.SetActive(m_Items[ItemsCount], true);

                // Dragging on a row scrolls only when there is more than a page of rows.
                UIDragScrollView dsv = m_Items[ItemsCount].GetComponent<UIDragScrollView>();
                if (dsv != null)
                    dsv.enabled = enabled;

                UIDragScrollView[] dsvs = m_Items[ItemsCount].GetComponentsInChildren<UIDragScrollView>(true);
                for (int i = 0; i < dsvs.Length; i++)
                {
                    dsvs[i].enabled = enabled;
                }

                ItemsCount = ItemsCount + 1;
            }
        }
        for (int i = ItemsCount; i < m_Items.Length; i++)
        {
            NGUITools.SetActive(m_Items[i], false);
        }

        NGUITools.SetActive(m_SliderBar.gameObject, alwayShowScrollBar || enabled);
        CheckScrollbarEnabled();

		if (m_UpdateItemFinished != null)
			m_UpdateItemFinished();
	}

	/// <summary>
	/// 加入Item(位置資訊)
	/// </summary>
	public void AddItem(bool doWrapItems = true)
	{
		Vector3 Position = m_ItemPrefab.transform.localPosition;
		Position.x = m_ItemPrefab.transform.localPosition.x;
		// Uses the count before adding, so the new row goes below the last one. Pass doWrapItems
		// false to add many rows and resize once.
		Position.y = (-1) * m_ItemSize * m_ItemPos.Count;
		m_ItemPos.Add(Position);

		if (doWrapItems)
			ResizeContainer();
	}

	/// <summary>
	/// 去除一個Item
	/// </summary>
	public void RemoveItem(bool needResize = true)
	{
		// Drops only the last row; with no rows, RemoveAt(-1) throws ArgumentOutOfRangeException.
		m_ItemPos.RemoveAt(m_ItemPos.Count - 1);
		if (needResize)
			ResizeContainer();
	}

	/// <summary>
	/// 清空所有Item
	/// </summary>
	public void ClearItem()
	{
		// Suppresses the UpdateItem inside ResizeContainer, then runs it once at the end, which
		// hides the whole pool since no rows remain.
		mCallBySelf++;
		m_ItemPos.Clear();
		m_SliderBar.value = 0;
		ResizeContainer();
		mCallBySelf--;
		UpdateItem();
    }

    void OnSliderbarPress(GameObject Sender, bool bPress)
	{
		m_bSliderPress = bPress;
	}

    public bool IsScroll() {
        if((m_ScrollView && m_ScrollView.isDragging)|| (m_bSliderPress == true)) {
            return true;
        }
        return false;
    }
	/// <summary>
	/// 滑到最底
	/// </summary>
	public void MoveToBottomPos(bool needUpdateItem = true)
	{
		mCallBySelf++;
		// Without a scroll view the slider is left untouched, but UpdateItem still runs when
		// requested.
		if (m_ScrollView)
		{
			m_SliderBar.value = 1;
			m_ScrollView.UpdatePosition();
		}
		mCallBySelf--;
		if (needUpdateItem)
			UpdateItem();
	}


	/// <summary>
	/// 上下階梯點擊
	/// </summary>
	/// <param name="Sender"></param>
	public void OnUpDownBtnClick(GameObject Sender)
	{
		// Any sender other than the up button, including when m_UpBtn is null, moves down.
		bool bUp = m_UpBtn != null && Sender.Equals(m_UpBtn.gameObject);
		OnMoveUpDownStep(bUp);
	}


	/// <summary>
	/// 階梯點擊
	/// </summary>
	public void OnMoveUpDownStep(bool bUp, bool needUpdateItem = true)
	{
		// One page as a slider fraction: 3 per page over 10 rows gives 0.3 per click. With no rows
		// the step is infinite and the clamp pins the slider to 0 or 1.
		float step = (float)m_ItemPerPage / m_ItemPos.Count;
		mCallBySelf++;
		if (bUp)
			m_SliderBar.value = Mathf.Clamp(m_SliderBar.value - step, 0, 1.0f);
		else
			m_SliderBar.value = Mathf.Clamp(m_SliderBar.value + step, 0, 1.0f);
		mCallBySelf--;
		if (needUpdateItem)
			UpdateItem();
	}

	public void Reset() {
        m_bSkipStart = false;
        // Destroys every child of the container, the pooled rows included, before Start builds a
        // new pool.
        NGUITools.DestroyChildren(m_Container.transform);
		Start();
	}
}
