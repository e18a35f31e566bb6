using UnityEngine;

/// <summary>
/// The seat list's scroll bar: its thumb keeps a fixed length (fixedBarSize) along a bar of
/// totalLength, whatever the length of the list.
/// </summary>
public class SpeUIScrollBar : UIScrollBar
{
	public float fixedBarSize;

	public float totalLength;
}
