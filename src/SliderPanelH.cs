/*
 * Horizontal scrolling list that recycles a small pool of item objects. Only a position is stored
 * per item. UpdateItem places pooled objects at the positions near the visible window and asks the
 * data center to repaint each one for its index. The slider value (0 to 1) sets where the window
 * starts across the scrollable width. AddItem, RemoveItem and ClearItem edit the position list and
 * call ResizeContainer, which resizes the container and reruns UpdateItem. Start must run first to
 * build the pool.
 */
using UnityEngine;
using System.Collections;

public class SliderPanelH : MonoBehaviour {
	public delegate void OnInitialized();
	public OnInitialized m_OnInitialized;
	
	public int m_ItemSize = 60;
	public int m_ItemPerPage = 3;
	public ScrolledPanelDataCenter m_DataCenter;
	public UIPanel m_Panel;
	public UISlider m_SliderBar;
    public UIScrollView m_ScrollView;
	public UIButton m_UpBtn, m_DownBtn;

    public UIWidget m_Container;
	public GameObject m_ItemPrefab;
	private GameObject[] m_Items;
	private BoxCollider m_SliderColider;
	private ArrayList m_ItemPos = new ArrayList();
	
	private int m_ContainerWidth;
	private bool m_bSliderPress = false;
	
	private float m_Max, m_Min, m_Delta, m_CurrentPos, m_HalfItemWidth, m_HalfContainerWidth;
	void Start () {
		// The pool holds one page plus two spare items on each side, matching the window
		// UpdateItem draws.
		m_Items = new GameObject[m_ItemPerPage + 4];
		for(int i = 0; i < m_Items.Length; i++)
		{
			GameObject obj = Instantiate(m_ItemPrefab) as GameObject;
			obj.transform.parent = m_Container.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = m_ItemPrefab.transform.localScale;
			m_Items[i] = obj;
		}

		m_SliderBar.value = 0;
		m_HalfItemWidth = m_ItemSize/2;

		UIEventListener.Get(m_SliderBar.backgroundWidget.gameObject).onPress = OnSliderbarPress;
		if(m_SliderBar.thumb != null)
			UIEventListener.Get(m_SliderBar.thumb.gameObject).onPress = OnSliderbarPress;
		if(m_UpBtn != null)
			UIEventListener.Get(m_UpBtn.gameObject).onClick = OnUpDownBtnClick;
		if(m_DownBtn != null)
			UIEventListener.Get(m_DownBtn.gameObject).onClick = OnUpDownBtnClick;
		m_SliderColider = m_SliderBar.GetComponent<BoxCollider>();

		// Fires after the pool exists, so the callback can add items and have them drawn.
		if(m_OnInitialized != null)
			m_OnInitialized();
	}
	
	public void ResizeContainer()
	{
		m_ContainerWidth = m_ItemPos.Count * m_ItemSize;
		m_HalfContainerWidth = m_ContainerWidth/2;

		Vector3 pos = m_Container.transform.localPosition;
		pos.x = m_HalfContainerWidth + m_ItemSize/2;
		m_Container.transform.localPosition = pos;
		m_Container.SetDimensions(m_ContainerWidth, Mathf.RoundToInt(m_Panel.height));
		
		// Scrollable width: 10 items of size 60 with 3 per page give 600 - 180 = 420.
		m_Delta = m_ContainerWidth - m_ItemPerPage*m_ItemSize;
		UpdateItem();
		m_ScrollView.UpdatePosition();
	}

	public void UpdateItem()
	{
		if(m_DataCenter == null || m_Items == null || m_Items.Length == 0) return;

		// Example with 10 items of 60, 3 per page and value 0.5: the start is 210 and the window
		// runs from 90 to 510. Items 2 to 8 (x 120 to 480) are drawn, filling all 7 pooled
		// objects. Each x is shifted by 300 - 30 so the container centre is zero, which puts item
		// 2 at -150.
		m_CurrentPos = m_Delta * m_SliderBar.value;
		m_Max = m_CurrentPos + m_ItemSize * (m_ItemPerPage+2);
		m_Min = m_CurrentPos - m_ItemSize * 2;
		
		int k = 0;
		// Dragging, the slider collider and thumb, and the arrow buttons are enabled only when the
		// items exceed one page.
		bool bCanDrag = m_ItemPos.Count > m_ItemPerPage;
		Vector3 pos = Vector3.zero;
		for(int i = 0; i < m_ItemPos.Count; i++)
		{
			pos = (Vector3)m_ItemPos[i];
			if(pos.x > m_Max || pos.x < m_Min) continue;
			
			pos.x -= m_HalfContainerWidth - m_HalfItemWidth;
			m_Items[k].transform.localPosition = pos;
			m_DataCenter.repaintAsk(i, m_Items[k]);
			NGUITools.SetActive(m_Items[k], true);
			if(m_Items[k].GetComponent<UIDragScrollView>() != null)
				m_Items[k].GetComponent<UIDragScrollView>().enabled = bCanDrag;
			
			k++;
			// If more items fall in the window than the pool holds, the last pooled object is
			// reused for each extra item and ends up showing the final one.
			if(k >= m_Items.Length) k = m_Items.Length-1;
		}
		
		for(int i = k; i < m_Items.Length; i++)
			NGUITools.SetActive(m_Items[i], false);
		
		if(m_ScrollView.showScrollBars == UIScrollView.ShowCondition.Always)
			NGUITools.SetActive(m_SliderBar.gameObject, true);
		else
			NGUITools.SetActive(m_SliderBar.gameObject, bCanDrag);
		
		if(m_SliderColider != null)
			m_SliderColider.enabled = bCanDrag;
		if(m_SliderBar.thumb != null)
			NGUITools.SetActive(m_SliderBar.thumb.gameObject, bCanDrag);
		if(m_UpBtn != null)
			NGUITools.SetActive(m_UpBtn.gameObject, bCanDrag);
		if(m_DownBtn != null)
			NGUITools.SetActive(m_DownBtn.gameObject, bCanDrag);
	}
	
	public void AddItem(bool bResize = true)
	{
		Vector3 pos = m_ItemPrefab.transform.localPosition;
		pos.x = m_ItemSize * m_ItemPos.Count;
		int r = m_ItemPos.Add(pos);
		
		if(bResize)
			ResizeContainer();
	}
	
	public void RemoveItem()
	{
		// Throws when the list is empty.
		m_ItemPos.RemoveAt(m_ItemPos.Count-1);
		ResizeContainer();
	}
	
	public void ClearItem()
	{
		m_ItemPos.Clear();
		m_SliderBar.value = 0;
		ResizeContainer();
	}

	void OnSliderbarPress(GameObject Sender, bool bPress)
	{
		m_bSliderPress = bPress;
	}
	
	public bool IsScroll()
	{
		return (m_ScrollView && m_ScrollView.isDragging) || m_bSliderPress;
	}

    public void MoveToBottomPos()
    {
        if (m_ScrollView)
        {
            m_SliderBar.value = 1;
            m_ScrollView.UpdatePosition();
        }
    }
	
	public void OnUpDownBtnClick(GameObject Sender)
	{
		// Scrolls by one page's share of the list; 3 of 10 items gives 0.3. Up scrolls in the
		// positive direction.
		float fScrollRate = m_ItemPerPage / (float)m_ItemPos.Count;
		// Either button may be unset; the up button is only compared when present.
		if (m_UpBtn != null && Sender.Equals(m_UpBtn.gameObject))
			m_ScrollView.Scroll(fScrollRate);
		else if(Sender.Equals(m_DownBtn.gameObject))
			m_ScrollView.Scroll(-fScrollRate);
	}
}
