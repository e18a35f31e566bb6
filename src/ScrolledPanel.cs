/*
 * Virtualizes a vertical list. objectLocations holds one local position per data item, fixedHeight
 * apart going down. A pool of visibleUNIT + 4 row objects is placed only on items near the scroll
 * position, and each row is filled through dataCenter.repaintAsk. Adding or removing items resizes
 * the grid and scroll range and repositions the pool; scrollbar presses are tracked for IsScroll.
 */
using System.Collections;
using UnityEngine;

public class ScrolledPanel : MonoBehaviour
{
	public delegate void OnActive();

	public UIScrollBar myScrollBar;

	public UIPanel m_Panel;

	public GameObject myuiGrid;

	public GameObject subUnitPrefab;

	public int fixedHeight = 30;

	public int visibleUNIT = 7;

	public ScrolledPanelDataCenter dataCenter;

	private ArrayList objectLocations = new ArrayList();

	private Vector3 MyUIGridPos;

	private Vector3 baseScale = Vector3.one;

	private float currentPosition;

	private float vdelta;

	private float uplimit;

	private float downlimit;

	private float backPanelPosition;

	public GameObject[] displayer;

	private bool bScrollBarPress;

	[HideInInspector]
	public UIScrollView m_ScrollView;

	public OnActive m_OnActive;

	private void Start()
	{
		// With visibleUNIT 7 the pool holds 11 rows.
		displayer = new GameObject[visibleUNIT + 4];
		for (int i = 0; i < displayer.Length; i++)
		{
			GameObject row = Object.Instantiate(subUnitPrefab);
			row.transform.parent = m_Panel.transform;
			row.transform.localScale = baseScale;
			row.transform.localPosition = Vector3.zero;
			displayer[i] = row;
		}
		myScrollBar.value = 0f;
		m_ScrollView = m_Panel.GetComponent<UIScrollView>();
		UIEventListener.Get(myScrollBar.foregroundWidget.gameObject).onPress += OnScrollBarPress;
		UIEventListener.Get(myScrollBar.backgroundWidget.gameObject).onPress += OnScrollBarPress;
		// Raised once the pool and scroll view are ready.
		if (m_OnActive != null)
		{
			m_OnActive();
		}
	}

	private void OnDestroy()
	{
		if (myScrollBar != null)
		{
			if (myScrollBar.foregroundWidget != null && myScrollBar.foregroundWidget.gameObject != null)
			{
				UIEventListener.Get(myScrollBar.foregroundWidget.gameObject).onPress -= OnScrollBarPress;
			}
			if (myScrollBar.backgroundWidget != null && myScrollBar.backgroundWidget.gameObject != null)
			{
				UIEventListener.Get(myScrollBar.backgroundWidget.gameObject).onPress -= OnScrollBarPress;
			}
		}
	}

	public void clear()
	{
		objectLocations.Clear();
		myScrollBar.value = 0f;
		resizeBasePanel();
		resetTick();
	}

	private void resetTick()
	{
	}

	private void resizeBasePanel()
	{
		MyUIGridPos = myuiGrid.transform.localPosition;
		// Centers the grid on the items: 10 items of height 30 give y = -150 + 15 = -135.
		MyUIGridPos.y = -1 * objectLocations.Count * fixedHeight / 2 + fixedHeight / 2;
		myuiGrid.transform.localPosition = MyUIGridPos;
		myuiGrid.GetComponent<UIWidget>().SetDimensions((int)m_Panel.GetComponent<UIPanel>().width, objectLocations.Count * fixedHeight);
		// Scrollable distance: 10 items, 7 visible and height 30 give 90. It goes negative when
		// there are fewer items than visibleUNIT.
		vdelta = objectLocations.Count * fixedHeight - visibleUNIT * fixedHeight;
		barMoved();
	}

	public void barMoved()
	{
		if (dataCenter == null || displayer == null)
		{
			return;
		}
		// Sets the window of item y values to draw. With vdelta 90 and bar value 0.5,
		// currentPosition is -45, uplimit 15 and downlimit -285, so the items at y 0 to -270,
		// indices 0 to 9, get rows.
		currentPosition = (0f - vdelta) * myScrollBar.value;
		uplimit = currentPosition + fixedHeight * 2;
		downlimit = currentPosition - fixedHeight * (visibleUNIT + 1);
		int shownCount = 0;
		for (int i = 0; i < objectLocations.Count; i++)
		{
			// Once every pooled row is used, further items in range are not drawn.
			if (((Vector3)objectLocations[i]).y <= uplimit && ((Vector3)objectLocations[i]).y >= downlimit && shownCount < displayer.Length)
			{
				displayer[shownCount].transform.localPosition = (Vector3)objectLocations[i];
				dataCenter.repaintAsk(i, displayer[shownCount]);
				displayer[shownCount].SetActive(value: true);
				shownCount++;
			}
		}
		if (shownCount >= displayer.Length)
		{
			return;
		}
		for (int j = shownCount; j < displayer.Length; j++)
		{
			displayer[j].SetActive(value: false);
		}
	}

	public void removeUnit()
	{
		// Positions depend only on index, so dropping the last one keeps the rest in place; on an
		// empty list RemoveAt throws.
		objectLocations.RemoveAt(objectLocations.Count - 1);
		resizeBasePanel();
		resetTick();
	}

	public void addAUnit()
	{
		Vector3 localPosition = subUnitPrefab.transform.localPosition;
		localPosition.y = (0 - fixedHeight) * objectLocations.Count;
		objectLocations.Add(localPosition);
		resizeBasePanel();
		resetTick();
	}

	/// <summary>
	/// Skips the resize, so a caller adding many items should call resize once afterwards.
	/// </summary>
	public void addAUnitDataOnly()
	{
		Vector3 localPosition = subUnitPrefab.transform.localPosition;
		localPosition.y = (0 - fixedHeight) * objectLocations.Count;
		objectLocations.Add(localPosition);
	}

	public void resize()
	{
		resizeBasePanel();
		resetTick();
	}

	private void OnScrollBarPress(GameObject Sender, bool bPress)
	{
		bScrollBarPress = bPress;
	}

	public bool IsScroll()
	{
		// True while the scroll view is being dragged or either scrollbar widget is held down.
		return (m_ScrollView && m_ScrollView.isDragging) || bScrollBarPress;
	}

	public void UpdateScrollView()
	{
		if (m_ScrollView)
		{
			m_ScrollView.UpdatePosition();
		}
	}
}
