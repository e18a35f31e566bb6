/*
 * Watches left mouse presses and, when one lands outside the m_InsideRect widget and outside every
 * m_SkipRect widget, either raises m_OutsideEvent or deactivates this GameObject. Widget rects are
 * cached by SetRect, and the click point is converted into each widget's local space before it is
 * tested against that widget's rect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ClickOutsideDeactiveObject : MonoBehaviour
{
	public UIWidget m_InsideRect;

	private Rect m_Rect;

	public List<UIWidget> m_SkipRect = new List<UIWidget>();

	private List<Rect> m_Skip = new List<Rect>();

	public event Action m_OutsideEvent;

	private void Start()
	{
		SetRect();
	}

	/// <summary>
	/// Rebuilds m_Skip so it stays index-aligned with m_SkipRect; call it again after that list or
	/// the widgets change.
	/// </summary>
	public void SetRect()
	{
		GetObjectRect(m_InsideRect, out m_Rect);
		m_Skip.Clear();
		for (int i = 0; i < m_SkipRect.Count; i++)
		{
			Rect rect = new Rect();
			GetObjectRect(m_SkipRect[i], out rect);
			m_Skip.Add(rect);
		}
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0) && m_InsideRect != null)
		{
			Vector3 vector = XMain.instance.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			for (int i = 0; i < m_SkipRect.Count; i++)
			{
				Rect rect = m_Skip[i];
				if (rect.Contains(m_SkipRect[i].transform.worldToLocalMatrix.MultiplyPoint3x4(vector)))
				{
					return;
				}
			}
			if (!m_Rect.Contains(m_InsideRect.transform.worldToLocalMatrix.MultiplyPoint3x4(vector)))
			{
				// Any subscriber replaces the default hiding.
				if (this.m_OutsideEvent == null)
				{
					NGUITools.SetActive(base.gameObject, state: false);
				}
				else
				{
					this.m_OutsideEvent();
				}
			}
		}
	}
}
