/*
 * Recycles a fixed set of child transforms as a scrolling vertical list. Children start m_ItemSize
 * apart going down. Whenever the panel's clip moves, a child farther than half the pool's span
 * from the view center jumps by the whole span to the other end and gets the data index its new
 * position implies, reported through OnUpdateItem. Children whose index falls outside m_ItemCount
 * are made transparent. Running out of data blocks the wrap and keeps the scroll view inside the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class WrapItems : MonoBehaviour
{
	public delegate void UpdateItem(Transform Item, int DataIndex);

	public UpdateItem OnUpdateItem;

	public UIPanel m_Panel;

	public UIScrollView m_ScrollView;

	public int m_ItemSize;

	public bool m_Horizontal;

	private Transform m_Trans;

	private int m_ItemCount;

	private bool m_bInitialized;

	private bool m_bUpdateAllItems;

	private Vector3 m_OriPanelPos;

	private Vector2 m_OriPanelClipOffset;

	private List<Transform> m_Children = new List<Transform>();

	private List<UIWidget> m_ChildrenWidget = new List<UIWidget>();

	private void Start()
	{
		m_Trans = base.transform;
		// Forced to vertical here, whatever the inspector set.
		m_Horizontal = false;
		// Plain assignment replaces any other onClipMove handler on this panel.
		m_Panel.onClipMove = OnMove;
		m_OriPanelPos = m_Panel.transform.localPosition;
		m_OriPanelClipOffset = m_Panel.clipOffset;
		InitChild();
		m_bInitialized = true;
	}

	private void OnMove(UIPanel Panel)
	{
		WrapItem();
	}

	private void InitChild()
	{
		m_Children.Clear();
		m_ChildrenWidget.Clear();
		for (int i = 0; i < m_Trans.childCount; i++)
		{
			m_Children.Add(m_Trans.GetChild(i));
			m_ChildrenWidget.Add(m_Children[i].gameObject.GetComponent<UIWidget>());
		}
		ResetChildPositions();
	}

	private void ResetChildPositions()
	{
		Vector3 localPosition = Vector3.zero;
		for (int i = 0; i < m_Children.Count; i++)
		{
			if (m_Horizontal)
			{
				localPosition.x = i * m_ItemSize;
			}
			else
			{
				localPosition.y = (float)(-i) * m_ItemSize;
			}
			m_Children[i].localPosition = localPosition;
		}
	}

	private float GetDistance(Vector3 PosA, Vector3 PosB)
	{
		if (m_Horizontal)
		{
			return PosA.x - PosB.x;
		}
		return PosA.y - PosB.y;
	}

	private int GetDataIndex(Vector3 Pos)
	{
		if (m_Horizontal)
		{
			return Mathf.RoundToInt(Pos.x / m_ItemSize);
		}
		// Callers negate the result because items grow downward: y -80 with size 40 rounds to -2,
		// which gives index 2.
		return Mathf.RoundToInt(Pos.y / m_ItemSize);
	}

	private void WrapItem()
	{
		if (!m_bInitialized)
		{
			return;
		}
		Vector3[] worldCorners = m_Panel.worldCorners;
		for (int i = 0; i < worldCorners.Length; i++)
		{
			// Brings the corners into this transform's space so they can be compared with the
			// children's local positions.
			worldCorners[i] = m_Trans.InverseTransformPoint(worldCorners[i]);
		}
		int dataIndex = -1;
		bool noWrapBlocked = true;
		float poolSpan = m_Children.Count * m_ItemSize;
		float halfSpan = poolSpan * 0.5f;
		Vector3 spanOffset = Vector3.zero;
		Vector3 viewCenter = Vector3.Lerp(worldCorners[0], worldCorners[2], 0.5f);
		if (m_Horizontal)
		{
			spanOffset.x = poolSpan;
			viewCenter.y = 0f;
		}
		else
		{
			spanOffset.y = poolSpan;
			viewCenter.x = 0f;
		}
		for (int j = 0; j < m_Children.Count; j++)
		{
			Transform child = m_Children[j];
			Vector3 childPos = child.localPosition;
			float distance = GetDistance(child.localPosition, viewCenter);
			dataIndex = -GetDataIndex(childPos);
			if (m_bUpdateAllItems)
			{
				UpdateItemData(child, dataIndex);
			}
			else if (distance < 0f - halfSpan || distance > halfSpan)
			{
				// With 5 children of size 40, the span is 200 and the half span 100. A child at y
				// 0 with the view center at -150 is 150 away, so it would move to -200, index 5;
				// if m_ItemCount is 5 it stays put and wrapping is blocked.
				childPos = ((!(distance > halfSpan)) ? (childPos + spanOffset) : (childPos - spanOffset));
				distance = GetDistance(childPos, viewCenter);
				dataIndex = -GetDataIndex(childPos);
				if (dataIndex >= m_ItemCount || dataIndex < 0)
				{
					noWrapBlocked = false;
				}
				else
				{
					child.localPosition = childPos;
					UpdateItemData(child, dataIndex);
				}
			}
			distance += GetDistance(m_Panel.clipOffset, m_Trans.localPosition);
			// A child under a press keeps its alpha. Other children become transparent when the
			// index computed above lies outside the data range.
			if (!UICamera.IsPressed(child.gameObject))
			{
				m_ChildrenWidget[j].alpha = ((dataIndex >= 0 && dataIndex < m_ItemCount) ? 1 : 0);
			}
		}
		// The refresh-all request lasts for one pass only.
		m_bUpdateAllItems = false;
		m_ScrollView.restrictWithinPanel = !noWrapBlocked;
	}

	private void UpdateItemData(Transform Item, int DataIndex)
	{
		if (OnUpdateItem != null)
		{
			OnUpdateItem(Item, DataIndex);
		}
	}

	public void AddItem(bool bWrapItem = true)
	{
		m_ItemCount++;
		bool updateAll;
		// While data is no more than pooled children, every child is refreshed since none will wrap.
		if (m_ItemCount <= m_Children.Count)
		{
			updateAll = true;
		}
		else
		{
			updateAll = false;
		}
		m_bUpdateAllItems = updateAll;
		if (bWrapItem)
		{
			WrapItem();
		}
	}

	public void UpdateAllItems()
	{
		m_bUpdateAllItems = true;
		WrapItem();
	}

	/// <summary>
	/// Refreshes every child so the one past the new count turns transparent; does nothing when the
	/// count is zero.
	/// </summary>
	public void RemoveItem()
	{
		if (m_ItemCount > 0)
		{
			m_ItemCount--;
			UpdateAllItems();
		}
	}

	/// <summary>
	/// Restores the panel position and clip offset captured in Start and hides every child, so it
	/// must run after Start.
	/// </summary>
	public void Clear()
	{
		m_ItemCount = 0;
		InitChild();
		m_Panel.transform.localPosition = m_OriPanelPos;
		m_Panel.clipOffset = m_OriPanelClipOffset;
		for (int i = 0; i < m_ChildrenWidget.Count; i++)
		{
			m_ChildrenWidget[i].alpha = 0f;
		}
	}
}
